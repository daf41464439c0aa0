public enum EventID
{
    UnitDead, ItemCollected, UnitCollisionArrow
}
