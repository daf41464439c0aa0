/// <summary>
/// The boosters the player can use; each has the value of the ItemType whose effect it gives.
/// </summary>
public enum BoosterType
{
    Health = ItemType.Health,
    Ice = ItemType.Ice,
    Power = ItemType.Power,
    Security = ItemType.Security
}
