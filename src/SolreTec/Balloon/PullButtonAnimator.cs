/*
 * Fires the "Press" trigger on the assigned Animator whenever InflateEvent is raised, which
 * InflateState does on entry.
 */
#region usings
using org.ElvoMex.Core;
using UnityEngine;
#endregion

namespace SolreTec.Balloon
{
    public class PullButtonAnimator : Binder
    {
        public Animator Anima;
        protected override void BindOnStart()
        {
            AutoBind("InflateEvent", Pressed);
        }
        
        public void Pressed()
        {
            Anima.SetTrigger("Press");
        }
    }
}
