public enum ItemType
{
    Boom, Health, Ice, Power, Security
}
