// Stand-in for NGUI's UISlider (its UIProgressBar part): a value 0..1 that fills the foreground widget, places the
// thumb along it (left to right) and runs onChange when it changes. The host moves it with Set.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public UIWidget foregroundWidget;
    public Transform thumb;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    float mValue = 1f;
    bool mStarted;

    public float value { get => mValue; set => Set(value, true); }

    public void Set(float input, bool notify)
    {
        float val = Mathf.Clamp01(input);
        if (mValue == val) return;
        mValue = val;
        if (mStarted)
        {
            if (notify && enabled && gameObject.activeInHierarchy) EventDelegate.Execute(onChange);
            ForceUpdate();
        }
    }

    void Start()
    {
        mStarted = true;
        EventDelegate.Execute(onChange);
        ForceUpdate();
    }

    void ForceUpdate()
    {
        if (foregroundWidget is UIBasicSprite sprite) sprite.fillAmount = value;
        if (thumb != null && foregroundWidget != null)
        {
            Vector3[] c = foregroundWidget.localCorners;
            Vector3 local = new Vector3(Mathf.Lerp(c[0].x, c[2].x, value), (c[0].y + c[1].y) * 0.5f, 0f);
            thumb.position = foregroundWidget.transform.TransformPoint(local);
        }
    }
}
