using UnityEngine;

// Flow of the glass game: loads level N from Resources, makes it ready for a line, pours once
// the line is drawn, and ends the try when the glasses are filled or one leaves its border.
public class HG_Controller : MonoBehaviour {

    public static HG_Controller Instance;

    public bool isGameOver;

    public GameObject hgGameObj;
    public GameObject hgGameObjUI;

    [Header("Level")]
    public int currentLevel;
    public Transform levelParent;
    public UILabel labelLevel;
    GameObject levelObj;
    HG_Level level;

    [Header("Objects")]
    public HG_Tube tube;
    public HG_Glass glass;
    public HG_Glass glass2;

    [Header("GameOver")]
    public GameObject gameOverWindowWin;
    public GameObject gameOverWindowLose;

    void Awake()
    {
        Instance = this;
    }

    public void BtnGame()
    {
        hgGameObj.SetActive(true);
        hgGameObjUI.SetActive(true);
        // The menu keeps time frozen (ARGame.Awake); the water and the glass run on it, as ARGame.Open's game does.
        Time.timeScale = 1;

        ARSelect.Instance.selectContainer.SetActive(false);
        ARSelect.Instance.CloseSelects();

        LoadLevel();

        if (TimeCounter.Instance != null)
            TimeCounter.Instance.ChangeType(TimeCounterType.InGameHG);
    }

    void LoadLevel()
    {
        currentLevel = PlayerPrefs.GetInt("HG_Controller_CurrentLevel", 1);

        GameObject prefab = ResourcesLoader.LoadGameObject("HG_Level_" + currentLevel);
        // Past the last level the levels start again from the first.
        if (prefab == null)
        {
            currentLevel = 1;
            prefab = ResourcesLoader.LoadGameObject("HG_Level_1");
        }

        if (levelObj != null)
            Destroy(levelObj);

        levelObj = Instantiate(prefab, levelParent);
        level = levelObj.GetComponent<HG_Level>();

        labelLevel.text = "Level " + currentLevel;

        ReadyLevel();
    }

    // The level, the water, the glasses and the spout back at their start; the player may draw.
    void ReadyLevel()
    {
        isGameOver = false;

        gameOverWindowWin.SetActive(false);
        gameOverWindowLose.SetActive(false);

        level.ResetLevel();

        HG_WaterController water = HG_WaterController.Instance;
        water.isPour = false;
        // Reset with the old count first, so no drop of a bigger previous level stays behind.
        water.ResetWater();
        water.SetWaterSpawn(level.waterSpawn);
        water.SetWaterCountDrops(level.countDrops);
        water.ResetWater();

        glass.ResetGlass(level.glass);
        glass2.ResetGlass(level.glass2);

        tube.ResetTube(level.waterSpawn);

        HG_Draw.Instance.ClearLine();
        HG_Draw.Instance.DrawSetEnable(true);
    }

    // HG_Draw: the finger has lifted from the line; the water pours.
    public void LineDrawn()
    {
        level.SetEnablePhysics(true);
        glass.SetEnablePhysics(true);
        glass2.SetEnablePhysics(true);

        tube.StartTubeAnimation();
        HG_WaterController.Instance.StartPour();

        // The tutorial fades on the first line; Off disables it and then it is destroyed.
        if (HG_Tutorial.Instance != null && HG_Tutorial.Instance.enabled)
            HG_Tutorial.Instance.Off();
    }

    public void GlassFilled()
    {
        if (glass.isGlassFilled && (!glass2.isGlassEnabled || glass2.isGlassFilled))
            GameOver(true);
    }

    public void GameOver(bool isWin)
    {
        // HG_Glass reports a glass past its border every frame; the first result stands.
        if (isGameOver)
            return;

        isGameOver = true;
        HG_Draw.Instance.DrawSetEnable(false);

        if (isWin)
        {
            gameOverWindowWin.SetActive(true);

            currentLevel++;
            PlayerPrefs.SetInt("HG_Controller_CurrentLevel", currentLevel);
        }
        else
        {
            gameOverWindowLose.SetActive(true);
        }
    }

    public void BtnRestart()
    {
        ReadyLevel();
    }

    public void BtnNextLevel()
    {
        LoadLevel();
    }

    public void BtnHint()
    {
        level.ShowHint();
    }
}
