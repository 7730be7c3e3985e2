/*
 * Spins the body with a random torque each frame, and holds it still during the get-ready state.
 */
using UnityEngine;

public class SlimeRoad_RandomRotation : MonoBehaviour
{
    private Rigidbody rb;

    private SlimeRoad_Controller slimeRoad_Controller;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        slimeRoad_Controller = SlimeRoad_Controller.Instance;
    }

    void Update()
    {
        if (slimeRoad_Controller.state != SlimeRoad_Controller_State.S0_GetReady)
        {
            // Applied once per Update, so the total spin grows with the frame rate.
            rb.AddRelativeTorque(Random.insideUnitSphere * 5);
        } else
        {
            rb.angularVelocity = Vector3.zero;
        }
    }
}
