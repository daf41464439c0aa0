/*
 * Supplies the base class and helpers that the tests build on. It captures console output into
 * log, resets the host and seeds Random for each test, and offers scene loading, lookups by type
 * and name, reflection reads of fields and arrow shots that act for the players. Test
 * parallelization is disabled for the assembly, so no two tests share the host and console at
 * once.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world, with the game's log captured, and plays as the example does.
/// </summary>
public abstract class World : IDisposable
{
    /// <summary>
    /// Kept so Dispose can put the real console back.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected World()
    {
        Console.SetOut(log);
        Host.Reset();
        // A fixed seed gives each test the same random sequence; a test may reseed before loading.
        UnityEngine.Random.InitState(1);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected static void Load(string scene, int level = 1)
    {
        // The level is set before the scene loads, and 0.2 seconds run so the scene has started
        // when Load returns.
        Singleton<MapGame>.Instance.CurentLevel.Value = level;
        Scenes.Load(scene);
        Host.Run(0.2f);
    }

    protected static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    protected static T Get<T>(object target, string field)
    {
        Type type = target.GetType();
        // Walks up the base types until one declares the field; a name found nowhere ends in a
        // NullReferenceException once the type runs out.
        while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null)
        {
            type = type.BaseType;
        }
        return (T)type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    protected static void Click(string button)
    {
        Object.FindObjectsOfType<Button>().First(b => b.name == button).onClick.Invoke();
    }

    protected static string Text(string name)
    {
        return Object.FindObjectsOfType<Text>().First(t => t.name == name).text;
    }

    protected static bool Shown(string name)
    {
        return Object.FindObjectsOfType<Transform>().Any(t => t.name == name);
    }

    protected static AIEnemy[] Enemies()
    {
        return Object.FindObjectsOfType<AIEnemy>().Where(e => !e.IsDead).ToArray();
    }

    protected static float Health(BaseUnit unit)
    {
        // Health is the fill of the unit's health bar image: 1 when full, 0.5 after one body hit.
        return Get<Image>(unit.GetComponentInChildren<HealthBar>(), "fillImage").fillAmount;
    }

    protected static Arrow[] Flying()
    {
        return Object.FindObjectsOfType<Arrow>().Where(a => a.transform.parent == null && !a.GetComponent<Rigidbody2D>().isKinematic).ToArray();
    }

    /// <summary>
    /// An arrow of the owner's flies into the unit's body part from one unit to its left.
    /// </summary>
    protected static void Hit(BaseUnit unit, BodyType part, BaseUnit owner, ArrowType type = ArrowType.Normal)
    {
        Shoot(unit.GetComponentsInChildren<BodyElement>().First(e => e.BodyType == part).transform.position, owner, type);
    }

    protected static Arrow Shoot(Vector3 target, BaseUnit owner, ArrowType type = ArrowType.Normal)
    {
        var arrow = ArrowFactory.Instance.Spawn(type).GetComponent<Arrow>();
        arrow.Reset();
        // Placed one unit left of the target and sent right at 20 units per second, the arrow
        // covers 2 units in the 0.1 seconds run, so it passes through the target.
        arrow.transform.position = target - Vector3.right;
        arrow.ShootWithVelocity(new Vector2(20, 0), owner);
        Host.Run(0.1f);
        return arrow;
    }

    /// <summary>
    /// An item of that type from the scene's spawner, put at the point and collected by the owner's
    /// arrow.
    /// </summary>
    protected static BaseItem Collect(ItemType type, BaseUnit owner, Vector3 at)
    {
        // Picks the spawner's prefab of that item type; First throws if there is none.
        var prefab = Get<System.Collections.Generic.List<GameObject>>(Find<ItemSpawner>(), "itemPrefabs").First(p => p.GetComponent<BaseItem>().Type == type);
        var item = Object.Instantiate(prefab, at, Quaternion.identity).GetComponent<BaseItem>();
        Shoot(at, owner);
        return item;
    }
}
