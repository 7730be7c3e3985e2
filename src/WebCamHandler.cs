using UnityEngine;

public class WebCamHandler : MonoBehaviour 
{
	public int requestWidth=320;
	public int requestHeight=240;

	public bool disableOnStart;

	public bool iosFix;

	public GameObject[] disableObjects;

	WebCamTexture webcam;
	UITexture texture;
	
	WebCamDevice[] devices;
	string deviceName;
	public static WebCamHandler Instance;

	public bool disableInIOS=true;

	void OnEnable()
	{
		if (!disableOnStart)
		{
			StartWebCam();
		}
	}

	void OnDisable()
	{
		if (!disableOnStart)
		{
			StopWebCam();
		}
	}

	void Awake()
	{
		Instance=	this;

		texture = GetComponent<UITexture>();
		IOSFix();
		SwitchOffIfWP8();
	}
	
	void Start () 
	{
		Application.RequestUserAuthorization(UserAuthorization.WebCam);
		if (Application.HasUserAuthorization(UserAuthorization.WebCam))
		{
			devices = WebCamTexture.devices;
			
				wct = new WebCamTexture(deviceName, requestWidth, requestHeight, 24);
				texture.mainTexture = wct;
				texture.material.mainTexture = wct;

			// The camera is made but waits for StartWebCam.
			if (disableOnStart)
			{
				return;
			}
			
				wct.Play();
			
			resultString="no problems";
		}
		else 
		{
			resultString="no permission!";
		}
	}

	string resultString;

	WebCamTexture wct;
	bool update;
	void Update ()
	{
	}

	Color32[] data;
	
	bool frontCamera;
	public void SwitchModeCamera()
	{
		if (devices != null && devices.Length>1)
		{
			wct.Stop();
			
			if (frontCamera)
			{
				wct.deviceName=devices[0].name;
				frontCamera=false;
				texture.flip= UIBasicSprite.Flip.Nothing;
			} else 
			{
				wct.deviceName=devices[1].name;
				frontCamera=true;
				texture.flip= UIBasicSprite.Flip.Horizontally;
			}
			
			wct.Play();
		}
		IOSFix();
	}

	public void StartWebCam()
	{
		if (wct!=null && !wct.isPlaying)
		{
			wct.Play();
		}
	}

	public void StopWebCam()
	{
		if (wct!=null && wct.isPlaying)
		{
			wct.Stop();
		}
	}

	void IOSFix()
	{
	}

	void SwitchOffIfWP8()
	{
		#if (UNITY_WP8 && !UNITY_EDITOR)
		gameObject.SetActive(false);
		#endif
	}

	void DisableObjects()
	{

		if (disableObjects.Length>0)
		{
			foreach (GameObject g in disableObjects)
			{
				g.SetActive(false);
			}
		}	
	}
}
