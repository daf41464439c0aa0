public enum AdsFullType
{
    Normal, Continue
}
