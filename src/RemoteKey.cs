/// <summary>
/// Two constant strings, RewardID, whose value equals its own name.
/// </summary>
public static class RemoteKey
{
    public const string RewardID = "RewardID";
}
