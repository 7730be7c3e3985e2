// The rate dialog, the loading screen, the promo ad, the menu slime and the editor tools that name materials.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CVAC;
using UnityEngine;
using UnityEngine.Video;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each fact drives the game through the host's Run commands and then checks scene objects,
/// PlayerPrefs values or the text the game writes to the console.
/// </summary>
public class MiscTests : GameTest
{
    /// <summary>
    /// PlayerPrefs key for the rate dialog's reference point: a DateTime in binary form when time
    /// is counted in real time, and a float of played seconds when it is counted Ingame.
    /// </summary>
    const string RateDate = "RateDialogReminderLastDate";

    // The first launch (or the dialog's last show) dated seconds ago, stored as RateDialog stores it; then a new start.
    void LaunchedAgo(double seconds)
    {
        // The stored value is the current time minus the given seconds, turned into a long by
        // ToBinary and saved as decimal text, so 3600 dates the launch one hour back. The key is
        // written before Restart so that the fresh start reads it.
        PlayerPrefs.SetString(RateDate, DateTime.Now.AddSeconds(-seconds).ToBinary().ToString());
        Restart();
    }

    // The scene's rate dialog made an Ingame one (a copy with those inspector values, the original gone).
    static RateDialog IngameDialog(float firstShowTime)
    {
        // The inspector values are changed on the scene object before Instantiate so the copy
        // carries them, and destroying the original leaves a single dialog for the assertions to
        // reach.
        RateDialog scene = Scenes.Get<RateDialog>();
        scene.timeCountType = TimeCountType.Ingame;
        scene.firstShowTime = firstShowTime;
        RateDialog dialog = Object.Instantiate(scene.gameObject).GetComponent<RateDialog>();
        Object.Destroy(scene.gameObject);
        return dialog;
    }

    // The menu keeps time frozen (ARGame.Awake) until a slime game has been opened.
    void PlayASlimeAndBack() => Run("click Item_1_0_0", "call ARSelect.ShowSelect_01");

    /// <summary>
    /// Redirects Console.Out to a StringWriter while the action runs and restores the previous
    /// writer in finally, even if the action throws, so later output is not swallowed. Returns the
    /// captured text, which is empty when nothing was printed.
    /// </summary>
    static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void RateDialogOpensOnceFirstShowTimeHasPassedAndRateOpensTheStorePage()
    {
        // A launch dated 3500 seconds back stays closed after 60 frames, while one dated 3700
        // seconds back opens at once. The threshold therefore lies between the two, around one
        // hour.
        LaunchedAgo(3500);
        Run("frames 60");
        Assert.False(Host.Find("RateDialogContainer").activeSelf);
        LaunchedAgo(3700);
        GameObject dialog = Host.Find("RateDialogContainer");
        Assert.True(dialog.activeSelf);
        // The Rate click prints the Play Store address built from Application.identifier, closes
        // the container and raises the show count to 1.
        Assert.Contains("[Application.OpenURL] https://play.google.com/store/apps/details?id=" + Application.identifier, Printed(() => Run("click BtnRate")));
        Assert.False(dialog.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("RateDialogReminderShowCount"));
    }

    [Fact]
    public void RateDialogShownOnceStaysAwayAfterSecondShowTime()
    {
        // The dialog is shown once and put off with Later. The next launch is dated a week (604800
        // s) plus an hour back, and the dialog still stays closed after 10 frames.
        LaunchedAgo(3700);
        Run("click BtnRateLater");
        LaunchedAgo(604800 + 3600);
        Run("frames 10");
        Assert.False(Host.Find("RateDialogContainer").activeSelf);
    }

    [Fact]
    public void IngamePlayTimeIsSavedAndTheDialogWaitsWhileASlimeIsPlayed()
    {
        // With Ingame counting and a first show time of 40, a slime played for 2700 frames leaves
        // the dialog closed. The key holds a float of played seconds between 30 and 30.1, still
        // under 40.
        GameObject dialog = IngameDialog(40).dialogContainer;
        Run("click Item_1_0_0", "frames 2700");
        Assert.False(dialog.activeSelf);
        Assert.InRange(PlayerPrefs.GetFloat(RateDate), 30f, 30.1f);

        // Restart keeps PlayerPrefs, so the second run continues from about 30 played seconds
        // toward 40.
        Restart();
        dialog = IngameDialog(40).dialogContainer;
        Run("frames 60");
        Assert.False(dialog.activeSelf);
        // Menu frames do not bring the dialog. After BtnGame it stays closed for 540 frames and is
        // open within 120 more.
        Run("call HG_Controller.BtnGame", "frames 540");
        Assert.False(dialog.activeSelf);
        Run("frames 120");
        Assert.True(dialog.activeSelf);
    }

