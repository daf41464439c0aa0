using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A dialog that scales in when shown and out when hidden, on unscaled time so it also runs while
/// the game is frozen.
/// </summary>
public class BaseDialog : MonoBehaviour
{
    [SerializeField] private float scaleDuration = 0.2f;

    public virtual BaseDialog Show(Action completion = null)
    {
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        return ScaleTo(1, completion);
    }

    public virtual BaseDialog Hide(Action completion = null)
    {
        return ScaleTo(0, delegate
        {
            gameObject.SetActive(false);
            completion?.Invoke();
        });
    }

    private BaseDialog ScaleTo(float scale, Action completion)
    {
        transform.DOScale(scale, scaleDuration).SetUpdate(true).Play().OnComplete(delegate
        {
            completion?.Invoke();
        });
        return this;
    }
}
