public enum ArrowType
{
    Normal, Power
}
