using UnityEngine;
/// <summary>
/// An editor tool: its context-menu action sets the width of the listed UI sprites.
/// </summary>
[ExecuteInEditMode]
public class SpriteWidthSetter : MonoBehaviour {

    public UI2DSprite[] spritesUI;
    public Sprite[] sprites; 
    public RewardedVideoController RVC;

    /// <summary>
    /// Sets a width of 100 on every entry of spritesUI; a null entry throws.
    /// </summary>
    [ContextMenu("AA")]
    public void SetWidths()
    {
        for (int i= 0;i< spritesUI.Length;i++)
        {
			spritesUI[i].width = 100;
        }
    }
}
