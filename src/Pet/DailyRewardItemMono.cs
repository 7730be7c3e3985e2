/*
 * One day's cell in the rewards grid: InitItem sets its value label, icon, day caption and claimed
 * and active backgrounds in one call, and ClaimItem and ActiveItem each flip a single background.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Pet
{
    public class DailyRewardItemMono : MonoBehaviour
    {
        public UI2DSprite rewardIcon;
        public UILabel rewardValueLabel;
        public UILabel dayLabel;
        public GameObject claimedBg;
        public GameObject activeBg;

        public void InitItem(int dayIndex, List<Sprite> icon, bool isClaimed, bool isActive, string rewardValue = "-1")
        {
            // The default "-1" means no value, so the label is hidden.
            if (rewardValue == "-1")
            {
                rewardValueLabel.gameObject.SetActive(false);
            }
            else
            {
                rewardValueLabel.gameObject.SetActive(true);
                rewardValueLabel.text = rewardValue;
            }

            // icon[0] is the active-day sprite and icon[1] the normal one; with two sprites and
            // isActive false, icon[1] is shown, and a missing sprite leaves the previous one in
            // place.
            if (icon.Count > 0 && isActive)
            {
                if (icon[0] != null)
                {
                    rewardIcon.sprite2D = icon[0];
                }
            }
            else if (icon.Count > 1 && icon[1] != null)
            {
                rewardIcon.sprite2D = icon[1];
            }

            dayLabel.text = "Day " + dayIndex;
            claimedBg.SetActive(isClaimed);
            activeBg.SetActive(isActive);
        }

        public void ClaimItem(bool value)
        {
            claimedBg.SetActive(value);
        }

        public void ActiveItem(bool value)
        {
            activeBg.SetActive(value);
        }
    }
}
