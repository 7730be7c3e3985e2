using UnityEngine;

// An item button of the slime maker: its click makes its choice for the current stage and starts
// the stage's progress, or shows the lock's dialog while the LockItem on the same object is locked.
public class Make : MonoBehaviour
{
    public Mode4_TypeBtn type;
    public int NUM;
    public int settingsNum;

    void OnClick()
    {
        LockItem li = GetComponent<LockItem>();
        if (li != null && li.isLocked)
        {
            li.ShowLockDialog();
            return;
        }

        switch (type)
        {
            case Mode4_TypeBtn.Texture:
                SlimeMaker.Instance.ChangeTexture(NUM);
                SlimeMaker.Instance.currentSetting = settingsNum;
                SlimeSettings.Instance.SetSettings(settingsNum);
                SlimeMaker.Instance.endSpringForce = SlimeSettings.Instance.currentSettings.springForce;
                // The new mesh leaves cloth and deformer off (Grid.Generate); nothing else in the maker's
                // flow shows the slime, so it is shown and they come on as in ARGame.Open.
                ARGame.Instance.activeGameItem.SetActive(true);
                Grid.Instance.StartCoroutine(Grid.Instance.ClothActivate_Cor());
                break;
            case Mode4_TypeBtn.Color:
                SlimeMaker.Instance.ChangeColor(NUM);
                break;
            case Mode4_TypeBtn.Item_2d:
                SlimeMaker.Instance.ChangeItems(NUM, true);
                break;
            case Mode4_TypeBtn.Item_3d:
                SlimeMaker.Instance.ChangeItems(NUM, false);
                break;
        }
        SlimeMaker.Instance.StartProgress();
    }
}
