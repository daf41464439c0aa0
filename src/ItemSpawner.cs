/*
 * Items are spawned at a fixed interval at random points along a line, and inactive instances of
 * each item type are reused. Awake indexes the prefabs by item type. Each loop waits Rate seconds,
 * picks a random prefab, takes a free pooled instance of that type or creates one, and places it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemSpawner : MonoBehaviour
{

	[SerializeField] private Transform StartTransform;

	[SerializeField] private Transform EndTransform;

	[SerializeField] private List<GameObject> itemPrefabs;


	Dictionary<ItemType, GameObject> prefabDiction = new Dictionary<ItemType, GameObject>();

	Dictionary<ItemType, List<GameObject>> itemsPool = new Dictionary<ItemType, List<GameObject>>();



	#region Spawn Controll
	[SerializeField] private bool SpawnOnStart;
	[Header("Spawn Control")]
	public float Rate = 5f;

	#endregion
	void Awake()
	{
		// Two prefabs with the same item type make Dictionary.Add throw here.
		foreach (GameObject gameObject in itemPrefabs)
		{
			BaseItem item = gameObject.GetComponent<BaseItem>();
			prefabDiction.Add(item.Type, gameObject);
		}
		if (SpawnOnStart)
		{
			Spawn();
		}
	}

	public void Spawn()
	{
		// Each call starts another independent loop, so calling it twice doubles how often items
		// appear.
		StartCoroutine(SpawnRoutine());
	}

	IEnumerator SpawnRoutine()
	{
		while (true)
		{

			// Rate is read again on every pass, so a change made elsewhere takes effect at the
			// next wait.
			yield return new WaitForSeconds(Rate);
			GameObject prefabItem = Util.RadomFromList(itemPrefabs);
			var item = Spawn(prefabItem.GetComponent<BaseItem>().Type);
			// Random.value lies in 0..1 and picks a point on the segment; for example, 0.25 places
			// the item a quarter of the way from StartTransform to EndTransform.
			Vector3 itemPos = StartTransform.position + Random.value * (EndTransform.position - StartTransform.position);
			item.transform.position = itemPos;
		}
	}

	GameObject Spawn(ItemType type)
	{
		if (!itemsPool.ContainsKey(type))
		{
			itemsPool.Add(type, new List<GameObject>());
		}
		foreach (var itemObject in itemsPool[type])
		{
			// Items that were hidden after being collected count as free and are reactivated
			// instead of creating a new instance.
			if (!itemObject.activeInHierarchy)
			{
				itemObject.SetActive(true);
				return itemObject;
			}
		}
		GameObject newItem = Instantiate(prefabDiction[type]);
		itemsPool[type].Add(newItem);
		return newItem;

	}
}
