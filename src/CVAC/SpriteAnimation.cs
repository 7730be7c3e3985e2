/*
 * Steps through an array of frames at frameRate frames per second, forward for a positive rate and
 * backward for a negative one, on one of four renderer kinds. Init looks up the renderer component
 * and must run, through SetRendererType or applyTypeOnStart, before any frame is drawn.
 * SpriteRenderer and NGUI2DSprite take framesSprite, and the other kinds take framesTexture2D.
 */
using UnityEngine;

namespace CVAC
{
	public class SpriteAnimation : MonoBehaviour
	{
		public int frameRate = 24;
		public CVAC_RendererType rendererType;
		public bool applyTypeOnStart;
		public bool loop = false;

		public Texture2D[] framesTexture2D;
		public Sprite[] framesSprite;

		private int currentFrame = 0;

		private SpriteRenderer spriteRenderer;
		private UITexture uiTexture;
		private UISprite uiSprite;
		private UI2DSprite ui2DSprite;

		/// <summary>
		/// Time at or after which the next frame is due; UpdateSprite moves it one frame interval
		/// ahead.
		/// </summary>
		private float mUpdate = 0f;

		public void SetRendererType(CVAC_RendererType newType)
		{
			rendererType = newType;
			Init();
		}

		private void Init()
		{
			switch (rendererType)
			{
				case CVAC_RendererType.SpriteRenderer:
					spriteRenderer = GetComponent<SpriteRenderer>();
					break;

				case CVAC_RendererType.NGUITexture:
					uiTexture = GetComponent<UITexture>();
					break;

				case CVAC_RendererType.NGUIUISprite:
					uiSprite = GetComponent<UISprite>();
					break;

				case CVAC_RendererType.NGUI2DSprite:
					ui2DSprite = GetComponent<UI2DSprite>();
					break;
			}
		}

		private void Start()
		{
			if (applyTypeOnStart) Init();
		}

		private void Update()
		{
			UpdateAnimation();
		}

		private void UpdateAnimation()
		{
			if (frameRate != 0)
			{
				float now = Time.time;

				if (mUpdate < now)
				{
					mUpdate = now;

					int nextFrame = (frameRate > 0) ? (currentFrame + 1) : (currentFrame - 1);

					bool usesSprites = rendererType == CVAC_RendererType.SpriteRenderer || rendererType == CVAC_RendererType.NGUI2DSprite;
					int frameCount = usesSprites ? framesSprite.Length : framesTexture2D.Length;

					// Without loop the animation disables itself at either end. With 3 frames
					// playing forward, index 2 leads to 3, which stops it and leaves frame 2 on
					// screen.
					if (!loop)
					{
						if ((nextFrame < 0) || (nextFrame >= frameCount))
						{
							enabled = false;
							return;
						}
					}

					// With loop the index wraps into range: with 5 frames, 5 becomes 0 and -1
					// becomes 4.
					currentFrame = NGUIMath.RepeatIndex(nextFrame, frameCount);

					UpdateSprite();
				}
			}
		}

		private void UpdateSprite()
		{
			float now = Time.time;

			if (frameRate != 0)
			{
				// Abs keeps the interval positive for reverse play; at 24 fps the next frame is
				// due about 0.042 s later.
				mUpdate = now + Mathf.Abs(1f / frameRate);
			}

			switch (rendererType)
			{
				case CVAC_RendererType.SpriteRenderer:
					spriteRenderer.sprite = framesSprite[currentFrame];
					break;

				case CVAC_RendererType.NGUITexture:
					uiTexture.mainTexture = framesTexture2D[currentFrame];
					break;

				case CVAC_RendererType.NGUIUISprite:
					uiSprite.mainTexture = framesTexture2D[currentFrame];
					break;

				case CVAC_RendererType.NGUI2DSprite:
					ui2DSprite.sprite2D = framesSprite[currentFrame];
					break;
			}
		}
	}
}
