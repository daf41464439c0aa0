/*
 * Claims one finger at a time: a touch that begins inside screenArea is taken, its world point
 * kept, and each later phase of that finger reports press minus current world point, by OnDragMove
 * while it moves and by OnDragShoot once it ends or is cancelled, which frees the finger.
 */
using System;
using UnityEngine;

/// <summary>
/// Follows the touch that begins in its screen area (in screen fractions) and reports the drag as
/// press point minus current point in world units: pull back to shoot forward.
/// </summary>
public class DragShootController : MonoBehaviour
{
    [SerializeField] private Rect screenArea = new Rect(0, 0, 1, 1);

    public event Action<bool, Vector2> OnDragMove = delegate { };
    public event Action<Vector2> OnDragShoot = delegate { };

    private bool isAllowDrag;
    /// <summary>
    /// -1 means no finger is claimed, so a second finger touching during a drag is ignored.
    /// </summary>
    private int fingerId = -1;
    private Vector3 pressPoint;

    public void AllowDrag(bool isAllow)
    {
        isAllowDrag = isAllow;
        // A drag cut off here raises no shoot when its finger lifts.
        fingerId = -1;
    }

    private void Update()
    {
        if (!isAllowDrag)
        {
            return;
        }
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            Vector3 point = Camera.main.ScreenToWorldPoint(touch.position);
            // On a 1280x720 screen, (960, 360) gives (0.75, 0.5), inside a right-half area
            // Rect(0.5, 0, 0.5, 1).
            var screenPoint = new Vector2(touch.position.x / Screen.width, touch.position.y / Screen.height);
            if (touch.phase == TouchPhase.Began && fingerId < 0 && screenArea.Contains(screenPoint))
            {
                fingerId = touch.fingerId;
                pressPoint = point;
            }
            else if (touch.fingerId == fingerId && touch.phase != TouchPhase.Began)
            {
                Vector2 direction = pressPoint - point;
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    fingerId = -1;
                    OnDragShoot(direction);
                }
                else
                {
                    OnDragMove(true, direction);
                }
            }
        }
    }
}
