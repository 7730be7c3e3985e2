/*
 * Floating reward label spawned for each passed ring: Start sends it along a tween to a random
 * point inside the box from minEndPosition to maxEndPosition, and EndTween removes it.
 */
using UnityEngine;

public class HelixReward : MonoBehaviour
{
    public UILabel rewardLabel;
    public TweenPosition tweenPos;
    public Vector2 minEndPosition;
    public Vector2 maxEndPosition;

    public void ChangeText(string labelText)
    {
        rewardLabel.text = labelText;
    }

    public void ChangeColor(Color _clr)
    {
        rewardLabel.color = _clr;
    }

    void Start()
    {
        tweenPos.to = new Vector3(Random.Range(minEndPosition.x, maxEndPosition.x), Random.Range(minEndPosition.y, maxEndPosition.y), 0);
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();
    }

    /// <summary>
    /// Each passed ring spawns a new popup under rewardsParent, so this is what clears them away.
    /// </summary>
    public void EndTween()
    {
        Destroy(gameObject);
    }
}
