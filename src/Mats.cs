/*
 * Holds an Inspector-assigned array of materials for other components to read.
 */
using UnityEngine;

public class Mats : MonoBehaviour 
{
	public Material[] mats;
}
