/*
 * A time-based reward item that, when available, opens the currency controller's reward dialog and
 * otherwise plays a deny sound; once the video has been shown it grants the video reward for video
 * rewards, records the time, becomes unavailable, refreshes its effect and closes the dialog.
 */
using UnityEngine;
using Pet;

namespace Pet
{
    public class CustomCurrencyTBI : TimeBasedItem
    {
        CustomCurrencyController ccc;

        void Start()
        {
            base.Start();

            ccc = CustomCurrencyController.Instance;

            CheckLastTimeOnStart();
            CreateAnalitycsEvent();
        }

        public override void OnVideoShown()
        {
            if (available)
            {
                if (rewardType == TypeOfReward.Video && CustomCurrencyData.Instance != null)
                {
                    CustomCurrencyData.Instance.GetVideoReward();
                }

                UpdateLastTime();
                available = false;
                UpdateEffect();

                ccc.CloseRewardDialog();
            }
        }

        public override void ShowUserDialog()
        {
            if (available)
            {
                ccc.ShowRewardDialog(this);
            }
            else
            {
                vc.PlaySound(vc.denySound);
            }
        }
    }
}
