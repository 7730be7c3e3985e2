using UnityEngine;
using UnityEngine.SceneManagement;

public class SlimeRoad_BtnGame : MonoBehaviour
{
    public string scene;

    void OnClick()
    {
        // Additive loading keeps the current scene loaded under the new one.
        SceneManager.LoadScene(scene, LoadSceneMode.Additive);
    }
}
