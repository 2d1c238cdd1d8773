/*
 * Keeps "WinAmount" equal to the bet times the shown multiplier whenever "KfView" changes, unless
 * "KfToWinAmount" is false. A bet of 200 at 150 gives 300.
 */
using System;
using UnityEngine;
using TMPro;
using og = org.ElvoMex.Core;

namespace SolreTec.Cappadocia
{
    public class ViewWinSetter : og.Binder
    {
        private bool updating = false;

        protected override void BindOnStart() {
            AutoBind("OnKfViewChanged", OnKfChanged);
        }

        public void OnKfChanged() {

            if (!Model.GetBool("KfToWinAmount", true)) return;

            Model.Set("WinAmount", Convert.ToUInt64(Model.Get("BetValue", 0ul) * Model.Get("KfView", 0ul) * 0.01));
        }
    }
}
