/*
 * On any trigger contact, this item hides itself and spawns the explosion prefab at its own
 * position, using the prefab's own rotation.
 */
using UnityEngine;

public class BoomItem : BaseItem
{
	[SerializeField] private GameObject boomForceParticle;

	public void Explosition()
	{
		Instantiate(boomForceParticle, transform.position, boomForceParticle.transform.rotation);
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		gameObject.SetActive(false);
		Debug.Log("BoomItem Trigger Enter");
		Explosition();
	}
}
