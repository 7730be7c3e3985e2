/*
 * Static payout entry points that DailyRewardItem.ClaimReward calls per reward type: money goes to
 * RewardedVideoController and crystals to CustomCurrencyData, each only when that instance exists,
 * while game-item and custom rewards are only logged.
 */
using UnityEngine;

namespace Pet
{
    public class DailyRewardClaimController : MonoBehaviour
    {
        public static void ClaimMoney(int value)
        {
            Debug.Log("Money Added +" + value);

            if (RewardedVideoController.Instance)
            {
                RewardedVideoController.Instance.AddCurrency(value);
            }
        }

        public static void ClaimCrystals(int value)
        {
            Debug.Log("Crystals Added +" + value);

            if (CustomCurrencyData.Instance)
            {
                CustomCurrencyData.Instance.AddCustomCurrency(value);
            }
        }

        public static void ClaimGameItem(string rewardValue)
        {
            Debug.Log("ClaimGameItem +" + rewardValue);
        }

        public static void ClaimCustom(string rewardValue)
        {
            Debug.Log("ClaimCustom +" + rewardValue);
        }
    }
}
