using UnityEngine;

// The coins (saved under "Currency", shown on currencyLabel) and the lock dialogs of items priced
// in coins: Simple unlocks for a watched video, Shop for its price in coins.
public class RewardedVideoController : MonoBehaviour
{
    public static RewardedVideoController Instance;

    [Header("Currency")]
    public UILabel currencyLabel;
    public int currentCurrency;

    [Header("Simple Lock UI")]
    public GameObject simpleLockDialogUI;

    [Header("Shop Lock UI")]
    public GameObject shopLockDialogUI;
    public UILabel shopPriceLabel;

    [Header("Audio")]
    public AudioClip denySound;
    private AudioSource aSource;

    [HideInInspector]
    public LockItem currentLI;

    string currencyPrefKey = "Currency";

    void OnEnable()
    {
        // A watched video has unlocked the Simple item (SetLockItem), so its dialog closes.
        AdMob.OnRewardedVideoShown += CloseSimpleLockDialog;
    }

    void OnDisable()
    {
        AdMob.OnRewardedVideoShown -= CloseSimpleLockDialog;
    }

    void Awake()
    {
        Instance = this;

        aSource = gameObject.AddComponent<AudioSource>();
        aSource.spatialBlend = 0f;
        currentCurrency = PlayerPrefs.GetInt(currencyPrefKey, 0);
    }

    void Start()
    {
        currencyLabel.text = currentCurrency.ToString();
    }

    // Negative values spend. itemIndex: the lock item bought (-1: none), only logged.
    public void AddCurrency(int value, int itemIndex = -1)
    {
        currentCurrency += value;
        PlayerPrefs.SetInt(currencyPrefKey, currentCurrency);
        currencyLabel.text = currentCurrency.ToString();

        if (itemIndex >= 0)
            Debug.Log("Item " + itemIndex + " bought for " + (-value));
    }

    void ShowVideoBanner()
    {
        if (AdMob.Instance)
        {
            AdMob.Instance.ShowVideoBanner();
        } else
        {
            Debug.Log("Video Show");
        }
    }

    public void PlaySound(AudioClip clip)
    {
        aSource.PlayOneShot(clip);
    }

    #region Lock Items
    // The item stays subscribed until its dialog closes, so a video shown meanwhile unlocks it.
    public void SetLockItem(LockItem LI)
    {
        ClearLockItem();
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

    #region Simple Lock
    public void ShowSimpleLockDialog()
    {
        simpleLockDialogUI.SetActive(true);
    }

    public void CloseSimpleLockDialog()
    {
        ClearLockItem();
        simpleLockDialogUI.SetActive(false);
    }

    public void SimpleLockDialogYes()
    {
        ShowVideoBanner();
    }
    #endregion

    #region Shop Lock
    public void ShowShopLockDialog()
    {
        shopPriceLabel.text = currentLI.price.ToString();
        shopLockDialogUI.SetActive(true);
    }

    public void CloseShopLockDialog()
    {
        ClearLockItem();
        shopLockDialogUI.SetActive(false);
    }

    // Bought when the coins cover its price; otherwise the deny sound, and the dialog stays.
    public void ShopLockDialogYes()
    {
        if (currentCurrency >= currentLI.price)
        {
            AddCurrency(-currentLI.price, currentLI.itemIndex);
            currentLI.Unlock();
            CloseShopLockDialog();
        }
        else
        {
            PlaySound(denySound);
        }
    }
    #endregion
}
