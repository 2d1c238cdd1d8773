using UnityEngine;

namespace SolreTec.Balloon
{
    /// <summary>
    /// The pop of a balloon that bursts: its particles and its animation.
    /// </summary>
    public class BoomAnimation : MonoBehaviour
    {
        public ParticleSystem Particles;
        public Animator Anima;

        public void MakeBoom()
        {
            Particles.Play();
            Anima.Play("Boom");
        }
    }
}
