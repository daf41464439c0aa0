using UnityEngine;

public class TestMutilTouch : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        // Lets touches also drive mouse input events.
        Input.simulateMouseWithTouches = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount == 0)
        {
            return;
        }
        // Logs on every frame in which any touch is held. Only the first touch's phase is checked.
        Debug.Log("new touch");
        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
            Debug.Log("Began");
        }
    }
}
