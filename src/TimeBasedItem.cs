/*
 * The saved moment is stored as the text of DateTime.ToBinary in PlayerPrefs. Each frame Update
 * runs UpdateIndicator, which turns available on once enough time has passed and shows it on the
 * effect. A click goes to ShowUserDialog, which is empty here for subclasses to fill.
 */
using System;
using UnityEngine;

// A reward available again once waitingTime seconds have passed since it was last taken
// (UpdateLastTime, saved under "TimeBasedItem_<object name>"); availableEffect marks it available.
public class TimeBasedItem : MonoBehaviour
{
    public TypeOfReward rewardType = TypeOfReward.Video;
    public float waitingTime = 3600;
    public GameObject availableEffect;
    public RewardedVideoController vc;
    public bool available;

    DateTime lastTime;

    string PrefKey()
    {
        return "TimeBasedItem_" + gameObject.name;
    }

    protected void Start()
    {
        vc = RewardedVideoController.Instance;
    }

    protected void Update()
    {
        UpdateIndicator();
    }

    protected void OnClick()
    {
        ShowUserDialog();
    }

    public void CheckLastTimeOnStart()
    {
        // Never taken: available at once.
        available = !PlayerPrefs.HasKey(PrefKey());
        if (!available)
            lastTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(PrefKey())));
        UpdateIndicator();
    }

    public void UpdateLastTime()
    {
        lastTime = DateTime.Now;
        PlayerPrefs.SetString(PrefKey(), lastTime.ToBinary().ToString());
    }

    public void UpdateIndicator()
    {
        // With waitingTime 3600 and the reward taken at 10:00:00, this turns true at 11:00:00.
        // This method never sets available back to false.
        if (!available && DateTime.Now.Subtract(lastTime).TotalSeconds >= waitingTime)
            available = true;
        UpdateEffect();
    }

    public void UpdateEffect()
    {
        availableEffect.SetActive(available);
    }

    protected void CreateAnalitycsEvent()
    {
        Debug.Log("TimeBasedItemVideoShown");
    }

    public virtual void OnVideoShown()
    {
    }

    public virtual void ShowUserDialog()
    {
    }
}
