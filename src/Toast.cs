/*
 * Fades a toast's label out over fadeTime seconds, then destroys the toast.
 */
using UnityEngine;

public class Toast : MonoBehaviour
{
	public float fadeTime = 1f;
	private float startTime;
	private UILabel label;

	private void Start()
	{
		startTime = Time.time;
	}

	private void Update()
	{
		//scale uilabel alpha
		float alpha = 1f - (Time.time - startTime) / fadeTime;
		// With fadeTime 1, alpha is 0.75 at 0.25 s after Start; label is set only in SetText, so
		// that must run first.
		label.alpha = alpha;
		if (alpha <= 0) Destroy(gameObject);
	}

	public void SetText(string text)
	{
		label = GetComponent<UILabel>();
		label.text = text;
	}

	public void DestroyToast()
	{
		Destroy(gameObject);
	}
}
