public enum BowType
{
    X2
}
