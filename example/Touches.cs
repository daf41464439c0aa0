// What a player's finger does on the screen: drags, and the drag that aims a shot at a target.
using UnityEngine;

public static class Touches
{
    /// <summary>
    /// Presses at a screen point and pulls back by a drag in world units (press point minus end
    /// point) over the frames a finger takes, then lets go.
    /// </summary>
    public static void Drag(Vector2 press, Vector2 pull)
    {
        float pixelsPerUnit = 1f / (Camera.main.ScreenToWorldPoint(new Vector3(1, 0, 0)).x - Camera.main.ScreenToWorldPoint(Vector3.zero).x);
        Vector2 end = press - pull * pixelsPerUnit;
        Touch(TouchPhase.Began, press);
        Touch(TouchPhase.Moved, (press + end) / 2);
        Touch(TouchPhase.Moved, end);
        Touch(TouchPhase.Ended, end);
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// Aims the shooter's arrow at the target, at the elevation, and shoots it with a drag from the
    /// press point.
    /// </summary>
    public static void Shoot(BaseUnit shooter, Vector3 target, Vector2 press, float elevation = 30f)
    {
        float angle = shooter.CompareTag(TAGS.PlayerA) ? 180f - elevation : elevation;
        float speed = Util.CalculateExactlyVelocity(shooter.rightHand.position, target, angle, 1f);
        float power = speed / ScriptableObject.CreateInstance<GameConfig>().XBowPower;
        Drag(press, new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * power * 10f);
    }

    private static void Touch(TouchPhase phase, Vector2 position)
    {
        Input.touches = new[] { new Touch { fingerId = 1, phase = phase, position = position } };
        Host.Frame();
    }
}
