/*
 * Drives a computer archer that, after a delay, swings its arm toward a random angle, fires at the
 * current player, idles and waits again for as long as a target exists. An outer coroutine
 * (CalculatShootor) runs each shot coroutine (shootingtor) to completion; hits, thawing and death
 * stop and restart these handles so that only one aim loop runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIEnemy : BaseUnit
{
    [Header("Fix Speed Enemy")]
    public float IdleTime = 1;

    [Header("Fix Power AI")]
    [Range(0.1f, 1)]
    [SerializeField]
    private float MinPower = 0.6f;

    [Range(15, 60)]
    [SerializeField]
    private int RandomAngleMax = 30;

    private float angle;

    private float power;

    private Player target;
    public float currentAngle;

    private IEnumerator CalculatShootor;

    public void Start()
    {
        // With no current player, the shooting loop is never started.
        if (SingleGame.Instance.currentPlayer == null)
        {
            return;
        }
        target = SingleGame.Instance.currentPlayer;

        CalculatShootor = CalculateRoutine();
        StartCoroutine(CalculatShootor);
    }

    private IEnumerator CalculateRoutine()
    {
        // The first shot waits the shared shoot interval, and so does the first shot after each
        // restart from a hit or a thaw.
        yield return new WaitForSeconds(MapIncreamentHard.Instance.EnemyShootSpeed);
        while (target != null)
        {
            if (shootingtor != null)
                StopCoroutine(shootingtor);
            shootingtor = CalculateShooting();
            yield return StartCoroutine(shootingtor);
        }
    }

    private IEnumerator CalculateShooting()
    {
        if (currentBow.currentArrow != null)
        {
            angle = rightHand.localEulerAngles.z;
            // Integer Random.Range excludes the maximum, so targetAngle is 25 to 49 and realAngle
            // is 41 to 65.
            int targetAngle = Random.Range(25, 50);
            int realAngle = 90 - targetAngle;
            float currentPower = 0f;
            // The arm turns 2 degrees per frame until it is within 2 degrees of realAngle:
            // starting at 90 and aiming for 60, it stops at 62 after 14 frames, while power grows
            // by frame time and is capped at 1 after about a second.
            while (System.Math.Abs(Mathf.DeltaAngle(angle, realAngle)) > 2)
            {
                currentPower += Time.deltaTime;
                currentPower = Mathf.Clamp01(currentPower);
                angle -= 2;
                UpdateShooting(angle, currentPower);
                yield return null;
            }

            if (target != null && target.hipTranforms != null)
            {
                ShootExactly(target.hipTranforms, targetAngle);
            }
        }
        yield return StartCoroutine(RunIdleRoutine());
    }

    public override void Dead()
    {
        base.Dead();
        // Halts the shooting loop before the delayed removal.
        StopAllCoroutines();
        StartCoroutine(DeadRoutine(10));
    }

    private IEnumerator DeadRoutine(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        ClearArrow();
        Destroy(gameObject);
    }

    private IEnumerator RunIdleRoutine()
    {
        yield return new WaitForSeconds(0.2f);
        RunIdle();
        yield return new WaitForSeconds(MapIncreamentHard.Instance.EnemyShootSpeed);
    }

    private IEnumerator shootingtor;
    private IEnumerator beHitor;

    protected override void OnIceEffectComplete()
    {
        if (!IsDead)
        {
            if (CalculatShootor != null)
                StopCoroutine(CalculatShootor);
            CalculatShootor = CalculateRoutine();
            StartCoroutine(CalculatShootor);
        }
    }

    protected override void BeHit()
    {
        if (IsDead)
            return;
        if (beHitor != null)
            StopCoroutine(beHitor);
        beHitor = BeHitRoutine();
        StartCoroutine(beHitor);
    }

    private IEnumerator BeHitRoutine()
    {
        // The shot runs as its own coroutine, so stopping only the outer loop would let the
        // current aim continue.
        if (CalculatShootor != null)
            StopCoroutine(CalculatShootor);
        if (shootingtor != null)
            StopCoroutine(shootingtor);
        base.BeHit();
        yield return new WaitForSeconds(0.35f);
        CalculatShootor = CalculateRoutine();
        StartCoroutine(CalculatShootor);
    }
}
