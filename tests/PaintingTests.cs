// Painting and colour mixing on the slime: a finger paints the picture, two colours tint the slime.
using UnityEngine;
using Xunit;

/// <summary>
/// Painting and mixing are both opened from select container 3. The assertions read the shared
/// picture texture and the active slime's material colour.
/// </summary>
public class PaintingTests : GameTest
{
    Texture2D Picture => PictureManager.Instance.Picture;
    /// <summary>
    /// Renderer.material returns the renderer's own material instance, so this reads the colour set
    /// on the active slime alone.
    /// </summary>
    Color SlimeColor => ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer>().material.color;

    /// <summary>
    /// Visits every pixel with GetPixel and counts those equal to c under Unity's Color ==. The 64
    /// by 64 picture gives 4096 at most.
    /// </summary>
    int Count(Color c)
    {
        int n = 0;
        for (int y = 0; y < Picture.height; y++)
            for (int x = 0; x < Picture.width; x++)
                if (Picture.GetPixel(x, y) == c) n++;
        return n;
    }

    // A finger on the slime moving right from the middle of the screen, then lifted.
    void Stroke()
    {
        // Seven touches at x 540 to 780 in steps of 40, all at y 960.
        for (int i = 0; i <= 6; i++) Run($"touch {540 + 40 * i} 960");
        Run("release");
    }

    [Fact]
    public void FingerPaintsThePictureInThePickedColour()
    {
        // A black pixel is planted before the game opens, so a full count of 4096 white pixels
        // shows that Just Draw clears the picture.
        Picture.SetPixel(5, 5, Color.black);
        Run("call ARSelect.OpenSelectContainer_Mode3", "click BtnJustDraw", "frames 5");
        Assert.Equal(64 * 64, Count(Color.white));
        Run("click Draw_Red");
        Stroke();
        Assert.Equal(Color.red, Picture.GetPixel(32, 32));
        Assert.Equal(Color.red, Picture.GetPixel(40, 32));
        Assert.Equal(Color.white, Picture.GetPixel(32, 50));
        // After the stroke, pixels (32,32) and (40,32) are red, (32,50) is still white, and every
        // pixel is either white or red.
        Assert.Equal(64 * 64, Count(Color.white) + Count(Color.red));
    }

    [Fact]
    public void TwoColoursTintTheSlimeWithTheirMix()
    {
        Run("call ARSelect.OpenSelectContainer_Mode3", "click BtnMixingColors", "click MixUp_Red", "click MixDown_Blue");
        // Each channel is averaged: red (1,0,0) and blue (0,0,1) give (0.5,0,0.5). Adding white
        // (1,1,1) gives (2/3,1/3,2/3).
        Assert.Equal(new Color(0.5f, 0, 0.5f), SlimeColor);
        Assert.True(Host.Find("MixUp_Red").transform.Find("Marker").gameObject.activeSelf);
        Run("click MixAdd_White");
        Assert.Equal(new Color(2 / 3f, 1 / 3f, 2 / 3f), SlimeColor);
        Run("frames 10");
        // Mixing leaves the picture untouched: it is still all white after 10 frames.
        Assert.Equal(64 * 64, Count(Color.white));
    }

    [Fact]
    public void MixingGameOpenedAgainForgetsThePickedColours()
    {
        Run("call ARSelect.OpenSelectContainer_Mode3", "click BtnMixingColors", "click MixUp_Red", "click MixDown_Yellow");
        // Reopening resets the slime to white and clears the red marker, so blue alone then gives
        // pure blue.
        Run("call ARSelect.OpenSelectContainer_Mode3", "click BtnMixingColors");
        Assert.Equal(Color.white, SlimeColor);
        Assert.False(Host.Find("MixUp_Red").transform.Find("Marker").gameObject.activeSelf);
        Run("click MixDown_Blue");
        Assert.Equal(new Color(0, 0, 1), SlimeColor);
    }

    [Fact]
    public void DrawButtonTwiceCountsOnceAndDrawingWaitsForTheNextFrames()
    {
        // The first BtnDraw hides select_3, and a touch right after paints nothing. The second
        // BtnDraw shows it again and sets the achievement to 1. The next touch still paints
        // nothing, and only the one after it paints (32,32) red.
        Run("call ARSelect.OpenSelectContainer_Mode3", "click BtnJustDraw", "click Draw_Red", "click BtnDraw");
        Assert.False(ARSelect.Instance.select_3.activeSelf);
        Run("touch 540 960");
        Assert.Equal(64 * 64, Count(Color.white));
        Run("release", "click BtnDraw");
        Assert.True(ARSelect.Instance.select_3.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Achieve_DrawOnSlime"));
        Run("touch 540 960");
        Assert.Equal(64 * 64, Count(Color.white));
        Run("touch 540 960");
        Assert.Equal(Color.red, Picture.GetPixel(32, 32));
    }
}
