/*
 * Runs a daily reward streak whose day and claim times are kept in PlayerPrefs and checked against
 * server time rather than the device clock. Opening the window fetches the time, then Init loads
 * the stored day, CheckLastTime advances or resets it from the stored next claim date, the reward
 * list is generated or taken from the inspector, and the UI cells are built. Claiming fetches the
 * time again, pays the reward through DailyRewardItem, stores the claim and the next midnight, and
 * refreshes the cells. Between fetches Update runs the clock on frame time and triggers the
 * next-day refresh or a reset when the stored date passes; LateUpdate centers the current cell.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Pet;

namespace Pet
{
    /// <summary>
    /// Each value is a day count; cast to int it gives the loop bound over days and, minus one, the
    /// last day index.
    /// </summary>
    public enum DailyRewardsPeriod
    {
        Weekly = 7,
        Biweekly = 14,
        Monthly = 30
    }

    /// <summary>
    /// Selects the payout path in DailyRewardItem.ClaimReward and the icon and sound entries in
    /// rewardItemSprites.
    /// </summary>
    public enum DailyRewardType
    {
        Money,
        Crystals,
        GameItem,
        Custom
    }

    /// <summary>
    /// Horizontal lays the cells in one row and centers the current one after updates; Custom uses
    /// customTableGridCols columns and a centered scroll pivot.
    /// </summary>
    public enum TableGridType
    {
        Horizontal,
        Custom
    }

    /// <summary>
    /// One day's reward as serialized in the inspector or built by the generator; rewardValue stays
    /// text so game-item and custom rewards can hold any string, while Money and Crystals parse it
    /// with Convert.ToInt32, which throws on non-numeric text.
    /// </summary>
    [System.Serializable]
    public class DailyRewardItem
    {
        public string name;
        public bool rewardClaimed;
        public bool rewardActive;
        public DailyRewardType rewardType;
        public string rewardValue;
        public List<Sprite> rewardIcon = new List<Sprite>();

        public void ClaimReward()
        {
            // Only the in-memory flags change here; the controller stores the claim in PlayerPrefs
            // afterwards.
            rewardActive = false;
            rewardClaimed = true;
            switch (rewardType)
            {
                case DailyRewardType.Money:
                    DailyRewardClaimController.ClaimMoney(Convert.ToInt32(rewardValue));
                    break;
                case DailyRewardType.Crystals:
                    DailyRewardClaimController.ClaimCrystals(Convert.ToInt32(rewardValue));
                    break;
                case DailyRewardType.GameItem:
                    DailyRewardClaimController.ClaimGameItem(rewardValue);
                    break;
                case DailyRewardType.Custom:
                    DailyRewardClaimController.ClaimCustom(rewardValue);
                    break;
            }
        }
    }

    /// <summary>
    /// Sprites and sound for one reward type; icon lookups take the first entry of a type, sound
    /// lookups the first entry of that type that has a sound.
    /// </summary>
    [System.Serializable]
    public class DailyRewardSprite
    {
        public DailyRewardType type;
        public AudioClip getRewardSound;
        public List<Sprite> activeIcons = new List<Sprite>();
    }

    public class DailyRewardsController : MonoBehaviour
    {

        public static DailyRewardsController Instance;

        [Header("Base Settings")]
        public DailyRewardsPeriod rewardsPeriod;

        [Header("Reward Generator Settings")]
        public bool generateDailyRewards;
        public DailyRewardType mainGeneratedRewardType;
        /// <summary>
        /// Seconds past the stored next claim date during which the streak continues; at or beyond
        /// it the cycle resets. In debug it is also the whole wait between claims.
        /// </summary>
        [Tooltip("Defaul value 86401")]
        public int updateDayTime = 86401;
        public List<DailyRewardSprite> rewardItemSprites = new List<DailyRewardSprite>();
        /// <summary>
        /// Start, step and bonus step feed GenerateDailyRewards, which gives every
        /// generatedRewardBonusStep-th day the bonus type.
        /// </summary>
        public int generatedRewardStartValue = 100;
        public int generatedRewardStepValue = 50;
        public int generatedRewardBonusStep = 7;
        public DailyRewardType bonusGeneratedRewardType = DailyRewardType.Crystals;

        [Header("Daily Rewards List")]
        public List<DailyRewardItem> dailyRewards = new List<DailyRewardItem>();

        [Header("Common UI Settings")]
        public GameObject dailyRewardContainer;
        public GameObject offlineDialog;
        public ClaimButton claimButton;
        /// <summary>
        /// openButton must be assigned even with useOpenButton off, since Init and each claim
        /// deactivate it.
        /// </summary>
        public bool useOpenButton;
        public GameObject openButton;
        public bool hideOpenButtonIfRewardClaimed = true;
        public bool closeDailyRewardContainerOnStart;
        /// <summary>
        /// One cell per day, index-aligned with dailyRewards; an empty list lets the generator
        /// build the cells and tells ResetDailyRewards the UI is not built yet.
        /// </summary>
        public List<DailyRewardItemMono> rewardItemsMono = new List<DailyRewardItemMono>();

        [Header("UI Generator Settings")]
        public bool useUIGenerator;
        public GameObject rewardItemPrefab;
        public GameObject rewardItemsContainer;

        [Header("UITable Settings")]
        public bool useTable;
        public UITable uiTableScript;
        public TableGridType tableGridType;
        public int customTableGridCols = 4;

        [Header("ScrollView Settings")]
        public UIScrollView itemsScrollView;
        public GameObject dragScrollView;
        public bool needDragScrollView = true;
        public UICenterOnChild cocScript;

        [Header("Debug variables")]
        public int currentRewardDay = 0;
        public bool debug;
        public UILabel debugCoundownLabel;

        bool updateOnce = true;
        /// <summary>
        /// Set once the next-day refresh has been requested for the current next claim date, so the
        /// countdown requests it only once; a claim clears it.
        /// </summary>
        bool isUpdated = false;
        /// <summary>
        /// True while a next claim date is stored; the per-frame countdown runs only then.
        /// </summary>
        bool needCountDown = false;
        bool needToBeCentered;
        /// <summary>
        /// Server time from the last fetch, advanced by frame time in between.
        /// </summary>
        DateTime currentDate;
        DateTime currentInternetDate;
        DateTime nextClaimDate;
        TimeSpan difference;

        /// <summary>
        /// PlayerPrefs layout: prefKey holds the current day index, prefKey_N holds 1 once day N is
        /// claimed, and prefTimeKey holds the next claim date as DateTime.ToBinary text.
        /// </summary>
        string prefKey = "DailyRewardDay";
        string prefTimeKey = "DailyRewardLastClaimDate";

        void Awake()
        {
            Instance = this;

            if (closeDailyRewardContainerOnStart)
            {
                CloseRewardsWindow();
            }

            // debugCoundownLabel must be assigned even with debug off, since it is hidden here and
            // written each frame by the countdown.
            if (!debug)
            {
                debugCoundownLabel.gameObject.SetActive(false);
            }
        }

        void Update()
        {
            UpdateAvailabilityRuntime();
        }

        /// <summary>
        /// The claim button stays disabled until server time arrives, when Init may enable it;
        /// offline, the reward list is hidden and the offline dialog shown.
        /// </summary>
        void InitRewards()
        {
            claimButton.DisableButton();

            InternetTime.GetInternetTimeSafe(this, (realDate) => 
            {
                // InternetTime returns DateTime.MinValue on failure, the offline marker.
                if (realDate != DateTime.MinValue)
                {
                    currentDate = realDate;
                    Init();

                    dailyRewardContainer.SetActive(true);
                    offlineDialog.SetActive(false);
                }
                else
                {
                    dailyRewardContainer.SetActive(false);
                    offlineDialog.SetActive(true);
                }
            });
        }

        void Init()
        {
            // Order matters: the stored day must be loaded before CheckLastTime advances or resets
            // it, and the rewards list must exist before the cells are built from it.
            currentRewardDay = LoadRewardData();

            CheckLastTime();

            GenerateDailyRewards();

            CreateDailyRewardItemsUI();

            if (!needDragScrollView && dragScrollView != null)
            {
                dragScrollView.SetActive(false);
            }

            // The open button is hidden when unused, or, outside debug, once today's reward is
            // claimed.
            if (!useOpenButton || (hideOpenButtonIfRewardClaimed && ClaimToday() && !debug))
            {
                openButton.SetActive(false);
            }
        }

        public void ClaimReward()
        {
            ClaimCurrentDailyReward();
        }

        void ClaimCurrentDailyReward()
        {
            // Disabling at once keeps further clicks from starting another claim while the time
            // request is pending.
            claimButton.DisableButton();

            InternetTime.GetInternetTimeSafe(this, (realDate) =>
            {
                if (realDate != DateTime.MinValue)
                {
                    currentDate = realDate;
                    // Clearing isUpdated lets the countdown trigger the next-day refresh once the
                    // new next claim date passes.
                    isUpdated = false;

                    dailyRewards[currentRewardDay].ClaimReward();

                    AudioClip rewardSound = GetRewardSoundByType(dailyRewards[currentRewardDay].rewardType);
                    if (rewardSound != null)
                    {
                        SoundPlayer.Instance.PlaySound(rewardSound);
                    }

                    if (!useOpenButton || (hideOpenButtonIfRewardClaimed && ClaimToday() && !debug))
                    {
                        openButton.SetActive(false);
                    }

                    // SaveRewardData writes the claimed flag that UpdateDailyRewards then reads
                    // back, so the save must come first; it also stores the next claim date from
                    // the fresh time.
                    SaveRewardData();
                    UpdateDailyRewards();
                    UpdateDailyRewardItemsUI();
                }
                else
                {
                    dailyRewardContainer.SetActive(false);
                    offlineDialog.SetActive(true);
                }
            });
        }

        public bool ClaimToday()
        {
            if (dailyRewards[currentRewardDay].rewardClaimed)
            {
                return true;
            }

            return false;
        }

        void SaveRewardData()
        {
            DebugLog("Save Reward Data!");

            UpdateLastTime();

            PlayerPrefs.SetInt(prefKey, currentRewardDay);
            PlayerPrefs.SetInt(prefKey + "_" + currentRewardDay, 1);
            PlayerPrefs.Save();
        }

        public void UpdateLastTime()
        {
            // Time left to midnight of currentDate's day: at 22:30:15 this is 1 h 29 min 45 s, so
            // nextClaimDate is 00:00:00 of the next day.
            TimeSpan timeToNextClaim = new TimeSpan(0, 24 - currentDate.Hour-1, 60 - currentDate.Minute-1, 60 - currentDate.Second);

            if (debug)
            {
                // In debug the next claim is updateDayTime seconds from now instead.
                timeToNextClaim = new TimeSpan(0, 0, updateDayTime);
            }

            nextClaimDate = currentDate.Add(timeToNextClaim);

            PlayerPrefs.SetString(prefTimeKey, nextClaimDate.ToBinary().ToString());

            needCountDown = PlayerPrefs.HasKey(prefTimeKey);
        }
        
        int LoadRewardData()
        {
            return PlayerPrefs.GetInt(prefKey, 0);
        }

        void CheckLastTime()
        {
            needCountDown = PlayerPrefs.HasKey(prefTimeKey);

            if (needCountDown)
            {
                // Reads back the DateTime.ToBinary text written by UpdateLastTime.
                nextClaimDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(prefTimeKey, currentDate.ToBinary().ToString())));
                difference = currentDate.Subtract(nextClaimDate);

                DebugLog("Current difference: " + difference.TotalSeconds);

                // From 0 up to updateDayTime seconds past the stored date the streak continues;
                // beyond that window it resets; before the date the day stays and the button stays
                // off.
                if (difference.TotalSeconds >= 0 && difference.TotalSeconds < updateDayTime)  
                {
                    // With a weekly period, days 0 to 5 advance to the next index, while day 6
                    // starts the cycle over.
                    if (currentRewardDay < (int)rewardsPeriod - 1)
                    {
                        currentRewardDay++;
                        claimButton.EnableButton();
                    }
                    else
                    {
                        ResetDailyRewards();
                    }
                    isUpdated = true;     
                }
                else if (difference.TotalSeconds < 0) 
                {
                    isUpdated = false;
                    claimButton.DisableButton();
                }
                else if (difference.TotalSeconds >= updateDayTime) 
                {
                    ResetDailyRewards();
                    isUpdated = true;
                }
            }
        }

        /// <summary>
        /// After today's claim, once the running clock passes the next claim date, fetches server
        /// time and re-runs CheckLastTime to move to the next day; if the current day is unclaimed
        /// and its window has run out, the cycle resets.
        /// </summary>
        void UpdateAvailabilityRuntime()
        {
            if (needCountDown)
            {
                UpdateCurrentDate();

                difference = currentDate.Subtract(nextClaimDate);

                // Negative while waiting for the next claim date, positive once past it.
                debugCoundownLabel.text = ((int)difference.TotalSeconds).ToString();

                if (ClaimToday())
                {
                    // The fetch below completes on a later frame, so without isUpdated each frame
                    // until then would start another.
                    if (difference.TotalSeconds >= 0 && !isUpdated) 
                    {
                        isUpdated = true;
                        DebugLog("Turn on next Reward!");

                        InternetTime.GetInternetTimeSafe(this, (realDate) =>
                        {
                            if (realDate != DateTime.MinValue)
                            {
                                currentDate = realDate;
                                CheckLastTime();
                                UpdateDailyRewards();
                                UpdateDailyRewardItemsUI();
                            }
                            else
                            {
                                dailyRewardContainer.SetActive(false);
                                offlineDialog.SetActive(true);
                            }
                        });
                    }
                }
                else
                {
                    if (difference.TotalSeconds >= updateDayTime) 
                    {
                        ResetDailyRewards();
                    }
                }
            }
        }

        void UpdateCurrentDate()
        {
            // Uses scaled frame time; each server fetch replaces the value.
            currentDate = currentDate.AddSeconds(Time.deltaTime);
        }

        /// <summary>
        /// With generation on, replaces the inspector list with one item per day of the period; in
        /// both cases it then applies the stored claim state.
        /// </summary>
        void GenerateDailyRewards()
        {
            if (generateDailyRewards)
            {
                dailyRewards.Clear();

                // Example with values 100, 50 and 7 over a weekly period: days 1 to 6 pay 100,
                // 150, 250, 400, 600 and 850 of the main type, and day 7 pays 100 of the bonus
                // type.
                int startValue = generatedRewardStartValue;
                int bonusStartValue = generatedRewardStartValue;

                int mainCounter = 0;
                int bonusCounter = 0;

                for (int i = 0; i < (int)rewardsPeriod; i++)
                {
                    DailyRewardItem item = new DailyRewardItem();

                    // Bonus days are counted 1-based; a bonus step of 0 makes this modulo throw
                    // DivideByZeroException.
                    if ((i+1) % generatedRewardBonusStep != 0)
                    {
                        // Each kind grows on its own: the step times the count of earlier days of
                        // that kind is added to its running value.
                        startValue += (generatedRewardStepValue * mainCounter);

                        item.name = mainGeneratedRewardType.ToString() + "_" + startValue;
                        item.rewardType = mainGeneratedRewardType;
                        item.rewardValue = startValue.ToString();

                        mainCounter++;
                    }
                    else
                    {
                        bonusStartValue += (generatedRewardStepValue * bonusCounter);

                        item.name = bonusGeneratedRewardType.ToString() + "_" + bonusStartValue;
                        item.rewardType = bonusGeneratedRewardType;
                        item.rewardValue = bonusStartValue.ToString();

                        bonusCounter++;
                    }

                    // A type with no rewardItemSprites entry gets null.
                    item.rewardIcon = GetRewardIconByType(item.rewardType);

                    dailyRewards.Add(item);
                }
            }

            UpdateDailyRewards();
        }

        /// <summary>
        /// Rebuilds each item's icons and claimed flag from PlayerPrefs; only the current day, if
        /// unclaimed, becomes active and enables the claim button.
        /// </summary>
        void UpdateDailyRewards()
        {
            if (dailyRewards.Count > 0)
            {
                for (int i = 0; i < dailyRewards.Count; i++)
                {
                    dailyRewards[i].rewardIcon = GetRewardIconByType(dailyRewards[i].rewardType);
                    dailyRewards[i].rewardClaimed = PlayerPrefs.GetInt(prefKey + "_" + i, 0) == 1;

                    if (i == currentRewardDay && !dailyRewards[i].rewardClaimed)
                    {
                        dailyRewards[i].rewardActive = true;
                        claimButton.EnableButton();
                    }
                    else
                    {
                        dailyRewards[i].rewardActive = false;
                    }
                }
            }
            else
            {
                Debug.LogError("Daily Rewards List is Empty!!!");
            }
        }

        List<Sprite> GetRewardIconByType(DailyRewardType type)
        {
            foreach (var entry in rewardItemSprites)
            {
                if (entry.type == type)
                {
                    return entry.activeIcons;
                }
            }

            return null;
        }

        AudioClip GetRewardSoundByType(DailyRewardType type)
        {
            foreach (var entry in rewardItemSprites)
            {
                if (entry.type == type && entry.getRewardSound != null)
                {
                    return entry.getRewardSound;
                }
            }

            return null;
        }

        void CreateDailyRewardItemsUI()
        {
            if (itemsScrollView != null)
            {
                // Custom grids center the scroll content; horizontal ones pin it to the left.
                itemsScrollView.contentPivot = tableGridType == TableGridType.Custom ? UIWidget.Pivot.Center : UIWidget.Pivot.Left;
            }

            if (useTable)
            {
                uiTableScript.columns = tableGridType == TableGridType.Custom ? customTableGridCols : 0;
            }

            // The generator builds the items on the first open; later opens re-init them below.
            if (useUIGenerator && rewardItemsMono.Count == 0)
            {
                rewardItemsMono.Clear();

                for (int i = 0; i < (int)rewardsPeriod; i++)
                {
                    int dayIndex = i + 1;

                    DailyRewardItem dailyItem = dailyRewards[i];

                    // AddChild instantiates the prefab under the container, and the prefab must
                    // carry a DailyRewardItemMono.
                    GameObject item = NGUITools.AddChild(rewardItemsContainer, rewardItemPrefab);

                    DailyRewardItemMono itemMono = item.GetComponent<DailyRewardItemMono>();

                    itemMono.InitItem(dayIndex, dailyItem.rewardIcon, dailyItem.rewardClaimed, dailyItem.rewardActive, dailyItem.rewardValue);

                    rewardItemsMono.Add(itemMono);
                }

                // Centering waits for LateUpdate, which on its first pass repositions the table
                // and resets the scroll view before centering.
                needToBeCentered = true;
            }
            else
            {
                // Inspector-assigned cells must match the rewards one to one; on a mismatch no
                // cell is refreshed.
                if (rewardItemsMono.Count != dailyRewards.Count)
                {
                    Debug.LogError("rewardItemsMono items count != dailyRewards items count!!");
                    return;
                }

                for (int i = 0; i < (int)rewardsPeriod; i++)
                {
                    int dayIndex = i + 1;

                    DailyRewardItem dailyItem = dailyRewards[i];

                    DailyRewardItemMono itemMono = rewardItemsMono[i];
                    itemMono.InitItem(dayIndex, dailyItem.rewardIcon, dailyItem.rewardClaimed, dailyItem.rewardActive, dailyItem.rewardValue);
                }
            }
        }

        void LateUpdate()
        {
            if (needToBeCentered)
            {
                needToBeCentered = false;

                if (updateOnce)
                {
                    updateOnce = false;

                    if (useTable)
                    {
                        uiTableScript.Reposition();
                    }

                    if (itemsScrollView != null)
                    {
                        itemsScrollView.ResetPosition();
                    }
                }

                // Only horizontal grids scroll the current day's cell to the middle, which needs
                // cocScript assigned.
                if (tableGridType == TableGridType.Horizontal)
                {
                    cocScript.CenterOn(rewardItemsMono[currentRewardDay].transform);
                }
            }
        }

        void UpdateDailyRewardItemsUI()
        {
            for (int i = 0; i < (int)rewardsPeriod; i++)
            {
                rewardItemsMono[i].InitItem(i+1, dailyRewards[i].rewardIcon, dailyRewards[i].rewardClaimed, dailyRewards[i].rewardActive, dailyRewards[i].rewardValue);
            }

            needToBeCentered = true;
        }

        /// <summary>
        /// Deletes all stored progress so the cycle restarts at day 0 with no next claim date, then
        /// refreshes the rewards and cells if they exist.
        /// </summary>
        public void ResetDailyRewards()
        {
            needCountDown = false;

            DebugLog("Reset Daily Rewards!");

            PlayerPrefs.DeleteKey(prefKey);
            PlayerPrefs.DeleteKey(prefTimeKey);

            for (int i = 0; i < (int)rewardsPeriod; i++)
            {
                if (PlayerPrefs.HasKey(prefKey + "_" + i))
                {
                    PlayerPrefs.DeleteKey(prefKey + "_" + i);
                }
            }

            // With the day key gone this loads 0, and CheckLastTime finds no stored date, so it
            // only clears needCountDown.
            currentRewardDay = LoadRewardData();

            CheckLastTime();

            // On the first open of a run Init resets before it builds the list and its items, from day 0.
            if (rewardItemsMono.Count == 0) return;

            UpdateDailyRewards();
            UpdateDailyRewardItemsUI();

            claimButton.EnableButton();
        }

        public void OpenRewardsWindow()
        {
            InitRewards();
        }

        public void CloseRewardsWindow()
        {
            if (dailyRewardContainer.activeSelf)
            {
                dailyRewardContainer.SetActive(false);
            }

            if (offlineDialog.activeSelf)
            {
                offlineDialog.SetActive(false);
            }
        }

        void DebugLog(object message)
        {
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus)
            {
                // On resume the running clock is replaced with server time, since Update does not
                // advance it while the app is paused.
                InternetTime.GetInternetTimeSafe(this, (realDate) =>
                {
                    if (realDate != DateTime.MinValue)
                    {
                        currentDate = realDate;
                    }
                    else
                    {
                        dailyRewardContainer.SetActive(false);
                        offlineDialog.SetActive(true);
                    }
                });
            }
        }
    }
}
