/*
 * Starts the slime clip as a loop through SoundPlayer on Touch and stops that loop on DontTuch.
 */
using UnityEngine;

public class Menu_SlimeSound : MonoBehaviour 
{
	public AudioClip slimeSound;

	public void Touch()
	{
		SoundPlayer.Instance.PlayLoopSound(slimeSound, 0, string.Empty);
	}

	public void DontTuch()
	{
		SoundPlayer.Instance.StopLoopSound(string.Empty);
	}
}
