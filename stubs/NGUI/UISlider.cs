// Stand-in for NGUI's UISlider (its UIProgressBar part): a value 0..1 that fills the foreground widget, places the
// thumb along it (left to right) and runs onChange when it changes. The host moves it with Set.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public static UISlider current;

    public UIWidget foregroundWidget;
    public Transform thumb;
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    float mValue = 1f;
    bool mStarted;

    public float value
    {
        get => numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue;
        set => Set(value, true);
    }

    public void Set(float input, bool notify)
    {
        float val = Mathf.Clamp01(input);
        if (mValue == val) return;
        float before = value;
        mValue = val;
        if (mStarted && before != value)
        {
            if (notify && enabled && gameObject.activeInHierarchy && EventDelegate.IsValid(onChange))
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
            ForceUpdate();
        }
    }

    void Start()
    {
        mStarted = true;
        if (current == null && onChange != null)
        {
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
        ForceUpdate();
    }

    public void ForceUpdate()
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
