/*
 * Runs the purchase dialogs for the crystal currency. A time-based item opens a reward dialog, and
 * a locked item opens a buy dialog if the balance covers its price, or the no-crystals dialog if
 * not. The balance comes from CustomCurrencyData.Instance, which is cached in Start. While a
 * dialog is open, the item it concerns is subscribed to AdMob.OnRewardedVideoShown, and closing
 * the dialog removes that subscription.
 */
using UnityEngine;

namespace Pet {
    public class CustomCurrencyController : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so the last controller to wake is the one other code reaches.
        /// </summary>
        public static CustomCurrencyController Instance;

        [Header("Reward UI")]
        public GameObject rewardDialogUI;
        public UILabel rewardRewardLabel;

        [Header("No Crystals UI")]
        public GameObject noCrystalsDialogUI;

        [Header("Buy UI")]
        public GameObject buyDialogUI;
        public UILabel buyPriceLabel;

        [Header("Currency Icons")]
        public Sprite defaultCurrencyIconSprite;
        public Sprite customCurrencyIconSprite;

        [HideInInspector]
        public CustomCurrencyLI currentLI;
        [HideInInspector]
        public CustomCurrencyTBI currentTBI;

        /// <summary>
        /// May be null if no CustomCurrencyData exists; then every purchase check fails and the
        /// reward label keeps its old text.
        /// </summary>
        private CustomCurrencyData ccd;

        void OnEnable()
        {
            // Paired with the removal in OnDisable so that a disabled controller no longer reacts
            // to shown videos.
            AdMob.OnRewardedVideoShown += CloseNoCrystalsDialog;
        }

        void OnDisable()
        {
            AdMob.OnRewardedVideoShown -= CloseNoCrystalsDialog;
        }

        void Awake()
        {
            Instance = this;

            Init_Awake();
        }

        void Init_Awake()
        { }

        void Start()
        {
            Init_Start();
        }

        void Init_Start()
        {
            // Read in Start rather than Awake because CustomCurrencyData assigns its Instance in
            // its own Awake, and for objects present at load every Awake runs before any Start.
            ccd = CustomCurrencyData.Instance;
        }

        void ShowVideoBanner()
        {
            // Without an AdMob instance, this only writes a log line.
            if (AdMob.Instance)
            {
                AdMob.Instance.ShowVideoBanner();
            } else
            {
                Debug.Log("Video Show");
            }

        }

        #region Time-based items
        void SetTimeBasedItem(CustomCurrencyTBI item)
        {
            // The item stays subscribed until ClearTimeBasedItem runs from CloseRewardDialog.
            currentTBI = item;
            AdMob.OnRewardedVideoShown += currentTBI.OnVideoShown;
        }

        void ClearTimeBasedItem()
        {
            if (currentTBI != null)
            {
                // Removal uses the same instance method, so it takes out exactly the handler added
                // in SetTimeBasedItem.
                AdMob.OnRewardedVideoShown -= currentTBI.OnVideoShown;
                currentTBI = null;
            }
        }
        #endregion

        #region Lock Items
        void SetLockItem(CustomCurrencyLI LI)
        {
            currentLI = LI;
            AdMob.OnRewardedVideoShown += currentLI.Unlock;
        }

        void ClearLockItem()
        {
            if (currentLI != null)
            {
                AdMob.OnRewardedVideoShown -= currentLI.Unlock;
                currentLI = null;
            }
        }
        #endregion

        /// <summary>
        /// An equal balance is enough: balance 100 and price 100 returns true, while price 101
        /// returns false.
        /// </summary>
        bool CanBuyForCrystals(int price)
        {
            if (ccd && ccd.currentValue >= price)
                return true;

            return false;
        }

        #region Get free of time

        public void ShowRewardDialog(CustomCurrencyTBI customTBI)
        {
            if (ccd)
            {
                // Shows the amount that GetVideoReward would add.
                rewardRewardLabel.text = ccd.videoRewardAmount.ToString();
            }

            SetTimeBasedItem(customTBI);
            rewardDialogUI.SetActive(true);

        }

        public void CloseRewardDialog()
        {
            ClearTimeBasedItem();
            rewardDialogUI.SetActive(false);
        }

        public void RewardDialogYes()
        {
            ShowVideoBanner();
        }

        #endregion

        #region Buy

        public void ShowBuyDialog(CustomCurrencyLI LI)
        {
            // For example, with a balance of 50 and a price of 80 the no-crystals dialog opens and
            // the item is not stored.
            if (CanBuyForCrystals(LI.price))
            {
                buyPriceLabel.text = LI.price.ToString();
                // Clearing first keeps at most one locked item subscribed at a time.
                ClearLockItem();
                SetLockItem(LI);
                OpenBuyDialog();
            }
            else
            {
                OpenNoCrystalsDialog();
            }
        }

        public void OpenBuyDialog()
        {
            buyDialogUI.SetActive(true);
        }

        public void CloseBuyDialog()
        {
            ClearLockItem();
            buyDialogUI.SetActive(false);
        }

        public void BuyDialogYes()
        {
            if (ccd)
            {
                // Pays by adding a negative amount; AddCustomCurrency gives achievement progress
                // only for positive values.
                ccd.AddCustomCurrency(-currentLI.price);
            }

            // Must run before CloseBuyDialog, because that call sets currentLI to null.
            currentLI.Unlock();
            CloseBuyDialog();
        }

        #endregion

        #region No Crystals Dialog

        public void OpenNoCrystalsDialog()
        {
            noCrystalsDialogUI.SetActive(true);
        }

        public void CloseNoCrystalsDialog()
        {
            noCrystalsDialogUI.SetActive(false);
        }

        #endregion

        #region GameController Roulette & Wheel of Fortune

        /// <summary>
        /// Returns true only after the price has been taken; on false the balance is unchanged.
        /// </summary>
        public bool SpinRoulette(int spinPrice)
        {
            if (ccd && CanBuyForCrystals(spinPrice))
            {
                ccd.AddCustomCurrency(-spinPrice);
                return true;
            }

            return false;
        }
        #endregion
    }
}   
