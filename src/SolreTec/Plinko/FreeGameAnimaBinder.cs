/*
 * Mirrors the free-game events onto the Animator: ShowFreeGame sets its FreeGame bool to true, and
 * HideFreeGame sets it to false.
 */
using org.ElvoMex.Core;
using UnityEngine;

namespace SolreTec.Plinko
{
    public class FreeGameAnimaBinder : Binder
    {
        public Animator Anima;

        protected override void BindOnStart()
        {
            AutoBind("ShowFreeGame", () => { Anima.SetBool("FreeGame", true); });
            AutoBind("HideFreeGame", () => { Anima.SetBool("FreeGame", false); });
        }
    }
}
