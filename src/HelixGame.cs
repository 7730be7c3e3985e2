/*
 * Runs a round of the helix game. Init reads the saved level, derives the tower size, reward and
 * theme, and builds up to ten rings. As the ball falls past rings, UpdateBlocks throws them, and
 * BlockWasThrow pays a reward and queues one more ring until maxBlockInTower exist. HelixBall
 * calls GameOver on a win or a fatal hit, which shows a window and may offer a second chance.
 * ResetGame tears the tower down and calls Init again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelixGame : MonoBehaviour
{
    public static HelixGame Instance;

    public bool isStarted;

    public GameObject helixGameObj;
    public GameObject helixGameObjUI;

    [Header("Tower Settings")]
    public float distanceBetweenBlocks;
    [Header("Blocks")]
    public List<HelixBlock> blocks = new List<HelixBlock>();
    public Transform cylinder;
    /// <summary>
    /// Count of rings built so far; it is also the depth index of the next ring.
    /// </summary>
    public int howManyBlockWasCreated;
    public int maxBlockInTower;
    public int basicCountBlocks = 15;
    public float addingBlocksPerLevel = 0.5f;

    int __blocksWasPassed;
    /// <summary>
    /// Setting it also updates the progress bar as passed / (maxBlockInTower - 1), since the last
    /// ring is landed on rather than passed; 17 passed of 18 fills the bar.
    /// </summary>
    public int blocksWasPassed
    {
        get
        {
            return __blocksWasPassed;

        }
        set
        {
            __blocksWasPassed = value;
            progressBar.fillAmount = (float)__blocksWasPassed / ((float)maxBlockInTower - 1);
        }
    }

    [Header("Rotate")]
    public Transform rotateObject;

    /// <summary>
    /// Zero means there is no previous touch sample.
    /// </summary>
    public float oldPosX;
    public float mousePosX;

    public float rotateSpeed;

    public float maxRotateSpeed;

    [Header("Ball")]
    public HelixBall ball;
    public float offsetCheckHeight;

    /// <summary>
    /// Rings to remove after the loop in UpdateBlocks, since a list cannot change while foreach
    /// walks it.
    /// </summary>
    List<HelixBlock> delBlocks = new List<HelixBlock>();

    [Header("Reward")]
    public GameObject rewardPrefab;
    public Transform rewardsParent;
    public int rewardPerBlock;

    [Header("Level Settigs")]
    public int currentLevel;    
    
    [Header("Level UI")]
    public UI2DSprite progressBar;
    public UI2DSprite spriteCurLevel;
    public UI2DSprite spriteNextLevel;
    Sprite startSpriteNextLevelColor;

    public UILabel labelCurLevel;
    public UILabel labelNextLevel;

    [Header("GameOver")]
    public GameObject gameOverWindowLose;

    public GameObject gameOverWindowWin;

    public UILabel percentLabel;

    public UILabel winLabel;
    public TweenPosition winTweenPos;
    public TweenAlpha winTweenAlpha;

    [Header("Sounds")]
    public AudioSource soundImmortalBallDestroy;
    public AudioSource soundThrowBlock;
    public AudioSource soundWin;

    [Header("Music")]
    public GameObject btnMusic;
    public AudioSource musicAudioSource;
    public AudioClip[] musicClips;
    bool isMusicOn;

    [Header("Fireworks Particle")]
    public ParticleSystem[] fireworksParticles;

    [Header("Second Chance")]
    public HelixSecondChanceTBI helixSecondChanceTBI;
    public GameObject secondChanceWindow;

    public TweenFill tweenFill;

    [HideInInspector]
    public HelixBlock loseBlock;

    [Header("Count Loses")]
    public int countLoses;

    public bool isWasSecondChanceShowAtThisRound;

    /// <summary>
    /// Per-ring weights for empty, basic and death parts, in BlockGenerator's type order.
    /// </summary>
    float[] chance;
    float rotateAngle;
    PositionInfo posInfo;

    void Awake()
    {
        Instance = this;
    }

    public void BtnGame()
    {
        // The menu keeps time frozen (ARGame.Awake); the ball falls and the tower turns on game time.
        Time.timeScale = 1;
        Init();

        if (musicClips.Length > 0)
        {
            musicAudioSource.clip = musicClips[Random.Range(0, musicClips.Length)];
        }

        isMusicOn = PlayerPrefs.GetInt("HelixGame_IsMusicOn", 1) == 1;

        UpdateStateMusic();

        if (TimeCounter.Instance != null)
            TimeCounter.Instance.ChangeType(TimeCounterType.InHelixGame);
    }

    void Start()
    {
        startSpriteNextLevelColor = spriteNextLevel.sprite2D;
    }

    void Init()
    {
        // Read on every Init, so after LevelUp saves a win, the next Init starts the next level.
        currentLevel = PlayerPrefs.GetInt("HelixGame_CurrentLevel", 1);

        isStarted = true;

        helixGameObj.SetActive(true);
        helixGameObjUI.SetActive(true);

        ARSelect.Instance.selectContainer.SetActive(false);
        ARSelect.Instance.CloseSelects();

        // Example: level 12 pays 6 + 2 = 8 per ring and, with the default 15 and 0.5, has 15 + 6 =
        // 21 rings.
        rewardPerBlock = 6 + (int) (currentLevel / 5f);
        maxBlockInTower = basicCountBlocks + (int) (addingBlocksPerLevel * currentLevel);
        
        howManyBlockWasCreated = 0;
        blocksWasPassed = 0;

        labelCurLevel.text = currentLevel + "";
        labelNextLevel.text = (currentLevel + 1) + "";

        // Themes cycle with the level; with 5 themes, level 1 gets theme 3.
        ColorsSettings.Instance.SetSettings((currentLevel + 2) % ColorsSettings.Instance.colorSettings.Length);

        // расчитываем размер столба
        cylinder.localScale = new Vector3(1, maxBlockInTower * distanceBetweenBlocks * 0.5f, 1);

        //генерация
        for (int i = 0; i < Mathf.Min(maxBlockInTower, 10); i++)
        {
            // Only the first ten rings exist at the start; the rest come one at a time from
            // BlockWasThrow.
            GenerateBlock();
        }

        isWasSecondChanceShowAtThisRound = false;
        secondChanceWindow.SetActive(false);

        HideFireworks();

        if (AchieveManager.Instance != null)
            AchieveManager.Instance.SetLevel(AchieveManager.TypeAchive.HelixLevelReached, currentLevel);
    }

    void GenerateBlock()
    {
        // The first and last rings get weight only for basic parts. The last ring's first part is
        // basic too, so it has no gap and landing on it wins. Between them, the death weight grows
        // with level and depth, up to 22: level 4 at ring 10 gives 2 + 1 = 3, against 10 for basic
        // and 0.7 for empty.
        if (howManyBlockWasCreated != 0)
        {

            if (howManyBlockWasCreated + 1 != maxBlockInTower)
            {
                chance = new float[]{
                    0.7f,
                    10f,
                    Mathf.Clamp(currentLevel * 0.5f + howManyBlockWasCreated * 0.1f, 0, 22)
            };

            }
            else
            {
                chance = new float[]{
                0f,
                1f,
                0f
                };
            }
        }
        else
        {
            chance = new float[]{
                0f,
                1f,
                0f
            };
        }

        if (howManyBlockWasCreated == 0)
        {
            posInfo = PositionInfo.First;
        }
        else if (howManyBlockWasCreated + 1 == maxBlockInTower)
        {
            posInfo = PositionInfo.Last;
        }
        else
        {
            posInfo = PositionInfo.Center;
        }

        GameObject blockObj = BlockGenerator.Instance.GenerateBlock(chance, posInfo);
        blockObj.transform.SetParent(cylinder);
        // Each ring sits distanceBetweenBlocks below the previous one, measured down from the
        // cylinder's position.
        blockObj.transform.position = cylinder.transform.position + new Vector3(0, -howManyBlockWasCreated * distanceBetweenBlocks, 0);

        blocks.Add(blockObj.GetComponent<HelixBlock>());

        howManyBlockWasCreated++;
    }

    IEnumerator GenerateBlock_Cor()
    {
        yield return new WaitForEndOfFrame();
        // Two rings thrown in one frame both wait here; only the planned total is built.
        if (howManyBlockWasCreated < maxBlockInTower)
            GenerateBlock();

    }

    void Update()
    {
        if (!isStarted)
        {
            return;
        }

        UpdateRotation();

        UpdateBlocks();
    }

    void UpdateRotation()
    {
        // Rotation needs exactly one touch; anything else drops the previous sample, so the next
        // drag starts fresh.
        if (Input.touches.Length != 1)
        {
            oldPosX = 0;
            return;
        }

        // Dividing by screen width turns the drag into a fraction of the screen, independent of
        // resolution.
        mousePosX = Input.mousePosition.x / Screen.width;

        if (oldPosX != 0)
        {
            rotateAngle = (mousePosX - oldPosX) * rotateSpeed * Time.deltaTime;

            // Caps the turn at maxRotateSpeed degrees per second.
            rotateAngle = Mathf.Clamp(rotateAngle, -maxRotateSpeed * Time.deltaTime, maxRotateSpeed * Time.deltaTime);
            rotateObject.Rotate(Vector3.up, rotateAngle);
        }

        oldPosX = mousePosX;
    }

    void UpdateBlocks()
    {
        foreach (var item in blocks)
        {
            // A ring counts as passed once its height plus offsetCheckHeight is above the ball.
            if ((item.transform.position.y + offsetCheckHeight) > ball.transform.position.y)
            {
                item.ThrowBlock(false);

                delBlocks.Add(item);
            }
        }

        if (delBlocks.Count > 0)
        {
            for (int i = 0; i < delBlocks.Count; i++)
            {
                blocks.Remove(delBlocks[i]);
            }

            delBlocks.Clear();
        }
    }

    /// <summary>
    /// Called once per ring by HelixBlock.ThrowBlock; the flag picks the sound for a smash or a
    /// plain pass.
    /// </summary>
    public void BlockWasThrow(bool _isImmortalDestroy)
    {
        blocksWasPassed++;

        RewardedVideoController.Instance.AddCurrency(rewardPerBlock, -1);
        GameObject rewardObj = Instantiate(rewardPrefab, rewardsParent);
        rewardObj.GetComponent<HelixReward>().ChangeText("+ " + rewardPerBlock);

        // Building waits until the end of the frame; see GenerateBlock_Cor.
        if (howManyBlockWasCreated < maxBlockInTower)
        {
            StartCoroutine(GenerateBlock_Cor());
        }

        if(_isImmortalDestroy)
        {
            soundImmortalBallDestroy.Play();
        }
        else
        {
            soundThrowBlock.Play();
        }
    }

    public void GameOver(bool isWin)
    {
        // Stops input and ring checks; HelixBall makes itself kinematic before calling this.
        isStarted = false;

        if (isWin)
        {
            gameOverWindowWin.SetActive(true);

            winLabel.text = "Level " + currentLevel + " Passed";
            winTweenPos.ResetToBeginning();
            winTweenPos.PlayForward();

            winTweenAlpha.ResetToBeginning();
            winTweenAlpha.PlayForward();

            spriteNextLevel.sprite2D = spriteCurLevel.sprite2D;
            soundWin.Play();

            // The level is saved here, so the next Init and the ad check in ResetGameAfterWin both
            // see the new level.
            LevelUp();

            if (Pet.CustomCurrencyData.Instance)
                Pet.CustomCurrencyData.Instance.AddCustomCurrency(1);

        }
        else
        {
            gameOverWindowLose.SetActive(true);
            // Example: 9 rings passed of 18 gives 9 / 17, shown as 52% Completed after truncation.
            percentLabel.text = (int)(((float)blocksWasPassed / ((float)maxBlockInTower - 1)) * 100f) + "% Completed";

            if (IsNeedShowSecondChanceWindow())
            {
                OpenSecondChanceWindow();
            }
        }

        // Fireworks play on both outcomes.
        ShowFireworks();
    }

    void LevelUp()
    {
        currentLevel++;
        PlayerPrefs.SetInt("HelixGame_CurrentLevel", currentLevel);
    }

    public void ResetGame()
    {
        foreach (var item in blocks)
        {
            // Each ring still in the list is destroyed here; rings already thrown destroy
            // themselves on HelixBlock's timer.
            Destroy(item.gameObject, 0.01f);
        }

        blocks.Clear();
        delBlocks.Clear();

        rotateObject.rotation = Quaternion.identity;

        // Init runs before the ball and camera reset, and it rebuilds the tower at the saved
        // level.
        Init();

        ball.Reset();
        HelixCamera.Instance.Reset();

        gameOverWindowLose.SetActive(false);
        gameOverWindowWin.SetActive(false);

        spriteNextLevel.sprite2D = startSpriteNextLevelColor;
    }

    public void ResetGameAfterWin()
    {
        // Runs after LevelUp, so currentLevel is already the next level.
        if(IsNeedShowIntBanner() && AdMob.Instance != null)
        {
            AdMob.Instance.ShowInterstitial();
        }
        ResetGame();
    }

    public void BtnReset()
    {
        // Every 20th reset press clears the counter and, from level 20 on, shows an interstitial.
        countLoses++;

        if (countLoses >= 20)
        {
            countLoses = 0;

            if (currentLevel >= 20 && AdMob.Instance != null)
                AdMob.Instance.ShowInterstitial();
        }
        ResetGame();
    }

    /// <summary>
    /// Decides based on the level about to be played. Up to level 7 it shows on levels 1, 4 and 7;
    /// from level 51 it shows on every level; in between it shows on odd levels such as 9 and 11.
    /// Winning level 3 leads to level 4, where 3 % 3 is 0, so the ad shows.
    /// </summary>
    bool IsNeedShowIntBanner()
    {
        //для первого уровня
        if (((currentLevel - 1) <= 6))
        {
            if (((currentLevel - 1) % 3) == 0)
            {
                return true;
            }

            return false;
        }

        //для всех остальных после 50
        if (((currentLevel - 1) >= 50))
        {
            return true;
        }

        //для всех остальных до 50
        if (((currentLevel - 1) % 2) == 0)
        {
            return true;
        }

        return false;
    }
    #region music
    public void BtnMusic()
    {
        // Saved as 1 or 0; BtnGame reads it with 1 as the default, so music starts on.
        isMusicOn = !isMusicOn;

        PlayerPrefs.SetInt("HelixGame_IsMusicOn", isMusicOn ? 1 : 0);

        UpdateStateMusic();
    }

    public void UpdateStateMusic()
    {
        // Turning the audio object off stops the music; turning it back on needs the Play call
        // below.
        musicAudioSource.gameObject.SetActive(isMusicOn);

        if(btnMusic.GetComponent<Tab>() != null)
        {
            btnMusic.GetComponent<Tab>().TabSetActive(isMusicOn);
        }

        if (isMusicOn)
        {
            musicAudioSource.Play();
        }

    }
    #endregion
    #region fireworks
    public void ShowFireworks()
    {
        for (int i = 0; i < fireworksParticles.Length; i++)
        {
            fireworksParticles[i].Play();
        }
    }

    public void HideFireworks()
    {
        for (int i = 0; i < fireworksParticles.Length; i++)
        {
            fireworksParticles[i].Clear(true);
        }
    }
    #endregion
    #region Second Chance
    /// <summary>
    /// Marks the round so the window shows at most once per round; tweenFill restarts each time the
    /// window opens.
    /// </summary>
    void OpenSecondChanceWindow()
    {
        isWasSecondChanceShowAtThisRound = true;
        secondChanceWindow.SetActive(true);
        tweenFill.ResetToBeginning();
        tweenFill.PlayForward();

    }

    /// <summary>
    /// Resumes the round: the losing ring and the ball each undo their end state.
    /// </summary>
    public void ActivateSecondChance()
    {
        isStarted = true;
        gameOverWindowLose.SetActive(false);

        loseBlock.SecondChanceWasActivated();
        ball.SecondChanceWasActivated();

        secondChanceWindow.SetActive(false);
    }

    bool IsNeedShowSecondChanceWindow()
    {
        //обновление
        helixSecondChanceTBI.UpdateIndicator();

        // The window shows at most once per round, never up to level 2, never with 5 or fewer
        // rings passed, and only when the indicator is available.
        if (isWasSecondChanceShowAtThisRound)
        {
            return false;
        }

        //слишком рано
        if (currentLevel <= 2)
        {
            return false;
        }

        //слишком рано
        if (blocksWasPassed <= 5)
        {
            return false;
        }

        if (!helixSecondChanceTBI.available)
        {
            return false;
        }

        // With 6 to 9 rings passed, the window shows about 30% of the time; from 10 on, it always
        // shows.
        if (blocksWasPassed < 10)
        {
            if (Random.Range(0, 100f) <= 30)
            {
                return true;
            }

            return false;
        }

        return true;

    }

    /// <summary>
    /// Only hides the offer; the lose window stays open.
    /// </summary>
    public void SecondChanceDeclined()
    {
        secondChanceWindow.SetActive(false);
    }
    #endregion
}
