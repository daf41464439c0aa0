/*
 * Holds a bow that a unit carries: Setup parents it to the unit and moves the unit's hand IK
 * target onto the string's center point, InsertArrow nocks an arrow spawned from ArrowFactory, and
 * Shoot or ShootExactly release that arrow. Each frame Update redraws a three-point string whose
 * center is pulled toward MaxPos by power while the bow is still held. Fall drops the bow as a
 * physics body and hides it five seconds later. OnEnable puts it back into the held, kinematic
 * state, so a reused object starts clean.
 */
using System.Collections;
using UnityEngine;

public class BaseBow : MonoBehaviour {
    /// <summary>
    /// Static, so every bow's Deactive coroutine shares this one five-second wait object.
    /// </summary>
    public static WaitForSeconds delayHiden = new WaitForSeconds(5);

    [Header("References")]
    [SerializeField] Transform leftBowPos = default;
    [SerializeField] Transform rightBowPos = default;
    [SerializeField] Transform centerBowPos = default;
    [SerializeField] Transform arrowHolder = default;

    [Header("Shoot Power")]
    [Range(0f, 1f)]
    public float power;
    [SerializeField] Transform MaxPos = default;
    [SerializeField] GameConfig gameConfig = default;

    LineRenderer bowLine;
    public Arrow currentArrow;
    private BaseUnit controlUnit;
    Rigidbody2D rib;
    /// <summary>
    /// True while a unit holds the bow; DrawBowLine bends the string by power only in this state.
    /// </summary>
    bool OnUnit = true;

    private void Awake() {
        Debug.Log("AwaKKKKKKE");
        // Needs a LineRenderer in a child and a Rigidbody2D on this object, because ResetPooling
        // on enable already uses rib.
        bowLine = GetComponentInChildren<LineRenderer>();
        bowLine.sortingLayerName = "StickMan";
        bowLine.sortingOrder = 0;
        rib = GetComponent<Rigidbody2D>();
    }

    private void OnEnable() {
        Debug.Log("ONEEEEEEENBLE");
        ResetPooling();
    }

    private void Update() {
        DrawBowLine();
    }

    /// <summary>
    /// The hand IK target is parented to centerBowPos, so when DrawBowLine moves the string center
    /// the drawing hand follows it.
    /// </summary>
    public void Setup(Transform parent, Transform hankIK, BaseUnit controlUnit) {
        transform.SetParent(parent);
        transform.position = parent.position;
        transform.rotation = parent.rotation;
        transform.localScale = Vector3.one;

        // Ik
        hankIK.SetParent(centerBowPos);
        hankIK.localPosition = Vector3.zero;
        hankIK.rotation = centerBowPos.rotation;
        hankIK.localScale = Vector3.one;
        this.controlUnit = controlUnit;
    }

    /// <summary>
    /// A non-Normal arrow already on the string blocks any replacement, so a Power arrow stays
    /// until it is shot; a Normal arrow is hidden and replaced.
    /// </summary>
    public void InsertArrow(ArrowType arrowType, string arrowLayerName) {
        if (currentArrow != null) {
            if (currentArrow.Type != ArrowType.Normal) {
                return;
            }
            currentArrow.gameObject.SetActive(false);
        }
        var go = ArrowFactory.Instance.Spawn(arrowType);
        currentArrow = go.GetComponent<Arrow>();
        currentArrow.Reset();
        // The caller's layer name sets which layer the new arrow is on, so each unit's arrows sit
        // on that unit's own layer.
        currentArrow.gameObject.layer = LayerMask.NameToLayer(arrowLayerName);
        currentArrow.transform.SetParent(arrowHolder);
        Util.ResetTransform(currentArrow.transform);
    }

    public void Shoot() {
        if (currentArrow != null) {
            // The arrow is unparented first so that after release it no longer moves with the bow.
            currentArrow.transform.SetParent(null);
            power = Mathf.Clamp(power, 0f, 1f);
            // The force points along the bow's right axis; for example, power 0.5 and XBowPower 40
            // give a force of 20 along transform.right.
            var force = transform.right * power * gameConfig.XBowPower;
            currentArrow.Shoot(force, controlUnit);
            // Clearing the arrow makes further Shoot calls do nothing until InsertArrow runs
            // again; resetting power lets the string spring back to rest.
            currentArrow = null;
            power = 0;
        }
    }

    public void ShootExactly(float Velocity, float angle) {
        if (currentArrow != null) {
            currentArrow.transform.SetParent(null);
            power = Mathf.Clamp(power, 0f, 1f);
            float angleInRadians = angle * Mathf.Deg2Rad;

            // The velocity is split into components; for example, Velocity 10 at 30 degrees gives
            // (8.66, 5).
            Vector2 force = new Vector2(Velocity * Mathf.Cos(angleInRadians), Velocity * Mathf.Sin(angleInRadians));
            currentArrow.ShootWithVelocity(force, controlUnit);
            currentArrow = null;
            power = 0;
        }
    }

    public void Fall() {
        transform.SetParent(null);
        rib.isKinematic = false;
        // A random impulse of up to magnitude 2 makes the dropped bow tumble.
        rib.AddForce(Random.insideUnitCircle * 2, ForceMode2D.Impulse);
        OnUnit = false;
        if (currentArrow) {
            currentArrow.Fall();
            currentArrow = null;
        }
        // The bow is deactivated after the shared five-second wait; the next OnEnable restores its
        // held state.
        StartCoroutine(Deactive());
    }

    void ResetPooling() {
        transform.SetParent(null);
        rib.isKinematic = true;
        rib.velocity = Vector2.zero;
        rib.angularVelocity = 0;
        OnUnit = true;
    }

    IEnumerator Deactive() {
        yield return delayHiden;
        gameObject.SetActive(false);
    }

    void DrawBowLine() {
        if (OnUnit) {
            // Interpolates from the midpoint of the two ends toward MaxPos: power 0 gives the
            // midpoint, and power 0.5 gives the point halfway to MaxPos.
            centerBowPos.position = Vector3.Lerp((leftBowPos.position + rightBowPos.position) / 2, MaxPos.position, power);
            bowLine.SetPosition(0, leftBowPos.position);
            bowLine.SetPosition(1, centerBowPos.position);
            bowLine.SetPosition(2, rightBowPos.position);
        }
        else {
            bowLine.SetPosition(0, leftBowPos.position);
            // Once dropped, the string is drawn straight whatever power is.
            bowLine.SetPosition(1, (leftBowPos.position + rightBowPos.position) / 2);
            bowLine.SetPosition(2, rightBowPos.position);
        }
    }
}
