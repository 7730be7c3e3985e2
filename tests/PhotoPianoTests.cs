// The photo slime and the piano slime.
using UnityEngine;
using Xunit;

/// <summary>
/// The photo facts run the webcam view and capture. The piano fact loads the piano preset and
/// presses keys by screen position.
/// </summary>
public class PhotoPianoTests : GameTest
{
    [Fact]
    public void CapturedCameraPictureBecomesTheSlimesTexture()
    {
        // Opening select 5 and running one frame starts a WebCamTexture on CameraView. Switching
        // moves it to the device named "Front Camera" and mirrors the view horizontally.
        Run("call ARSelect.ShowSelect_05", "frames 1");
        UITexture view = Host.Find("CameraView").GetComponent<UITexture>();
        WebCamTexture cam = (WebCamTexture)view.mainTexture;
        Assert.True(cam.isPlaying);
        Run("click BtnSwitchCamera");
        Assert.Equal("Front Camera", cam.deviceName);
        Assert.Equal(UIBasicSprite.Flip.Horizontally, view.flip);

        Run("click BtnCapture");
        Assert.Equal(5, ARGame.Instance.mode);
        // The capture switches the game to mode 5. The slime's texture is screen-sized and is the
        // same object shown as currentPhoto. The capture and take-photo buttons are visible again,
        // and the camera has stopped.
        Texture photo = ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer>().material.mainTexture;
        Assert.Equal((Screen.width, Screen.height), (photo.width, photo.height));
        Assert.Same(photo, UIScript.Instance.currentPhoto.mainTexture);
        Assert.True(UIScript.Instance.captureButton.activeSelf);
        Assert.True(ARSelect.Instance.btnTakePhoto.activeInHierarchy);
        Assert.False(cam.isPlaying);
    }

    [Fact]
    public void ACameraLeftOffAtStartStartsWhenAsked()
    {
        UITexture view = Host.Find("CameraView").GetComponent<UITexture>();
        // The flag is set before select 5 opens, so the handler finds it when it starts and leaves
        // the camera off until StartWebCam.
        view.GetComponent<WebCamHandler>().disableOnStart = true;
        Run("call ARSelect.ShowSelect_05", "frames 1");
        WebCamTexture cam = (WebCamTexture)view.mainTexture;
        Assert.False(cam.isPlaying);
        Run("call WebCamHandler.StartWebCam");
        Assert.True(cam.isPlaying);
    }

    // A finger over key 2's strip (the middle of the slime), or over key 3's.
    const string Key2 = "touch 540 944", Key3 = "touch 702 944";

    [Fact]
    public void PressedKeyPlaysOncePerPressAtItsPitch()
    {
        Piano piano = Piano.Instance;
        // The finger radius is kept to check that a non-piano slime restores it.
        float radius = MeshDeformer.Instance.sqrMagn_FingerRadius;
        Run("call ARSelect.LoadGame 1 0 " + Scenes.PianoPreset, "frames 3");
        Assert.True(piano.enabled);
        AudioSource key2 = piano.sounds[2].audioSource, key3 = piano.sounds[3].audioSource;

        // Two touch commands over key 2's strip start key 2's source while key 3 stays silent. A
        // third touch held there for 30 frames does not restart it. A new press after release
        // does.
        Run(Key2, Key2);
        Assert.True(key2.isPlaying);
        Assert.False(key3.isPlaying);
        Run(Key2, "frames 30");
        Assert.False(key2.isPlaying);
        Run("release", "frames 1", Key2, Key2);
        Assert.True(key2.isPlaying);

        Run("release", Key3, Key3);
        Assert.True(key3.isPlaying);
        // The pitch is 2^(3/12), about 1.189, the equal-tempered ratio three semitones up.
        Assert.Equal(Mathf.Pow(2, 3 / 12f), key3.pitch);

        // A slime whose additional settings are not the piano's: no keys, and the usual grab.
        Run("release", "call ARSelect.ShowSelect_01", "call ARSelect.LoadGame 1 0 1", "frames 3");
        // Preset 1 is not the piano: Piano is disabled and the finger radius is back to the value
        // read before.
        Assert.False(piano.enabled);
        Assert.Equal(radius, MeshDeformer.Instance.sqrMagn_FingerRadius);
    }
}
