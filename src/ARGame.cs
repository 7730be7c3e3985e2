/*
 * Runs the slime play session as a singleton component. Awake freezes game time, and Open resumes
 * it after restoring any saved boost timers from PlayerPrefs. While started, Update counts down
 * coin and crystal spawn timers, running them twice as fast during x2 boosts, and asks
 * SwimmingObjectsController to spawn items; it also drains the boost and money-bonus timers and
 * saves them now and then. LateUpdate watches MeshDeformer for touches to loop the slime sound and
 * pay currency faster the longer a touch lasts. The other methods switch panels, map sliders to
 * slime settings, pick sounds and toggle ambient music.
 */
using UnityEngine;

public class ARGame : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so other scripts can reach this component without holding a reference.
    /// </summary>
    public static ARGame Instance;

    [Header("General")]
    public bool isStarted;
    private int itemIndex;
    public GameObject activeGameItem;
    /// <summary>
    /// Loaded from PlayerPrefs in Start; modes 3 and 7 turn off coin and crystal generation and the
    /// restoring of saved boosts.
    /// </summary>
    public int mode;
    /// <summary>
    /// Holds the touch state from the previous frame, so LateUpdate reacts once on press and once
    /// on release instead of every frame.
    /// </summary>
    public bool isTouch;

    [Header("GameBackground")]
    public UI2DSprite gameBackground;
    public Sprite[] GameBackgroundSprite;

    [Header("GameSounds")]
    public BtnSlimeSound[] btnsSlimeSound;
    public GameObject windowSounds;
    public AudioClip[] slimeSounds;
    public AudioClip currentSlimeSound;

    [Header("Color Panel _ 2")]
    public GameObject colorPanel;
    public GameObject btnChangeColor;

    [Header("FOV")]
    public float basicFOV;
    public float mode4FOV;

    [Header("Bonus Multiplier")]
    public bool isBonusActivate;
    public float timer_Bonus;
    public GameObject bonusIcon;
    public UI2DSprite bonusBar;

    [Header("Touch Multiplier")]
    public float rewardMultiplier;
    public float timer_Touch;
    public float timer_SpawnCoin;
    public bool X2_Spawn_Coin;
    /// <summary>
    /// Seconds left in the coin boost; mirrored to PlayerPrefs so Open can restore it.
    /// </summary>
    float X2_Spawn_Coin_timer;
    public GameObject X2_Spawn_Coin_Icon;
    public UI2DSprite X2_Spawn_Coin_Progress;
    public float timer_SpawnCrystal;
    public bool X2_Spawn_Crystal;
    float X2_Spawn_Crystal_timer;
    public GameObject X2_Spawn_Crystal_Icon;
    public UI2DSprite X2_Spawn_Crystal_Progress;

    [Header("Settings")]
    public GameObject btnSettingsUI;
    public SlimeSetting settings;
    public GameObject windowSettings;
    public UISlider slider_1;
    public UISlider slider_2;
    public UISlider slider_3;

    Vector3 controlsVector = Vector3.zero;
    MeshDeformer meshDeformerScript;
    public GameObject BonusPanel;
    public BonusStar[] bonuses;

    public float bonusMultiplierMoney = 2;

    public float timeBonus = 120;

    [Header("Coin")]
    public float baseTimeSpawnCoin = 5;
    public float timeRandomCoin = 2;
    public float timeDestroyCoin = 5;
    public float X2_Spawn_Coin_time = 120;

    [Header("Crystal")]
    public float baseTimeSpawnCrystal = 5;
    public float timeRandomCrystal = 2;
    public float timeDestroyCrystal = 5;
    public float X2_Spawn_Crystal_time = 120;

    public void CheckAllBonuses()
    {
        for (int i = 0; i < bonuses.Length; i++)
        {
            bonuses[i].Check();
        }
    }

    void Awake()
    {
        Instance = this;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Scaled deltaTime is zero while timeScale is 0, so every timer in Update stays frozen
        // until Open sets it back to 1.
        Time.timeScale = 0;

        // Gives 50 physics steps per second.
        Time.fixedDeltaTime = 1f / 50f; //0.02f

        BonusPanel.SetActive(false);
    }

    void Start()
    {
        // Cached while the item is still active because LateUpdate polls it every frame, even
        // before Open runs.
        meshDeformerScript = activeGameItem.GetComponent<MeshDeformer>();
        activeGameItem.SetActive(false);

        mode = PlayerPrefs.GetInt("mode");
        // GetInt returns 0 for a missing key, so the first sound is used on a fresh install; the
        // index must fit both slimeSounds and btnsSlimeSound.
        ChangeSlimeSound(PlayerPrefs.GetInt("SlimeGame_SlimeSoundNum"));
    }

    /// <summary>
    /// Open passes false so the remaining time it loaded is kept instead of restarting at the full
    /// timeBonus.
    /// </summary>
    public void ActivateBonus(bool resetTimer = true)
    {
        isBonusActivate = true;
        bonusIcon.SetActive(true);
        if (resetTimer) timer_Bonus = timeBonus;
    }

    public void Activate_X2_Coin(bool resetTimer = true)
    {
        X2_Spawn_Coin = true;
        X2_Spawn_Coin_Icon.SetActive(true);
        if (resetTimer) X2_Spawn_Coin_timer = X2_Spawn_Coin_time;
    }

    public void Activate_X2_Crystal(bool resetTimer = true)
    {
        X2_Spawn_Crystal = true;
        X2_Spawn_Crystal_Icon.SetActive(true);
        if (resetTimer) X2_Spawn_Crystal_timer = X2_Spawn_Crystal_time;
    }

    public bool IsCanGenerateCoinAndCrystal()
    {
        return mode != 3 && mode != 7;
    }

    void Update()
    {
        if (isStarted)
        {
            //SPAWN COIN ____________________________
            if (IsCanGenerateCoinAndCrystal())
            {
                if (!X2_Spawn_Coin)
                {
                    timer_SpawnCoin -= Time.deltaTime;
                }
                else
                {
                    // The spawn countdown runs at double speed, so with the defaults a 3–7 s
                    // interval passes in 1.5–3.5 s of real time.
                    timer_SpawnCoin -= Time.deltaTime * 2;

                    X2_Spawn_Coin_timer -= Time.deltaTime;
                    // The bar empties as the boost runs out; 60 s left of 120 gives 0.5.
                    X2_Spawn_Coin_Progress.fillAmount = X2_Spawn_Coin_timer / X2_Spawn_Coin_time;
                    if (X2_Spawn_Coin_timer <= 0)
                    {
                        X2_Spawn_Coin = false;
                        X2_Spawn_Coin_Icon.SetActive(false);
                        // Writing 0 stops Open from reviving a boost that has already expired.
                        PlayerPrefs.SetFloat("ARGame_X2_Spawn_Coin_timer", 0);
                    }

                    // Saves only every 100th frame, about every 1.7 s at 60 fps, so a restart may
                    // restore slightly more time than was left.
                    if (Time.frameCount%100 == 0) PlayerPrefs.SetFloat("ARGame_X2_Spawn_Coin_timer", X2_Spawn_Coin_timer);
                }

                if (timer_SpawnCoin <= 0)
                {
                    SwimmingObjectsController.Instance.GenerateCoin();
                    // The next interval is random in base ± spread; with the defaults that is 3 to
                    // 7 seconds.
                    timer_SpawnCoin = baseTimeSpawnCoin + Random.Range(-timeRandomCoin, timeRandomCoin);
                }
                //SPAWN COIN ____________________________

                //SPAWN CRYSTAL ____________________________
                if (!X2_Spawn_Crystal)
                {
                    timer_SpawnCrystal -= Time.deltaTime;
                }
                else
                {
                    timer_SpawnCrystal -= Time.deltaTime * 2;

                    X2_Spawn_Crystal_timer -= Time.deltaTime;
                    X2_Spawn_Crystal_Progress.fillAmount = X2_Spawn_Crystal_timer / X2_Spawn_Crystal_time;
                    if (X2_Spawn_Crystal_timer <= 0)
                    {
                        X2_Spawn_Crystal = false;
                        X2_Spawn_Crystal_Icon.SetActive(false);
                        PlayerPrefs.SetFloat("ARGame_X2_Spawn_Crystal_timer", 0);
                        // When the crystal boost ends, the second bonus entry is called, so
                        // bonuses must hold at least two elements.
                        bonuses[1].BonusSetActive(true);
                    }

                    if (Time.frameCount % 100 == 0) PlayerPrefs.SetFloat("ARGame_X2_Spawn_Crystal_timer", X2_Spawn_Crystal_timer);
                }

                if (timer_SpawnCrystal <= 0)
                {
                    SwimmingObjectsController.Instance.GenerateCrystal();
                    timer_SpawnCrystal = baseTimeSpawnCrystal + Random.Range(-timeRandomCrystal, timeRandomCrystal);
                }
                //SPAWN CRYSTAL ____________________________
            }

            // This block sits outside the mode check, so the money bonus keeps draining in modes 3
            // and 7.
            if (isBonusActivate)
            {
                timer_Bonus -= Time.deltaTime;
                bonusBar.fillAmount = timer_Bonus / timeBonus;
                if (timer_Bonus <= 0)
                {
                    isBonusActivate = false;
                    bonusIcon.SetActive(false);
                    PlayerPrefs.SetFloat("ARGame_Timer_Bonus", 0);
                    bonuses[0].BonusSetActive(true);
                }

                if (Time.frameCount % 100 == 0) PlayerPrefs.SetFloat("ARGame_Timer_Bonus", timer_Bonus);
            }
        }
    }

    void LateUpdate()
    {
        // On the press edge the loop sound starts only if the slime is visible. The release edge
        // resets timer_Touch, so the payout rate falls back to its minimum.
        if (meshDeformerScript.MeshTouched() && !isTouch)
        {
            isTouch = true;
            if (activeGameItem.activeSelf) SoundPlayer.Instance.PlayLoopSound(currentSlimeSound);
        }
        else if (!meshDeformerScript.MeshTouched() && isTouch)
        {
            timer_Touch = 0;
            isTouch = false;
            SoundPlayer.Instance.StopLoopSound();
        }

        if (isTouch)
        {
            timer_Touch += Time.deltaTime;
            UpdateReward();
        }
    }

    float timeLeftToNextReward;
    private void UpdateReward()
    {
        // Works as a unit budget that drains at rewardMultiplier per second. It starts at 0, so
        // the first touch frame pays at once, and a payout frame refills the budget without
        // draining it.
        if (timeLeftToNextReward <= 0f)
        {
            timeLeftToNextReward = 1;
            RewardedVideoController.Instance.AddCurrency(1);
        }
        else
        {
            // Rises from 3 at touch start to 6 after 6 s; 2 s held gives 3 + 1 = 4. At 6 with the
            // bonus ×2 the budget drains at 12 per second, about one currency every 0.083 s plus
            // the payout frame.
            rewardMultiplier = 3f + Mathf.Clamp(timer_Touch, 0f, 6f) * 0.5f;
            timeLeftToNextReward -= Time.deltaTime * rewardMultiplier * (isBonusActivate ? bonusMultiplierMoney : 1f);
        }
    }

    public void Open()
    {
        Camera.main.fieldOfView = basicFOV;
        activeGameItem.SetActive(true);
        // The coroutine runs on the Grid instance, so its lifetime follows that object rather than
        // this one.
        Grid.Instance.StartCoroutine(Grid.Instance.ClothActivate_Cor());

        RewardedVideoController.Instance.currencyLabel.transform.parent.gameObject.SetActive(true);

        if (RateDialog.Instance != null)
            RateDialog.Instance.canShowInRuntime = false;

        isStarted = true;
        // Unfreezes the timers that Awake stopped.
        Time.timeScale = 1;

        if (IsCanGenerateCoinAndCrystal())
        {
            // A missing key reads as 0, which leaves the bonus off.
            timer_Bonus = PlayerPrefs.GetFloat("ARGame_Timer_Bonus");
            if (timer_Bonus > 0)
            {
                ActivateBonus(false);
            }

            X2_Spawn_Coin_timer = PlayerPrefs.GetFloat("ARGame_X2_Spawn_Coin_timer");
            if (X2_Spawn_Coin_timer > 0)
            {
                Activate_X2_Coin(false);
            }

            X2_Spawn_Crystal_timer = PlayerPrefs.GetFloat("ARGame_X2_Spawn_Crystal_timer");
            if (X2_Spawn_Crystal_timer > 0)
            {
                Activate_X2_Crystal(false);
            }
        }

        // Called after the timers are restored, so the bonus entries are checked against the
        // restored state.
        CheckAllBonuses();
    }

    public void ChangeColorLizun(Color _color)
    {
        // The alpha is forced to 0.78 whatever colour is passed in.
        _color.a = 0.78f;
        activeGameItem.GetComponent<SkinnedMeshRenderer>().material.color = _color;
    }

    /// <summary>
    /// Closing the settings and sound windows keeps only one panel open at a time.
    /// </summary>
    public void OpenColorPanel()
    {
        colorPanel.SetActive(true);

        CloseSettings();
        CloseSounds();
    }

    public void CloseColorPanel()
    {
        colorPanel.SetActive(false);
    }

    public void SettingsWasChanged()
    {
        // Maps stored values back to the 0–1 slider scale, the inverse of UpdateSettings;
        // springForce 10 gives 1.0 and followFinger 150 gives 0.5.
        float slider_1_value = SlimeSettings.Instance.currentSettings.springForce / 10;
        float slider_3_value = SlimeSettings.Instance.currentSettings.followFinger / 300;

        slider_1.Set(slider_1_value, true);
        slider_3.Set(slider_3_value, true);
    }

    public void UpdateSettings()
    {
        // The clamps set the floors: springForce ranges from 0.3 to 10 and followFinger from 3 to
        // 300.
        float springForceSetting = Mathf.Clamp(slider_1.value, 0.03f, 1f);
        float followFingerSetting = Mathf.Clamp(slider_3.value, 0.01f, 1f);

        SlimeSettings.Instance.currentSettings.springForce = springForceSetting * 10;
        SlimeSettings.Instance.currentSettings.followFinger = followFingerSetting * 300;

        // The values are pushed to the live MeshDeformer as well, so they take effect without a
        // reload.
        MeshDeformer.Instance.springForce = SlimeSettings.Instance.currentSettings.springForce;
        MeshDeformer.Instance.sqrMagn_stopFollowToFingerLength = SlimeSettings.Instance.currentSettings.followFinger;
    }

    /// <summary>
    /// Opening one window hides the other two.
    /// </summary>
    public void OpenSettings()
    {
        windowSettings.SetActive(true);

        windowSounds.SetActive(false);
        colorPanel.SetActive(false);
    }

    public void CloseSettings()
    {
        windowSettings.SetActive(false);
    }

    public void ChangeSlimeSound(int num)
    {
        // The index selects both the clip and the highlighted button, and it is saved so that
        // Start restores the choice.
        currentSlimeSound = slimeSounds[num];

        foreach (BtnSlimeSound soundBtn in btnsSlimeSound)
        {
            soundBtn.SetActiveSoundIcon(false);
        }

        btnsSlimeSound[num].SetActiveSoundIcon(true);

        PlayerPrefs.SetInt("SlimeGame_SlimeSoundNum", num);
    }

    public void OpenSounds()
    {
        windowSounds.SetActive(true);

        windowSettings.SetActive(false);
        colorPanel.SetActive(false);
    }

    public void CloseSounds()
    {
        windowSounds.SetActive(false);
    }

    public void ShowIntBanner()
    {
        // The interstitial is skipped when no AdMob instance exists.
        if (AdMob.Instance)
        {
            AdMob.Instance.ShowInterstitialBanner();
        }
    }

    public void BtnMusic()
    {
        // Toggles the ambient source by switching its GameObject on or off.
        ARSelect.Instance.ambientAudioSource.gameObject.SetActive(!ARSelect.Instance.ambientAudioSource.gameObject.activeSelf);

        if (ARSelect.Instance.btnAmbientMusicUI.GetComponent<Tab>() != null)
        {
            // The button's Tab, if it has one, is updated to match the new on/off state.
            ARSelect.Instance.btnAmbientMusicUI.GetComponent<Tab>().TabSetActive(ARSelect.Instance.ambientAudioSource.gameObject.activeSelf);
        }

        if (ARSelect.Instance.ambientAudioSource.gameObject.activeSelf)
        {
            // Playback is restarted explicitly each time the music is switched back on.
            ARSelect.Instance.ambientAudioSource.Play();
        }
    }
}
