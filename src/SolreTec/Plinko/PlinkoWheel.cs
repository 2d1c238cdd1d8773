/*
 * Shows and animates the bonus wheel. When "ShowPlinkoWheel" arrives with BonusData, it pauses the
 * game, maps the event name to a sector and spins the wheel with an eased rotation to that
 * sector's angle. At the end of the spin it plays the win particles, invokes "FSMShowWheelReward",
 * waits and starts the hide animation; A_AfterHide then invokes "FSMHideWheel" and deactivates the
 * wheel. On every update the wheel's rotation is checked against a one-sector window, and the
 * arrow is kicked each time the rotation crosses a sector boundary.
 */
using System;
using System.Collections.Generic;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using UnityEngine;
using UnityEngine.UI;

namespace SolreTec.Plinko
{
    public class PlinkoWheel : Binder
    {
        public GameObject Wheel;
        public Animator Anima;

        [Header("Particles")] public ParticleSystem SpinPS;
        public ParticleSystem PS_BGGlow;
        public ParticleSystem PS_WinCoins;
        public ParticleSystem PS_WinBalls;
        public ParticleSystem PS_WinSector;

        [Header("Sections")] public WheelSector[] WheelSectors;
        /// <summary>
        /// Width of one sector in degrees; with 8 sectors it is 45.
        /// </summary>
        public float sectorAngle => 360f / WheelSectors.Length;
        /// <summary>
        /// Maps the bonus event name to an index into WheelSectors; a name missing here makes the
        /// lookup in ShowWheel throw KeyNotFoundException.
        /// </summary>
        public Dictionary<string, int> EventToSector = new Dictionary<string, int>()
            {
                { "b500", 0 },
                { "b15", 1 },
                { "f5", 2 },
                { "b20", 3 },
                { "f15", 4 },
                { "b10", 5 },
                { "f10", 6 },
                { "b25", 7 }
            };

        [Header("Rotation")] public RectTransform RotateTransform;

        [Header("Arrow")] public RectTransform Arrow;
        public float ArrowBounceAngle = 15f;

        private CPath ArrowPath;

        
        /// <summary>
        /// Window in unwrapped degrees that the wheel's rotation can stay inside without the arrow
        /// bouncing.
        /// </summary>
        private float nextAngleMax;
        private float nextAngleMin;

        private BonusData receivedData;

        private Quaternion arrowStartRot;
        private Quaternion arrowTargetRot;

        protected override void BindOnStart()
        {
            AutoBind<BonusData>("ShowPlinkoWheel", ShowWheel);

            AddUpdate(CheckForArrowBounce);
        }

        private void ShowWheel(BonusData data)
        {
            receivedData = data;
            Model.Set("IsGamePaused", true);
            Wheel.SetActive(true);
            Anima.SetTrigger("In");
            StartRotate(EventToSector[data.EventName]);

            PS_BGGlow.Play();
        }

        private void HideWheel()
        {
            Anima.SetTrigger("Out");

            SpinPS.Stop();
            PS_BGGlow.Stop();
            PS_WinCoins.Stop();
            PS_WinBalls.Stop();
            PS_WinSector.Stop(withChildren: true);
        }
        
        public void A_AfterHide()
        {
            Fsm.Invoke("FSMHideWheel");
            Wheel.SetActive(false);
        }


        public void StartRotate(int targetSector)
        {
            SpinPS.Play();

            RotateTransform.localRotation = Quaternion.identity;

            // The rotation restarts at zero, so the window is re-centred on zero: with 45-degree
            // sectors it runs from -22.5 to 22.5.
            nextAngleMax = sectorAngle * 0.5f;
            nextAngleMin = nextAngleMax - sectorAngle;

            var sectorOfset = WheelSectors[targetSector].Angle;

            var rounds = 3;
            var singleCircleAngle = 540f;
            // The end angle mod 360 is 180 minus the sector's Angle: with Angle 90, 3 × 540 - 90 =
            // 1530, which reads as 90 degrees.
            var maxAngle = rounds * singleCircleAngle - sectorOfset;

            Path?.StopPath();
            Path = EasingPath.EasingCircEaseOut(CPath.Create(), rounds, 0, maxAngle, (f)=>
            {
                RotateTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, f));
            }).Action(() =>
            {
                // Event names starting with 'f' are free-ball rewards, so they show balls instead
                // of coins.
                if (receivedData.EventName.StartsWith('f'))
                {
                    PS_WinBalls.Play();
                }
                else
                {
                    PS_WinCoins.Play();
                }

                SpinPS.Stop();
                PS_BGGlow.Stop();
                PS_WinSector.Play(withChildren: true);
                // WheelSpinState applies the reward when this event arrives.
                Fsm.Invoke("FSMShowWheelReward");
            })
            .Wait(1.6f)
            .Action(()=> HideWheel());
        }

        private void CheckForArrowBounce()
        {
            // Euler z is reported in 0 to 360, so it is unwrapped to the turn that starts one slice
            // below the window, and the window keeps sliding up past a full turn.
            var arrowAngle = Mathf.Repeat(RotateTransform.localEulerAngles.z - nextAngleMin + sectorAngle, 360f) + nextAngleMin - sectorAngle;
            // Crossing the upper edge shifts the window up by one sector, so each boundary passed
            // gives one bounce; with 45-degree sectors the first bounce comes at 22.5 and the next
            // at 67.5.
            if (arrowAngle > nextAngleMax)
            {
                nextAngleMax += sectorAngle;
                nextAngleMin = nextAngleMax - sectorAngle;
                Bounce();
            }
            else if (arrowAngle < nextAngleMin)
            {
                nextAngleMin -= sectorAngle;
                nextAngleMax = nextAngleMin + sectorAngle;
                Bounce(-1);
            }
        }

        /// <summary>
        /// Tilts the arrow towards ArrowBounceAngle × sign in one eased step of 0.06, then eases it
        /// back to identity in a step of 0.12; a running bounce is stopped first.
        /// </summary>
        public void Bounce(float sign = 1f)
        {
            ArrowPath?.StopPath();

            ArrowPath = EasingPath.EasingCircEaseOut(
                        CreateNewPath()
                        .Action(() =>
                        {
                            // Captured when the step starts rather than when the path is built, so
                            // the lerp begins wherever an interrupted bounce left the arrow.
                            arrowStartRot = Arrow.localRotation;
                            arrowTargetRot = Quaternion.Euler(0, 0, ArrowBounceAngle * sign);
                        }),
                        0.06f, 0, 1, (t)=>Arrow.localRotation = Quaternion.Lerp(arrowStartRot, arrowTargetRot, t)
                        )
                    .Action(()=>
                     {
                         arrowStartRot = Arrow.localRotation;
                         arrowTargetRot = Quaternion.identity;
                     })
                    .EasingCircEaseIn(0.12f, 0, 1, (t)=>
                     Arrow.localRotation = Quaternion.Lerp(arrowStartRot, arrowTargetRot, t)
                    );
            }
    }
}
