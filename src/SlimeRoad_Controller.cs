using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Road game round: the level's start, the taps, steering input, score, the road's next parts and
// the target's reward.
public class SlimeRoad_Controller : MonoBehaviour {

    public static SlimeRoad_Controller Instance;

    public SlimeRoad_Controller_State state;

    [Header ("Input")]
    // -1 at the screen's left edge to 1 at its right edge.
    public float currentRotationValue;

    [Header ("Level")]
    public int currentLevel;
    public int currentScore;
    public int scoreToEndLevel;
    public int basicScoreToEndLevel = 10;
    public float addingScorePerLevel = 0.5f;
    public bool isLastBasicRoad;

    [Header ("Road")]
    // Where a fly stretch starts from the jumper's end, and a basic road from the fly stretch's end.
    public Vector3 flyOffset = new Vector3 (0f, 1.5f, 0.5f);
    public Vector3 landOffset = new Vector3 (0f, -1.5f, 2f);

    [Header ("Jump In Target")]
    public float jumpInTargetTimeScale = 0.5f;
    public float timeScaleSpeed = 1f;

    [Header ("UI")]
    public UILabel labelCurLevel;
    public UILabel labelNextLevel;
    public UI2DSprite progressBar;
    public UISlider progressSlider;
    public GameObject[] shops;

    [Header ("Reward")]
    public GameObject rewardPrefab;
    public Transform rewardsParent;

    SlimeRoad_RoadGenerator roadGenerator;

    void Awake () {
        Instance = this;
    }

    void Start () {
        roadGenerator = SlimeRoad_RoadGenerator.Instance;
        // The menu keeps time frozen (ARGame.Awake), and the time scale outlives its scene; the road runs on game time.
        Time.timeScale = 1f;

        StartCoroutine (Init_Cor ());

        if (TimeCounter.Instance != null)
            TimeCounter.Instance.ChangeType (TimeCounterType.InSlimeRoadGame);
    }

    IEnumerator Init_Cor () {
        // Waits for every Start of the scene, the generator's clearing its list among them.
        yield return new WaitForEndOfFrame ();
        Init ();
    }

    void Init () {
        currentLevel = PlayerPrefs.GetInt ("SlimeRoad_Controller_CurrentLevel", 1);
        currentScore = 0;
        scoreToEndLevel = basicScoreToEndLevel + (int) (addingScorePerLevel * currentLevel);
        state = SlimeRoad_Controller_State.S0_GetReady;
        currentRotationValue = 0;

        labelCurLevel.text = currentLevel + "";
        labelNextLevel.text = (currentLevel + 1) + "";
        UpdateProgress ();

        roadGenerator.Init ();
        SlimeRoad_Ball.Instance.PreInit ();
        roadGenerator.Generate (SlimeRoad_RoadGenerator_Type.Basic, Vector3.zero);
        SlimeRoad_Ball.Instance.Init ();
        SlimeRoad_Ball.Instance.ParticleFlySetActive (false);

        SlimeRoad_ColorSettings.Instance.SetSettings ((currentLevel - 1) % SlimeRoad_ColorSettings.Instance.colorSettings.Length);
    }

    void Update () {
        if (Input.GetMouseButton (0)) {
            currentRotationValue = Mathf.Clamp (Input.mousePosition.x / Screen.width * 2f - 1f, -1f, 1f);
        }

        // A tap starts the level from "get ready", and after the end prepares the next one.
        if (Input.GetMouseButtonDown (0)) {
            if (state == SlimeRoad_Controller_State.S0_GetReady) {
                state = SlimeRoad_Controller_State.S1_Jumping;
            } else if (state == SlimeRoad_Controller_State.S6_End) {
                Init ();
            }
        }
    }

    // The road's part after _current (the first for null); a road that has run out is followed by
    // a new one from its end: fly parts after a jumper, a basic road after a fly stretch. Null after
    // the jump to the target, which starts the jump into it.
    public SlimeRoad_Part BallNeedNextPart (SlimeRoad_Part _current) {
        List<SlimeRoad_Part> parts = roadGenerator.parts;

        if (_current == null) {
            return parts[0];
        }

        int _index = parts.IndexOf (_current);
        if (_index + 1 < parts.Count) {
            return parts[_index + 1];
        }

        if (_current.type == SlimeRoad_Part_Type.JumpToTarget) {
            state = SlimeRoad_Controller_State.S5_JumpInTarget;
            SlimeRoad_Ball.Instance.ParticleFlySetActive (true);
            SlimeRoad_TweenTimeScale.Instance.PlayTween (1f, jumpInTargetTimeScale, timeScaleSpeed);
            return null;
        }

        Vector3 _end = _current.transform.position + _current.transform.forward * _current.partLength;

        // Generate clears the list, so the passed road is handed to destruction first.
        roadGenerator.DestroyAllParts ();

        if (_current.type == SlimeRoad_Part_Type.EndFly) {
            roadGenerator.Generate (SlimeRoad_RoadGenerator_Type.Basic, roadGenerator.partsParent.InverseTransformPoint (_end + landOffset));
        } else {
            roadGenerator.Generate (SlimeRoad_RoadGenerator_Type.FlyParts, roadGenerator.partsParent.InverseTransformPoint (_end + flyOffset));
        }

        return roadGenerator.parts[0];
    }

    public void AddScore (int _value) {
        currentScore += _value;
        UpdateProgress ();
    }

    void UpdateProgress () {
        float _progress = Mathf.Clamp01 ((float) currentScore / scoreToEndLevel);

        progressBar.fillAmount = _progress;

        if (progressSlider != null) {
            progressSlider.value = _progress;
        }
    }

    public void CloseShops () {
        for (int i = 0; i < shops.Length; i++) {
            shops[i].SetActive (false);
        }
    }

    public void GameOver_Target (string _text, int _money, Color _color) {
        state = SlimeRoad_Controller_State.S6_End;

        // Equal values put time back to normal at once.
        SlimeRoad_TweenTimeScale.Instance.PlayTween (1f, 1f, 1f);

        SlimeRoad_Reward _reward = Instantiate (rewardPrefab, rewardsParent).GetComponent<SlimeRoad_Reward> ();
        _reward.ChangeText (_text, "+ " + _money);
        _reward.ChangeColor (_color);

        RewardedVideoController.Instance.AddCurrency (_money, -1);

        currentLevel++;
        PlayerPrefs.SetInt ("SlimeRoad_Controller_CurrentLevel", currentLevel);
    }
}
