// Stand-in for NGUI's widgets (UIWidget, UIBasicSprite, UISprite, UI2DSprite, UITexture, UILabel): they hold what
// would be drawn (colour, alpha, size, fill, flip, gradient, sprite, texture, text); nothing is rendered.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Left, Center }

    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    Texture mTexture;

    public float alpha { get => color.a; set => color.a = value; }

    public virtual Material material { get; set; }

    public virtual Texture mainTexture
    {
        get => mTexture != null ? mTexture : material != null ? material.mainTexture : null;
        set => mTexture = value;
    }

    // The widget's rectangle in its own transform's space, centred (NGUI's default pivot): bottom-left, top-left, top-right, bottom-right.
    public Vector3[] localCorners
    {
        get
        {
            float x0 = -width * 0.5f, y0 = -height * 0.5f;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y0 + height), new Vector3(x0 + width, y0 + height), new Vector3(x0 + width, y0) };
        }
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally, Both }

    public Flip flip = Flip.Nothing;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
    float mFillAmount = 1f;

    public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp01(value); }
}

public class UISprite : UIBasicSprite
{
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;
}

public class UITexture : UIBasicSprite
{
}

public class UILabel : UIWidget
{
    public string text = "";
}
