/*
 * Base class for a stickman archer. Awake indexes the BodyElement children by BodyType, gives the
 * unit an X2 bow with a Normal arrow, sets health to 2 and subscribes to arrow-hit events. Aiming
 * goes through UpdateShooting, which turns off the Animator and rotates the right hand; Shoot or
 * ShootExactly then fire through the bow, and a short coroutine puts a new Normal arrow on the
 * string. A hit reduces Health, and Health raises OnHealthChanged; on death the body becomes a
 * ragdoll and the bow drops. Freeze, shield, health and power pickups, and blasts all work on this
 * same state, and subclasses hook in through Dead, BeHit and OnIceEffectComplete.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseUnit : MonoBehaviour {
    [SerializeField]
    string arrowLayerName = default;

    [Header("Bow")]
    protected BaseBow currentBow;
    [SerializeField] Transform bowHolder = default;

    [Header("Ik - Line Bow")]
    [SerializeField] Transform handIk = default;

    [Header("Effects")]
    [SerializeField] Image iceImage = default;
    protected bool IsFreeze;

    [Header("Security")]
    [SerializeField] protected SecurityKeeper securityKeeper = default;

    /// <summary>
    /// Every assignment, including SetHealth and healing, raises OnHealthChanged with (current,
    /// max).
    /// </summary>
    int Health {
        get {
            return health;
        }
        set {
            health = value;
            OnHealthChanged?.Invoke(health, HealthMax);
        }
    }
    int HealthMax;
    int health;
    public event Action<int, int> OnHealthChanged;
    BodyElement[] bodys;
    /// <summary>
    /// Filled with Dictionary.Add, so two body parts with the same BodyType make Awake throw.
    /// </summary>
    Dictionary<BodyType, BodyElement> bodyDic = new Dictionary<BodyType, BodyElement>();
    [HideInInspector] public Transform rightHand;
    Animator animator;
    /// <summary>
    /// Set by the first UpdateShooting call; cleared by a shot, a hit, a freeze or RunIdle.
    /// </summary>
    bool isShooting = false;

    public Transform hipTranforms;
    float iceDuration = 4f;
    /// <summary>
    /// Holds the pending RewindArrow coroutine, so a new shot restarts the delay instead of
    /// starting a second one.
    /// </summary>
    IEnumerator rewindtor;

    public virtual void Awake() {
        animator = GetComponent<Animator>();
        bodys = Util.GetAllTypeInChild<BodyElement>(transform);
        // Removed again in OnDestroy.
        this.RegisterListener(EventID.UnitCollisionArrow, UnitCollisoinArrow);
        foreach (var element in bodys) {
            element.unit = this;
            if (element.BodyType == BodyType.RightHand1) {
                rightHand = element.transform;
            }
            if (element.BodyType == BodyType.Body2) {
                hipTranforms = element.transform;
            }
            bodyDic.Add(element.BodyType, element);
        }
        // The bow has to exist before InsertArrow runs, because InsertArrow forwards to
        // currentBow.
        SetHealth(2);
        SetBow(BowType.X2);
        InsertArrow(ArrowType.Normal);
    }

    /// <summary>
    /// Any previous bow is deactivated before a new one is spawned and attached to bowHolder with
    /// the hand IK.
    /// </summary>
    void SetBow(BowType bowType) {
        if (currentBow != null) {
            currentBow.gameObject.SetActive(false);
            currentBow = null;
        }
        var go = BowFactory.Instance.Spawn(bowType);
        currentBow = go.GetComponent<BaseBow>();
        currentBow.Setup(bowHolder, handIk, this);
    }

    protected void InsertArrow(ArrowType arrowType) {
        currentBow.InsertArrow(arrowType, arrowLayerName);
    }

    protected void UpdateShooting(Vector2 direction, float power) {
        if (IsFreeze)
            return;
        // Units tagged PlayerB pass isEnemy to the angle conversion.
        bool isEnemy = gameObject.CompareTag(TAGS.PlayerB);
        // Angles below 8 or above 170 degrees are dropped; for example, 5 is ignored and 45 goes
        // on to the angle overload.
        float angle = Util.GetAngleFromDirection(direction, isEnemy);

        // prevent shooting behide back
        if (angle < 8f || angle > 170f)
            return;
        UpdateShooting(angle, power);
    }

    protected void UpdateShooting(float angle, float power) {
        if (IsFreeze)
            return;
        // The first call after a reset only sets isShooting, so aim and power take effect from the
        // next call onward.
        if (!isShooting) {
            isShooting = true;
            return;
        }
        // The Animator is turned off so that it does not overwrite the hand rotation set just
        // below.
        if (animator.isActiveAndEnabled) {
            animator.enabled = false;
        }
        rightHand.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
        UpdatePower(power);
    }

    protected void UpdatePower(float power) {
        if (!isShooting) {
            return;
        }
        // Ignored until aiming has started; then the value is clamped to 0..1 and becomes the
        // bow's string draw.
        power = Mathf.Clamp(power, 0f, 1f);
        currentBow.power = power;
    }

    public virtual void Shoot(float power) {
        // Fires only while the Animator is off, which happens once UpdateShooting has taken
        // control of the hand.
        if (IsFreeze || currentBow == null || IsDead || animator.isActiveAndEnabled) {
            return;
        }
        currentBow.power = power;
        currentBow.Shoot();
        isShooting = false;
        if (rewindtor != null) {
            StopCoroutine(rewindtor);
        }
        // After 0.1 seconds the unit goes back to Idle and gets a new Normal arrow.
        rewindtor = RewindArrow(0.1f);
        StartCoroutine(rewindtor);
        SoundManager.Instance.PlayOneShot("shoot");
    }

    public virtual void ShootExactly(Transform target, float angle) {
        if (IsFreeze || currentBow == null || IsDead) {
            return;
        }
        var currentArrow = currentBow.currentArrow;
        if (currentArrow == null) {
            return;
        }
        var gravityScale = currentArrow.GetComponent<Rigidbody2D>().gravityScale;
        var pos = currentArrow.transform.position;
        var targetPos = target.transform.position;
        // Only the vertical part of a random point within ExactlyRadius is added to the target, so
        // the aim varies up and down.
        var randomShooting = UnityEngine.Random.insideUnitSphere * MapIncreamentHard.Instance.ExactlyRadius;
        targetPos += new Vector3(0, randomShooting.y, 0);
        var power = 30f;
        var velocity = Util.CalculateExactlyVelocity(pos, targetPos, angle, gravityScale);

        // set power to show xBow Line
        var _power = velocity / power;
        // The velocity over 30, clamped, only bends the string for display; for example, velocity
        // 15 gives 0.5, and 30 or more gives 1. The shot itself uses velocity directly.
        _power = Mathf.Clamp01(_power);
        currentBow.power = _power;
        isShooting = false;

        // stop animation
        animator.enabled = true;
        // This path skips UpdateShooting, so the Animator is switched back on here.
        animator.SetTrigger("Idle");

        // shoot
        currentBow.ShootExactly(velocity, angle);

        //rewind
        if (rewindtor != null)
            StopCoroutine(rewindtor);
        rewindtor = RewindArrow(0.1f);
        StartCoroutine(rewindtor);
        SoundManager.Instance.PlayOneShot("shoot");
    }

    IEnumerator RewindArrow(float delay) {
        yield return new WaitForSeconds(delay);
        animator.enabled = true;
        animator.SetTrigger("Idle");
        InsertArrow(ArrowType.Normal);
    }

    void UnitCollisoinArrow(object ob) {
        if (IsDead) {
            return;
        }
        var info = (CollisionInfo)ob;
        // The event goes to every unit; only the unit whose instance id matches handles it.
        if (info.UnitId != GetInstanceID()) {
            return;
        }

        Debug.Log("Info Velocity: " + info.Velocity);
        // A headshot deals the whole remaining health; an AIEnemy then pays 30 coins, but only 10
        // when a body shot kills it.
        if (info.bodyType == BodyType.HEADSHOT) {
            TakeDamge(this.Health);
            UIFadeFactory.Instance.MakeHeadShoot(this);
            if (GetType() == typeof(AIEnemy)) {
                UIFadeFactory.Instance.MakeMoveCoin(30, this);
            }
        }
        else {
            TakeDamge(info.Damage);
            if (GetType() == typeof(AIEnemy) && IsDead) {
                UIFadeFactory.Instance.MakeMoveCoin(10, this);
            }
        }
        // While frozen the hit animation is skipped, so the frozen pose stays.
        if (!IsFreeze) {
            BeHit();
        }
        //sprite blood
        ParticleFactory.Instance.MakeBlood(info.Pos, info.Velocity * -1f);
        // On death the body part that was struck takes the knockback; that part's BodyType must be
        // a key in bodyDic.
        if (IsDead) {
            Ragdoll(bodyDic[info.bodyType], info.Velocity);
        }
    }

    void Ragdoll(BodyElement element, Vector2 force) {
        // If the unit stands on a Stone, the stone falls too.
        Transform parentTransform = transform.parent;
        var stone = parentTransform.GetComponent<Stone>();
        if (stone) {
            stone.Fall();
        }
        transform.SetParent(null);
        animator.enabled = false;
        handIk.gameObject.SetActive(false);
        Debug.Log("Element force: " + element.name);
        foreach (var item in bodys) {
            item.StartRagdoll();
        }
        // Only the horizontal part of the hit is used, scaled randomly between 0.5 and 1; for
        // example, force.x 10 becomes 5 to 10.
        element.AddForce(new Vector2(force.x * UnityEngine.Random.Range(0.5f, 1f), 0));
        if (currentBow) {
            currentBow.Fall();
        }
    }

    /// <summary>
    /// Sets both current and maximum health; TakeHealthItem later refills to this maximum.
    /// </summary>
    public virtual void SetHealth(int health) {
        Health = health;
        HealthMax = health;
    }

    public virtual void TakeDamge(int Damage) {
        // On death, UnitDead is posted with whether this unit is PlayerA, Dead runs, and then the
        // die sound plays instead of the hit sound.
        Health -= Damage;
        if (IsDead) {
            this.PostEvent(EventID.UnitDead, gameObject.CompareTag(TAGS.PlayerA));
            Dead();
        }
        if (Health > 0) {
            SoundManager.Instance.PlayOneShot("behit");
        }
        else {
            SoundManager.Instance.PlayOneShot("die");
        }
    }

    /// <summary>
    /// Dead whenever Health is zero or less; the setter ignores its value.
    /// </summary>
    public bool IsDead {
        get {
            return Health <= 0;
        }
        private set { }
    }

    /// <summary>
    /// Clearing ice also calls OnIceEffectComplete; the shield is hidden.
    /// </summary>
    public virtual void Dead() {
        ClearIce();
        securityKeeper.gameObject.SetActive(false);
        Debug.Log("Dead");
    }

    /// <summary>
    /// Arrows stuck in body parts are unparented and deactivated.
    /// </summary>
    protected void ClearArrow() {
        foreach (var item in bodys) {
            var arrows = item.GetComponentsInChildren<Arrow>();
            foreach (var arrow in arrows) {
                arrow.transform.SetParent(null);
                arrow.gameObject.SetActive(false);
            }
        }
    }

    protected virtual void BeHit() {
        isShooting = false;
        animator.enabled = true;
        animator.SetTrigger("Hit");
    }

    protected void RunIdle() {
        animator.enabled = true;
        animator.SetTrigger("Idle");
        isShooting = false;
    }

    #region Ice
    /// <summary>
    /// StopAllCoroutines also cancels a pending RewindArrow on this unit. The ice fill grows to
    /// full in 0.5 seconds, and IceRoutine removes the ice after iceDuration (4 seconds).
    /// </summary>
    public void FreezeIce() {
        iceImage.gameObject.SetActive(true);
        animator.enabled = false;
        isShooting = false;
        StopAllCoroutines();
        StartCoroutine(IceRoutine());
        DOTween
            .To(() => iceImage.fillAmount, x => iceImage.fillAmount = x, 1, 0.5f)
            .Play()
            .OnComplete(() => {
            });
    }

    IEnumerator IceRoutine() {
        IsFreeze = true;
        yield return new WaitForSeconds(iceDuration);
        ClearIce();
    }

    void ClearIce() {
        IsFreeze = false;
        iceImage.gameObject.SetActive(false);
        iceImage.fillAmount = 0;
        OnIceEffectComplete();
    }

    protected virtual void OnIceEffectComplete() {
        Debug.LogWarning("OnIceEffectComplete not implements");
    }

    #endregion

    #region LootItem
    public void TakeHealthItem() {
        if (IsDead) {
            return;
        }
        Health = HealthMax;
        ParticleFactory.Instance.MakeHealth(transform);
    }

    public void TakePowerItem() {
        if (IsDead) {
            return;
        }
        currentBow.InsertArrow(ArrowType.Power, arrowLayerName);
    }

    /// <summary>
    /// The shield pops from scale 0 to 2 with a bounce. Its timer runs on securityKeeper, so
    /// FreezeIce's StopAllCoroutines here does not cut it short, and a new pickup restarts it.
    /// </summary>
    public void TakeSecurity(float delayTime) {
        if (IsDead) {
            return;
        }
        securityKeeper.transform.localScale = Vector3.zero;
        securityKeeper.transform.DOScale(2, 0.5f).SetEase(Ease.OutBounce).Play();
        securityKeeper.gameObject.SetActive(true);
        securityKeeper.StopAllCoroutines();
        securityKeeper.StartCoroutine(SecurityDurationRoutine(delayTime));
    }

    IEnumerator SecurityDurationRoutine(float delayTime) {
        yield return new WaitForSeconds(delayTime);
        securityKeeper.gameObject.SetActive(false);
    }



    public void TakeBoomEffect(ForceBoom forceBoom) {
        if (IsDead) {
            return;
        }
        // An active shield blocks the blast completely.
        if (securityKeeper.gameObject.activeInHierarchy) {
            return;
        }
        if (GetType() == typeof(AIEnemy)) {
            UIFadeFactory.Instance.MakeMoveCoin(20, this);
        }
        // Damage equal to current health always kills.
        TakeDamge(this.Health);
        RagdollByBoom(forceBoom.transform, forceBoom.ForceMagnitude);
    }

    void RagdollByBoom(Transform boomCenter, float force) {
        Transform parentTransform = transform.parent;
        var stone = parentTransform.GetComponent<Stone>();
        if (stone) {
            stone.Fall();
        }
        transform.SetParent(null);
        animator.enabled = false;
        if (handIk != null && handIk.gameObject != null) {
            handIk.gameObject.SetActive(false);
        }
        foreach (var item in bodys) {
            item.StartRagdoll();
        }

        foreach (var item in bodys) {
            // The impulse is force times the offset from the blast center, so parts farther away
            // fly harder; a part 2 units away with force 3 gets an impulse of 6.
            var f = (Vector2)(item.transform.position - boomCenter.position);
            var totalForce = force * f.magnitude * f.normalized;
            item.AddForce(totalForce);
        }
    }
    #endregion

    public float GetHandAngle() {
        // For example, a hand z angle of 135 gives 45.
        return rightHand.localEulerAngles.z - 90f;
    }

    public virtual void OnDestroy() {
        this.RemoveListener(EventID.UnitCollisionArrow, UnitCollisoinArrow);
    }
}
