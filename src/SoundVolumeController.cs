/*
 * Global mute toggle. Its on/off state is saved in PlayerPrefs and shown by swapping the button's
 * sprite.
 */
using UnityEngine;

public class SoundVolumeController : MonoBehaviour 
{
	public bool isOn;
	
	[Header("UI")]
	public UI2DSprite spr;
	public UIButton btn;

	[Header("Sprites")]
	public Sprite spriteOn;
	public Sprite spriteOff;

	[Header("Slime Sound")]
	public UIButton btnSounds;
	
	void Awake () 
	{
		// A missing key reads as 1, so sound starts on.
		isOn = PlayerPrefs.GetInt("SoundVolumeController_isOn", 1) == 1;
		Apply();
	}
	
	void Apply()
	{
		// Setting the listener volume to 0 mutes all audio; the optional slime-sound button is
		// disabled while muted.
		AudioListener.volume = isOn ? 1 : 0;
		spr.sprite2D = isOn ? spriteOn : spriteOff;
		btn.normalSprite2D = isOn ? spriteOn : spriteOff;

		if(btnSounds)
		{
			btnSounds.isEnabled = isOn;
		}
	}

	void OnClick()
	{
		isOn = !isOn;
		PlayerPrefs.SetInt("SoundVolumeController_isOn", isOn ? 1 : 0);
		Apply();
	}

    /// <summary>
    /// Lets other scripts toggle the sound, because OnClick is private.
    /// </summary>
    public void PublicOnClick()
    {
        OnClick();
    }
}
