/*
 * Turns drop results into falling balls. Bet events and free-game data choose a target nail: a
 * gate's nail for wins and bonuses, or a random bottom exit nail for losses. Each drop then takes
 * its start nail from AimBall and sends a pooled ball along the Pathfinder route between the two.
 * SetNewKFs maps factor values to gates so a win can find the gate showing its factor.
 * AddWinAmount sums wins into WinAmount until two seconds pass without another win.
 */
using System.Collections.Generic;
using System.Linq;
using org.ElvoMex.Core;
using UnityEngine;

namespace SolreTec.Plinko
{
    public class GameLogic : Binder
    {
        public Transform BallsParent;
        public NailPathfinder Pathfinder;
        public BallsPool BallPool;
        public AimBallController AimBall;

        public PlinkoGate[] Gates;
        public PlinkoGate[] BonusGates;

        /// <summary>
        /// Maps each factor to its gate. SetNewKFs rebuilds it, and NewWin reads it when the drop
        /// names no gate.
        /// </summary>
        public Dictionary<ulong, PlinkoGate> KfToGate = new Dictionary<ulong, PlinkoGate>();

        #region Init/Update

        protected override void BindOnStart()
        {
            AutoBind("BetWin", NewWin);
            AutoBind("BetLose", NewLose);
            AutoBind<int>("OnActiveBallsCountChanged", BallCountChanged);

            foreach (PlinkoGate pg in BonusGates)
            {
                pg.BonusGate = true;
            }
        }

        private void BallCountChanged(int balls)
        {
            // Leaving to the lobby is allowed only once no balls remain in play.
            Model.Set("CanLeaveToLobby", balls <= 0);
        }

        public void SetNewKFs(IList<int> input)
        {
            // Copied so the caller's list keeps its first entry, which is dropped here. With three
            // gates, [x, 150, 200, 500] gives factors 150, 200 and 500.
            IList<int> input2 = new List<int>(input);
            input2.RemoveAt(0);
            if (input2.Count != Gates.Length)
            {
                Log.Error(
                    $"Amount of input KFs ({input2.Count}) not equal to amount of gates ({Gates.Length}). This should not happen."
                );
            }

            // Take stops a longer list from overflowing, but a shorter list makes kfs[i] go out of
            // range. A factor on several gates maps to the first of them.
            int[] kfs = input2.Take(Gates.Length).ToArray();

            // Cleared first so factors from an earlier list no longer match a gate.
            KfToGate.Clear();
            for (int i = 0; i < Gates.Length; i++)
            {
                Gates[i].TrueKF = (ulong)kfs[i];
                KfToGate.TryAdd((ulong)kfs[i], Gates[i]);
            }
        }

        #endregion


        #region Ball gen

        public void NewFromData(DropData data)
        {
            // Only Lose goes to NewLose; Bonus and every other state go to NewWin.
            if (data.State == DropData.BallTypes.Lose)
            {
                NewLose(data);
                return;
            }

            NewWin(data);
        }

        public void NewWin()
        {
            // The parameterless forms, bound to BetWin and BetLose, read the drop from
            // PlinkoBallDropData.
            NewWin(Model.Get<DropData>("PlinkoBallDropData"));
        }

        public void NewWin(DropData data)
        {
            PlinkoGate gate;

            // A bonus ball goes to a random bonus gate; a set gate id picks that gate.
            if (data.State == DropData.BallTypes.Bonus)
            {
                gate = BonusGates[Random.Range(0, BonusGates.Length)];
            }
            else if (data.TargetGateID > -1)
            {
                gate = Gates[data.TargetGateID];
                gate.RedrawNextKF();
            }
            else
            {
                // No gate shows the target factor, so a random gate is relabelled with it and the
                // ball is sent there. The log prints the factor scaled by 0.01, so 150 appears as
                // 1.50.
                if (!KfToGate.TryGetValue(data.TargetKF, out var gate2))
                {
                    Log.Error(
                        $"NO GATE with target kf ({data.TargetKF * 0.01:F2}) FOUND! Forced to change one of the gate's values.");
                    gate = Gates[Random.Range(0, Gates.Length)];
                    gate.DisplayKF = data.TargetKF;
                    gate.Redraw();
                }
                else
                {
                    gate = gate2;
                }
            }

            Nail startNail = AimBall.DropBall();
            SendNewBall(startNail, gate.RelatedNail, data);
        }

        public void NewLose()
        {
            NewLose(Model.Get<DropData>("PlinkoBallDropData"));
        }

        public void NewLose(DropData data)
        {
            Dictionary<Vector2Int, Nail> dict = Model.Get<Dictionary<Vector2Int, Nail>>("NailDictionary");
            List<Nail> lastNails = new List<Nail>();
            // Loss targets are nails with y of at least 2 that have an Out link toward the
            // bottom-right or bottom-left; one of them is picked at random.
            foreach (Nail nail in dict.Values)
            {
                if (nail.Position.y >= 2)
                {
                    if (System.Array.Exists(nail.Near,
                            x => x.Type == PathItem.Types.Out &&
                                 (x.Dir == PathItem.Dirs.BottomRight || x.Dir == PathItem.Dirs.BottomLeft)))
                    {
                        lastNails.Add(nail);
                    }
                }
            }

            Nail targetNail = lastNails[Random.Range(0, lastNails.Count)];

            Nail aimNail = AimBall.DropBall();
            SendNewBall(aimNail, targetNail, data);
        }

        private void SendNewBall(Nail start, Nail end, DropData data)
        {
            PlinkoBall newBall = BallPool.GetItem();
            // Data and path are set before BeginDrop, which starts the ball from the aim ball's
            // position, rotation and spin.
            newBall.DropData = data;
            newBall.path = Pathfinder.FindPath(start, end);
            newBall.BeginDrop(AimBall.BallObj.transform.position, AimBall.BallObj.transform.rotation,
                AimBall.RotationSpeed);
        }

        #endregion

        #region Wins Logic

        public void AddWinAmount(ulong win)
        {
            if (win == 0)
            {
                return;
            }

            // The timer restarts on each win, so the total is kept until 2 s after the last win.
            // Wins of 100 and 50 within 2 s show 150.
            CancelInvoke("ClearWin");
            Invoke("ClearWin", 2f);
            Model.Set("WinAmount", Model.Get<ulong>("WinAmount", 0UL) + win);
            Model.EventManager.Invoke("UI_ShowWinSum", Model.Get<ulong>("WinAmount", 0UL), 2f, 0.25f);
        }

        private void ClearWin()
        {
            Model.Set("WinAmount", 0UL);
        }

        #endregion

        private void StopResume()
        {
            bool isPaused = Model.GetBool("IsGamePaused", false);

            Model.Set("IsGamePaused", !isPaused);
        }
    }
}
