/*
 * Marks the point and direction that water pours from. Other classes read it through its
 * transform.
 */
using UnityEngine;

public class HG_WaterSpawn : MonoBehaviour {

    public Vector2 startForce;
}
