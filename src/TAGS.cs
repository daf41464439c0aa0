/// <summary>
/// Two tag strings, each equal to its constant's name.
/// </summary>
public static class TAGS
{
    public const string PlayerA = "PlayerA";
    public const string PlayerB = "PlayerB";
}
