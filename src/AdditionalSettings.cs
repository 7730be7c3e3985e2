/*
 * Holds Inspector-set switches and tuning values for slime effects: a sine wave spreading from a
 * point, a click-triggered wave, a push on finger release, worms, bubbles and a piano. The
 * context-menu command hands this instance to MeshDeformer.Instance, which then fills the wave
 * distances.
 */
using UnityEngine;

public class AdditionalSettings : MonoBehaviour
{
    [Header("Wave")]
    public bool isWave;
    public Transform wavePoint;
    public float[] distanceToWavePoint;
    public float sinParameter_Time;
    public float sinParameter_Dist;
    public float timeDurationWave = 1;
    public bool isInverse;
    public float waveAmplitude;

    [Header("Click Wave")]
    public bool isClickWave;

    [HideInInspector]
    public float timerDuration;
    
    [Header("Finger Up")]
    public bool isFingerUpForce;
    public float fingerUpForce;

    [Header("Worms")]
    public bool isWorms;
    public float wormsForce = 5;
    public float wormsTime = 0.5f;
    
    [Header("Bubbles")]
    public bool isBubbles;
    public float bubblesForce;
    public float bubblesTime = 0.5f;

    [Header("Piano")]
    public bool IsPiano;
    public Piano piano;

    [ContextMenu("CalculateDistanceForWave")]
    public void CalculateDistanceForWave()
    {
        // Assigned before the call because the MeshDeformer method below takes no arguments.
        MeshDeformer.Instance.adds = this;
        MeshDeformer.Instance.CalculateDistanceForWave();
    }
}
