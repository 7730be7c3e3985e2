/*
 * Holds colour palettes and road materials, and paints the chosen palette onto the ball, road
 * materials, jumper materials and level UI. SetSettings picks a palette and ApplyCurrentSettings
 * paints it. ChangeRoad copies a road material into both generator materials, saves its index in
 * PlayerPrefs and repaints without reloading the road.
 */
using System;
using UnityEngine;

public class SlimeRoad_ColorSettings : MonoBehaviour {

    public static SlimeRoad_ColorSettings Instance;

    [HideInInspector]
    public SlimeRoad_ColorSettings_ColorSetting currentColorSettings;
    int currentColorSettings_Num;

    public SlimeRoad_ColorSettings_ColorSetting[] colorSettings;

    [Header ("Roads")]
    public Material[] roadMaterials;

    [Header ("Jumper")]
    public Material[] jumper;

    [Header ("Debug")]
    public int DebugColorIndex;

    void Awake () {
        Instance = this;
    }

    public void SetSettings (int _index) {
        if (_index >= colorSettings.Length) {
            Debug.LogError ("Wrong Color Index");
            // An index past the end falls back to a random palette; the integer Range excludes
            // Length.
            _index = UnityEngine.Random.Range (0, colorSettings.Length);
        }

        currentColorSettings = colorSettings[_index];
        currentColorSettings_Num = _index;

        ApplyCurrentSettings ();

    }

    public void ApplyCurrentSettings (bool isChangeRoad = true) {
        if (isChangeRoad) {
            // ChangeRoad repaints with false, which keeps the two methods from calling each other
            // forever.
            ChangeRoad (PlayerPrefs.GetInt ("SlimeRoad_ColorSettings_CurrentRoad", 0));

        }

        SlimeRoad_Ball.Instance.SetColor (currentColorSettings.ballColor);
        // Road 0 gets two tones from road[0] and road[1]; any other saved road uses road[1] for
        // both materials.
        if (PlayerPrefs.GetInt ("SlimeRoad_ColorSettings_CurrentRoad", 0) == 0) {
            SlimeRoad_RoadGenerator.Instance.mats[0].color = currentColorSettings.road[0];
            SlimeRoad_RoadGenerator.Instance.mats[1].color = currentColorSettings.road[1];
        } else {
            SlimeRoad_RoadGenerator.Instance.mats[0].color = currentColorSettings.road[1];
            SlimeRoad_RoadGenerator.Instance.mats[1].color = currentColorSettings.road[1];
        }
        jumper[0].color = currentColorSettings.road[0];
        jumper[1].color = currentColorSettings.road[1];

        SlimeRoad_Controller.Instance.labelCurLevel.transform.parent.GetComponent<UI2DSprite> ().color = currentColorSettings.road[1];
        SlimeRoad_Controller.Instance.labelNextLevel.transform.parent.GetComponent<UI2DSprite> ().color = currentColorSettings.ballColor;

        SlimeRoad_Controller.Instance.progressBar.color = currentColorSettings.road[1];

        // The slider is optional, unlike the labels and progress bar.
        if (SlimeRoad_Controller.Instance.progressSlider != null) {
            SlimeRoad_Controller.Instance.progressSlider.thumb.GetComponent<UI2DSprite> ().color = currentColorSettings.ballColor;
        }

    }

    /// <summary>
    /// An out-of-range road logs and returns without saving or repainting. The road[1] tint set
    /// here is repainted by ApplyCurrentSettings.
    /// </summary>
    public void ChangeRoad (int _roadNum) {
        if (_roadNum < roadMaterials.Length)
        {
            SlimeRoad_RoadGenerator.Instance.mats[0].CopyPropertiesFromMaterial(roadMaterials[_roadNum]);
            SlimeRoad_RoadGenerator.Instance.mats[1].CopyPropertiesFromMaterial(roadMaterials[_roadNum]);
            SlimeRoad_RoadGenerator.Instance.mats[0].color = currentColorSettings.road[1];
            SlimeRoad_RoadGenerator.Instance.mats[1].color = currentColorSettings.road[1];
        }
        else
        {
            Debug.LogError("_roadNum >= roadMaterials.Length");
            return;
        }

        PlayerPrefs.SetInt("SlimeRoad_ColorSettings_CurrentRoad", _roadNum);

        ApplyCurrentSettings(false);
    }

    /// <summary>
    /// Runs from the inspector's context menu with DebugColorIndex.
    /// </summary>
    [ContextMenu ("SetSettings")]
    public void SetSettings () {
        SetSettings (DebugColorIndex);
    }

}

/// <summary>
/// One palette; road needs at least two entries, since indices 0 and 1 are read.
/// </summary>
[System.Serializable]
public class SlimeRoad_ColorSettings_ColorSetting {

    public Color ballColor;
    public Color[] road;
    public Color[] takeRing;

}
