using UnityEngine;
using System.Collections.Generic;

// Mode 3. Just draw: while the draw panel (ARSelect.select_3) is open, each finger on the slime
// paints PictureManager's picture at the texture point under it, in the colour last picked.
// Mixing: the picked colours (up, down and a third) are blended and tint the slime.
public class PainterGame : MonoBehaviour
{
	public static PainterGame Instance;

	public int brushRadius = 6;

	Color drawColor = Color.black;
	Color upColor, downColor, thirdColor;
	bool isUp, isDown, isThird;
	int framesUntilDraw;
	Dictionary<int, Vector2> lastPoint = new Dictionary<int, Vector2>();

	void Awake()
	{
		Instance = this;
	}

	// Drawing comes back on after this many frames, so the touch that pressed the draw button
	// paints nothing on the slime behind it.
	public void SetCanDraw(int frames)
	{
		framesUntilDraw = frames;
		lastPoint.Clear();
	}

	public void OpenMixingGame()
	{
		isUp = isDown = isThird = false;
		foreach (Mode3_SelectColor sc in ARSelect.Instance.mode3_mixingGame.GetComponentsInChildren<Mode3_SelectColor>())
			sc.Deselect();
		PictureManager.Instance.ClearMainTexture_White();
		UpdateMix();
	}

	public void MixingGame_SetColor(Color color, bool isUpColor)
	{
		// The caller shows its own marker next, so the others of its row go off here.
		Mode3_SelectColor_Type row = isUpColor ? Mode3_SelectColor_Type.Up : Mode3_SelectColor_Type.Down;
		foreach (GameObject panel in new GameObject[] { ARSelect.Instance.mode3_simpleColors, ARSelect.Instance.mode3_mixingGame })
			foreach (Mode3_SelectColor sc in panel.GetComponentsInChildren<Mode3_SelectColor>())
				if (sc.type == row) sc.Deselect();

		if (isUpColor)
		{
			upColor = color;
			isUp = true;
		}
		else
		{
			downColor = color;
			isDown = true;
		}
		drawColor = color;
		UpdateMix();
	}

	public void AddThirdColor(Color color)
	{
		thirdColor = color;
		isThird = true;
		drawColor = color;
		UpdateMix();
	}

	bool IsMixingGame()
	{
		return ARSelect.Instance.mode3_mixingGame.activeSelf;
	}

	void UpdateMix()
	{
		if (!IsMixingGame())
			return;
		float r = 0, g = 0, b = 0;
		int count = 0;
		if (isUp)
		{
			r += upColor.r;
			g += upColor.g;
			b += upColor.b;
			count++;
		}
		if (isDown)
		{
			r += downColor.r;
			g += downColor.g;
			b += downColor.b;
			count++;
		}
		if (isThird)
		{
			r += thirdColor.r;
			g += thirdColor.g;
			b += thirdColor.b;
			count++;
		}
		Color mix = count == 0 ? Color.white : new Color(r / count, g / count, b / count, 1f);
		ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer>().material.color = mix;
	}

	void Update()
	{
		if (ARGame.Instance.mode != 3 || !ARSelect.Instance.select_3.activeInHierarchy || IsMixingGame())
		{
			lastPoint.Clear();
			return;
		}
		if (framesUntilDraw > 0)
		{
			framesUntilDraw--;
			return;
		}

		Texture2D tex = PictureManager.Instance.Picture;
		bool painted = false;
		HashSet<int> down = new HashSet<int>();
		foreach (Touch touch in Input.touches)
		{
			down.Add(touch.fingerId);
			RaycastHit hit;
			if (!Physics.Raycast(Camera.main.ScreenPointToRay(touch.position), out hit) || hit.collider.gameObject != ARGame.Instance.activeGameItem)
			{
				lastPoint.Remove(touch.fingerId);
				continue;
			}
			Vector2 p = new Vector2(hit.textureCoord.x * tex.width, hit.textureCoord.y * tex.height);
			Vector2 from;
			if (!lastPoint.TryGetValue(touch.fingerId, out from))
				from = p;
			// A stroke from the finger's last point, so a fast move leaves no gaps.
			float dx = p.x - from.x, dy = p.y - from.y;
			int steps = Mathf.Max(1, Mathf.CeilToInt(Mathf.Sqrt(dx * dx + dy * dy) / Mathf.Max(1, brushRadius)));
			for (int s = 0; s <= steps; s++)
				PaintDot(tex, from.x + dx * s / steps, from.y + dy * s / steps);
			lastPoint[touch.fingerId] = p;
			painted = true;
		}
		foreach (int id in new List<int>(lastPoint.Keys))
			if (!down.Contains(id)) lastPoint.Remove(id);
		if (painted)
			tex.Apply();
	}

	void PaintDot(Texture2D tex, float px, float py)
	{
		int cx = (int)px, cy = (int)py;
		for (int y = Mathf.Max(0, cy - brushRadius); y <= Mathf.Min(tex.height - 1, cy + brushRadius); y++)
			for (int x = Mathf.Max(0, cx - brushRadius); x <= Mathf.Min(tex.width - 1, cx + brushRadius); x++)
				if ((x - cx) * (x - cx) + (y - cy) * (y - cy) <= brushRadius * brushRadius)
					tex.SetPixel(x, y, drawColor);
	}
}
