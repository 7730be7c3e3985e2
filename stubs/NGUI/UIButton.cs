// Stand-in for NGUI's UIButton: on NGUI's OnClick message it runs its onClick list; it swaps its target's sprite
// (normalSprite2D) and greys it while disabled. Without a collider it counts as enabled (nothing here raycasts).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public GameObject tweenTarget;
    public Color disabledColor = Color.gray;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    bool mInitDone;
    UIWidget mWidget;
    Color mDefaultColor;
    Sprite mNormalSprite2D;

    void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget.GetComponent<UIWidget>();
        if (mWidget != null) mDefaultColor = mWidget.color;
        if (mWidget is UI2DSprite s) mNormalSprite2D = s.sprite2D;
    }

    public Sprite normalSprite2D
    {
        get { if (!mInitDone) OnInit(); return mNormalSprite2D; }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite2D = value;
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
            if (mWidget != null) mWidget.color = value ? mDefaultColor : disabledColor;
        }
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}
