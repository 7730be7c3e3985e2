// Stand-in for NGUI's UIButton: on NGUI's OnClick message it runs its onClick list; it swaps its own widget's sprite
// (normalSprite2D) and greys it while disabled. Without a collider it counts as enabled (clicks come from the host).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    bool mInitDone;
    UIWidget mWidget;
    Color mDefaultColor;

    void OnInit()
    {
        mInitDone = true;
        mWidget = GetComponent<UIWidget>();
        if (mWidget != null) mDefaultColor = mWidget.color;
    }

    public Sprite normalSprite2D
    {
        set
        {
            if (!mInitDone) OnInit();
            if (mWidget is UI2DSprite s) s.sprite2D = value;
        }
    }

    public bool isEnabled
    {
        get
        {
            Collider col = GetComponent<Collider>();
            return enabled && (col == null || col.enabled);
        }
        set
        {
            if (isEnabled == value) return;
            if (!mInitDone) OnInit();
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value; else enabled = value;
            if (mWidget != null) mWidget.color = value ? mDefaultColor : Color.gray;
        }
    }

    protected virtual void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}
