/*
 * Plays one AudioSource per key. Each LateUpdate first refreshes VertexValueHelper, then compares
 * each key's arrayIsPressed entry with its isPlay flag. A key sounds once when pressed and must be
 * released before it can play again.
 */
using UnityEngine;

public class Piano : MonoBehaviour
{
    public static Piano Instance;

    VertexValueHelper vvHelper;

    int tempValue;

    public PianoSound[] sounds;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        vvHelper = this.GetComponent<VertexValueHelper>();

        for (int i = 0; i < sounds.Length; i++)
        {
            // Tunes each key up by i semitones; for example, i = 12 gives 2^(12/12) = 2, one
            // octave up, and i = 7 gives about 1.498.
            sounds[i].audioSource.pitch = Mathf.Pow(2, i / 12.0f);
        }
    }

    void LateUpdate()
    {
        vvHelper.VVH_LateUpdate();

        for (int i = 0; i < sounds.Length; i++)
        {
            if (vvHelper.arrayIsPressed[i] && !sounds[i].isPlay)
            {
                sounds[i].isPlay = true;
                sounds[i].audioSource.Play();
            }

            if (!vvHelper.arrayIsPressed[i] && sounds[i].isPlay)
            {
                // Releasing a key only rearms it; the sound already playing is not stopped.
                sounds[i].isPlay = false;
            }
        }
    }
}

[System.Serializable]
public class PianoSound
{
    public AudioSource audioSource;
    public bool isPlay;
}
