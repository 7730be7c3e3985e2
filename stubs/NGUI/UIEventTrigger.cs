// Stand-in for NGUI's UIEventTrigger, its press and release: the scene's EventDelegate lists, run on UICamera's OnPress.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();

    void OnPress(bool isPressed)
    {
        EventDelegate.Execute(isPressed ? onPress : onRelease);
    }
}
