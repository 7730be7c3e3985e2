/*
 * Shows the current custom-currency amount in a label and plays a scale pop on each change. Both
 * handlers are attached to the static change event while enabled and detached on disable. Start
 * writes the current value once, so the label is right before any change arrives.
 */
using UnityEngine;

namespace Pet
{
    public class CustomCurrencyLabelUpdater : MonoBehaviour
    {
        public UILabel currencyLabel;
        public TweenScale scaleTween;

        CustomCurrencyData ccd;

        void OnEnable()
        {
            CustomCurrencyData.OnCustomCurrencyChange += UpdateCurrencyLabel;
            CustomCurrencyData.OnCustomCurrencyChange += PlayEffect;
        }

        void OnDisable()
        {
            CustomCurrencyData.OnCustomCurrencyChange -= UpdateCurrencyLabel;
            CustomCurrencyData.OnCustomCurrencyChange -= PlayEffect;
        }

        void Start()
        {
            ccd = CustomCurrencyData.Instance;

            if (currencyLabel == null)
            {
                currencyLabel = GetComponentInChildren<UILabel>();
            }
            if (scaleTween == null)
            {
                scaleTween = GetComponentInChildren<TweenScale>();
                // A tween found on a child starts disabled, so it waits for the first change.
                if (scaleTween != null) scaleTween.enabled = false;
            }

            if (ccd && currencyLabel)
            {
                UpdateCurrencyLabel(ccd.currentValue);
            }
        }

        void UpdateCurrencyLabel(int value)
        {
            if (currencyLabel)
            {
                currencyLabel.text = value.ToString();
            }
        }

        void PlayEffect(int value)
        {
            if (scaleTween)
            {
                // Rewinding first replays the pop from its start even if one is still running.
                scaleTween.ResetToBeginning();
                scaleTween.PlayForward();
            }
        }
    }
}
