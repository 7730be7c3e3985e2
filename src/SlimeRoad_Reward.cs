/*
 * Sets the text and colour of a reward popup's two labels together.
 */
using UnityEngine;

public class SlimeRoad_Reward : MonoBehaviour
{
    public UILabel rewardLabel_streak;
    public UILabel rewardLabel_value;

    /// <summary>
    /// Both labels change in one call, so they always show the same reward.
    /// </summary>
    public void ChangeText(string labelStreak, string labelValue)
    {
        rewardLabel_streak.text = labelStreak;
        rewardLabel_value.text = labelValue;
    }

    public void ChangeColor(Color _clr)
    {
        rewardLabel_streak.color = _clr;
        rewardLabel_value.color = _clr;
    }

    /// <summary>
    /// Destroys the reward popup when its tween finishes.
    /// </summary>
    public void EndTween()
    {
        Destroy(this.gameObject);
    }
}
