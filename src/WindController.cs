using System.Collections;
using UnityEngine;

/// <summary>
/// After DelayTime seconds, this changes the 2D wind every ChangeWindDuration seconds by adding the
/// wind, in place of the last one, to the x component of the global Physics2D.gravity.
/// </summary>
public class WindController : MonoBehaviour {
    public float CurrentWind;
    WaitForSeconds changeWait;
    public float WindMax = 10f;
    public float ChangeWindDuration = 2f;
    public float DelayTime = 100f;
    private void Start() {
        changeWait = new WaitForSeconds(ChangeWindDuration);
    }


    private void Force() {
        Transform target = null;
        float ToTheTargetDegre = 0f;

        var pBody = GetComponent<Rigidbody>();

        //variables we need to know (consts and precalcs)
        Vector3 p = target.position;
        float gravity = Physics.gravity.magnitude;
        float angle = ToTheTargetDegre * Mathf.Deg2Rad;

        #region idk

        // Positions of this object and the target on the same plane
        Vector3 planarTarget = new Vector3(p.x, 0, p.z);
        Vector3 planarPostion = new Vector3(transform.position.x, 0, transform.position.z);

        // Planar distance between objects
        float distance = Vector3.Distance(planarTarget, planarPostion);
        // Distance along the y axis between objects
        float yOffset = transform.position.y - p.y;

        // This is the projectile launch speed for a fixed angle. It needs distance × tan(angle) +
        // yOffset to be greater than 0, or else the square root is NaN.
        float initialVelocity = (1 / Mathf.Cos(angle)) * Mathf.Sqrt((0.5f * gravity * Mathf.Pow(distance, 2)) / (distance * Mathf.Tan(angle) + yOffset));

        Vector3 velocity = new Vector3(0, initialVelocity * Mathf.Sin(angle), initialVelocity * Mathf.Cos(angle));

        // Rotate our velocity to match the direction between the two objects
        float angleBetweenObjects = Vector3.Angle(Vector3.forward, planarTarget - planarPostion);
        Vector3 finalVelocity = Quaternion.AngleAxis(angleBetweenObjects, Vector3.up) * velocity;

        // Fire!
        pBody.velocity = finalVelocity;
        #endregion
    }

    public void StartWind() {
        StartCoroutine(WindRoutine());
    }

    public void EndWind() {
        StopAllCoroutines();
        Physics2D.gravity -= new Vector2(CurrentWind, 0);
        CurrentWind = 0;
    }

    IEnumerator WindRoutine() {
        yield return new WaitForSeconds(DelayTime);
        while (true) {
            // Wind is between 1 and WindMax in strength, and its direction is picked by a coin
            // flip.
            float sign = Random.value > 0.5f ? -1: 1;
            Physics2D.gravity -= new Vector2(CurrentWind, 0);
            CurrentWind = sign * Random.Range(1, WindMax);
            Physics2D.gravity += new Vector2(CurrentWind, 0);
            yield return changeWait;
        }
    }
}
