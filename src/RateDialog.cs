/*
 * Shows a rate-the-app dialog once enough time has passed, and opens the app's store page when the
 * player agrees. In Both mode the wait is wall-clock time since a date stored in PlayerPrefs,
 * checked on Start and again every frame. In Ingame mode it is play time added up each frame and
 * saved under the same key as a float. The first wait is firstShowTime and later waits are
 * secondShowTime, chosen by a stored show count, and showOnce stops the dialog after its first
 * showing.
 */
using System;
using UnityEngine;

public class RateDialog: MonoBehaviour
{	
    /// <summary>
    /// Set in Awake to the latest instance so that other scripts can reach it.
    /// </summary>
    public static RateDialog Instance;
    public bool disableInIOS = true;

    public bool showOnce = true;
    public bool clearPrefs;
    public float autoSaveTime = 30;

    public TimeCountType timeCountType;

    //in seconds
    [Header("Default value 3600 seconds = 1 hour")]
	public float firstShowTime = 3600;

    //in seconds
    [Header("Default value 604800 seconds = 7 days")]
    public float secondShowTime = 604800;
    
	public GameObject dialogContainer;
	public bool canShowInRuntime = true;

    private string reminderLastDateKey = "RateDialogReminderLastDate";
    private string reminderShowCountKey = "RateDialogReminderShowCount";

    private string rateUrl;

    private int showCounts;
    private float currentShowTime;

    private DateTime currentDate;
    private DateTime oldDate;

    TimeSpan difference;

    private bool dialogOpened;

    bool isPaused;

    private float ingameTimer;
	
	private void Awake()
	{
		RateDialog.Instance = this;
	}

	private void Start()
    {
        rateUrl = "https://play.google.com/store/apps/details?id=" + Application.identifier;

        CreateAnalitycsEvent();

		CloseUserDialog();

		CheckShowCounts();

        CheckLastTimeOnStart();
	}
  
	private void CreateAnalitycsEvent()
	{
        string rateYesEvent = "RateDialogYesButtonClick";
	}

    private void CheckShowCounts()
    {
        showCounts = PlayerPrefs.GetInt(reminderShowCountKey, 0);

        CheckCurrentShowTime();

        if (timeCountType == TimeCountType.Both)
        {
            // The current date is stored only on the very first run, so the first wait counts from
            // first launch rather than from each start.
            if (showCounts == 0 && !PlayerPrefs.HasKey(reminderLastDateKey))
            {
                PlayerPrefs.SetString(reminderLastDateKey, DateTime.Now.ToBinary().ToString());
            }
        }
        else if (timeCountType == TimeCountType.Ingame || timeCountType == TimeCountType.Offline)
        {
            
        }
    }

    private void CheckCurrentShowTime()
    {
        // The show count decides the wait: 0 gives firstShowTime, and 1 or more gives
        // secondShowTime.
        currentShowTime = firstShowTime;
        if (showCounts > 0)
        {
            currentShowTime = secondShowTime;

        }
        
    }

    private void CheckLastTimeOnStart()
    {
        if (timeCountType == TimeCountType.Both)
        {
            currentDate = DateTime.Now;

            // A missing key falls back to the current date, so oldDate equals currentDate and
            // nothing is shown. Example: with firstShowTime 3600 and a stored date two hours back,
            // the 7200 s difference shows the dialog at once.
            oldDate = DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString(reminderLastDateKey, currentDate.ToBinary().ToString())));

            if (oldDate != currentDate)
            {
                difference = currentDate.Subtract(oldDate);

                if (difference.TotalSeconds >= currentShowTime)
                {
                    ShowDialog();
                }
            }

        }
        else if (timeCountType == TimeCountType.Ingame)
        {
            // Resumes the saved play time; GetFloat returns 0 when nothing is stored yet.
            ingameTimer = PlayerPrefs.GetFloat(reminderLastDateKey);
        }
        else if (timeCountType == TimeCountType.Offline)
        {
            
        }
    }

    private void Update()
    {
        CheckRuntime();
    }

    private void CheckRuntime()
    {
        if (timeCountType == TimeCountType.Both)
        {
            // dialogOpened stops the dialog from being shown again every frame while it is on
            // screen; closing it lets the check run again.
            if (dialogOpened == false && canShowInRuntime)
            {
                currentDate = DateTime.Now;

                difference = currentDate.Subtract(oldDate);
                if (difference.TotalSeconds >= currentShowTime)
                {
                    ShowDialog();
                }
            }

        }
        else if (timeCountType == TimeCountType.Ingame)
        {
            UpdateInGameTimer();
        }
        else if (timeCountType == TimeCountType.Offline)
        {
            
        }


    }
   
    private void ShowDialog()
	{
        // With showOnce, any stored show, even one from an earlier launch, blocks further dialogs.
        if (showOnce && showCounts != 0)
        {
            return;
        }

        Debug.Log("ShowDialog");

		dialogOpened = true;

        showCounts++;

        CheckCurrentShowTime();

        // The next wall-clock wait counts from this showing.
        oldDate = currentDate;
        // In Ingame mode the key holds the play time as a float, which the date must not replace.
        if (timeCountType != TimeCountType.Ingame)
            PlayerPrefs.SetString(reminderLastDateKey, currentDate.ToBinary().ToString());
        PlayerPrefs.SetInt(reminderShowCountKey, showCounts);
        
        dialogContainer.SetActive(true);
	}
  
	public void Rate()
	{		
		Application.OpenURL(rateUrl);

		CloseUserDialog ();
	}
  
	/// <summary>
	/// Also called from Start so the dialog begins hidden.
	/// </summary>
	public void CloseUserDialog()
	{
		dialogOpened = false;
		dialogContainer.SetActive(false);
	}

    private void UpdateInGameTimer()
    {
        // Once a showOnce dialog has appeared, play time stops adding up and saving.
        if (showOnce && showCounts != 0)
        {
            return;
        }

        // ingameTimer is total play time and is not reset on show, so a second dialog comes when
        // the total reaches secondShowTime.
        ingameTimer += Time.deltaTime;

		// Saves on the frame that passes a multiple of autoSaveTime (30, 60, ... s with the default 30).
		if (ingameTimer % autoSaveTime < Time.deltaTime)
        {
            PlayerPrefs.SetFloat(reminderLastDateKey, ingameTimer);
        }

        if (dialogOpened == false && canShowInRuntime)
        {            
			if (ingameTimer >= currentShowTime) // if ingame timer reaches the alloted show time
            {
                ShowDialog();
            }
        }

    }

}
