// The slime game's settings, colour, slime sounds, music and sound buttons, and the SoundPlayer behind them.
using UnityEngine;
using Xunit;

/// <summary>
/// Covers the slime game's settings windows and SoundPlayer's one-shot and loop sources.
/// </summary>
public class SettingsTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for each fact, so every fact starts with a slime game already
    /// opened from Item_1_0_0.
    /// </summary>
    public SettingsTests() { Run("click Item_1_0_0"); }

    [Fact]
    public void SlidersSetTheDeformerWithinTheirClamps()
    {
        Run("click BtnSlimeSounds", "click BtnSettings");
        Assert.True(Host.Find("WindowSettings").activeInHierarchy);
        Assert.False(Host.Find("WindowSounds").activeSelf);
        Assert.Equal(0.8f, ARGame.Instance.slider_1.value, 3);
        // Slider 1 at 0.5 gives a spring force of 5, while 0 gives 0.3, not 0, its lower clamp.
        // Slider 3 at 0.5 gives a stop-follow length of 150.
        Run("call Slider1.Set 0.5 true", "call Slider3.Set 0.5 true");
        Assert.Equal(5f, MeshDeformer.Instance.springForce, 3);
        Assert.Equal(150f, MeshDeformer.Instance.sqrMagn_stopFollowToFingerLength, 3);
        Run("call Slider1.Set 0 true");
        Assert.Equal(0.3f, MeshDeformer.Instance.springForce, 3);
        // Another item sets its own starting value: slider 1 reads 0.6 for Item_1_0_1, against 0.8
        // for Item_1_0_0.
        Run("call ARSelect.ShowSelect_01", "click Item_1_0_1");
        Assert.Equal(0.6f, ARGame.Instance.slider_1.value, 3);
    }

    [Fact]
    public void ColourButtonTintsTheSlime()
    {
        // Blue keeps the slime's 0.78 alpha. Closing hides the panel, and the Item_1_1_0 slime
        // does not show the colour button at all.
        Run("click BtnChangeColor", "click BtnColor_Blue");
        Assert.Equal(new Color(0, 0, 1, 0.78f), Host.Find("Slime").GetComponent<SkinnedMeshRenderer>().sharedMaterial.color);
        Run("click BtnCloseColor");
        Assert.False(Host.Find("ColorPanel").activeSelf);
        Run("call ARSelect.ShowSelect_01", "click BtnInnerTab_1_1", "click Item_1_1_0");
        Assert.False(Host.Find("BtnChangeColor").activeSelf);
    }

    [Fact]
    public void SlimeSoundButtonPicksTheSqueezeLoopAndIsKept()
    {
        // Sound button 2 with a touch and two frames puts Slime_Bubble on the loop source and
        // shows the tab's on sprite. After a restart the game still holds that sound.
        Run("click BtnSlimeSounds", "click BtnSlimeSound_2", "touch 540 960", "frames 2");
        Assert.Equal("Slime_Bubble", SoundPlayer.Instance.loopSoundSource.clip.name);
        Tab tab = Host.Find("BtnSlimeSound_2").GetComponent<Tab>();
        Assert.Same(tab.spriteOn, tab.GetComponent<UI2DSprite>().sprite2D);
        Restart();
        Assert.Equal("Slime_Bubble", ARGame.Instance.currentSlimeSound.name);
    }

    [Fact]
    public void MusicButtonTurnsTheAmbientMusicOffAndOn()
    {
        // LoadGame hides the music button (btnAmbientMusicUI), so its onClick is called as the host's `call` does.
        AudioSource music = ARSelect.Instance.ambientAudioSource;
        // The first call deactivates the music object and stops it. The second plays it again and
        // shows the button's on sprite.
        Run("call ARGame.BtnMusic");
        Assert.False(music.gameObject.activeSelf || music.isPlaying);
        Run("call ARGame.BtnMusic");
        Assert.True(music.isPlaying);
        Tab tab = Host.Find("BtnMusic").GetComponent<Tab>();
        Assert.Same(tab.spriteOn, tab.GetComponent<UI2DSprite>().sprite2D);
    }

    [Fact]
    public void SoundButtonMutesAndIsKept()
    {
        // Muting sets AudioListener.volume to 0 and disables the slime-sounds button. The volume
        // stays 0 through a restart. A second click restores 1 and stores 1 under
        // SoundVolumeController_isOn.
        Run("click BtnSound");
        Assert.Equal(0f, AudioListener.volume);
        Assert.False(Host.Find("BtnSlimeSounds").GetComponent<UIButton>().isEnabled);
        Restart();
        Assert.Equal(0f, AudioListener.volume);
        Run("click BtnSound");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("SoundVolumeController_isOn"));
    }

    [Fact]
    public void OneShotsPlayOnlyClipsUnderSounds()
    {
        // A clip made at runtime gets no one-shot child. A clip loaded from Sounds plays in a
        // child named after it. The Unity object compares false once destroyed, which happens
        // within 61 frames.
        SoundPlayer.Instance.PlaySound(AudioClip.Create("Stray", 44100, 1, 44100, false));
        SoundPlayer.Instance.PlaySound(Resources.Load<AudioClip>("Sounds/Slime_Pop"));
        Assert.Null(SoundPlayer.Instance.transform.Find("OneShotObject_Stray"));
        Transform shot = SoundPlayer.Instance.transform.Find("OneShotObject_Slime_Pop");
        Assert.True(shot.GetComponent<AudioSource>().isPlaying);
        Run("frames 61");
        Assert.False(shot);
    }

    [Fact]
    public void DelayedLoopStartsAfterItsDelayUnlessStopped()
    {
        AudioClip pop = Resources.Load<AudioClip>("Sounds/Slime_Pop");
        // With a one-second delay, 30 frames leave the loop silent and 61 frames in all start it.
        // Stopping before the delay ends cancels the pending start, so it is still silent 120
        // frames later.
        SoundPlayer.Instance.PlayLoopSound(pop, 1f);
        Run("frames 30");
        Assert.False(SoundPlayer.Instance.loopSoundSource.isPlaying);
        Run("frames 31");
        Assert.True(SoundPlayer.Instance.loopSoundSource.isPlaying);
        SoundPlayer.Instance.StopLoopSound();
        SoundPlayer.Instance.PlayLoopSound(pop, 1f);
        SoundPlayer.Instance.StopLoopSound();
        Run("frames 120");
        Assert.False(SoundPlayer.Instance.loopSoundSource.isPlaying);
    }

    [Fact]
    public void NamedLoopPlaysBesideTheDefaultOne()
    {
        // A named loop gets its own LoopSoundObject child beside the default source. SetLoopVolume
        // reaches it (0.5). Stopping it by name destroys that object within a frame while the
        // default loop keeps playing.
        SoundPlayer.Instance.PlayLoopSound(Resources.Load<AudioClip>("Sounds/Slime_Squish"));
        SoundPlayer.Instance.PlayLoopSound(Resources.Load<AudioClip>("Sounds/Slime_Bubble"), 0, "Menu");
        SoundPlayer.Instance.SetLoopVolume(0.5f);
        AudioSource named = SoundPlayer.Instance.transform.Find("LoopSoundObject_Menu").GetComponent<AudioSource>();
        Assert.True(named.isPlaying && SoundPlayer.Instance.loopSoundSource.isPlaying);
        Assert.Equal(0.5f, named.volume);
        SoundPlayer.Instance.StopLoopSound("Menu");
        Run("frames 1");
        Assert.False(named);
        Assert.True(SoundPlayer.Instance.loopSoundSource.isPlaying);
    }
}
