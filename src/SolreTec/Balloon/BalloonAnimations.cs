/*
 * Drives the balloon's Animator and the tube drawn to it in response to game events. Restart, win,
 * lose and cashout events each read the "BalloonLVL" model value and turn it into an Animator
 * state name. From stage 5 up, a win also eases the tube's last mid point toward MidPointEnd, and
 * a restart snaps it back to MidPointStart. The A_ methods are public hooks that switch, drop or
 * puff the tube end during a clip. The win flag lets the final-win event suppress a later ordinary
 * cashout.
 */
using org.ElvoMex.Core;
using System;
using UnityEngine;
using og = org.ElvoMex.Core;
using SolreTec.Common;
using SolreTec.MiniAppsCommon.Client;
using SolreTec;
using ZalmeNo.Internal.Proto.QuadaNia;
using ZalmeNo.Internal.Proto.MinigameCommon;
using ZalmeNo.Internal.Proto.QuadaNia.MiniApps.Balloon;
using Color = UnityEngine.Color;
using SolreTec.Common.Device;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using ZalmeNo.Internal.Proto.QuadaNia.MiniApps;
using org.ElvoMex.Core.Path;
using SolreTec.Balloon.UIExtensions;

namespace SolreTec.Balloon
{
    public class BalloonAnimations : og.Binder
    {
        public BalloonTubePoints TubeSource;
        public Animator Anima;
        public BoomAnimation Boom;
        [Space(5)]
        public RectTransform FloorPoint;
        public RectTransform TubeFailPoint;
        public RectTransform[] TubeEndPoints;

        public Vector2 MidPointStart;
        public Vector2 MidPointEnd;
        [Space(5)]
        public ParticleSystem FailPuff;
        
        protected override void BindOnStart()
        {
            AutoBind("RestartGame", OnRestartGame);

            AutoBind("BetWin", EventWin);
            AutoBind("BetLose", EventLose);
            AutoBind("TakeMoney", EventCashout);

            AutoBind("BigWinBalloonEvent", EventLastWin);
        }

        /// <summary>
        /// Set by EventLastWin and cleared on restart; while it is true EventCashout does nothing,
        /// so the cashout clip played for the last win is not started again.
        /// </summary>
        private bool win = false;

        private void OnRestartGame() {
            
            win = false;
            // Stops any tube easing left from a previous round before the mid point is reset,
            // otherwise that path would keep overwriting it.
            Path?.StopPath();

            var points = TubeSource.MidPoints;
            // Writes into the MidPoints array that BalloonTubePoints reads every frame, so the
            // change shows without reassigning the array.
            points[points.Length - 1] = MidPointStart;
            TubeSource.EndPoint = TubeEndPoints[0];

            // A negative level shows the initial clip; otherwise the win clip for the current
            // level is replayed, so a stored level is shown straight away.
            if (Model.GetInt("BalloonLVL", 0) < 0)
                Anima.Play("Init");
            else
                PlayWin(Model.GetInt("BalloonLVL", 0));

            // Shrinks the whole view when the player camera's viewport is narrow: widths of 0.2 or
            // more keep scale 1, widths from 0.14 to 0.2 map linearly onto 0.7 to 1, and narrower
            // widths clamp at 0.7. For example, a width of 0.17 gives t = 0.5 and a scale of 0.85.
            float scale1 = 1f;

            if (Model.TryGetValue("PlayerCamera", out var obj))
            {
                var cam = obj as Camera;

                float width = cam.rect.width;

                if (width < 0.2f)
                {
                    var t = Mathf.InverseLerp(0.14f, 0.2f, width);
                    var scale = Mathf.Lerp(0.7f, 1f, t);

                    scale1 = scale;
                }
            }

            transform.localScale = new Vector3(scale1, scale1, scale1);
        }

        private void EventWin()
        {
            PlayWin(Model.GetInt("BalloonLVL", 0));
        }

        private void EventLose()
        {
            PlayLose(Model.GetInt("BalloonLVL", 0));
        }

        private void EventCashout() {
            if (win) return;
            PlayCashout(Model.GetInt("BalloonLVL", 0));
        }

        private void EventLastWin() {
            win = true;
            PlayCashout(Model.GetInt("BalloonLVL", 0));
        }

        public void PlayWin(int stage)
        {
            // Clip names come from the level: stage 0 plays "B1-2W" and stage 3 plays "B4-5W".
            // PlayLose uses the same pattern ending in L.
            Anima.Play("B" + (stage + 1) + "-" + (stage + 2) + "W");

            // From stage 5 the last mid point eases to MidPointEnd over 0.4 s, and only if it is
            // not already there, so repeated wins at high levels do not restart the move.
            if (stage >= 5)
            {
                var points = TubeSource.MidPoints;
                if (points[points.Length - 1] != MidPointEnd)
                {
                    Path?.StopPath();

                    // Captured once, so every frame of the easing lerps from the same start.
                    var p1 = TubeSource.MidPoints[TubeSource.MidPoints.Length - 1];

                    Path = CPath.Create().EasingQuadEaseInOut(0.4f, 0, 1, (t) =>
                    {
                        var tubePoints = TubeSource.MidPoints;
                        tubePoints[tubePoints.Length - 1] = Vector2.Lerp(p1, MidPointEnd, t);
                    });
                }
            }
        }

        public void PlayLose(int stage)
        {
            Anima.Play("B" + (stage + 1) + "-" + (stage + 2) + "L");
        }

        public void PlayCashout(int stage)
        {
            // Clamps the level to "BalloonMaxLVL" before building the name; stage 9 with a max of
            // 6 plays "B8C".
            if (stage > Model.GetInt("BalloonMaxLVL", 0))
            {
                stage = Model.GetInt("BalloonMaxLVL", 0);
            }

            Anima.Play("B" + (stage + 2) + "C");
        }

        public void A_PlayPuff(int pointID)
        {
            puffPath?.StopPath();
            FailPuff.Play();

            // For 0.2 s the puff is moved to the chosen end point each frame, so it follows that
            // point while it moves. The puff has its own path field, so this does not stop the
            // tube path held in Path.
            puffPath = CreateNewPath(false).EasingLinear(0.2f, 0, 1, t =>
            {
                FailPuff.transform.position = TubeEndPoints[pointID].position;
            });
        }

        public void A_SwitchEndPoint(int pointID)
        {
            TubeSource.EndPoint = TubeEndPoints[pointID];
        }

        public void A_LoseTubeAnimation()
        {
            Path?.StopPath();
            // Moves TubeFailPoint to where the tube end is now and makes it the end point. It then
            // drops the point to FloorPoint over 0.4 s with a circular ease-in, so the tube falls
            // from its current place without a jump.
            Vector3 p0 = TubeSource.EndPoint.position;

            TubeFailPoint.position = p0;
            TubeSource.EndPoint = TubeFailPoint;

            Path = CPath.Create().EasingCircEaseIn(0.4f, 0, 1, (t) =>
            {
                TubeFailPoint.position = Vector3.Lerp(p0, FloorPoint.position, t);
            });
        }

        /// <summary>
        /// pointID is not used; the boom plays the same way for every point.
        /// </summary>
        public void A_LoseBoomAnimation(int pointID)
        {
            Boom.MakeBoom();
        }

        

        private CPath puffPath;



    }
}
