using UnityEngine;
/// <summary>
/// Runs in the editor so the context-menu action can resize sprites without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class delllll : MonoBehaviour {

    public UI2DSprite[] spritesUI;
    public Sprite[] sprites; 
    public RewardedVideoController RVC;

    /// <summary>
    /// Sets a width of 100 on every entry of spritesUI; a null entry throws.
    /// </summary>
    [ContextMenu("AA")]
    public void AA()
    {
        for (int i= 0;i< spritesUI.Length;i++)
        {
			spritesUI[i].width = 100;
        }
    }
}
