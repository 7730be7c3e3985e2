using UnityEngine;

// Switches a Standard shader material between its rendering modes at runtime, setting what the
// shader's inspector would: _Mode, blend factors, depth writing, keywords and render queue.
public static class StandardShaderUtils
{
	public enum BlendMode { Opaque, Cutout, Fade, Transparent }

	// Blend factors as numbered by UnityEngine.Rendering.BlendMode.
	const int Zero = 0, One = 1, SrcAlpha = 5, OneMinusSrcAlpha = 10;

	public static void ChangeRenderMode(Material material, BlendMode blendMode)
	{
		material.SetFloat("_Mode", (float)blendMode);
		bool blended = blendMode == BlendMode.Fade || blendMode == BlendMode.Transparent;
		material.SetInt("_SrcBlend", blendMode == BlendMode.Fade ? SrcAlpha : One);
		material.SetInt("_DstBlend", blended ? OneMinusSrcAlpha : Zero);
		material.SetInt("_ZWrite", blended ? 0 : 1);
		SetKeyword(material, "_ALPHATEST_ON", blendMode == BlendMode.Cutout);
		SetKeyword(material, "_ALPHABLEND_ON", blendMode == BlendMode.Fade);
		SetKeyword(material, "_ALPHAPREMULTIPLY_ON", blendMode == BlendMode.Transparent);
		// -1 is the shader's own queue (Geometry); 2450 AlphaTest; 3000 Transparent.
		material.renderQueue = blended ? 3000 : (blendMode == BlendMode.Cutout ? 2450 : -1);
	}

	static void SetKeyword(Material material, string keyword, bool on)
	{
		if (on) material.EnableKeyword(keyword);
		else material.DisableKeyword(keyword);
	}
}
