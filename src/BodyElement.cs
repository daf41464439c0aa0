/*
 * A ragdoll body part: it stays kinematic until StartRagdoll makes its Rigidbody2D dynamic and
 * turns on its hinge, if it has one; after that AddForce pushes it with impulses. BaseUnit sets
 * unit when it indexes its parts.
 */
using UnityEngine;

public class BodyElement : MonoBehaviour {
    public BodyType BodyType;
    Rigidbody2D rib;
    HingeJoint2D hinge;
    public BaseUnit unit;
    GameObject colliderGameObject = default;

    private void Awake() {
        hinge = GetComponent<HingeJoint2D>();
        rib = GetComponent<Rigidbody2D>();
    }

    public void StartRagdoll() {
        rib.isKinematic = false;
        if (hinge) {
            hinge.enabled = true;
        }
    }

    public void AddForce(Vector2 force) {
        rib.AddForce(force, ForceMode2D.Impulse);
    }

    public void SetVelocity(Vector2 velocity) {
        rib.gravityScale = 0;
        rib.velocity = velocity;
    }
}
