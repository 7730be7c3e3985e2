/*
 * Serializable preset for one slime shape: its mesh, transform, box collider, Cloth limits and
 * skinning coefficients, and MeshDeformer border flags.
 */
using UnityEngine;

[System.Serializable]
public class MeshSettings
{
    public string name;

    [Header("Mesh")]
    public Mesh mesh;

    [Header("Transform")]
    public Vector3 tr_position;
    public Quaternion tr_rotation;
    public Vector3 tr_scale;

    [Header("Box Collider")]
    public Vector3 boxColliderCenter;
    public Vector3 boxColliderSize;

    [Header("Cloth")]
    public float[] cloth_maxDistance;
    public float[] cloth_collisionSphereDistance;
    public ClothSkinningCoefficient[] csc;

    [Header("MeshDeformer")]
    public bool[] isVertexBorder;
}
