/*
 * This explosion acts as soon as it wakes: it pushes every unit whose hip lies within Range, plays
 * a sound, and removes itself after two seconds.
 */
using UnityEngine;

public class ForceBoom : MonoBehaviour
{

	[Range(10, 100)]
	public float ForceMagnitude;
	[SerializeField] private float Range = 3f;


	void Awake()
	{
		MakeEffectToUnit();
		Destroy(gameObject, 2f);
		Singleton<SoundManager>.Instance.PlayOneShot("explosion");

	}
	private void MakeEffectToUnit()
	{
		BaseUnit[] allUnits = FindObjectsOfType<BaseUnit>();
		foreach (BaseUnit unit in allUnits)
		{
			// Distance is measured from each unit's hip transform, and a unit exactly at Range is
			// not affected.
			if (Vector2.Distance(unit.hipTranforms.position, transform.position) < Range)
			{
				unit.TakeBoomEffect(this);
			}
		}
	}
}
