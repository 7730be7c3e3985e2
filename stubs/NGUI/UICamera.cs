// Stand-in for NGUI's UICamera, only its event delivery: Notify sends an NGUI event message (e.g. "OnClick") to an
// active object, as UICamera does when a touch lands on and leaves a widget's collider. On a camera, a finger going
// down sends OnPress(true) to the object whose collider is under it, and lifting sends OnPress(false) to that object.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    GameObject pressed;

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
        {
            pressed = hit.collider.gameObject;
            Notify(pressed, "OnPress", true);
        }
        else if (Input.GetMouseButtonUp(0) && pressed != null)
        {
            Notify(pressed, "OnPress", false);
            pressed = null;
        }
    }
}
