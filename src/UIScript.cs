/*
 * Captures the screen as a photo. SaveNewPhotoByIndex starts TakeScreen, which hides the
 * switchable UI, grabs the rendered frame into a texture and shows it on currentPhoto. It then
 * hands the texture to ARSelect and shows the UI again.
 */
using UnityEngine;
using System.Collections;

public class UIScript : MonoBehaviour 
{
	public static UIScript Instance;

	private GameScript_Photo GS;

	public GameObject captureButton;

	public GameObject[] swichableUIElements;

	private bool lastSaveButtonState;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		GS = GameScript_Photo.Instance;
	}

	void SetSwitchableElementsActive(bool active)
	{
		foreach (GameObject g in swichableUIElements)
		{
			g.SetActive(active);
		}
	}

	private Texture basePhotoTexture;
	public void BasePhotoTexture(Texture _texture)
	{
		basePhotoTexture=_texture;
		currentPhoto.mainTexture=basePhotoTexture;
	}

	public UITexture currentPhoto;
	public int currentPhotoIndex=0;

	public void SaveNewPhotoByIndex()
	{
		StartCoroutine(TakeScreen());
	}

	public IEnumerator TakeScreen()
	{

		SetSwitchableElementsActive(false);
		
		// ReadPixels reads what has been rendered, so waiting for the end of the frame lets it
		// finish drawing without the hidden elements.
		yield return new WaitForEndOfFrame();
		
		Texture2D screenTexture =new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply();
		// The last shot leaves the screen and the slime here, so it goes with them.
		if (basePhotoTexture != null) Destroy(basePhotoTexture);
		BasePhotoTexture(screenTexture);
		ARSelect.Instance.LoadGame_Mode5(screenTexture);
		SetSwitchableElementsActive(true);
	}
}
