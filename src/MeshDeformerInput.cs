/*
 * Each Update sends up to maxTouches touches through a main-camera raycast, raises the hit point
 * by forceOffset along world up and passes it with the touch's fingerId to MeshDeformer.Instance.
 * Start keeps time at normal speed and the screen awake.
 */
using UnityEngine;

public class MeshDeformerInput : MonoBehaviour
{
    public UILabel debugLabel;

    public int maxTouches = 4;
    public float force = 10.0f;
    public float forceOffset = 0.1f;

    private void Start()
    {
        Time.timeScale = 1f;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Update()
    {
        TouchInput();
    }

    void HandleInput()
    {
        ApplyForceToPoint(Input.mousePosition, 0);
    }

    void TouchInput()
    {
        for (int i = 0; i < Input.touches.Length; i++)
        {
            // Touches past maxTouches are ignored; with the default of 4, the fifth finger does
            // nothing.
            if (i == maxTouches)
                break;

            ApplyForceToPoint(Input.touches[i].position, Input.touches[i].fingerId);
        }
    }

    private void ApplyForceToPoint(Vector3 point, int finger = 0)
    {
        Ray inputRay = Camera.main.ScreenPointToRay(point);
        RaycastHit hit;
        if (Physics.Raycast(inputRay, out hit))
        {
            Vector3 forcePoint = hit.point;
            forcePoint += Vector3.up * forceOffset;
            MeshDeformer.Instance.AddDeformingForce(forcePoint, force, finger);
        }
    }
}
