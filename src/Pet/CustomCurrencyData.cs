/*
 * Holds the crystal balance and saves it to PlayerPrefs after every change. It raises a static
 * change event, adds achievement progress for gains and plays a pickup sound. On the first launch
 * with useStartValue set, it grants startValue once and records this with a separate pref flag.
 * Awake registers the singleton, and if dntDestroyOnLoad is set it keeps the first instance across
 * scenes and destroys later ones.
 */
using UnityEngine;

namespace Pet {
    public class CustomCurrencyData : MonoBehaviour
    {
        public static CustomCurrencyData Instance;

        [Header("Main Settings")]
        public bool dntDestroyOnLoad;
        public bool useStartValue;
        public int startValue;

        [Header("Audio Settings")]
        public AudioClip getCCSound;
        private AudioSource aSource;

        [Header("Runtime Values")]
        public int currentValue;
        public int videoRewardAmount = 100;

        private string startValueEarnPrefKey = "StartValueEarn";

        public delegate void CustomCurrencyChangeEvent(int value);
        /// <summary>
        /// Subscribers receive the new total balance, not the amount that changed.
        /// </summary>
        public static event CustomCurrencyChangeEvent OnCustomCurrencyChange;

        string currentValuePrefKey = "CustomCurrencyValue";

        void Awake()
        {
            InitAwake();
        }

        void InitAwake()
        {
            // Outside play mode Instance is not assigned, but the audio source and the balance are
            // still set up.
            if (Application.isPlaying)
            {
                if (dntDestroyOnLoad)
                {
                    DontDestroyOnLoad(this.gameObject);

                    if (Instance != null)
                    {
                        // Destroy takes effect at the end of the frame, so the rest of this Awake
                        // still runs on the duplicate.
                        Destroy(gameObject);
                    }
                    else
                    {
                        Instance = this;
                    }
                }
                else
                {
                    Instance = this;
                }
            }

            InitAudioSource();
            LoadCurrency();
        }

        public void AddCustomCurrency(int value)
        {
            // There is no lower bound here; callers check the balance before spending.
            currentValue += value;

            SaveCurrency();

            // The event, achievement and sound wait until the start-value flag exists.
            // LoadCurrency sets that flag only after its grant, so the starting amount is saved
            // silently.
            if (PlayerPrefs.HasKey(startValueEarnPrefKey))
            {
                if (OnCustomCurrencyChange != null)
                {
                    OnCustomCurrencyChange(currentValue);
                }

                if (value > 0 && AchieveManager.Instance != null)
                {
                    AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.CollectCrystal, value);
                }

                PlaySound(getCCSound);
            }
        }

        void SaveCurrency()
        {
            PlayerPrefs.SetInt(currentValuePrefKey, currentValue);
            PlayerPrefs.Save();
        }

        void LoadCurrency()
        {
            // Defaults to 0 when nothing has been saved yet.
            currentValue = PlayerPrefs.GetInt(currentValuePrefKey, 0);
            if (useStartValue && !PlayerPrefs.HasKey(startValueEarnPrefKey))
            {
                AddCustomCurrency(startValue);
                PlayerPrefs.SetInt(startValueEarnPrefKey, 1);
                PlayerPrefs.Save();
            }

        }

        public void GetVideoReward()
        {
            AddCustomCurrency(videoRewardAmount);
        }

        #region audio
        void InitAudioSource()
        {
            // A spatialBlend of 0 makes the sound 2D, so its volume does not depend on where the
            // listener is.
            aSource = gameObject.AddComponent<AudioSource>();
            aSource.spatialBlend = 0f;
        }

        public void PlaySound(AudioClip clip)
        {
            aSource.PlayOneShot(clip);
        }
        #endregion
    }
}
