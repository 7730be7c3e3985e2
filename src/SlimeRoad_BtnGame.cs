using UnityEngine;
using UnityEngine.SceneManagement;

public class SlimeRoad_BtnGame : MonoBehaviour
{
    public string scene;

    void OnClick()
    {
        // The new scene replaces the current one.
        SceneManager.LoadScene(scene);
    }
}
