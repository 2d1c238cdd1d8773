/*
 * Shows a left or right miss marker when a block falls off that side: it fires the matching
 * animator trigger and moves the marker to half a unit above GameLogic's TotalHeight, keeping its
 * x and z.
 */
using org.ElvoMex.Core;
using UnityEngine;

namespace SolreTec.Tower
{
    public class MissUIHandler: Binder
    {
        public RectTransform LeftObj, RightObj;
        public Animator Anima;
        
        protected override void BindOnStart()
        {
            AutoBind("OutL_UI", OnOutL);
            AutoBind("OutR_UI", OnOutR);
        }

        public void OnOutL()
        {
            Anima.SetTrigger("L");
            LeftObj.transform.position = new Vector3(LeftObj.transform.position.x, Model.Get<GameLogic>("GameLogicInstance").TotalHeight + .5f, LeftObj.transform.position.z);
        }

        public void OnOutR()
        {
            Anima.SetTrigger("R");
            RightObj.transform.position = new Vector3(RightObj.transform.position.x, Model.Get<GameLogic>("GameLogicInstance").TotalHeight + .5f, RightObj.transform.position.z);
        }
    }
}
