/*
 * Collecting an item records which unit took it, hides the object and plays the collect sound.
 */
using UnityEngine;

public class BaseItem : MonoBehaviour
{
	public ItemType Type;
	private Rigidbody2D rib;

	[HideInInspector] public BaseUnit controllUnit;


	void Awake()
	{
		rib = GetComponent<Rigidbody2D>();
	}




	public virtual void Collected(BaseUnit unit)
	{
		controllUnit = unit;
		gameObject.SetActive(false);
		Singleton<SoundManager>.Instance.PlayOneShot("collectItem");
	}
}
