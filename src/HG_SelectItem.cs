/*
 * Decides whether a glass skin, drop colour or line colour may be picked, by comparing the current
 * level with unlockValue for LevelReached items, and tints spriteBall with the locked or unlocked
 * colour. An unlocked entry passes itemType and itemIndex to HG_Shop, and SetIsSelected shows or
 * hides its selection marker.
 */
using UnityEngine;

/// <summary>
/// Shop entry for one glass skin, drop colour or line colour; its lock state is worked out each time it is
/// enabled.
/// </summary>
public class HG_SelectItem : MonoBehaviour {
    [Header ("Item Type")]
    public HG_SelectItem_Type itemType;

    [Header ("Settings")]
    public int itemIndex;
    public Color color;

    [Header ("UI")]
    public Color colorUnlocked;
    public Color colorLocked;
    public UI2DSprite spriteBall;

    [Header ("Unlock Settings")]
    public HG_SelectItem_LockType type;
    /// <summary>
    /// Cached in OnEnable and not recomputed while the entry stays enabled, so a level change only
    /// shows after it is re-enabled.
    /// </summary>
    bool isLocked;
    public float unlockValue;

    [Header ("Is Select Item Sprite")]
    public GameObject selectedObj;
    public void SetIsSelected (bool _isSelected) {
        selectedObj.SetActive (_isSelected);
    }

    public void SelectThis () {
        if (!isLocked) {
            HG_Shop.Instance.SelectItem (itemType, itemIndex);
        } else {
            ShowLockText ();
        }
    }

    void OnEnable () {
        isLocked = CheckIsLock ();
        spriteBall.color = isLocked ? colorLocked : colorUnlocked;
    }

    bool CheckIsLock () {
        switch (type) {
            case HG_SelectItem_LockType.LevelReached:
                // Strict comparison: with unlockValue 5 the item is locked at level 4 and unlocked
                // from level 5 on.
                return HelixGame.Instance.currentLevel < unlockValue;

        }

        // None, and any lock type without a case, counts as unlocked.
        return false;
    }

    public void ShowLockText () {
        switch (type) {
            case HG_SelectItem_LockType.LevelReached:
                break;
        }
    }


}
