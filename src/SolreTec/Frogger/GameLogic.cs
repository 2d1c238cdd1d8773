/*
 * Drives the road view of the frog game from model values and events raised by the states.
 * BindOnStart maps named events to handlers. Most handlers read "FrogJumpPosition" and
 * "RoadPartCount" to pick a road part, then mark parts won, start car or moped rides, scroll the
 * view or play coin particles. A quarter-second loop may send a random car along a part ahead of
 * the frog. Several handlers index jumpParts up to "RoadPartCount" without checking the array
 * length, so the array must hold at least that many parts.
 */
using System;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using SolreTec.Frogger.Components;
using UniRx;
using UnityEngine;

namespace SolreTec.Frogger
{
    public class GameLogic : Binder
    {
        public JumpPartSimple StartPart;
        public JumpPartSimple EndPart;
        public RectTransform WorldObj;

        [Space(5f)]
        public GameplayScroll Rect;

        public RoadPart[] jumpParts;

        [Space(5f)]
        public RoadObjsPool RoadPassObjects;

        [Space(5f)]
        public RoadPassAnimation BonusMoped;

        public ParticleSystem WinCoins;
        public ParticleSystem[] BigWinCoins;

        /// <summary>
        /// Holds the single wait subscription made by OnAwaitJump; it is cleared once the awaited
        /// part becomes free.
        /// </summary>
        private CompositeDisposable disposables = new CompositeDisposable();

        protected override void BindOnStart()
        {
            AutoBind("InitGame", OnInit);
            AutoBind("RestartGame", OnGameRestart);
            AutoBind<ulong>("SpawnMoped", OnSpawnMoped);
            AutoBind("AwaitJump", OnAwaitJump);
            AutoBind("FrogJump", ScrollScreenToPos);
            AutoBind("BetWin", OnBetWin);
            AutoBind("GameLost", OnFail);
            AutoBind("TakeMoney", OnTake);
            AutoBind("GameWon", OnGameWon);
            AutoBind("OnKfValuesChanged", SetKfs);
            AutoBind("OnBetValueChanged", SetKfs);
            AddLoop(TrySpawnCar, 0.25f);
        }


        private void OnInit()
        {
            RoadPassObjects.InitPool();
        }

        private void TrySpawnCar()
        {
            // No cars spawn until "IsReady" is true, and a missing value counts as false.
            if (!Model.GetBool("IsReady", false)) return;
            // Values below 0.65 skip the tick, so roughly 35% of ticks attempt a spawn.
            if (UnityEngine.Random.Range(0f, 1f) < 0.65f) return;
            int current = Model.GetInt("FrogJumpPosition");
            // The integer Random.Range excludes its upper bound, so the target is 1 to 4 parts
            // ahead: at position 2 it picks from 3 to 6.
            int to = UnityEngine.Random.Range(current + 1,
                current + 5);
            // A target past the road or a lane that is already busy drops this attempt; nothing
            // retries until the next tick.
            if (to >= Model.GetInt("RoadPartCount") || jumpParts[to].Busy)
                return;

            var rp = RoadPassObjects.GetItem();
            var part = jumpParts[to];
            rp.Ride(part);
        }

        public RectTransform GetMarkerOfPart(int index)
        {
            // Position -1, before the first step, maps to the start marker, and positions at or
            // past the count map to the end marker, so every position from -1 to RoadPartCount has
            // a marker.
            if (index < 0)
                return StartPart.marker;

            if (index >= Model.GetInt("RoadPartCount"))
                return EndPart.marker;

            return jumpParts[index].marker;
        }

        private void OnGameRestart()
        {
            // Parts beyond RoadPartCount are deactivated, so the road shows exactly the configured
            // number of parts.
            for (int i = 0; i < jumpParts.Length; ++i)
                jumpParts[i].gameObject.SetActive(i < Model.GetInt("RoadPartCount"));
            // Stopping the running scroll first keeps it from competing with the scroll started at
            // the end of this method.
            Path?.StopPath();
            SetKfs();
            JumpReset();
            ScrollScreenToPos();
        }

