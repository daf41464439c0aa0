/*
 * Pops a coin label up, flies it to a UI element while it shrinks, then runs an optional callback
 * and deactivates itself. Each setter returns the instance, so calls can be chained, and
 * OnCompletion must be called before the flight ends.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MoveCoin : MonoBehaviour
{
    [SerializeField]
    private Text coinText;

    [HideInInspector]
    public int Coin = 1;

    [SerializeField]
    private float Speed;

    private Transform uiTranform;

    private System.Action CompleteAction;

    public MoveCoin SetCoin(int coin)
    {
        coinText.text = coin.ToString();
        return this;
    }

    public MoveCoin StartMoveTo(Transform t)
    {
        uiTranform = t;
        transform.DOScale(2, 0.3f).Play().SetEase(Ease.OutBounce).OnComplete(delegate {
            StartCoroutine(MoveRoutine());
            });
        return this;
    }

    public MoveCoin OnCompletion(System.Action action)
    {
        CompleteAction = action;
        return this;
    }

    private IEnumerator MoveRoutine()
    {
        yield return new WaitForSeconds(0.5f);

        // The UI element's position is treated as a screen point and converted again each frame,
        // so the destination follows the camera.
        Vector3 screenPoint = uiTranform.position;
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(screenPoint);
        float maxDistance = Vector2.Distance(transform.position, worldPos);

        float currentDistance = maxDistance;

        // A coin that starts within 0.1 skips the loop, so maxDistance is never zero when the code
        // divides by it.
        while (currentDistance > 0.1f)
        {
            yield return null;
            currentDistance = Vector2.Distance(transform.position, worldPos);
            // The Lerp from 0 reduces to currentDistance / maxDistance, so the scale falls from 2
            // to 0; with maxDistance 4 and 1 left, the scale is 0.5.
            float scale = Mathf.Lerp(0, maxDistance, currentDistance / maxDistance) / maxDistance;
            transform.localScale = Vector3.one * scale * 2;
            worldPos = Camera.main.ScreenToWorldPoint(screenPoint);
            transform.position = Vector2.MoveTowards(transform.position, worldPos, Speed * Time.deltaTime);
        }

        yield return new WaitForSeconds(0.1f);
        if (CompleteAction != null)
        {
            CompleteAction();
        }
        gameObject.SetActive(false);
    }
}
