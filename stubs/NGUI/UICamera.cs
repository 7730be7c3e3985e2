// Stand-in for NGUI's UICamera, only its event delivery: Notify sends an NGUI event message (e.g. "OnClick") to an
// active object, as UICamera does when a touch lands on and leaves a widget's collider.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}