        private void OnSpawnMoped(ulong value)
        {
            BonusMoped.Reset();
            // The moped rides the part directly ahead of the frog and carries the bonus amount
            // passed with the event.
            BonusMoped.BonusRide(jumpParts[Model.GetInt("FrogJumpPosition") + 1],
                value);
        }

        private void OnAwaitJump()
        {
            int index = Model.GetInt("FrogJumpPosition");
            
            // Past the last part there is nothing to wait for, so the jump is signalled at once.
            if (index >= Model.GetInt("RoadPartCount"))
            {
                Fsm.Invoke("SendJumpEvent");
                return;
            }
            var part = jumpParts[index];
            if (!part.Busy)
            {
                Fsm.Invoke("SendJumpEvent");
                return;
            }
            // ObserveEveryValueChanged polls Busy every frame. The first false it reports signals
            // the jump and clears disposables, which ends this subscription so the jump is sent
            // only once.
            part
                .ObserveEveryValueChanged(x => x.Busy)
                .Subscribe(x =>
                {
                    if (!x)
                    {
                        Fsm.Invoke("SendJumpEvent");
                        disposables.Clear();
                    }
                })
                .AddTo(disposables);
        }

        private void ScrollScreenToPos()
        {
            float startScroll = Rect.verticalNormalizedPosition;
            // This targets the centre of the frog's part in normalized scroll units: position 2 of
            // 10 gives (2 + 0.5) / 10 = 0.25. Position -1 gives -0.05, and position RoadPartCount
            // gives a value slightly above 1.
            float endScroll = (Model.GetFloat("FrogJumpPosition") + 0.5f) /
                              Model.GetFloat("RoadPartCount");
            Path?.StopPath();
            // Eases from the current scroll to the target over 0.6 seconds. The path is kept in
            // Path so a later call can stop it.
            Path = EasingPath.EasingCircEaseOut(CPath.Create(), 0.6f, 0f, 1f, t =>
            {
                Rect.verticalNormalizedPosition = Mathf.Lerp(startScroll, endScroll, t);
            });
        }

        private void OnBetWin()
        {
            if (Model.GetInt("FrogJumpPosition") < jumpParts.Length)
                jumpParts[Model.GetInt("FrogJumpPosition")].OnWin();
        }

        private void OnFail()
        {
            var rp = RoadPassObjects.GetItem();
            // Takes a car from the pool and sends it over the frog's current part, passing true to
            // Ride.
            var part = jumpParts[Model.GetInt("FrogJumpPosition")];
            rp.Ride(part, true);
        }

        private void OnTake()
        {
            int index = Model.GetInt("FrogJumpPosition");
            // There is nothing to cash out off the road, so position -1 and positions at or past
            // the end return early.
            if (index < 0 || index >= Model.GetInt("RoadPartCount"))
                return;
            jumpParts[index].OnCashout();
            // The coins are moved to the part's marker before playing, so they burst where the
            // frog stands.
            WinCoins.transform.position = jumpParts[index].marker.position;
            WinCoins.Play();
        }
        
        private void OnGameWon()
        {
            foreach (var ps in BigWinCoins)
                ps.Play();
        }

        public void JumpReset()
        {
            foreach (var part in jumpParts)
                part.Reset();

            // While the frog is on the road, parts 0 through its position are marked won, so
            // position 2 marks parts 0, 1 and 2. The default of -1 skips this step.
            if (Model.GetInt("FrogJumpPosition", -1) > -1)
                for (int j = 0; j < jumpParts.Length; ++j)
                    if (j < Model.GetInt("FrogJumpPosition") + 1)
                        jumpParts[j].OnWin();
        }

        public void SetKfs()
        {
            // Each part shows casted[i] * BetValue * 0.01, truncated to ulong: a value of 150 with
            // a bet of 200 gives 300. If "KfValues" is absent, the shown values stay as they were.
            if (Model.TryGetValue("KfValues", out object val))
            {
                ulong[] casted = val as ulong[];
                for (int i = 0; i < Model.GetInt("RoadPartCount"); ++i)
                    jumpParts[i].SetValue((ulong) (casted[i] * Model.Get<ulong>("BetValue") * 0.01));
            }
        }
    }
}
