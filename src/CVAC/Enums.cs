/*
 * Declares the enumerations and a few interfaces that the rest of the program shares, spread over
 * several namespaces and the global namespace. None of the types carries logic. The enums name
 * states, kinds and options, and the interfaces in GoogleMobileAds.Common list what a native
 * template ad, an ad loader and the ad SDK's global settings must offer. Only the AnimationOrTween
 * enums set explicit values. In every other enum a member's integer is its position, so inserting
 * or reordering members changes the number behind any stored value.
 */
namespace CVAC {
public enum CVAC_ContentType {
    Video,
    StaticBanner,
    AnimatedBanner
}

public enum CVAC_ShowType {
    /// <summary>
    /// Being first, None has value 0, so an unassigned CVAC_ShowType field holds it.
    /// </summary>
    None,
    EveryTime,
    OncePerLaunch,
    OnceAtAll
}

public enum CVAC_RendererType {
    SpriteRenderer,
    NGUITexture,
    NGUI2DSprite,
    NGUIUISprite
}
}

public enum SlimeHit_Part_State
{
	basic,
	hited,
	destroy,
}

public enum SlimeRoad_Part_Type
{
	Basic,
	Fly,
	StartJump,
	JumpToFly,
	JumpToTarget,
	EndFly,
}


public enum HG_SelectItem_Type{
	GlassSkin,
	ColorDrop,
	ColorLine
}

public enum HG_SelectItem_LockType{
	None,
	LevelReached,
}

public enum PictureSet{
	Set1,
	Set2,
	Set3
}


public enum PositionInfo{
	First,
	Center,
	Last,
}

public enum StageMaking{
	/// <summary>
	/// The S0 to S4 prefixes match the implicit values 0 to 4, so stages compare in declaration
	/// order.
	/// </summary>
	S0_DontStart,
	S1_ChangeTexture,
	S2_ChangeColor,
	S3_AddObjects,
	S4_Finished
}


public enum TimeCounterType{
	None,
	InSlimeGame,
	InHelixGame,
	InSlimeRoadGame,
	InGameHG,
}

public enum TimeCountType{
	Ingame,
	Offline,
	Both
}

public enum TimeFormat{
	MinutesSeconds,
	HoursMinutesSeconds
}


public enum TypeBonusInGame
{
	X2_Coin,
	X2_Crystal,
}

public enum TypeOfLock
{
	Simple,
	Shop,
}

public enum TypeOfReward
{
	Free,
	Video,
	Bonus_Coin,
	Bonus_Crystal,
}

public enum TypePart{
	Empty,
	Basic,
	Death
}


public enum HG_TBI_Type
{
	Hint,
	IncreaseReward,
}

public enum Mode4_TypeBtn
{
	Texture,
	Color,
	Item_2d,
	Item_3d,
}

public enum Mode3_SelectColor_Type{
	Up,
	Down,
	Additional
}

public enum SlimeHit_AttemptUI_State{
	NotActive,
	Disable,
	Enable,
}

public enum SlimeRoad_Controller_State{
	S0_GetReady,
	S1_Jumping,
	S2_StartFly,
	S3_Fly,
	S4_EndFly,
	S5_JumpInTarget,
	S6_End,
}

public enum SlimeRoad_RoadGenerator_Type{
	Basic,
	FlyParts
}

public enum SlimeRoad_Ring_Type{
	Slime,
	Crystal,
}

namespace PromoCodes {
public enum PromoRewardItemType {
Money,
Custom
}
}

namespace GoogleMobileAds.Common
{
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

public interface ICustomNativeTemplateClient
{
string GetTemplateId();
byte[] GetImageByteArray(string key);
List<string> GetAvailableAssetNames();
string GetText(string key);
void PerformClick(string assetName);
void RecordImpression();
}

    public interface IAdLoaderClient
    {
        /// <summary>
        /// LoadAd returns nothing, so a loaded template ad or a load failure reaches callers only
        /// through these events.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        void LoadAd(AdRequest request);
    }

    public interface IMobileAdsClient
    {
        void Initialize(string appId);
        void SetApplicationVolume(float volume);
        void SetApplicationMuted(bool muted);
    }
}

namespace Pet {
    public enum CurrencyType
    {
        Default,
        Crystals
    }
}

namespace AnimationOrTween {
	public enum Direction {
	    /// <summary>
	    /// The explicit values make the direction a sign: -1 backwards, 1 forwards, 0 for toggle.
	    /// </summary>
	    Reverse = -1,
	    Toggle = 0,
	    Forward = 1,
	}
	public enum EnableCondition {
	    DoNothing = 0,
	    EnableThenPlay = 1,
	    IgnoreDisabledState = 2,
	}
	public enum DisableCondition {
	    /// <summary>
	    /// Values line up with Direction, -1 with Reverse and 1 with Forward, so a condition and a
	    /// direction share the same integer.
	    /// </summary>
	    DisableAfterReverse = -1,
	    DoNotDisable = 0,
	    DisableAfterForward = 1,
	}
}


namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }

    public enum Gender
    {
        Unknown,

        Male,

        Female
    }
}
