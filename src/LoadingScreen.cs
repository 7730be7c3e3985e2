using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen Instance;
    public bool dontDestroy;
    public GameObject loadingScreen;
    public UILabel loadingLabel;
    public bool isShown;
    public string labelPerfix = "Loading";
    public float labelUpdateTime = 1f;

    private float labelUpdateTimer;
    private int maxPoints = 3;
    private int currentPoints = 0;
    
    void Awake ()
    {
        if (dontDestroy)
        {
            DontDestroyOnLoad(gameObject);

            // DontDestroyOnLoad runs before the duplicate check, but a duplicate is destroyed
            // anyway.
            if (Instance != null)
            {
                Destroy(gameObject);
            }
            else
            {
                Instance = this;
            }
        }
        else
        {
            Instance = this;
        }

        loadingScreen.SetActive(false);
        loadingLabel.text = labelPerfix;
    }

   void Update ()
   {
       if (Application.isLoadingLevel && !isShown)
       {
           // Only shown when the active scene is build index 0.
           if (SceneManager.GetSceneByBuildIndex(0) == SceneManager.GetActiveScene())
           {
               Show();
           }
       }
       else if (!Application.isLoadingLevel && isShown)
       {
           Hide();
       }
   }

    public void Show()
    {
        loadingScreen.SetActive(true);
        isShown = true;
        loadingLabel.text = labelPerfix;
    }

    public void Hide()
    {
        loadingScreen.SetActive(false);
        isShown = false;
        labelUpdateTimer = 0;
        loadingLabel.text = labelPerfix;
        currentPoints = 0;
        // StopCoroutine by name does not stop a coroutine started by reference, such as the one
        // started from LoadLevelOnClickAsync.
        StopCoroutine("LabelUpdate");
    }

    public IEnumerator LabelUpdate()
    {
        yield return new WaitForSecondsRealtime(labelUpdateTime);

        currentPoints += 1;

        // Cycles through "Loading", "Loading.", "Loading..", "Loading..." and back to the prefix
        // every labelUpdateTime seconds of real time.
        if (currentPoints > maxPoints)
        {
            currentPoints = 0;
            loadingLabel.text = labelPerfix;
        }
        else
        {
            loadingLabel.text += ".";
        }

        // Restarts itself by name while the screen is shown, so Hide's StopCoroutine("LabelUpdate")
        // can end the loop, and a load that never shows the screen leaves none running.
        if (isShown)
            StartCoroutine("LabelUpdate");
    }
}
