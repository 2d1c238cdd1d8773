/*
 * Sweeps the aim ball between two corners of this object's rect, easing its spin toward a new
 * random speed on every leg, and picks the start nail for each drop. BindOnStart builds a looping
 * two-leg path whose actions record the direction and the spin to ease between. Update advances
 * that path and applies RotationSpeed as z rotation, and skips both while IsGamePaused is set.
 * DropBall restarts the alpha easing in BallAnima and returns the nearest start nail ahead of the
 * ball.
 */
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SolreTec.Plinko
{
    public class AimBallController : Binder
    {
        /// <summary>
        /// DropBall scans these in array order, so the nail it finds is the nearest one ahead of
        /// the ball only when they are listed left to right.
        /// </summary>
        public Nail[] StartNails;

        public Transform BallObj;

        public CanvasGroup Alpha;

        private CPath BallAnima;

        private bool toRight;

        [Space(5f)]
        public float RotationSpeed;

        public float SideSpeed = 1.3f;

        /// <summary>
        /// Spin the current leg eases toward. Its start value is RotationSpeed when the leg begins,
        /// so the spin changes without a jump.
        /// </summary>
        private float targetRotationSpeed;

        private float startRotationSpeed;

        public float rotationSpeedMax = 5f;

        private RectTransform rect;

        protected override void BindOnStart()
        {
            Vector3[] screenCorners = new Vector3[4];
            rect = GetComponent<RectTransform>();
            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right in that order,
            // so the ball travels between the bottom-left and top-right corners.
            rect.GetWorldCorners(screenCorners);
            Vector3 leftPos = screenCorners[0];
            Vector3 rightPos = screenCorners[2];

            // One loop of the path runs: action, right to left, action, left to right.
            Path = EasingPath.EasingLinear(
                EasingPath.EasingLinear(
                    CPath.Create()
                        .Action(
                            () =>
                            {
                                toRight = false;
                                startRotationSpeed = RotationSpeed;
                                targetRotationSpeed = Random.Range(-rotationSpeedMax, rotationSpeedMax);
                            }),
                    SideSpeed,
                    0f, 1, t =>
                    {
                        BallObj.position = Vector3.Lerp(rightPos, leftPos, t);
                        RotationSpeed = Mathf.Lerp(startRotationSpeed, targetRotationSpeed, t);
                    }
                ).Action(
                    () =>
                    {
                        toRight = true;
                        startRotationSpeed = RotationSpeed;
                        targetRotationSpeed = Random.Range(-rotationSpeedMax, rotationSpeedMax);
                    }),
                SideSpeed,
                0f, 1, t =>
                {
                    BallObj.position = Vector3.Lerp(leftPos, rightPos, t);
                    RotationSpeed = Mathf.Lerp(startRotationSpeed, targetRotationSpeed, t);
                }
            );

            Path.Loop = true;
        }

        public Nail DropBall()
        {
            BallAnima?.StopPath();

            BallAnima = EasingPath.EasingCircEaseOut(
                CreateNewPath(false), 0.8f, 0f, 1f,
                t => { Alpha.alpha = t; }
            );

            Nail targetStartNail = null;
            if (toRight)
            {
                for (int i = 0; i < StartNails.Length; i++)
                {
                    if (StartNails[i].transform.position.x > BallObj.transform.position.x)
                    {
                        targetStartNail = StartNails[i];
                        break;
                    }
                }
            }
            else
            {
                for (int i = StartNails.Length - 1; i >= 0; i--)
                {
                    if (StartNails[i].transform.position.x < BallObj.transform.position.x)
                    {
                        targetStartNail = StartNails[i];
                        break;
                    }
                }
            }

            // No nail lies ahead, for example when the ball is past the last nail in its
            // direction, so any start nail is picked at random.
            if (targetStartNail == null)
            {
                targetStartNail = StartNails[Random.Range(0, StartNails.Length)];
            }

            return targetStartNail;
        }

        protected override void Update()
        {
            if (Model.GetBool("IsGamePaused", false))
            {
                return;
            }

            UpdatePaths(Time.deltaTime);

            if (RotationSpeed != 0)
            {
                // Spin is scaled by 100 into degrees per second: a RotationSpeed of 5 turns 500
                // degrees a second, about 8.3 degrees per frame at 60 fps.
                BallObj.rotation = Quaternion.Euler(
                    0, 0,
                    BallObj.eulerAngles.z + RotationSpeed * 100f * Time.deltaTime);
            }
        }
    }
}
