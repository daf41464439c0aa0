using System.Collections.Generic;
using UnityEngine;

public static class Util
{
    private static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    public static T RadomFromList<T>(List<T> list)
    {
        return list[Random.Range(0, list.Count)];
    }

    public static T[] GetAllTypeInChild<T>(Transform parent)
    {
        return parent.GetComponentsInChildren<T>(true);
    }

    public static void ResetTransform(Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// The hand angle for a shot direction: 90 minus the elevation, measured from +x for the
    /// PlayerB side (isEnemy) and from -x for the PlayerA side. 30 degrees up gives 60.
    /// </summary>
    public static float GetAngleFromDirection(Vector2 direction, bool isEnemy)
    {
        float elevation = Mathf.Atan2(direction.y, isEnemy ? direction.x : -direction.x) * Mathf.Rad2Deg;
        return 90f - elevation;
    }

    /// <summary>
    /// The launch speed at angleDegrees (from +x) whose arc under Physics2D.gravity × gravityScale
    /// passes through to. A target that no speed at that angle reaches gives NaN.
    /// </summary>
    public static float CalculateExactlyVelocity(Vector3 from, Vector3 to, float angleDegrees, float gravityScale)
    {
        float angle = angleDegrees * Mathf.Deg2Rad;
        float gravity = -Physics2D.gravity.y * gravityScale;
        float dx = to.x - from.x;
        float dy = to.y - from.y;
        float cos = Mathf.Cos(angle);
        return Mathf.Sqrt(gravity * dx * dx / (2f * cos * cos * (dx * Mathf.Tan(angle) - dy)));
    }

    /// <summary>
    /// An object made from the prefab, reusing an inactive one made before.
    /// </summary>
    public static GameObject Spawn(GameObject prefab)
    {
        List<GameObject> pool;
        if (!pools.TryGetValue(prefab, out pool))
        {
            pool = pools[prefab] = new List<GameObject>();
        }
        pool.RemoveAll(item => item == null);
        GameObject spawned = pool.Find(item => !item.activeSelf);
        if (spawned == null)
        {
            spawned = Object.Instantiate(prefab);
            pool.Add(spawned);
        }
        spawned.SetActive(true);
        return spawned;
    }
}
