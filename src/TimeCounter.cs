using UnityEngine;

// The time played in each kind of game, in seconds under "TimeCounter_<type>", saved every
// autoSaveTime and on each change of type.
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
