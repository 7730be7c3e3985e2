/*
 * Serializable tuning preset for one slime: touch movement, spring, damping, finger-follow, cloth
 * distance, water factors, 3D flag, mesh index and optional extra effects.
 */
using UnityEngine;

[System.Serializable]
public class SlimeSetting
{
    public string name;
    public bool isActiveTouchMove = true;
    public float springForce;
    /// <summary>
    /// Touch movement is on and damping is 5 unless the preset overrides them.
    /// </summary>
    public float damping = 5f;
    public float followFinger;

    public float cloth_Distance;

    public bool isWater;
    public float waterFactor;
    public bool isWater2;
    public float waterFactor2;

    public bool is3d;

    public int meshNumber;

    public AdditionalSettings additionalSettings;
}
