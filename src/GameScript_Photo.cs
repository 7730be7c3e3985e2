using UnityEngine;

// The photo slime's game object; UIScript looks it up through Instance.
public class GameScript_Photo : MonoBehaviour
{
	public static GameScript_Photo Instance;

	void Awake()
	{
		Instance = this;
	}
}
