/*
 * Shows the win amount as formatted text, never lower than the current bet. The text is updated on
 * each win amount change and reset to the bet when the view binds or a flight starts.
 */
using org.ElvoMex.Core;
using og = org.ElvoMex.Core;
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UniRx;
using org.ElvoMex.Core.Path;
using System.Runtime.CompilerServices;
using static ZalmeNo.Internal.Proto.MinigameCommon.PMoney;
using ZalmeNo.Internal.Proto.MinigameCommon;
using SolreTec.Common;
using SolreTec.MiniAppsCommon.Client;
using SolreTec;
using ZalmeNo.Internal.Proto.QuadaNia;
using SolreTec.Cappadocia;
using ZalmeNo.Internal.Proto.QuadaNia.MiniApps;
using System.Drawing;
using SolreTec.Common.Device;
using Color = UnityEngine.Color;
using SolreTec.CommonStates;

namespace SolreTec.Cappadocia
{
    public class ViewCashValue : og.Binder
    {
        public TMP_Text TargetText;
        protected override void BindOnStart() {
            AutoBind("OnWinAmountChanged", new DEventMethod<ulong>(OnValueChanged));
            AutoBind("StartFly", OnFlyStart);

            OnValueChanged(Model.Get("BetValue", 0ul));
        }

        private void OnFlyStart() {
            OnValueChanged(Model.Get("BetValue", 0ul));
        }

        public void OnValueChanged(ulong newVal) {
            // With a bet of 500 and a win amount reset to 0, the text shows 500, so the display
            // starts at the stake.
            newVal = Math.Max(newVal, Model.Get("BetValue", 0ul));
            TargetText.text = GameUtils.FormatValue(newVal);
        }
    }
}
