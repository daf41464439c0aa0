/*
 * This middle obstacle is shown, spun and faded out by wave events. Appear resets it to its
 * starting position and makes it solid and opaque. FadeExit fades the child arrows and the sprite,
 * then deactivates the object.
 */
using UnityEngine;
using DG.Tweening;

public class MidStone : MonoBehaviour
{



	[SerializeField] private DOTweenAnimation moveInAnimation;
	[SerializeField] private DOTweenAnimation moveAroundAnimation;
	[SerializeField] private DOTweenAnimation rotateAnimation;
	[SerializeField] private SpriteRenderer stoneRender;
	[SerializeField] private float FadeDuration = 0.5f;

	Vector3 originPos;

	void Awake()
	{
		// The position is recorded once so that each Appear can undo any movement from the
		// animations.
		originPos = transform.position;

	}

	public void Appear()
	{

		transform.position = originPos;
		stoneRender.GetComponent<Collider2D>().enabled = true;
		stoneRender.color = Color.white;
		gameObject.SetActive(true);
	}

	public void Rotate()
	{

		rotateAnimation.DOPlay();



	}

	public void FadeExit()
	{
		FadeAllArrow();
		// The collider is turned off before the fade so nothing collides with the stone while it
		// vanishes.
		stoneRender.GetComponent<Collider2D>().enabled = false;
		stoneRender.DOFade(0, FadeDuration).SetDelay(0.1f).Play().OnComplete(() =>
			{
				gameObject.SetActive(false);
			});
	}

	void FadeAllArrow()
	{
		Arrow[] allArrow = GetComponentsInChildren<Arrow>();
		foreach (Arrow arrow in allArrow)
		{

			arrow.FadeForMidStone(FadeDuration);
		}
	}
}
