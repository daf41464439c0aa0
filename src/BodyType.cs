public enum BodyType
{
    HEADSHOT, Body2, RightHand1
}
