/*
 * Shows the headshot popup: ShowEffect resets the sprite to opaque white at zero scale, scales it
 * up to the size it had in Awake, then fades it out and deactivates it.
 */
using DG.Tweening;
using UnityEngine;

public class HeadShotUI : MonoBehaviour {
    SpriteRenderer render;
    Sequence sequence;
    [SerializeField] float scaleDuration = 0.5f;
    [SerializeField] Ease scaleEase = Ease.OutBounce;
    [SerializeField] float fadeDuration = 1f;

    /// <summary>
    /// Only the x scale is kept, and it is used for all three axes when scaling up.
    /// </summary>
    float ScaleOrigin = 1f;

    private void Awake() {
        render = GetComponent<SpriteRenderer>();
        ScaleOrigin = transform.localScale.x;
    }

    public void ShowEffect() {
        // The renderer is looked up here as well, in case ShowEffect runs before Awake.
        if (render == null) {
            render = GetComponent<SpriteRenderer>();
        }
        render.color = Color.white;
        transform.localScale = Vector3.zero;
        transform
            .DOScale(ScaleOrigin, scaleDuration)
            .SetEase(scaleEase)
            .Play()
            .OnComplete(() => {
                render
                .DOFade(0, fadeDuration)
                .Play()
                .OnComplete(() => {
                    gameObject.SetActive(false);
                });
            });
    }
}
