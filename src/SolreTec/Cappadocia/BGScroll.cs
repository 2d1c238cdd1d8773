/*
 * Scrolls the background down every frame by the model value "BGScrollSpeed" and publishes the
 * scrolled distance as "BGHeight". A Path drives the speed: StartFly gives a one-second ramp to 80
 * followed by a looping noise curve, TakeMoney raises it to 150 and then 650, EndFly gives a
 * two-second ease to 0, and RestartGame sets 0 at once. Because the speed lives in the model,
 * other components read the same value.
 */
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using UnityEngine;

namespace SolreTec.Cappadocia
{
    public class BGScroll : Binder
    {
        public RectTransform BG;
        public AnimationCurve SpeedNoise;
        public float StartY = 100;

        public float ScrollSpeed
        {
            get => Model.GetFloat("BGScrollSpeed");
            set => Model.Set("BGScrollSpeed", value);
        }

        protected override void BindOnStart()
        {
            AutoBind("StartFly", OnStartScroll);
            AutoBind("EndFly", OnEndScroll);
            AutoBind("TakeMoney", OnTake);
            AutoBind("RestartGame", OnRestart);
        }

        public void OnRestart()
        {
            ScrollSpeed = 0;
            BG.anchoredPosition = new Vector2(BG.anchoredPosition.x, StartY);
        }

        public void OnStartScroll()
        {
            Path?.StopPath();

            Path = EasingPath.EasingLinear(CPath.Create(), 1f, 0, 80, t =>
            {
                ScrollSpeed = t;
            }).Action(StartNoisePathMidFlight);
        }

        private void StartNoisePathMidFlight()
        {
            Path?.StopPath();

            // The loop runs from 0 to the curve's last key time, so the curve plays once per loop;
            // a curve value of 1.1 gives a speed of 88.
            Path = EasingPath.EasingLinear(CPath.CreateLoop(), SpeedNoise.keys[SpeedNoise.keys.Length-1].time, 0, SpeedNoise.keys[SpeedNoise.keys.Length-1].time, t =>
            {
                ScrollSpeed = 80f * SpeedNoise.Evaluate(t);
            });
        }

        public void OnTake()
        {
            Path?.StopPath();

            var speed = ScrollSpeed;
            // The inner ease runs first, one second from the current speed to 150, then ten
            // seconds from 150 to 650.
            Path = EasingPath.EasingLinear(EasingPath.EasingLinear(CPath.Create(), 1f, speed, 150, t =>
            {
                ScrollSpeed = t;
            }), 10, 150, 650, t =>
            {
                ScrollSpeed = t;
            });
        }

        public void OnEndScroll()
        {
            Path?.StopPath();

            var speed = ScrollSpeed;
            Path = EasingPath.EasingCircEaseOut(CPath.Create(), 2f, speed, 0, t =>
            {
                ScrollSpeed = t;
            });
        }

        protected override void Update()
        {
            base.Update();
            if (ScrollSpeed == 0) return;
            BG.anchoredPosition = new Vector2(BG.anchoredPosition.x, BG.anchoredPosition.y - ScrollSpeed * Time.deltaTime);

            // Height is the negated y, so after a restart with StartY 100 it starts at −100 and
            // grows as the background moves down.
            Model.Set("BGHeight", -BG.anchoredPosition.y);
        }
    }
}
