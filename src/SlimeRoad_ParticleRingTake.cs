/*
 * Sets the start colour of a group of particle systems, either per system or all to one colour.
 */
using UnityEngine;

public class SlimeRoad_ParticleRingTake : MonoBehaviour
{
    public ParticleSystem[] particleSystems;

    public void SetColor(Color[] _colors)
    {
        // Pairs by index up to the shorter array: 3 systems and 2 colours recolour only the first
        // two.
        for (int i=0;i<Mathf.Min(particleSystems.Length, _colors.Length); i++)
        {
            // MainModule is a struct, but setting its properties writes through to the particle
            // system.
            ParticleSystem.MainModule _main = particleSystems[i].main;

            _main.startColor = new ParticleSystem.MinMaxGradient(_colors[i]);         
        }
    }

    public void SetColor(Color _color)
    {
        for (int i = 0; i < particleSystems.Length; i++)
        {
            ParticleSystem.MainModule _main = particleSystems[i].main;
            _main.startColor = new ParticleSystem.MinMaxGradient(_color);
        }
    }
}
