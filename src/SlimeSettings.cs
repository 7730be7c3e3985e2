using UnityEngine;

// The slime presets and their meshes. A preset made current builds its mesh on the slime, sets
// the deformer and brings the settings sliders to it.
public class SlimeSettings : MonoBehaviour
{
    public static SlimeSettings Instance;

    public SlimeSetting[] settings;
    public MeshSettings[] meshSettings;

    public SlimeSetting currentSettings;

    void Awake()
    {
        Instance = this;
    }

    public void SetSettings(int num)
    {
        currentSettings = settings[num];

        Grid.Instance.Generate(meshSettings[currentSettings.meshNumber]);
        MeshDeformer.Instance.SetSettings(currentSettings);
        ARGame.Instance.SettingsWasChanged();
    }
}
