/*
 * Holds the color themes and pushes one into the scene. SetSettings picks a theme by index, and
 * ApplyCurrentSettings writes it into the ball's gradient, the tower and basic-part materials, the
 * death material slot and the background gradient. It writes straight into HelixBall and
 * BlockGenerator, so both singletons must already exist. HelixGame calls SetSettings on each Init.
 */
using UnityEngine;

public class ColorsSettings : MonoBehaviour
{
    public static ColorsSettings Instance;

    [HideInInspector]
    public ColorSetting currentColorSettings;
    public ColorSetting[] colorSettings;

    [Header("Objects")]
    public Material cylinderTowerMaterial;
    public UI2DSprite backgroundGradientUI;
    
    public Material basicTransparentMaterial;

    [Header("Debug")]
    public int DebugColorIndex = 0;

    void Awake()
    {
        Instance = this;
    }

    public void SetSettings(int _index)
    {
        // An index past the end logs an error and falls back to a random theme instead of
        // throwing.
        if (_index >= colorSettings.Length)
        {
            Debug.LogError("Wrong Color Index");
            _index = UnityEngine.Random.Range(0, colorSettings.Length);
        }

        currentColorSettings = colorSettings[_index];

        ApplyCurrentSettings();
    }

    public void ApplyCurrentSettings()
    {
        HelixBall.Instance.SetBasicColor(currentColorSettings.ballColor);
        // This changes the material asset itself, so every renderer that uses it changes at once.
        cylinderTowerMaterial.color = currentColorSettings.towerColor;

        // BlockGenerator's type list must hold its entries in TypePart's order.
        BlockGenerator.Instance.typePart_Properties[(int)TypePart.Basic].material.color = currentColorSettings.basicPartColor;
        BlockGenerator.Instance.typePart_Properties[(int)TypePart.Death].material = currentColorSettings.deathMaterial;
        
        backgroundGradientUI.gradientTop = currentColorSettings.backgroudGradientColorTop;
        backgroundGradientUI.gradientBottom = currentColorSettings.backgroudGradientColorBottom;
    }

    /// <summary>
    /// Lets the theme at DebugColorIndex be applied from the component's context menu in the
    /// Inspector.
    /// </summary>
    [ContextMenu("SetSettings")]
    public void SetSettings()
    {
        SetSettings(DebugColorIndex);
    }
}

[System.Serializable]
public class ColorSetting
{
    public Color ballColor;
    public Color towerColor;

    public Color basicPartColor;
    public Material deathMaterial;

    public Color backgroudGradientColorTop;
    public Color backgroudGradientColorBottom;
}
