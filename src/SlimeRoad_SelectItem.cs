/*
 * Shop entry for a ball model or road. On enable it is locked when the current level is below
 * unlockValue, and tinted to match. Picking an unlocked entry applies itemIndex as a model or a
 * road and closes the shops.
 */
using UnityEngine;

public class SlimeRoad_SelectItem : MonoBehaviour {

    [Header ("Item Type")]
    public SlimeRoad_SelectItem_Type itemType;

    [Header ("Settings")]
    public int itemIndex;
    public Color color;

    [Header ("UI")]
    public Color colorUnlocked;
    public Color colorLocked;
    public UI2DSprite spriteBall;

    [Header ("Unlock Settings")]
    public SlimeRoad_SelectItem_LockType type;
    bool isLocked;
    public float unlockValue;

    public void SelectThis () {
        if (!isLocked) {
            switch (itemType) {
                case SlimeRoad_SelectItem_Type.Ball:
                    SlimeRoad_Ball.Instance.ChangeModel (itemIndex);
                    break;
                case SlimeRoad_SelectItem_Type.Road:
                    SlimeRoad_ColorSettings.Instance.ChangeRoad (itemIndex);
                    break;
            }

            // Shops close after any unlocked pick, including a Background item, which has no case.
            SlimeRoad_Controller.Instance.CloseShops ();
        } else {
            ShowLockText ();
        }
    }

    void OnEnable () {
        isLocked = CheckIsLock ();
        spriteBall.color = isLocked ? colorLocked : colorUnlocked;
    }

    /// <summary>
    /// Strict comparison, so reaching exactly unlockValue unlocks; None always unlocks.
    /// </summary>
    bool CheckIsLock () {
        switch (type) {
            case SlimeRoad_SelectItem_LockType.LevelReached:
                return HelixGame.Instance.currentLevel < unlockValue;

        }

        return false;
    }

    public void ShowLockText () {
        switch (type) {
            case SlimeRoad_SelectItem_LockType.LevelReached:
                break;
        }
    }
}

/// <summary>
/// Background has no handling in SelectThis.
/// </summary>
public enum SlimeRoad_SelectItem_Type {
    Ball,
    Road,
    Background
}

public enum SlimeRoad_SelectItem_LockType {
    None,
    LevelReached
}
