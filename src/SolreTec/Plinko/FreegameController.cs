/*
 * Replays queued free drops and toggles the free-game visuals. A looping path waits 0.6 and then
 * calls DropCheck, which launches at most one queued ball per cycle through GameLogic.NewFromData
 * and decrements FreeGamesDisplay. The path advances only in an unpaused Update. CheckState raises
 * ShowFreeGame or HideFreeGame only when the displayed count crosses zero.
 */
using System.Collections.Generic;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using UnityEngine;

namespace SolreTec.Plinko
{
    public class FreegameController : Binder
    {
        public Queue<DropData> FreeDropQueue
        {
            get => Model.Get("FreeGamesQueue", new Queue<DropData>());
            set => Model.Set("FreeGamesQueue", value);
        }

        public GameLogic Logic => Model.Get<GameLogic>("GameLogicInstance");

        private int lastVal = 0;

        protected override void BindOnStart()
        {
            AutoBind<int>("OnFreeGamesDisplayChanged", CheckState);
            Path?.StopPath();
            Path = CPath.CreateLoop().Wait(0.6f).Action(DropCheck);
        }

        private void CheckState(int newVal)
        {
            // For example, going from 0 to 3 shows, 3 to 2 does nothing, and 1 to 0 hides.
            if (lastVal <= 0 && newVal > 0)
            {
                Model.EventManager.Invoke("ShowFreeGame");
            }
            else if (newVal <= 0 && lastVal > 0)
            {
                Model.EventManager.Invoke("HideFreeGame");
            }

            lastVal = newVal;
        }

        private void DropCheck()
        {
            if (Model.GetInt("FreeGamesDisplay", 0) > 0)
            {
                // FreeGamesDisplay must not exceed the queue length, since Queue.Dequeue throws on
                // an empty queue.
                DropData data = FreeDropQueue.Dequeue();
                Model.Dec("FreeGamesDisplay");
                Logic.NewFromData(data);
            }
        }

        protected override void Update()
        {
            if (Model.GetBool("IsGamePaused", false))
            {
                return;
            }

            UpdatePaths(Time.deltaTime);
        }
    }
}
