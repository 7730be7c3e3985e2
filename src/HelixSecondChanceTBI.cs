using UnityEngine;

// The helix game's second chance for a video; once used it waits its time before it is offered again.
public class HelixSecondChanceTBI : TimeBasedItem
{
    void Start()
    {
        base.Start();

        CheckLastTimeOnStart();
        CreateAnalitycsEvent();
    }

    public override void OnVideoShown()
    {
        AdMob.OnRewardedVideoShown -= OnVideoShown;

        if (available)
        {
            UpdateLastTime();
            available = false;
            UpdateEffect();

            HelixGame.Instance.ActivateSecondChance();
        }
    }

    // The second chance window's video button.
    public override void ShowUserDialog()
    {
        if (available)
        {
            AdMob.OnRewardedVideoShown += OnVideoShown;

            if (AdMob.Instance)
                AdMob.Instance.ShowVideoBanner();
            else
                Debug.Log("Video Show");
        }
        else
        {
            vc.PlaySound(vc.denySound);
        }
    }
}
