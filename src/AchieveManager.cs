using UnityEngine;

// Achievement progress, one counter per type, kept in PlayerPrefs under "Achieve_<type>".
public class AchieveManager : MonoBehaviour
{
	public static AchieveManager Instance;

	public enum TypeAchive { DrawOnSlime, CollectCrystal, HelixLevelReached, MakeSlime, Make_AddItems }

	void Awake()
	{
		Instance = this;
	}

	public void AddLevel(TypeAchive type, int value = 1)
	{
		SetLevel(type, PlayerPrefs.GetInt("Achieve_" + type, 0) + value);
	}

	public void SetLevel(TypeAchive type, int value)
	{
		PlayerPrefs.SetInt("Achieve_" + type, value);
	}
}
