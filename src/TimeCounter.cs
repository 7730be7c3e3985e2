using UnityEngine;

/// <summary>
/// Counts the time played in each kind of game, saved under "TimeCounter_&lt;type&gt;" in seconds
/// every autoSaveTime and on each change of type.
/// </summary>
public class TimeCounter : MonoBehaviour
{
    public static TimeCounter Instance;

    public TimeCounterType type;
    public float currentTime;
    public float autoSaveTime = 5;
    float saveTimer;

    void Awake()
    {
        Instance = this;
    }

    public void ChangeType(TimeCounterType _type)
    {
        Save();
        type = _type;
        currentTime = PlayerPrefs.GetFloat("TimeCounter_" + type);
    }

    void Update()
    {
        if (type == TimeCounterType.None)
            return;

        currentTime += Time.unscaledDeltaTime;
        saveTimer += Time.unscaledDeltaTime;
        if (saveTimer >= autoSaveTime)
            Save();
    }

    void Save()
    {
        saveTimer = 0;
        if (type != TimeCounterType.None)
            PlayerPrefs.SetFloat("TimeCounter_" + type, currentTime);
    }
}
