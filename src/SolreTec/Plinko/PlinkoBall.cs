/*
 * Animates one ball along a precomputed nail path by queuing a chain of timed steps onto a single
 * path object, each step moving the ball on a quadratic Bezier curve between hit positions on
 * consecutive nails. BeginDrop must run after DropData and path are set. It queues an entry arc
 * onto the first nail, then one segment per later path item through QueueNextPart, which sometimes
 * substitutes the two-arc AddBouncePart, and then a final step chosen by DropData.State. Each step
 * reads its start point from the ball's position only when it begins, so the arcs join without
 * jumps. durationList records each segment's length so that ETA can report the remaining flight
 * time to a gate. Update calls UpdatePaths with the frame time and spins the sprite, unless the
 * game is paused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using UnityEngine;
using UnityEngine.UI;

namespace SolreTec.Plinko
{
    public class PlinkoBall : Binder
    {
        /// <summary>
        /// Range for the random spin speed each segment picks. Update multiplies the speed by 100
        /// and by the frame time, so 35 gives 3500 degrees per second.
        /// </summary>
        public float MinRotation = 5f;
        public float MaxRotation = 35f;

        // data
        public DropData DropData;
        /// <summary>
        /// Index of the segment now playing. It is set when a segment starts, not when it is
        /// queued, and ETA reads it to skip finished segments.
        /// </summary>
        public int CurrentPathPlace;

        // refs
        public Transform BallRotation;
        /// <summary>
        /// Motion presets. QueueNextPart picks one at random per segment: SideParts for Left and
        /// Right moves, DownParts for every other move. SendOut also draws from DownParts.
        /// </summary>
        public AnimationPart[] DownParts;
        public AnimationPart[] SideParts;
        /// <summary>
        /// BouncePart drives both arcs of AddBouncePart; StartPart shapes the entry arc in
        /// BeginDrop.
        /// </summary>
        public AnimationPart BouncePart;
        public AnimationPart StartPart;
        /// <summary>
        /// Route of nails for this drop. Index 0 is the entry nail, and each later item's Dir is
        /// treated as the move from the previous nail. BeginDrop needs at least one item.
        /// </summary>
        public PathItem[] path;

        [Space(5)] public Image BallImage;
        public Sprite BallNormal;
        public Sprite BallGold;
        public ParticleSystem GoldPS;

        // Runtimed
        private List<float> durationList = new();

        // private
        private Vector3 startPos;
        /// <summary>
        /// Bezier points of the running arc, together with startPos. The queued steps share them
        /// and rewrite them when each step begins, so each arc relies on the one before it having
        /// finished.
        /// </summary>
        private Vector3 midPoint;
        private Vector3 endPos;
        /// <summary>
        /// Spin rate applied by Update; zero means no spin.
        /// </summary>
        private float rotationSpeed;

        /// <summary>
        /// Sums the durations of segments from CurrentPathPlace onward. With 5 recorded durations
        /// and CurrentPathPlace 2, TakeLast(3) sums entries 2 to 4, so the running segment counts
        /// in full. The entry arc and the exit are never recorded.
        /// </summary>
        public float ETA
        {
            get 
            {
                return durationList.TakeLast(durationList.Count - CurrentPathPlace).Sum();
            }
        }

        /// <summary>
        /// Tuning for one arc: a base duration, plus ranges for the Bezier control point given as a
        /// height above the start and a 0 to 1 fraction of the way from start x to end x.
        /// </summary>
        [Serializable]
        public struct AnimationPart
        {
            public float Duration;

            [Space(5)]
            public float MidpointYMin;
            public float MidpointYMax;

            [Space(5)]
            public float MidpointX_NormalizedMin;
            public float MidpointX_NormalizedMax;

            /// <summary>
            /// Each read draws a fresh random value, so two reads of the same part give different
            /// control points.
            /// </summary>
            public readonly float MidpointY => UnityEngine.Random.Range(MidpointYMin, MidpointYMax);
            public readonly float MidpointX_Normalized => UnityEngine.Random.Range(MidpointX_NormalizedMin, MidpointX_NormalizedMax);
        }

        /// <summary>
        /// Resets the ball and builds its whole flight up front. Inside this method startPos is the
        /// parameter and endPos is a local, and the entry arc captures both, but midPoint is the
        /// field, which later steps overwrite only when they begin.
        /// </summary>
        public void BeginDrop(Vector3 startPos, Quaternion startRot, float startRotationSpeed)
        {
            // Free balls show the gold sprite and play the gold particles.
            if (DropData.FreeBall)
            {
                BallImage.sprite = BallGold;
                GoldPS.Play();
            }
            else
            {
                BallImage.sprite = BallNormal;
            }

            // Counted up here and counted down once at the end of the flight: by the win or bonus
            // final action, or by SendOut when its step begins.
            Model.Inc("ActiveBallsCount", 1);
            CurrentPathPlace = 0;
            transform.SetPositionAndRotation(startPos, startRot);
            rotationSpeed = startRotationSpeed;

            // Stops the chain from any earlier drop before a fresh path is created for this one.
            Path?.StopPath();
            // Must be empty before queuing. QueueNextPart and AddBouncePart each add one entry and
            // then read it back at index currentPathID, which only matches when the list starts
            // empty.
            durationList.Clear();

            Path = CPath.Create();
            
            // Start

            var nail = path[0].Nail;
            // Default landing spot on top of the first nail, kept when the path has a single item.
            var endPos = nail.GetTopHitPos();


            // With a second item, the ball lands on the side of the first nail that the next move
            // leaves from. For example, a next Dir of BottomLeft picks a random left hit position.
            if (path.Length > 1)
            {
                var num = path[1].Dir;

                endPos = num switch
                {
                    PathItem.Dirs.Right => nail.GetRandomRightHitPos(),
                    PathItem.Dirs.BottomRight => nail.GetRandomRightHitPos(),
                    PathItem.Dirs.BottomLeft => nail.GetRandomLeftHitPos(),
                    PathItem.Dirs.Left => nail.GetRandomLeftHitPos(),
                    _ => nail.GetTopHitPos(),
                };
            }

            // The control point lies a random fraction of the way across in x and a random height
            // above the start, which shapes the arc.
            midPoint = new Vector3(
                Mathf.Lerp(startPos.x, endPos.x, StartPart.MidpointX_Normalized), 
                startPos.y + StartPart.MidpointY,
                0f
            );

            // The entry arc lasts 0.16 when the first nail's grid row is below 1, otherwise 0.24.
            float setupTimeMulti = path[0].GridPos.y < 1 ? 0.16f : 0.24f;

            // First step of the chain: t eases from 0 to 1 along the entry curve.
            EasingPath.EasingLinear(Path, setupTimeMulti, 0f, 1f, updateAction: delegate (float t)
            {
                transform.position = QuadraticBezierLerp(startPos, midPoint, endPos, t);
            });

            // Bouncy Buckets

            for (int i = 0; i < path.Length - 1; i++)
            {
                // One segment per consecutive pair of items, so a path of n items queues n−1
                // segments and n−1 duration entries.
                QueueNextPart(i);
            }

            // End
            var last = path[path.Length - 1];
            // A winning ball registers with its gate now, so the gate can order its incoming balls
            // by ETA. The final action pays out WinAmount, hides the ball and lowers the active
            // count.
            if (DropData.State == DropData.BallTypes.Win)
            {
                last.Gate.NewIncoming(this);

                Path.Action(delegate
                {
                    last.Gate.SendWin(this);
                    // Adds the win through the GameLogic stored under "GameLogicInstance".
                    Model.Get("GameLogicInstance", (GameLogic)null).AddWinAmount(DropData.WinAmount);
                    gameObject.SetActive(value: false);
                    Model.Dec("ActiveBallsCount", 1);
                });
            }
            else if (DropData.State == DropData.BallTypes.Bonus)
            {
                // A bonus ball also ends at its gate, but it pays nothing here and hands off to
                // the bonus flow instead.
                last.Gate.NewIncoming(this);

                Path.Action(delegate
                {
                    last.Gate.SendWin(this);
                    gameObject.SetActive(value: false);
                    
                    Model.Dec("ActiveBallsCount", 1);

                    // The bonus data is stored before "FSMHitBonus" is invoked, so it is already
                    // in the model when that event runs.
                    Model.Set("PlinkoWheelBonusData", DropData.BonusInfo);
                    Fsm.Invoke("FSMHitBonus");
                });
            }
            else
            {
                // During setup we queue up the next path so we know what to update for the outUIAnimation 
                var outDir = last.Nail.Near.First(x => x.Type == PathItem.Types.Out && (x.Dir == PathItem.Dirs.BottomRight || x.Dir == PathItem.Dirs.BottomLeft)).Dir;
                // A losing ball leaves from its last nail. That nail needs an Out neighbour toward
                // BottomLeft or BottomRight, or First throws. SendOut queues the exit after the
                // last segment.
                SendOut(last.Nail, outDir);
            }
        }

        // Sets up the PathBeginning, Ends
        public void QueueNextPart(int currentPathID)
        {
            // This condition makes sure that we don't end up in a offset falling position and not fall down straightly
            // by using it as a reference point
            if (path.Length > currentPathID + 2)
            {
                // Up and to the Right -> Right/BottomLeft
                bool upRightLeftFix = 
                    path[currentPathID + 1].Dir == PathItem.Dirs.BottomRight &&
                    (path[currentPathID].Nail.Near.First(x => x.Dir == PathItem.Dirs.Right).Nail != null) &&
                    (path[currentPathID + 2].Dir == PathItem.Dirs.BottomLeft ||
                    path[currentPathID + 2].Dir == PathItem.Dirs.Left);

                // Up and the to Left -> Left/BottomRight
                bool upLeftRightFix = 
                    path[currentPathID + 1].Dir == PathItem.Dirs.BottomLeft &&
                    (path[currentPathID].Nail.Near.First(x => x.Dir == PathItem.Dirs.Left).Nail != null) &&
                    (path[currentPathID + 2].Dir == PathItem.Dirs.BottomRight ||
                    path[currentPathID + 2].Dir == PathItem.Dirs.Right);

                // Bounce two thirds of the time
                if ((upRightLeftFix || upLeftRightFix) && UnityEngine.Random.Range(0, 3) > 0)
                {
                    // The bounce replaces the normal segment and adds one duration entry of its
                    // own, which keeps durationList aligned with currentPathID. Example: the moves
                    // are BottomRight then BottomLeft, and the current nail has a Right neighbour.
                    // Random.Range(0, 3) returns 1 or 2 two times in three, and then the ball
                    // glances off that neighbour.
                    AddBouncePart(currentPathID);
                    return;
                }
            }

            // Start
            var from = path[currentPathID].Nail;
            // to is the next nail and dir the move that reaches it; the step's closures capture
            // both.
            var to = path[currentPathID + 1].Nail;
            var dir = path[currentPathID + 1].Dir;
            // Sideways moves take a random SideParts preset; every other direction takes a random
            // DownParts preset.
            var srcPart = dir switch
            {
                PathItem.Dirs.Right => SideParts[UnityEngine.Random.Range(0, SideParts.Length)],
                PathItem.Dirs.Left => SideParts[UnityEngine.Random.Range(0, SideParts.Length)],
                _ => DownParts[UnityEngine.Random.Range(0, DownParts.Length)],
            };
            // The recorded duration gets ±10% jitter, so a base of 0.5 gives 0.45 to 0.55.
            var srcPartDur = srcPart.Duration;

            // We keep track of each time we setup roll animation, so we know for sure where 
            // it's going and how long it'll take. 
            durationList.Add(srcPartDur * UnityEngine.Random.Range(0.9f, 1.1f));

            // Queues a start action, then an ease lasting durationList[currentPathID], the entry
            // just added.
            EasingPath.EasingLinear(
                Path.Action(delegate
                {
                    // Marks this segment as current for ETA only once it actually begins.
                    CurrentPathPlace = currentPathID;
                    from.Hit();

                    // Starts from wherever the previous step left the ball, so segments join
                    // without jumps.
                    startPos = transform.position;


                    // The landing spot on the next nail follows the move after it, as in
                    // BeginDrop: right-going moves land on a random right hit position, left-going
                    // ones on the left. The top is used when there is no later move.
                    endPos = to.GetTopHitPos();
                    if (path.Length > currentPathID + 2)
                    {
                        var num = path[currentPathID + 2].Dir;
                        endPos = num switch
                        {
                            PathItem.Dirs.Right => to.GetRandomRightHitPos(),
                            PathItem.Dirs.BottomRight => to.GetRandomRightHitPos(),
                            PathItem.Dirs.BottomLeft => to.GetRandomLeftHitPos(),
                            PathItem.Dirs.Left => to.GetRandomLeftHitPos(),
                            _ => to.GetTopHitPos(),
                        };
                    }

                    midPoint = new Vector3(
                        Mathf.Lerp(startPos.x, endPos.x, srcPart.MidpointX_Normalized),
                        startPos.y + srcPart.MidpointY,
                        0f);

                    // A new random spin for each segment. The sign is made negative for rightward
                    // moves, so the spin direction follows the direction of travel.
                    rotationSpeed = UnityEngine.Random.Range(MinRotation, MaxRotation);

                    // Flip some of the goes counterclockwise
                    if (dir is PathItem.Dirs.Right or PathItem.Dirs.BottomRight or PathItem.Dirs.TopRight)
                    {
                        rotationSpeed *= -1;
                    }
                }),
                durationList[currentPathID],
                0f,
                1f, 
                updateAction: delegate(float t) 
                {
                    // Reads the shared points, which the start action above has just set.
                    transform.position = QuadraticBezierLerp(startPos, midPoint, endPos, t);
                }
            );
        }

        /// <summary>
        /// Splits one segment into two arcs: first onto the side of the neighbour beside the
        /// current nail, then back onto the target nail. The single duration entry is split 55% /
        /// 45%, so 0.6 gives 0.33 then 0.27.
        /// </summary>
        public void AddBouncePart(int currentPathID)
        {
            Nail bounceTarget;
            // Start
            var from = path[currentPathID].Nail;
            var to = path[currentPathID + 1].Nail;
            var dir = path[currentPathID + 1].Dir;
            
            // Bounce off the nail we'll land on and move it to the target nail's side
            if (dir == PathItem.Dirs.BottomRight)
            {
                // QueueNextPart only calls this after checking that this neighbour's Nail is
                // non-null and that dir is BottomRight or BottomLeft, so the else branch means
                // BottomLeft.
                bounceTarget = path[currentPathID].Nail.Near.First(x => x.Dir == PathItem.Dirs.Right).Nail;
            }
            else
            {
                bounceTarget = path[currentPathID].Nail.Near.First(x => x.Dir == PathItem.Dirs.Left).Nail;
            }

            // Both arcs use BouncePart. Its random properties are read again for the second arc,
            // which gives it a different shape.
            var srcPart = BouncePart;
            var srcPartDur = srcPart.Duration;

            // We keep track of each time we setup roll animation, so we know for sure where 
            // it's going and how long it'll take. 
            durationList.Add(srcPartDur * UnityEngine.Random.Range(0.9f, 1.1f));

            // The nested EasingLinear calls build the chain from the inside out: start action, 55%
            // arc, mid action, 45% arc.
            EasingPath.EasingLinear(
                EasingPath.EasingLinear(Path.Action(delegate
                {
                    CurrentPathPlace = currentPathID;
                    from.Hit();

                    startPos = transform.position;
                    
                    // Moving BottomRight, the ball strikes the left side of the right neighbour;
                    // moving BottomLeft, it strikes the right side of the left neighbour.
                    if (dir == PathItem.Dirs.BottomRight)
                    {
                        endPos = bounceTarget.GetLeftSideBouncePos();
                    }
                    else 
                    {
                        endPos = bounceTarget.GetRightSideBouncePos();
                    }

                    midPoint = new Vector3(
                        Mathf.Lerp(startPos.x, endPos.x, srcPart.MidpointX_Normalized),
                        startPos.y + srcPart.MidpointY,
                        0f);

                    rotationSpeed = UnityEngine.Random.Range(MinRotation, MaxRotation);
                    // Flip some of the goes counterclockwise
                    if (dir is PathItem.Dirs.Right or PathItem.Dirs.BottomRight or PathItem.Dirs.TopRight)
                    {
                        rotationSpeed *= -1;
                    }
                }),
                durationList[currentPathID] * 0.55f,
                0f,
                1f,
                updateAction: delegate (float t)
                {
                    transform.position = QuadraticBezierLerp(startPos, midPoint, endPos, t);
                }).Action(delegate
                {
                    
                    // Flip the rotation, because it will now bounce off the bounce target ( opposite way )
                    rotationSpeed *= -1;

                    // The second arc starts at the bounce point, and the neighbour registers the
                    // hit.
                    bounceTarget.Hit();
                    startPos = transform.position;
                    
                    // Picks the landing side on the target nail from the move after it, the same
                    // way QueueNextPart does.
                    endPos = to.GetTopHitPos();
                    if (path.Length > currentPathID + 2)
                    {
                        var num = path[currentPathID + 2].Dir;
                        endPos = num switch
                        {
                            PathItem.Dirs.Right => to.GetRandomRightHitPos(),
                            PathItem.Dirs.BottomRight => to.GetRandomRightHitPos(),
                            PathItem.Dirs.BottomLeft => to.GetRandomLeftHitPos(),
                            PathItem.Dirs.Left => to.GetRandomLeftHitPos(),
                            _ => to.GetTopHitPos(),
                        };
                    }

                    midPoint = new Vector3(
                        Mathf.Lerp(startPos.x, endPos.x, srcPart.MidpointX_Normalized),
                        startPos.y + srcPart.MidpointY,
                        0f);

                    // It will bounce the other way, so change this to our preferred way
                    rotationSpeed = UnityEngine.Random.Range(MinRotation, MaxRotation);

                    // Flip some of the goes counterclockwise
                    if (dir is PathItem.Dirs.Right or PathItem.Dirs.BottomRight or PathItem.Dirs.TopRight)
                    {
                        // The sign is set by dir again, which overrides the reversal made at the
                        // bounce.
                        rotationSpeed *= -1;
                    }
                }),
                durationList[currentPathID] * 0.45f,
                0f,
                1f,
                updateAction: delegate(float t) 
                {
                    transform.position = QuadraticBezierLerp(startPos, midPoint, endPos, t);
                });
            
        }


        /// <summary>
        /// Final step for a losing ball: an arc of 1.5 to 1.8 from the last nail that drops 50
        /// units and drifts 3 units sideways, after which the ball is deactivated.
        /// </summary>
        public void SendOut(Nail from, PathItem.Dirs outDir)
        {
            var srcPart = DownParts[UnityEngine.Random.Range(0, DownParts.Length)];
            
            bool outSent = false;
            EasingPath.EasingLinear(Path.Action(delegate
            {
                // The active count drops when the exit begins, not when the ball disappears.
                Model.Dec("ActiveBallsCount", 1);
                from.Hit();
                startPos = transform.position;

                float xOffset = 3;
                float yOffset = 50;
                
                // Only BottomLeft, Left and TopLeft drift left; any other direction drifts right.
                endPos = outDir switch
                {
                    PathItem.Dirs.BottomLeft => new Vector3(startPos.x - xOffset, startPos.y - yOffset, 0f),
                    PathItem.Dirs.Left => new Vector3(startPos.x - xOffset, startPos.y - yOffset, 0f),
                    PathItem.Dirs.TopLeft => new Vector3(startPos.x - xOffset, startPos.y - yOffset, 0f),
                    _ => new Vector3(startPos.x + xOffset, startPos.y - yOffset, 0f),
                };

                
                midPoint = new Vector3(
                    Mathf.Lerp(startPos.x, endPos.x, srcPart.MidpointX_Normalized),
                    startPos.y + srcPart.MidpointY,
                    0f);

                rotationSpeed = UnityEngine.Random.Range(MinRotation, MaxRotation);

                // Flip some of the goes counterclockwise
                if (outDir is PathItem.Dirs.Right or PathItem.Dirs.BottomRight or PathItem.Dirs.TopRight)
                {
                    rotationSpeed *= -1;
                }
            }), 
            UnityEngine.Random.Range(1.5f, 1.8f),
            0f,
            1f,
            updateAction: delegate(float t) 
            {
                // Fires the side hint once, after 10% of the exit. The flag stops it firing again
                // on later updates.
                if (!outSent && t > 0.1f) 
                {
                    outSent = true;
                    // The side comes from the sign of the anchored x: above 0 is right, and 0 or
                    // below is left.
                    if (GetComponent<RectTransform>().anchoredPosition.x > 0)
                    {
                        // OutUIHandler handles this event by playing a pooled hint at the ball's
                        // height.
                        Model.EventManager.Invoke("OutR_UI", transform.position);
                    } 
                    else 
                    {
                        Model.EventManager.Invoke("OutL_UI", transform.position);
                    }
                }
                transform.position = QuadraticBezierLerp(startPos, midPoint, endPos, t);
            }).Action(delegate {
                // Runs after the exit arc, so the ball stays visible while it falls away.
                gameObject.SetActive(false);
            });;
        }

        /// <summary>
        /// While "IsGamePaused" is set, neither the path steps nor the spin advance.
        /// </summary>
        protected override void Update()
        {
            // Don't update ball while the game is paused
            if (Model.GetBool("IsGamePaused", false))
            {
                return;
            }

            // Safer way to update ball path. Removed reliance on callbacks to update (keep things centralized to the update loop)
            UpdatePaths(Time.deltaTime);

            
            if (rotationSpeed != 0)
            {
                // Adds rotationSpeed × 100 degrees per second to the current z angle. A speed of
                // 20 with a 0.02 frame turns 40 degrees.
                BallRotation.rotation = Quaternion.Euler(0, 0, BallRotation.eulerAngles.z + rotationSpeed * 100 * Time.deltaTime);
            }
        }

        // Bezier curve calculation method
        public Vector3 QuadraticBezierLerp(Vector3 start, Vector3 mid, Vector3 end, float t)
        {
            // Lerp of two lerps. On one axis with start 0, mid 10 and end 0, t = 0.5 gives 5, half
            // the control height. Vector3.Lerp clamps t to the range 0 to 1.
            return Vector3.Lerp(Vector3.Lerp(start, mid, t), Vector3.Lerp(mid, end, t), t);
        }
    }
}
