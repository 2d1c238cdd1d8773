/*
 * Shows win amounts: TakeMoney plays the Take animation 0.33 s later and GameWon plays Win at
 * once, both with WinAmount formatted into the text. PlayPS plays the coin particles and asks the
 * UI to show the win sum.
 */
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using Sirenix.OdinInspector;
using NaughtyAttributes;
using TMPro;
using UnityEngine;

namespace SolreTec.Tower
{
    public class WinText : Binder
    {
        public Animator Anima;
        public TextMeshProUGUI WinAmountText;
        public ParticleSystem Coins;

        protected override void BindOnStart()
        {
            AutoBind("TakeMoney", OnTake);
            AutoBind("GameWon", OnWin);
        }

        void OnTake()
        {
            // MonoBehaviour.Invoke finds the method by name, so renaming take breaks the delayed
            // call.
            Invoke("take", .33f);
        }

        void take()
        {
            WinAmountText.text = GameUtils.FormatValue(Model.Get<ulong>("WinAmount"));
            Anima.SetTrigger("Take");
        }
        void OnWin()
        {
            WinAmountText.text = GameUtils.FormatValue(Model.Get<ulong>("WinAmount"));
            Anima.SetTrigger("Win");
        }

        public void PlayPS()
        {
            Coins.Play();
            Model.EventManager.Invoke("UI_ShowWinSum", Model.Get<ulong>("WinAmount"), 3f, 1f);
        }
    }
}
