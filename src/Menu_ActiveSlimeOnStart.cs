/*
 * Waits until three frames have ended after Start, then enables the slime's MeshDeformer and then
 * its Cloth.
 */
using UnityEngine;
using System.Collections;

public class Menu_ActiveSlimeOnStart : MonoBehaviour 
{
	public MeshDeformer slime;

	void Start () 
	{
		StartCoroutine(SetActiveSlime_Cor());
	}

	IEnumerator SetActiveSlime_Cor()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		slime.enabled = true;
		slime.GetComponent<Cloth>().enabled = true;
	}
}
