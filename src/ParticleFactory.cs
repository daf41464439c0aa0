using UnityEngine;

public class ParticleFactory : Singleton<ParticleFactory>
{
    [SerializeField] private GameObject bloodPrefab;
    [SerializeField] private GameObject healthPrefab;
    [SerializeField] private float lifeTime = 1f;

    public void MakeBlood(Vector3 position, Vector2 direction)
    {
        Play(bloodPrefab, position, Quaternion.Euler(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg));
    }

    public void MakeHealth(Transform target)
    {
        Play(healthPrefab, target.position, Quaternion.identity).transform.SetParent(target);
    }

    private GameObject Play(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject effect = Instantiate(prefab, position, rotation);
        Destroy(effect, lifeTime);
        return effect;
    }
}
