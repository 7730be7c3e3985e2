// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenColor, TweenFill): while enabled,
// a tween moves its factor linearly by the frame's unscaled time over its duration (after its delay), applies the value,
// and when a one-shot tween ends it switches itself off and runs its onFinished list.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    /// <summary>
    /// This is private here, so finish handlers cannot ask which tween ended; in NGUI
    /// UITweener.current is public.
    /// </summary>
    static UITweener current;

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime;
    float mDuration;
    float mAmountPerDelta = 1000f;
    float mFactor;

    float amountPerDelta
    {
        get
        {
            if (duration == 0f) return 1000f;
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(1f / duration) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    protected virtual void Start() { DoUpdate(); }
    void Update() { DoUpdate(); }
    void OnDisable() { mStarted = false; }

    void DoUpdate()
    {
        // The stub always uses unscaled time. NGUI's tweens have an ignoreTimeScale flag and use
        // scaled time when it is off.
        float delta = Time.unscaledDeltaTime, time = Time.unscaledTime;
        if (!mStarted)
        {
            delta = 0f;
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += duration == 0f ? 1f : amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current != this)
            {
                UITweener before = current;
                current = this;
                EventDelegate.Execute(onFinished);
                current = before;
            }
        }
        else Sample(mFactor, false);
    }

    /// <summary>
    /// The clamped factor goes straight to OnUpdate, so motion is always linear; NGUI first shapes
    /// it by the tween's method and animationCurve.
    /// </summary>
    void Sample(float factor, bool isFinished) => OnUpdate(Mathf.Clamp01(factor), isFinished);

    public void Play() { Play(true); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        if (!enabled) { enabled = true; mStarted = false; }
        DoUpdate();
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value { get => transform.localPosition; set => transform.localPosition = value; }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get => transform.localScale; set => transform.localScale = value; }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

// Alpha and colour go to the object's widget, else its SpriteRenderer, else its renderer's material.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get => TweenColor.Get(this).a;
        set { Color c = TweenColor.Get(this); c.a = value; TweenColor.Put(this, c); }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    public Color value { get => Get(this); set => Put(this, value); }

    protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

    internal static Color Get(Component c)
    {
        if (c.GetComponent<UIWidget>() is UIWidget w) return w.color;
        if (c.GetComponent<SpriteRenderer>() is SpriteRenderer sr) return sr.color;
        return c.GetComponent<Renderer>().material.color;
    }

    internal static void Put(Component c, Color color)
    {
        if (c.GetComponent<UIWidget>() is UIWidget w) w.color = color;
        else if (c.GetComponent<SpriteRenderer>() is SpriteRenderer sr) sr.color = color;
        else c.GetComponent<Renderer>().material.color = color;
    }
}

public class TweenFill : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value { get => GetComponent<UIBasicSprite>().fillAmount; set => GetComponent<UIBasicSprite>().fillAmount = value; }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}
