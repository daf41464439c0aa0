using UnityEngine;

public class GameConfig : ScriptableObject
{
    /// <summary>
    /// The arrow's launch speed at full draw.
    /// </summary>
    public float XBowPower = 30f;
}
