/*
 * Tube visual placed at the water spawn. SetColors passes a colour list to each tube sprite, and
 * StartTubeAnimation plays the alpha tweens forward. ResetTube moves the tube onto a spawn, 0.7
 * further along z, and rewinds its tweens so the next start plays from the beginning.
 */
using UnityEngine;

public class HG_Tube : MonoBehaviour {

    [Header("Tweens")]
    public TweenAlpha[] tweensAlpha;

    [Header("Tube Sprites")]
    public HG_TubeSprite[] tubeSprites;

    public void SetColors(Color[] colors)
    {
        for(int i =0; i< tubeSprites.Length;i++)
        {
            tubeSprites[i].SetColors(colors);
        }
    }

    public void StartTubeAnimation()
    {
        for(int i =0; i< tweensAlpha.Length;i++)
        {
            tweensAlpha[i].PlayForward();
        }
    }

    public void ResetTube(HG_WaterSpawn _waterSpawn)
    {
        transform.position = _waterSpawn.transform.position + Vector3.forward * 0.7f;
        transform.rotation = _waterSpawn.transform.rotation;

        for (int i = 0; i < tweensAlpha.Length; i++)
        {
            tweensAlpha[i].enabled = false;
            tweensAlpha[i].ResetToBeginning();
        }
    }
}
