/*
 * Moves a balloon's RectTransform vertically and drives its Animator from named game events.
 * StartFly eases y from GroundY to StartY in one second, then hands over to an endless hover
 * coroutine that drifts between random heights. TakeMoney shows the win flag and restarts the
 * hover four times faster, GameLost drops y to 0 in 0.2 seconds, and RestartGame puts the balloon
 * back on the ground. The eased Path and the hover coroutine both write anchoredPosition.y, so
 * every handler stops whichever is running before it starts its own motion.
 */
using System.Collections;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using UnityEngine;
using UnityEngine.UI;

namespace SolreTec.Cappadocia
{
    public class AerostatAnimations : Binder
    {
        public RectTransform tr;
        public Animator Anima;

        [Space(5)] public float GroundY;
        public float StartY;

        [Space(5)] public float FlyYMin;
        public float FlyYMax;
        public float FlyYSpeed;

        [Space(5)] public WinFlag WinFlag;
        public GameObject FlagObj;

        protected override void BindOnStart()
        {
            AutoBind("StartFly", OnStartFly);
            AutoBind("RestartGame", OnRestart);
            AutoBind("TakeMoney", OnCashout);
            AutoBind("GameLost", OnLost);

            AutoBind<float>("OnBGScrollSpeedChanged", SpeedChange);
        }

        public void OnRestart()
        {
            Anima.SetTrigger("Reset");
            Anima.SetFloat("LoopSpeed", 1f);

            // Without stopping the hover first, its next frame would overwrite the ground position
            // set below.
            StopAllCoroutines();

            Path?.StopPath();
            tr.anchoredPosition = new Vector2(0, GroundY);

            FlagObj.SetActive(true);
            WinFlag.gameObject.SetActive(false);
        }

        public void OnStartFly()
        {
            Anima.SetTrigger("Start");
            Path?.StopPath();

            // The chained action runs OnMidFly once the one-second climb has finished.
            Path = EasingPath.EasingLinear(CPath.Create(), 1f, GroundY, StartY, y =>
            {
                tr.anchoredPosition = new Vector2(tr.anchoredPosition.x, y);
            }).Action(OnMidFly);
        }

        public void OnCashout()
        {
            FlagObj.SetActive(false);
            WinFlag.gameObject.SetActive(true);
            WinFlag.Animate();

            Anima.SetTrigger("Cashout");

            StopAllCoroutines();

            // A multiplier of 0.25 quarters each hover leg, so 100 units at FlyYSpeed 50 take 0.5
            // s instead of 2 s.
            midfly = StartCoroutine(MidFlyCoroutine(0.25f));
            Path?.StopPath();
        }

        public void OnLost()
        {
            Anima.SetTrigger("Lost");

            StopAllCoroutines();
            Path?.StopPath();
            // The fall starts from wherever the hover left the balloon and ends at 0, not at
            // GroundY.
            var one = tr.anchoredPosition.y;
            Path = EasingPath.EasingLinear(CPath.Create(), 0.2f, one, 0, y =>
            {
                tr.anchoredPosition = new Vector2(tr.anchoredPosition.x, y);
            });
        }

        private Coroutine midfly;

        private void SpeedChange(float speed)
        {
            // InverseLerp clamps, so a speed of 80 or less gives 1, 650 or more gives 2, and 365
            // gives 1.5.
            var loopSpeed = 1 + (Mathf.InverseLerp(80, 650, speed));
            Anima.SetFloat("LoopSpeed", loopSpeed);
        }

        public void OnMidFly()
        {
            Path?.StopPath();
            StopAllCoroutines();
            midfly = StartCoroutine(MidFlyCoroutine());
        }

        private IEnumerator MidFlyCoroutine(float timeMultiplier = 1f)
        {
            while (true)
            {
                var f = tr.anchoredPosition.y;
                var t = Random.Range(FlyYMin, FlyYMax);

                var time = Mathf.Abs(t - f) / FlyYSpeed * timeMultiplier;
                float timer = 0;

                while (timer <= 1)
                {
                    timer += Time.deltaTime / time;
                    // Smootherstep 6t⁵−15t⁴+10t³ maps 0.5 to 0.5, and its speed and acceleration
                    // are zero at both ends, so consecutive legs join without a jerk.
                    var timer_e = timer * timer * timer * (timer * (6f * timer - 15f) + 10f);

                    tr.anchoredPosition = new Vector2(tr.anchoredPosition.x, Mathf.Lerp(f, t, timer_e));
                    yield return null;
                }
            }
        }
    }
}
