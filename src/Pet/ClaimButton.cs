/*
 * Greys out or restores a button and its child label, toggling its collider so clicks stop or
 * resume, and forwards each click to the DailyRewardsController instance fetched in Start; if none
 * was found an error is logged and clicks do nothing.
 */
using UnityEngine;

namespace Pet
{
    public class ClaimButton : MonoBehaviour
    {
        UI2DSprite buttonSprite;
        Collider buttonCollider;
        UILabel claimLabel;
        DailyRewardsController drc;
        public bool isEnabled = true;

        void Awake()
        {
            buttonSprite = GetComponent<UI2DSprite>();
            buttonCollider = GetComponent<Collider>();
            claimLabel = GetComponentInChildren<UILabel>();
        }

        void Start()
        {
            drc = DailyRewardsController.Instance;

            if (drc == null)
            {
                Debug.LogError("DailyRewardsController.Instance not found!");
            }
        }

        void OnClick()
        {
            if (drc != null)
            {
                drc.ClaimReward();
            }
        }

        public void DisableButton()
        {
            isEnabled = false;

            buttonSprite.color = claimLabel.color = Color.gray;
            // Turning the collider off is what stops clicks; the grey tint is only visual.
            buttonCollider.enabled = false;
        }

        public void EnableButton()
        {
            isEnabled = true;

            buttonSprite.color = claimLabel.color = Color.white;
            buttonCollider.enabled = true;
        }

    }
}
