/*
 * Shows one in-app ad inside adContainer: a video, a static banner or an animated banner, with a
 * link button that opens linkButtonURL. Awake hides the container and prepares the chosen content,
 * and clears canShowAd whenever a needed reference or URL is missing. Start then reads showType to
 * decide whether the ad already counts as shown, and may show it at once. ShowAd opens the
 * container only while the ad is not shown, is configured and is not blocked by the static
 * shownThisLaunch flag. CloseAd records the showing, and the Set... methods swap the content at
 * run time and make the ad showable again.
 */
using UnityEngine;
using UnityEngine.Video;

namespace CVAC
{
	public class CustomVideoAdsController : MonoBehaviour
	{
		public bool isShown = false;
		/// <summary>
		/// Static, so one OncePerLaunch close blocks ShowAd on every instance until the app
		/// restarts or a Set... method clears it.
		/// </summary>
		public static bool shownThisLaunch = false;

		public CVAC_ShowType showType = CVAC_ShowType.EveryTime;
		[Header("CVAC Settings")]
		public CVAC_ContentType contentType;
		public GameObject adContainer;

		[Header("Debug Settings")]
		public bool showOnStart;
		public bool canShowAd = false;

		[Header("Banner Settings")]
		public UITexture bannerTexture;
		public Texture2D[] bannerSprites;
		public int animationFPS = 24;

		[Header("Video Player Settings")]
		public VideoPlayer videoPlayer;
		public VideoSource videoSource;
		public VideoClip videoClip;
		public string videoUrl = string.Empty;

		[Header("Link Button Settings")]
		public UILabel linkButtonLabel;
		public string linkButtonText = "DOWNLOAD";
		public string linkButtonURL = string.Empty;

		/// <summary>
		/// PlayerPrefs key that holds 1 once a OnceAtAll ad has been closed, so the state survives
		/// later launches.
		/// </summary>
		private string shownPrefName = "CVAC_AdShown";

		private void Awake()
		{
			Initialize_Awake();
		}

		private void Initialize_Awake()
		{
			adContainer.SetActive(false);

			InitContent();
		}

		//--------------------------------
		private void InitContent()
		{
			// The Init steps below can only clear this flag, never set it, so one missing setting
			// is enough to block ShowAd.
			canShowAd = true;

			if (contentType == CVAC_ContentType.Video)
			{
				InitVideoPlayer();
			}
			else if (contentType == CVAC_ContentType.StaticBanner)
			{
				InitBanner(isStatic: true);
			}
			else if (contentType == CVAC_ContentType.AnimatedBanner)
			{
				InitBanner(isStatic: false);
			}

			// Runs after the content, which resets canShowAd to true, so a missing label or URL
			// still blocks the ad, also after a Set... call.
			InitLinkButton();
		}

		private void InitLinkButton()
		{
			if (linkButtonLabel != null)
			{
				linkButtonLabel.text = linkButtonText;
			}
			else
			{
				canShowAd = false;
				Debug.LogError("LinkButton not set in Inspector!!!");
			}

			if (string.IsNullOrEmpty(linkButtonURL))
			{
				canShowAd = false;
				Debug.LogError("LinkButtonURL not set in Inspector!!!");
			}
		}

		//--------------------------------
		private void InitVideoPlayer()
		{
			videoPlayer.enabled = true;
			// A banner set up before keeps its animation on bannerTexture; the video takes its place.
			SpriteAnimation anim = bannerTexture ? bannerTexture.GetComponent<SpriteAnimation>() : null;
			if (anim) anim.enabled = false;
			videoPlayer.playOnAwake = false;
			videoPlayer.source = videoSource;

			// Only the clip and URL sources are checked; any other source goes to the player as it
			// is and leaves canShowAd untouched.
			if (videoSource == VideoSource.VideoClip)
			{
				if (videoClip != null)
				{
					videoPlayer.clip = videoClip;
				}
				else
				{
					canShowAd = false;
					Debug.LogError("VideoClip not set in Inspector!!!");
				}
			}
			else if (videoSource == VideoSource.Url)
			{
				if (!string.IsNullOrEmpty(videoUrl))
				{
					videoPlayer.url = videoUrl;
				}
				else
				{
					canShowAd = false;
					Debug.LogError("VideoURL not set in Inspector!!!");
				}
			}
		}

