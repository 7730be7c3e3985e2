/*
 * Pulses the renderer's emission between black and white, moving a gray value up and down at one
 * unit per second.
 */
using UnityEngine;

public class Lava : MonoBehaviour 
{
	SkinnedMeshRenderer smr;

	float value;
	bool directionUP;

	void Start () 
	{
		smr = this.GetComponent<SkinnedMeshRenderer>();
	}
	
	void Update () 
	{
		if(directionUP)
		{
			value += Time.deltaTime;
			if(value >= 1)
			{
				directionUP = false;
			}
		}
		else
		{
			// value starts at 0 heading down, so it dips just below 0 before turning; either bound
			// can overshoot by one frame's delta.
			value -= Time.deltaTime;
			if(value <= 0)
			{
				directionUP = true;
			}
		}

		smr.material.SetColor("_EmissionColor", new Color(value,value,value,1));
	}
}
