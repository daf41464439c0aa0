/// <summary>
/// Its one value, Verticle, is what turns a Stone's sine-wave bobbing on.
/// </summary>
public enum StoneMoveType
{
    Verticle
}
