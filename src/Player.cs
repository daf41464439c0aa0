/*
 * Unit controlled by the player through a DragShootController. While the player drags, the drag
 * vector sets both aim and power through UpdateShooting; releasing fires with the last power.
 * Awake gives a 2.5-second shield. On death dragging is turned off, and after 10 seconds stuck
 * arrows are cleared and the object is destroyed; OnDestroy unsubscribes from the controller.
 */
using System.Collections;
using UnityEngine;

public class Player : BaseUnit {
    DragShootController dragController;
    [Header("Delay Shoot")]
    [SerializeField] [Range(0f, 1f)] float DurationDelay = 0.4f;
    float counter = 10.0f;

    public float power = 0;

    public override void Awake() {
        base.Awake();
        TakeSecurity(2.5f);
    }

    private void Update() {
    }

    private void DragController_OnDragShoot(Vector2 direction) {
        if (IsDead) {
            return;
        }
        Shoot(power);
    }

    private void DragController_OnDragMove(bool isDrag, Vector2 direction) {
        if (IsDead) {
            return;
        }
        if (isDrag) {
            counter += Time.deltaTime;
            power = GetPower(direction);
            UpdateShooting(direction, power);
        }
    }

    /// <summary>
    /// Power is a tenth of the drag length; for example, length 5 gives 0.5, and values above 1 are
    /// clamped further down the chain.
    /// </summary>
    float GetPower(Vector2 direction) {
        return direction.magnitude * 0.1f;
    }

    public void SetDrag(DragShootController drag) {
        dragController = drag;
        dragController.OnDragMove += DragController_OnDragMove;
        dragController.OnDragShoot += DragController_OnDragShoot;
        // Drag input is enabled only after both handlers are subscribed.
        dragController.AllowDrag(true);
    }

    public override void Dead() {
        dragController.AllowDrag(false);
        base.Dead();
        // Cancels ice, rewind and other coroutines before scheduling destruction.
        StopAllCoroutines();
        StartCoroutine(DestroyRoutine(10));
    }

    public override void Shoot(float power) {
        if (IsFreeze)
            return;
        base.Shoot(power);
    }

    IEnumerator DestroyRoutine(float delaytime) {
        yield return new WaitForSeconds(delaytime);
        ClearArrow();
        Destroy(gameObject);
    }

    public override void OnDestroy() {
        base.OnDestroy();
        if (dragController == null)
            return;
        dragController.OnDragMove -= DragController_OnDragMove;
        dragController.OnDragShoot -= DragController_OnDragShoot;
    }

}
