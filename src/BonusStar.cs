using UnityEngine;

// A star in the slime game: for a watched video it starts its bonus (X2_Coin: the money ×2 bonus,
// X2_Crystal: the crystal boost) and hides while that runs.
public class BonusStar : MonoBehaviour
{
    public TypeBonusInGame type;

    void OnClick()
    {
        AdMob.OnRewardedVideoShown += OnVideoShown;

        if (AdMob.Instance)
        {
            AdMob.Instance.ShowVideoBanner();
        } else
        {
            Debug.Log("Video Show");
        }
    }

    void OnVideoShown()
    {
        AdMob.OnRewardedVideoShown -= OnVideoShown;

        if (type == TypeBonusInGame.X2_Coin)
            ARGame.Instance.ActivateBonus();
        else if (type == TypeBonusInGame.X2_Crystal)
            ARGame.Instance.Activate_X2_Crystal();

        BonusSetActive(false);
    }

    public void Check()
    {
        bool isRunning = type == TypeBonusInGame.X2_Coin ? ARGame.Instance.isBonusActivate : ARGame.Instance.X2_Spawn_Crystal;
        BonusSetActive(!isRunning);
    }

    public void BonusSetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
}
