/*
 * Static helpers that load a sprite, material or prefab by path from Unity's Resources folders.
 */
using UnityEngine;

public class ResourcesLoader : MonoBehaviour
{
    public ResourcesLoader()
    {
    }

    public static Sprite LoadSprite(string path)
    {
        // Resources.Load returns null when nothing of that type exists at the path.
        return Resources.Load<Sprite>(path);
    }

    public static Material LoadMaterial(string path)
    {
        return Resources.Load<Material>(path);
    }

    public static GameObject LoadGameObject(string path)
    {
        return Resources.Load<GameObject>(path);
    }
}
