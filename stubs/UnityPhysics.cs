// Stand-in for Unity's plain 2D physics (UnityEngine): each frame a non-kinematic Rigidbody2D moves by
// its velocity and gravity; a circle of a moving body that first overlaps another enabled collider
// sends OnTriggerEnter2D to both objects. Joints and effectors only hold their fields.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Bodies only drift under gravity and report trigger entries between circles, found by centre
    /// distance; colliders never push bodies apart, unlike Unity.
    /// </summary>
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public float gravityScale = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Mass is taken as 1 here; Unity divides the force by the body's mass in both modes.
            velocity += force * (mode == ForceMode2D.Impulse ? 1f : Time.deltaTime);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        internal abstract float Radius { get; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius { get { return radius; } }
    }

    public class HingeJoint2D : Behaviour { }

    public class PointEffector2D : Behaviour
    {
        public int colliderMask = -1;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        internal static void Step(float dt)
        {
            foreach (var body in Host.Live<Rigidbody2D>().Where(b => !b.isKinematic).ToList())
            {
                body.velocity += gravity * body.gravityScale * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            var colliders = Host.Live<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<Tuple<Collider2D, Collider2D>>();
            var entered = new List<Tuple<Collider2D, Collider2D>>();
            foreach (var a in colliders.Where(c => c.GetComponent<Rigidbody2D>() != null && !c.GetComponent<Rigidbody2D>().isKinematic))
            {
                foreach (var b in colliders.Where(c => c != a && Vector2.Distance(c.transform.position, a.transform.position) < c.Radius + a.Radius))
                {
                    var pair = a.GetInstanceID() < b.GetInstanceID() ? Tuple.Create(a, b) : Tuple.Create(b, a);
                    if (now.Add(pair) && !touching.Contains(pair))
                    {
                        entered.Add(pair);
                    }
                }
            }
            touching = now;
            foreach (var pair in entered)
            {
                Host.SendAll(pair.Item1.gameObject, "OnTriggerEnter2D", pair.Item2);
                Host.SendAll(pair.Item2.gameObject, "OnTriggerEnter2D", pair.Item1);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    }
}
