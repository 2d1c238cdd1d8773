/*
 * Plays a particle system during flight and speeds it up together with the background scroll
 * speed.
 */
using org.ElvoMex.Core;
using UnityEngine;

namespace SolreTec.Cappadocia
{
    public class SpeedParticles : Binder
    {
        private ParticleSystem PS;

        protected override void BindOnStart()
        {
            PS = GetComponent<ParticleSystem>();
            AutoBind("EndFly", PS.Stop);
            AutoBind("StartFly", PS.Play);

            AutoBind<float>("OnBGScrollSpeedChanged", SpeedChange);
        }

        private void SpeedChange(float speed)
        {
            // The value is clamped: a speed of 80 or less gives 1, 650 or more gives 6, and 365
            // gives 3.5. The factor drives both simulation speed and emission rate.
            var part = 1 + (Mathf.InverseLerp(80, 650, speed) * 5);
            var main = PS.main;
            main.simulationSpeed = part;
            var emission = PS.emission;
            emission.rateOverTimeMultiplier = part;
        }
    }
}
