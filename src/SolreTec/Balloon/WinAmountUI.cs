/*
 * Drives the win amount display from model events. The shadow shows only while the amount is
 * non-zero, and TakeMoney hides the text with a poof and particles. GameWon plays the big win
 * animation, and RestartGame shows the text again and puts both animations back to their "Null"
 * state.
 */
#region usings
using org.ElvoMex.Core;
using UnityEngine;
using UnityEngine.UI;
#endregion

namespace SolreTec.Balloon
{
    public class WinAmountUI : Binder
    {
        public GameObject TextObj;
        public Image TextShadow;
        public ParticleSystem Particles;
        public Animator Poof;
        public Animator BigWin;
        protected override void BindOnStart()
        {
            AutoBind("TakeMoney", OnTakeMoney);
            AutoBind("RestartGame", OnRestart);
            AutoBind("GameWon", OnBigWin);
            AutoBind<ulong>("OnWinAmountChanged", OnValueChanged);
        }

        private void OnValueChanged(ulong val)
        {
            TextShadow.enabled = val != 0;
        }

        private void OnBigWin()
        {
            // Poof, BigWin and Particles are optional, since an unassigned Unity object tests
            // false; TextObj and TextShadow must be assigned.
            if (BigWin)
            {
                BigWin.Play("Start");
                // Invoke finds the method by its name string, so this text must match BigWinOut;
                // the Out animation starts 2.82 seconds after Start.
                Invoke("BigWinOut", 2.82f);
            }
        }

        private void BigWinOut()
        {
            if (BigWin)
            {
                BigWin.Play("Out");
            }
        }

        private void OnTakeMoney()
        {
            TextObj.SetActive(false);
            TextShadow.enabled = false;
            if (Poof)
            {
                Poof.Play("Poof");
            }
            if (Particles)
            {
                Particles.Play();
            }
        }

        private void OnRestart()
        {
            TextObj.SetActive(true);
            if (BigWin)
            {
                BigWin.Play("Null");
            }

            if (Poof)
            {
                Poof.Play("Null");
            }
            if (Particles)
            {
                Particles.Clear();
            }
        }
    }
}
