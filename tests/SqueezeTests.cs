// Squeezing the slime: the mesh follows the finger and springs back, the loop sound plays, coins come.
using System.Linq;
using UnityEngine;
using Xunit;

public class SqueezeTests : GameTest
{
    /// <summary>
    /// Rest re-reads the undeformed vertices of the first mesh setting on each access, and
    /// MaxOffset pairs them by index with displacedVertices, so both arrays must list the same
    /// vertices in the same order.
    /// </summary>
    Vector3[] Rest => SlimeSettings.Instance.meshSettings[0].mesh.vertices;
    /// <summary>
    /// MaxOffset is the largest distance any vertex has moved from rest; it is exactly zero only if
    /// no vertex moved at all.
    /// </summary>
    float MaxOffset => MeshDeformer.Instance.displacedVertices.Select((v, i) => (v - Rest[i]).magnitude).Max();

    [Fact]
    public void TouchOnTheSlimePaysCoinsAndTheMeshSpringsBack()
    {
        // In these tests, a touch at 540,960 lands on the slime, and a touch at 100,200 lands
        // beside it.
        Run("click Item_1_0_0", "frames 3", "touch 540 960", "frames 120");
        // After 120 held frames, vertex 60 must be pushed more than 0.3 along z.
        Assert.True(MeshDeformer.Instance.displacedVertices[60].z - Rest[60].z > 0.3f);
        AudioSource loop = SoundPlayer.Instance.loopSoundSource;
        Assert.True(loop.isPlaying);
        Assert.Equal(ARGame.Instance.currentSlimeSound, loop.clip);
        int coins = RewardedVideoController.Instance.currentCurrency;
        // Coins paid during the hold must show in the label and be saved under "Currency".
        Assert.InRange(coins, 5, 10);
        Assert.Equal(coins.ToString(), RewardedVideoController.Instance.currencyLabel.text);
        Assert.Equal(coins, PlayerPrefs.GetInt("Currency"));

        // After the release, every vertex must settle within 0.01 of rest, the loop must stop, and
        // no further coins may arrive.
        Run("release", "frames 180");
        Assert.True(MaxOffset < 0.01f);
        Assert.False(loop.isPlaying);
        Assert.Equal(coins, RewardedVideoController.Instance.currentCurrency);
    }

    [Fact]
    public void TouchBesideTheSlimeDoesNothing()
    {
        Run("click Item_1_0_0", "frames 3", "touch 100 200", "frames 60");
        Assert.Equal(0f, MaxOffset);
        Assert.False(SoundPlayer.Instance.loopSoundSource.isPlaying);
        Assert.Equal(0, RewardedVideoController.Instance.currentCurrency);
    }

    [Fact]
    public void LongerHoldPaysFaster()
    {
        Run("click Item_1_0_0", "frames 3", "touch 540 960", "frames 120");
        int first = RewardedVideoController.Instance.currentCurrency;
        Run("frames 240");
        int before = RewardedVideoController.Instance.currentCurrency;
        Run("frames 120");
        // For example, if the first 120 frames pay 6 coins, the 120 frames after the 240-frame
        // wait must pay at least 9.
        Assert.True(RewardedVideoController.Instance.currentCurrency - before >= first + 3);
    }

    [Fact]
    public void WaveStartsWhereTheFingerLifts()
    {
        Run("click Item_1_0_1", "frames 3", "touch 540 960", "frames 30", "release", "frames 2");
        AdditionalSettings wave = MeshDeformer.Instance.adds;
        Assert.True(wave.isWave);
        // Two frames after the release, the wave point must lie within 1 unit of the Slime object.
        Assert.True((wave.wavePoint.position - Host.Find("Slime").transform.position).magnitude < 1f);
        Run("frames 90");
        Assert.False(wave.isWave);
    }
}