    [Fact]
    public void ClickLoadsTheLevelWhileTheLoadingScreenCountsDots()
    {
        // The label is sampled once per frame until Application.isLoadingLevel turns false.
        Run("click BtnPlayLevel");
        GameObject panel = Host.Find("LoadingPanel");
        UILabel label = Host.Find("LoadingLabel").GetComponent<UILabel>();
        Assert.True(panel.activeSelf);
        var texts = new List<string> { label.text };
        while (Application.isLoadingLevel)
        {
            Run("frames 1");
            // Only changes are recorded, so the list holds the successive texts however many
            // frames each dot stays up.
            if (texts.Last() != label.text) texts.Add(label.text);
        }
        Assert.Equal(new[] { "Loading", "Loading.", "Loading..", "Loading..." }, texts.Take(4));
        Assert.False(panel.activeSelf);
        // Once loaded, the panel is hidden and the label is back to plain "Loading". The new scene
        // has LevelTitle and no ARSelect.
        Assert.Equal("Loading", label.text);
        Assert.NotNull(EngineHost.FindAny("LevelTitle"));
        Assert.Null(EngineHost.FindAny("ARSelect"));
    }

    [Fact]
    public void PromoAdAnimatesItsBannerOpensItsLinkAndCloses()
    {
        // A slime is opened and left first, so that time runs in the menu during the 30 sampled
        // frames.
        PlayASlimeAndBack();
        Run("call CustomVideoAdsController.ShowAd");
        GameObject container = Host.Find("PromoAdContainer");
        Assert.True(container.activeSelf);
        UITexture banner = Host.Find("PromoBanner").GetComponent<UITexture>();
        var shown = new List<string>();
        for (int i = 0; i < 30; i++) { Run("frames 1"); shown.Add(banner.mainTexture.name); }
        // Distinct and OrderBy ignore repeats and the order of frames, so the check holds for any
        // timing that shows all four frames and no other.
        Assert.Equal(new[] { "PromoFrame_0", "PromoFrame_1", "PromoFrame_2", "PromoFrame_3" }, shown.Distinct().OrderBy(n => n));
        Assert.Contains("[Application.OpenURL] " + Scenes.Get<CustomVideoAdsController>().linkButtonURL, Printed(() => Run("click BtnPromoLink")));
        Run("click BtnPromoClose");
        Assert.False(container.activeSelf);
    }

    [Fact]
    public void PromoAdOnceAtAllStaysAwayAfterARestartUntilASetCall()
    {
        // The ad, once shown and closed, stays away through a restart. SetAnimatedBanner makes
        // ShowAd open it again.
        Run("call CustomVideoAdsController.ShowAd", "click BtnPromoClose");
        Restart();
        Run("call CustomVideoAdsController.ShowAd");
        Assert.False(Host.Find("PromoAdContainer").activeSelf);
        Run("call CustomVideoAdsController.SetAnimatedBanner", "call CustomVideoAdsController.ShowAd");
        Assert.True(Host.Find("PromoAdContainer").activeSelf);
    }

    [Fact]
    public void PromoAdWithoutALinkStaysAwayAlsoAfterASetCall()
    {
        CustomVideoAdsController scene = Scenes.Get<CustomVideoAdsController>();
        // The empty link is set on the scene object before Instantiate so that the copy carries
        // it. One frame lets the copy start before ShowAd is called directly on it.
        scene.linkButtonURL = "";
        CustomVideoAdsController ad = Object.Instantiate(scene.gameObject).GetComponent<CustomVideoAdsController>();
        Run("frames 1");
        ad.ShowAd();
        Assert.False(ad.adContainer.activeSelf);
        ad.SetAnimatedBanner();
        ad.ShowAd();
        Assert.False(ad.adContainer.activeSelf);
    }

    [Fact]
    public void PromoAdSetStaticBannerStandsStill()
    {
        PlayASlimeAndBack();
        // After SetStaticBanner, 30 frames still leave the first frame on the banner.
        Run("call CustomVideoAdsController.SetStaticBanner", "call CustomVideoAdsController.ShowAd", "frames 30");
        Assert.Equal("PromoFrame_0", Host.Find("PromoBanner").GetComponent<UITexture>().mainTexture.name);
    }

    [Fact]
    public void PromoAdSetLocalVideoAfterTheBannerPlaysTheVideo()
    {
        PlayASlimeAndBack();
        Run("call CustomVideoAdsController.SetLocalVideo", "call CustomVideoAdsController.ShowAd");
        Assert.True(Host.Find("PromoVideo").GetComponent<VideoPlayer>().isPlaying);
        // The banner's animation stops with it.
        UITexture banner = Host.Find("PromoBanner").GetComponent<UITexture>();
        // Assert.Same compares references: after 30 frames the banner must hold the very texture
        // object it held when the video started.
        Texture frame = banner.mainTexture;
        Run("frames 30");
        Assert.Same(frame, banner.mainTexture);
    }

