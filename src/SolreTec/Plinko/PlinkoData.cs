/*
 * Holds the per-drop result data and the gate component a ball ends at. A gate keeps the balls
 * heading to it sorted by ETA, so its label can show the multiplier of the ball arriving next.
 * SendWin removes a ball and re-sorts the list. Multipliers are stored as ulong hundredths and
 * shown with two decimals, so 250 displays as "2.50x".
 */
using System.Collections.Generic;
using UnityEngine;
using org.ElvoMex.Core;

namespace SolreTec.Plinko
{
    public class DropData
    // the data for a single ball drop
    {
        public enum BallTypes
        {
            Lose,
            Win,
            Bonus
        }

        public int TargetGateID = -1;
        public ulong WinAmount = 0;
        public ulong TargetKF = 0;
        public bool FreeBall = false;
        public BallTypes State = BallTypes.Lose;
        public BonusData BonusInfo; // only set when State = Bonus
        public IList<int> ReceivedKfs;
    }

    public class BonusData
    {
        public string EventName;
        public int FreeDrops;
        public ulong WinAmount;
    }

    public class PlinkoGate : Binder
    // a visual representation of a gate
    {
        /// <summary>
        /// Created in BindOnStart; NewIncoming, SendWin and RedrawNextKF rely on binding having
        /// run.
        /// </summary>
        public List<PlinkoBall> IncomingBalls;
        /// <summary>
        /// DisplayKF is the value shown and animated; TrueKF is shown when no ball is incoming.
        /// </summary>
        public ulong DisplayKF = 0;
        public ulong TrueKF = 0;
        [Space(5)]
        [HideInInspector]
        public bool BonusGate = false;
        public Nail RelatedNail;
        public int GateType;
        public Animator Anima;
        [Space(5)]
        public UnityEngine.UI.Image GateImage;
        public UnityEngine.UI.Image WinLabel;
        public TMPro.TextMeshProUGUI WinText;

        [Space(5)]
        public UnityEngine.UI.Image WinEffect1;
        public UnityEngine.UI.Image WinEffect2;
        public ParticleSystem WinParticles;
        public ParticleSystem CoinsPS;

        private ulong oldVal = 0;

        protected override void BindOnStart()
        {
            AutoBind("RedrawGates", Redraw);
            IncomingBalls = new List<PlinkoBall>();
        }

        public void NewIncoming(PlinkoBall ball)
        {
            IncomingBalls.Add(ball);

            SortByArriveTime();
        }

        public void SendWin(PlinkoBall ball)
        {
            // Stops any running count animation before writing the winning ball's multiplier
            // directly.
            Path?.StopPath();
            WinText.text = $"{ball.DropData.TargetKF * 0.01:F2}x";
            Anima.SetTrigger("Win");

            IncomingBalls.Remove(ball);

            SortByArriveTime();
        }

        public void SortByArriveTime()
        {
            // ETA is recomputed on every comparison, so the order reflects each ball's progress at
            // the time of sorting.
            IncomingBalls.Sort((a, b) => a.ETA.CompareTo(b.ETA));
        }

        public void Redraw()
        {
            // GateType indexes the array stored under "GatesDataArray" to pick this gate's sprites
            // and label material.
            var gameGatesData = Model.Get<GatesData.Data[]>("GatesDataArray", (GatesData.Data[])null);
            var data = gameGatesData[GateType];

            Anima.SetBool("Bonus", BonusGate);

            GateImage.sprite = data.GateSprite;
            WinLabel.sprite = data.LabelSprite;
            WinText.fontMaterial = data.LabelMaterial;
            WinEffect1.sprite = data.WinEffect1;
            WinEffect2.sprite = data.WinEffect2;

            RedrawNextKF();
        }

        public void PlayPS()
        {
            WinParticles.Play();
            // Coins play only when they are assigned and the gate is not a bonus gate.
            if (CoinsPS != null && !BonusGate)
            {
                CoinsPS.transform.position = transform.position;
                CoinsPS.Play();
            }
        }

        public void RedrawNextKF()
        {
            if (IncomingBalls.Count == 0)
            {
                ChangeKF(TrueKF);
                return;
            }

            // Shows the TargetKF of the first ball in ETA order.
            ChangeKF(IncomingBalls[0].DropData.TargetKF);
        }

        public void ChangeKF(ulong newVal)
        {
            // An unchanged value only refreshes the text, without animating.
            if (newVal == DisplayKF)
            {
                WinText.text = $"{DisplayKF * 0.01:F2}x";
                return;
            }

            Path?.StopPath();

            oldVal = DisplayKF;

            // Counts from the old value to the new one over 0.3, truncating to ulong on each
            // update. The final action then sets the exact target.
            Path = org.ElvoMex.Core.Path.EasingPath.EasingLinear(org.ElvoMex.Core.Path.CPath.Create(), 0.3f, oldVal, newVal, delegate (float t)
            {
                DisplayKF = (ulong)t;
                WinText.text = $"{DisplayKF * 0.01:F2}x";
            }).Action(delegate
            {
                DisplayKF = newVal;
                WinText.text = $"{DisplayKF * 0.01:F2}x";
            });
        }
    }
}
