/*
 * Color swatch for the mixing mode. A click sends its color to PainterGame as the Up or Down
 * mixing color and shows the swatch's selection marker. An Additional swatch adds a third color
 * and shows no marker. Deselect hides the marker, and UpdateColor tints the swatch sprite to match
 * color.
 */
using UnityEngine;

public class Mode3_SelectColor : MonoBehaviour {

    public Color color;
    public Mode3_SelectColor_Type type;

    [Header("UI")]
	public UI2DSprite sprite;
    public GameObject activeColorSprite;

	void OnClick () 
	{
        SetThisColor();
	}

    public void SetThisColor()
    {
        switch (type)
        {
            case Mode3_SelectColor_Type.Up:
                PainterGame.Instance.MixingGame_SetColor(color, true);
                activeColorSprite.SetActive(true);
                break;

            case Mode3_SelectColor_Type.Down:
                PainterGame.Instance.MixingGame_SetColor(color, false);
                activeColorSprite.SetActive(true);
                break;

            case Mode3_SelectColor_Type.Additional:
                PainterGame.Instance.AddThirdColor(color);
                break;
        }
    }

    public void Deselect()
    {
        activeColorSprite.SetActive(false);
    }

	public void UpdateColor()
	{
		this.sprite.color = this.color;
	}
}
