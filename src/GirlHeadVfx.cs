using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The head that flies out when a secretary is won, with its particles.
/// </summary>
public class GirlHeadVfx : MonoBehaviour
{
    public Image head;
    public ParticleSystem particles;

    public void Play()
    {
        particles.Play();
    }

    public void Stop()
    {
        particles.Stop();
    }
}
