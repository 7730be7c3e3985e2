/*
 * An empty component; its Start does nothing.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	void Start () {
	}
}
