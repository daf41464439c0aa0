/*
 * Limits the PointEffector2D on the same object to colliders on one named layer by turning that
 * name into a single-bit layer mask.
 */
using UnityEngine;

public class SecurityKeeper : MonoBehaviour
{
	PointEffector2D pointEffector;
	void Awake()
	{
		pointEffector = GetComponent<PointEffector2D>();
	}

	void SetColliderMask(string layerNamer)
	{
		int layerNumber = LayerMask.NameToLayer(layerNamer);
		pointEffector.colliderMask = (1 << layerNumber);
	}
}