    [Fact]
    public void MenuSlimeComesAliveAfterThreeFramesAndDentsUnderTheMouse()
    {
        // The deformer starts disabled and is on after three frames, together with the slime's
        // Cloth.
        MeshDeformer deformer = Host.Find("Slime").GetComponent<MeshDeformer>();
        Assert.False(deformer.enabled);
        Run("frames 3");
        Assert.True(deformer.enabled);
        Assert.True(deformer.GetComponent<Cloth>().enabled);

        PlayASlimeAndBack();
        GameObject menuSlime = Host.Find("MenuSlime");
        // A second slime behind it, hidden from the finger: only the slime that the finger hits dents.
        GameObject other = Object.Instantiate(menuSlime, menuSlime.transform.parent);
        other.transform.position += new Vector3(0, 0, 5);
        Run("frames 1");
        // The check needs the two sharedMesh objects to differ: otherMesh must keep its rest
        // positions while mesh dents.
        Mesh mesh = menuSlime.GetComponent<MeshFilter>().sharedMesh, otherMesh = other.GetComponent<MeshFilter>().sharedMesh;
        // Mesh.vertices returns a copy, so rest keeps the undented positions for the later
        // comparisons.
        Vector3[] rest = mesh.vertices;
        // A touch at the screen centre held for 10 frames moves vertex 12 to z 1 (to three
        // decimals) and leaves vertex 0 where it was. After release, 60 frames bring every vertex
        // back to its rest position exactly.
        Run($"touch {Screen.width / 2} {Screen.height / 2}", "frames 10");
        Assert.Equal(1f, mesh.vertices[12].z, 3);
        Assert.Equal(rest[0], mesh.vertices[0]);
        Assert.Equal(rest, otherMesh.vertices);
        Run("release", "frames 60");
        Assert.Equal(rest, mesh.vertices);
    }

    [Fact]
    public void PressOnTheMenuSlimePlaysItsSquishLoopAndLiftingStopsIt()
    {
        AudioSource loop = SoundPlayer.Instance.loopSoundSource;
        // A press at y 1850 starts no loop. A press at y 900, on the slime, starts the looping
        // Slime_Squish, and lifting the finger stops it.
        Run("touch 540 1850");
        Assert.False(loop.isPlaying);
        Run("release", "touch 540 900");
        Assert.True(loop.isPlaying && loop.loop);
        Assert.Equal("Slime_Squish", loop.clip.name);
        Run("release");
        Assert.False(loop.isPlaying);
    }

    [Fact]
    public void EditorToolsNameMaterialsThatTheGameThenLoads()
    {
        ARSelect select = Scenes.Get<ARSelect>();
        SlimeMaker maker = Scenes.Get<SlimeMaker>();
        InnerTab glitter = select.innerTabsSettings[1].innerTab[1];
        // The name arrays are emptied first, so only the Set_*Names calls can fill them. The
        // Set_Delete* calls leave the material arrays empty, and the later loads must then find
        // materials by name.
        glitter.materialsName = new string[0];
        select.materialsNames_WhiteMode4 = select.spritesNames_WhiteMode4 = maker.S2_gradientsNames = new string[0];
        Run("call ARSelect.Set_MaterialsNames_InnerTabs", "call ARSelect.Set_DeleteMaterials_InnerTabs",
            "call ARSelect.Set_MaterialsNames_Mode_6_7_8", "call ARSelect.Set_DeleteMaterials_Mode_6_7_8",
            "call ARSelect.Set_MaterialsNames_Mode_4", "call ARSelect.Set_DeleteMaterials_Mode_4",
            "call SlimeMaker.Set_SpritesNames_S2_gradient", "call SlimeMaker.Set_DeleteSprites_S2_gradients",
            "call ARSelect.CheckAllMaterials", "call SlimeMaker.CheckAllMaterials");
        Assert.Equal(new[] { "Slime_Glitter" }, glitter.materialsName);
        Assert.Empty(glitter.materials);
        Assert.Empty(select.material_Lizun_mode_6);

        SkinnedMeshRenderer slime = Host.Find("Slime").GetComponent<SkinnedMeshRenderer>();
        // With the material arrays empty, LoadGame still gives the slime Slime_Glitter and then
        // Slime_Galaxy. The mode 4 getters return White_1 for index 1, and the gradient getter
        // returns the first named gradient.
        Run("call ARSelect.LoadGame 1 100 2");
        Assert.Equal("Slime_Glitter", slime.sharedMaterial.name);
        Run("call ARSelect.LoadGame 6 1 0");
        Assert.Equal("Slime_Galaxy", slime.sharedMaterial.name);
        Assert.Equal("White_1", select.GetMaterialLizunWhiteMode4(1).name);
        Assert.Equal("White_1", select.GetSpriteLizunWhiteMode4(1).name);
        Assert.Equal(maker.S2_gradientsNames[0], maker.GetS2Gradient(0).name);
    }
}