		//--------------------------------
		private void InitBanner(bool isStatic = false)
		{
			videoPlayer.enabled = false;

			// An empty array blocks the ad. Otherwise frame 0 appears at once, before the
			// animation's first Update moves on to frame 1.
			if (bannerSprites.Length > 0)
			{
				bannerTexture.mainTexture = bannerSprites[0];

				// One animation per banner, so a later Set... call replaces its frames instead of adding another.
				SpriteAnimation anim = bannerTexture.GetComponent<SpriteAnimation>();
				if (anim == null) anim = bannerTexture.gameObject.AddComponent<SpriteAnimation>();
				anim.enabled = true;
				anim.SetRendererType(CVAC_RendererType.NGUITexture);

				if (!isStatic)
				{
					anim.loop = true;
					anim.frameRate = animationFPS;
					anim.framesTexture2D = bannerSprites;
				}
				else
				{
					// With a frame rate of zero SpriteAnimation skips every update, so only the
					// first sprite stays on screen. A static banner never hands its frames array
					// over.
					anim.frameRate = 0;
				}
			}
			else
			{
				canShowAd = false;
				Debug.LogError("Banner sprites not set in Inspector!!!");
			}
		}

		//=====================================================================
		private void Start()
		{
			Initialize_Start();
		}

		private void Initialize_Start()
		{
			InitShowMechanism();

			if (showOnStart)
			{
				ShowAd();
			}
		}

		private void InitShowMechanism()
		{
			// Runs once in Start. Only OnceAtAll reads stored state, and a missing key reads as 0,
			// meaning the ad was never closed.
			switch (showType)
			{
				case CVAC_ShowType.None:
					isShown = true;
					break;

				case CVAC_ShowType.EveryTime:
					isShown = false;
					break;

				case CVAC_ShowType.OncePerLaunch:
					isShown = false;
					break;

				case CVAC_ShowType.OnceAtAll:

					if (PlayerPrefs.GetInt(shownPrefName, 0) == 0)
					{
						isShown = false;
					}
					else
					{
						isShown = true;
					}
					break;
			}
		}

		/// <summary>
		/// Called on close. EveryTime keeps isShown false so the ad can open again. OncePerLaunch
		/// blocks it for the session. OnceAtAll also stores the flag, so later launches start as
		/// shown.
		/// </summary>
		private void SetShownState()
		{
			switch (showType)
			{
				case CVAC_ShowType.None:
					isShown = true;
					break;

				case CVAC_ShowType.EveryTime:
					isShown = false;
					break;

				case CVAC_ShowType.OncePerLaunch:
					shownThisLaunch = true;
					isShown = true;
					break;

				case CVAC_ShowType.OnceAtAll:
					isShown = true;
					PlayerPrefs.SetInt(shownPrefName, 1);
					break;
			}
		}

		//=====================================================================
		public void OpenUrl()
		{
			Application.OpenURL(linkButtonURL);
		}

		//--------------------------------
		public void ShowAd()
		{
			if (!isShown && canShowAd && !shownThisLaunch)
			{
				adContainer.SetActive(true);
				videoPlayer.Play();
			}
		}

		public void CloseAd()
		{
			videoPlayer.Stop();

			adContainer.SetActive(false);
			SetShownState();
		}

		//=====================================================================
		public void SetLocalVideo()
		{
			contentType = CVAC_ContentType.Video;
			videoSource = VideoSource.VideoClip;

			InitContent();

			// Both flags are cleared after InitContent so the new content can show even if an
			// earlier ad was closed. The stored OnceAtAll flag is left as it is and applies again
			// after the next launch.
			shownThisLaunch = false;
			isShown = false;
		}

		public void SetUrlVideo()
		{
			contentType = CVAC_ContentType.Video;
			videoSource = VideoSource.Url;

			InitContent();

			shownThisLaunch = false;
			isShown = false;
		}

		public void SetStaticBanner()
		{
			contentType = CVAC_ContentType.StaticBanner;
			InitContent();

			shownThisLaunch = false;
			isShown = false;
		}

		public void SetAnimatedBanner()
		{
			contentType = CVAC_ContentType.AnimatedBanner;
			InitContent();

			shownThisLaunch = false;
			isShown = false;
		}
	}
}
