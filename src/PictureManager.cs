using UnityEngine;

// The mode 3 slime's picture: the Texture2D set as main texture of ARSelect's
// material_Lizun_mode_3, which PainterGame paints.
public class PictureManager : MonoBehaviour
{
	public static PictureManager Instance;

	public Texture2D Picture
	{
		get { return (Texture2D)ARSelect.Instance.material_Lizun_mode_3.mainTexture; }
	}

	void Awake()
	{
		Instance = this;
	}

	public void ClearMainTexture_White()
	{
		Texture2D tex = Picture;
		Color[] pixels = new Color[tex.width * tex.height];
		for (int i = 0; i < pixels.Length; i++)
			pixels[i] = Color.white;
		tex.SetPixels(pixels);
		tex.Apply();
	}
}
