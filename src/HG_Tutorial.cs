/*
 * Tutorial overlay. Off replays its fade tween from the start, disables the component, and
 * destroys its object once the tween's duration has passed.
 */
using UnityEngine;

public class HG_Tutorial : MonoBehaviour {

    public static HG_Tutorial Instance;

    public TweenAlpha tween;

    void Awake()
    {
        Instance = this;
    }

    public void Off()
    {
        tween.ResetToBeginning();
        tween.Play();
        Destroy(gameObject, tween.duration );
        this.enabled = false;
    }

}
