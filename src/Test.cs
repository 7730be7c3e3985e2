using UnityEngine;

public class Test : MonoBehaviour {

	/// <summary>
	/// Start has no body, so this component does nothing at runtime.
	/// </summary>
	void Start () {
	}
}
