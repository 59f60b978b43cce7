/*
 * Singleton that starts every particle system in Particles when Play is called.
 */
using Selrelia.Tools.UI;
using UnityEngine;

/// <summary>
/// 过关粒子特效
/// </summary>
public class ParticleSystemControler : MonoSingleMode<ParticleSystemControler>
{
    public ParticleSystem[] Particles;

    public void Play()
    {
        foreach (ParticleSystem ps in Particles)
        {
            ps.Play();
        }
    }
}
