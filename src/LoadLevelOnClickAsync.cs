/*
 * Clicking starts an async load of the scene named levelName; if a LoadingScreen instance exists,
 * its dot animation starts and the coroutine waits on the load.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("NGUI/Examples/Load Level On Click Async")]
public class LoadLevelOnClickAsync : MonoBehaviour
{
	public string levelName;

	void OnClick ()
	{
		if (!string.IsNullOrEmpty(levelName))
		{
			StartCoroutine(LoadNewLevel());
		}
	}

	IEnumerator LoadNewLevel ()
	{
		AsyncOperation async = Application.LoadLevelAsync(levelName);

        if (LoadingScreen.Instance)
        {
            StartCoroutine(LoadingScreen.Instance.LabelUpdate());
            yield return async;
        }
	}
}
