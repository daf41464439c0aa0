using UnityEngine;

/// <summary>
/// An arrow's hit on one body element of a unit, posted with EventID.UnitCollisionArrow.
/// </summary>
public class CollisionInfo
{
    public int UnitId;
    public BodyType bodyType;
    public int Damage;
    public Vector2 Velocity;
    public Vector3 Pos;
}
