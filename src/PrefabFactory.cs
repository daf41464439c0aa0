using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns from one prefab per TType value, in the enum's order, reusing inactive ones.
/// </summary>
public class PrefabFactory<T, TType> : Singleton<T> where T : MonoBehaviour where TType : Enum
{
    [SerializeField] private List<GameObject> prefabs;

    public GameObject Spawn(TType type)
    {
        return Util.Spawn(prefabs[Convert.ToInt32(type)]);
    }
}
