/*
 * Resets world rotation to identity every frame, so a rotating parent moves it but never turns it.
 */
using UnityEngine;

public class FreezeRotation : MonoBehaviour 
{
    void Update() 
    {
        transform.rotation = Quaternion.identity;
    }
}
