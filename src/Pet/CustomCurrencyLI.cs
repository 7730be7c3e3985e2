/*
 * A lock item priced in one of two currencies. InitLockItem, run from Start, gets the
 * CustomCurrencyController instance, sets the currency icon's sprite to match the currency and
 * shows or hides the icon. ShowLockDialog then hands default-currency locks to RVC's simple or
 * shop dialog and crystal locks to the controller's buy dialog.
 */
using UnityEngine;
using Pet;

namespace Pet
{
    public class CustomCurrencyLI : LockItem
    {
        public CurrencyType currencyType;
        public UI2DSprite currencyIcon;
        public bool useCurrecnyIcon = true;

        CustomCurrencyController ccc;

        void Start()
        {
            InitLockItem();
        }

        public override void InitLockItem()
        {
            base.InitLockItem();

            ccc = CustomCurrencyController.Instance;

            // With no icon assigned in the inspector, it is looked up under this fixed child path.
            if (currencyIcon == null)
            {
                currencyIcon = transform.Find("cc_LockUI/cc_CurrencyContainer/cc_CurrencyIcon").GetComponent<UI2DSprite>();
            }

            if (currencyIcon)
            {
                // Currency types other than these two keep the icon's current sprite.
                if (currencyType == CurrencyType.Default)
                {
                    currencyIcon.sprite2D = ccc.defaultCurrencyIconSprite;
                }
                else if (currencyType == CurrencyType.Crystals)
                {
                    currencyIcon.sprite2D = ccc.customCurrencyIconSprite;
                }
            }

            if (currencyIcon)
            {
                if (!useCurrecnyIcon)
                {
                    currencyIcon.gameObject.SetActive(false);
                }
                else
                {
                    currencyIcon.gameObject.SetActive(true);
                }
            }
        }

        public override void ShowLockDialog()
        {
            if (currencyType == CurrencyType.Default)
            {
                if (RVC != null)
                {
                    // RVC gets this item before a dialog opens; other lock types only register it
                    // and show nothing.
                    RVC.SetLockItem(this);

                    if (typeLock == TypeOfLock.Simple)
                    {
                        RVC.ShowSimpleLockDialog();
                    }
                    else if (typeLock == TypeOfLock.Shop)
                    {
                        RVC.ShowShopLockDialog();
                    }
                }
            }
            else if (currencyType == CurrencyType.Crystals && ccc != null)
            {
                // ccc is only set in InitLockItem, so before that runs this branch does nothing.
                ccc.ShowBuyDialog(this);
            }
        }
    }
}
