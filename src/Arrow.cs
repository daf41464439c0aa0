using DG.Tweening;
using UnityEngine;

/// <summary>
/// A pooled arrow. In flight it faces its velocity and drifts with the wind; it sticks in the body
/// element or mid stone it hits, collects items it passes through and ignores its owner's body.
/// </summary>
public class Arrow : MonoBehaviour
{
    public ArrowType Type;
    [SerializeField] private float windForceScale = 0.1f;
    [SerializeField] private float minHeight = -20f;

    private Rigidbody2D rib;
    private BaseUnit owner;
    private bool isFlying;

    private void Awake()
    {
        rib = GetComponent<Rigidbody2D>();
    }

    public void Reset()
    {
        isFlying = false;
        owner = null;
        rib.isKinematic = true;
        rib.velocity = Vector2.zero;
        GetComponent<SpriteRenderer>().color = Color.white;
    }

    public void Shoot(Vector3 force, BaseUnit owner)
    {
        Fly(owner);
        rib.AddForce(force, ForceMode2D.Impulse);
    }

    public void ShootWithVelocity(Vector2 velocity, BaseUnit owner)
    {
        Fly(owner);
        rib.velocity = velocity;
    }

    private void Fly(BaseUnit owner)
    {
        this.owner = owner;
        isFlying = true;
        rib.isKinematic = false;
        rib.velocity = Vector2.zero;
    }

    /// <summary>
    /// Drops the arrow from a falling bow.
    /// </summary>
    public void Fall()
    {
        transform.SetParent(null);
        isFlying = false;
        rib.isKinematic = false;
    }

    public void FadeForMidStone(float duration)
    {
        GetComponent<SpriteRenderer>().DOFade(0, duration).Play().OnComplete(delegate
        {
            gameObject.SetActive(false);
        });
    }

    private void Update()
    {
        if (!isFlying)
        {
            return;
        }
        // A missed arrow is put away for the pool once it falls out of sight.
        if (transform.position.y < minHeight)
        {
            gameObject.SetActive(false);
        }
        if (MapIncreamentHard.Instance != null)
        {
            rib.AddForce(Vector2.right * MapIncreamentHard.Instance.WindSpeed * windForceScale);
        }
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(rib.velocity.y, rib.velocity.x) * Mathf.Rad2Deg);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!isFlying)
        {
            return;
        }
        var element = other.GetComponent<BodyElement>();
        var item = other.GetComponent<BaseItem>();
        if (element != null && element.unit != owner)
        {
            // A Power arrow kills with one body hit; a Normal one needs two.
            this.PostEvent(EventID.UnitCollisionArrow, new CollisionInfo
            {
                UnitId = element.unit.GetInstanceID(),
                bodyType = element.BodyType,
                Damage = Type == ArrowType.Power ? 2 : 1,
                Velocity = rib.velocity,
                Pos = transform.position
            });
            Stick(other.transform);
        }
        else if (item != null)
        {
            item.Collected(owner);
            this.PostEvent(EventID.ItemCollected, item);
        }
        else if (other.GetComponentInParent<MidStone>() != null)
        {
            Stick(other.transform);
        }
    }

    private void Stick(Transform target)
    {
        isFlying = false;
        rib.isKinematic = true;
        rib.velocity = Vector2.zero;
        transform.SetParent(target);
    }
}
