/*
 * Runs the swinging claw that carries each new HouseBlock and decides how it falls. OnBetAwait
 * creates and hangs the block, lowers the claw and starts a looping swing. TowerDrop input shakes
 * the wire and schedules StartDrop, which releases the block, raises the claw and picks a drop
 * animation from tilt angle, velocity and swing direction. The win/lose result can arrive before
 * the release, in which case DropDeterministic plays the whole outcome, or after it, in which case
 * WinStateReceived appends the ending. The per-round flags Win, winReceived, dropped and swingDrop
 * link these handlers and are reset in OnBetAwait.
 */
using System;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace SolreTec.Tower
{
    public class Claw : Binder
    {
        [Space(5)]
        public float SwingTime = 3f;
        public float AngleMax = 45f;
        [NonSerialized] private RectTransform m_tr;
        /// <summary>
        /// Cached on first access.
        /// </summary>
        public RectTransform rectTransform => m_tr != null ? m_tr : m_tr = GetComponent<RectTransform>();

        /// <summary>
        /// Anchored positions that ClawUp and ClawDown ease between.
        /// </summary>
        public Vector2 UpPos, DownPos;

        /// <summary>
        /// Maps swing progress t (0..1) to VelocityNormalized, which later sets slip distances and
        /// slide speeds.
        /// </summary>
        public AnimationCurve VelocityCurve;
        [Space(5)]
        public RectTransform WireObj;
        public Image WireH;
        public RectTransform RoofWireObj;
        public Image RoofWireH;

        [Space(5)] 
        public HouseBlock Block;
        [Space(5)] 
        public float VelocityNormalized;

        /// <summary>
        /// True while the swing's t rises from 0 to 1 and false while it falls; set by actions at
        /// the start of each half-swing.
        /// </summary>
        public bool MovingToRight;

        CPath UpDownPath, HideWirePath, ShakePath;

        [Space(5)] 
        public AnimationCurve StraightFallCurve;

        [Space(5)] 
        public AnimationCurve SlightSlipX, SlightSlipY;

        [Space(5)]
        public AnimationCurve SwingWinX, SwingWinY;

        /// <summary>
        /// Win holds the last reported result; winReceived tells StartDrop whether that result
        /// arrived before the release.
        /// </summary>
        bool Win, winReceived;

        /// <summary>
        /// dropped is set at release. swingDrop marks a pre-result drop that took a swing curve, so
        /// a later loss becomes a fall instead of a slide.
        /// </summary>
        bool dropped, swingDrop;

        /// <summary>
        /// VelocityNormalized at the moment of release, kept for slides added after the result
        /// arrives.
        /// </summary>
        float dropVelocity;

        protected override void BindOnStart()
        {
            AutoBind("RestartGame", OnRestart);
            AutoBind("TakeMoney", OnTake);
            AutoBind("TowerDrop", ReceiveDropInput);
            AutoBind("AwaitingBet", OnBetAwait);
            AutoBind<bool>("OnLastBlockWinChanged", WinStateReceived);
        }

        void OnRestart()
        {
            // Block is null once an outcome has been applied; otherwise the current block is
            // destroyed here, whether still on the wire or already released.
            if (Block != null)
            {
                Destroy(Block.gameObject);
            }
        }

        void OnTake()
        {
            ClawUp();
        }

        void WinStateReceived(bool win)
        {
            Win = win;
            winReceived = true;

            // Before release only the result is stored; StartDrop then sees winReceived and plays
            // the full outcome through DropDeterministic.
            if (!dropped)
                return;

            // LastBlockLanded is still false (it is reset in OnBetAwait). A losing swing drop
            // falls away; anything else slides at a reduced release speed, so dropVelocity 0.6
            // gives 0.3 on a win and 0.48 on a loss.
            if (!Model.GetBool("LastBlockLanded"))
            {
                if (swingDrop && !win)
                    Block.AddFallToPath();
                else
                {
                    float vel = win ? dropVelocity * 0.5f : dropVelocity * 0.8f;
                    Block.AddSlideToPath(win, vel);
                }
            }
            else
            {
                // Already landed: a win stops the block's current path and plays the win finish,
                // and a loss crumbles the whole tower through GameLogic.
                if (win)
                {
                    Block.Path?.StopPath();
                    Block.AddWinFinish();
                }
                else
                {
                    Model.Get<GameLogic>("GameLogicInstance").CrumbleTower();
                }
            }

            // Clearing Block once the ending is applied keeps OnRestart and later handlers from
            // acting on it again.
            Block = null;
        }
        
        public void OnBetAwait()
        {
            // Stops any wire shake left from the previous drop; the shake's stop action recentres
            // the wire.
            ShakePath?.StopPath();
            Model.Set("LastBlockLanded", false);

            winReceived = false;
            dropped = false;

            swingDrop = false;

            GameLogic gameLogic = Model.Get<GameLogic>("GameLogicInstance");
            // A gold roof appears when the floor after the next would reach the tower size: with
            // TowerFloorSize 10 it comes at CurrentFloor 8, not at 7.
            if (Model.GetInt("CurrentFloor") + 2 >= Model.GetInt("TowerFloorSize"))
                Block = Instantiate(gameLogic.GoldRoofPref);
            else
                Block = Instantiate(gameLogic.HouseBlocksPref[UnityEngine.Random.Range(0, gameLogic.HouseBlocksPref.Length)]);

            // Roof blocks hang from RoofWireObj and other blocks from WireObj; the unused wire is
            // scaled to zero to hide it.
            if (Block.RoofObj)
            {
                Block.transform.SetParent(RoofWireObj);
                WireObj.localScale = Vector3.zero;
                RoofWireObj.localScale = Vector3.one;
            }
            else {
                Block.transform.SetParent(WireObj);
                WireObj.localScale = Vector3.one;
                RoofWireObj.localScale = Vector3.zero;
            }

            // Both wire images stay transparent until ReceiveDropInput shows the one in use.
            RoofWireH.color = Color.clear;
            WireH.color = Color.clear;

            // The new instance is reset to its wire anchor, unit scale and no rotation before the
            // swing starts.
            Block.rectTransform.anchoredPosition = Block.WireAnchoredPos;
            Block.rectTransform.localScale = Vector3.one;
            Block.rectTransform.localRotation = Quaternion.identity;

            ClawDown();

            // Path is replaced, so the previous swing stops first. The loop runs two halves of
            // SwingTime * 0.5, easing t 0→1 and 1→0 through Swing; a coin flip picks which half
            // comes first, and each half's action sets MovingToRight to match the direction of t.
            Path?.StopPath();
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                Path = EasingPath.EasingCubicEaseInOut(
                    EasingPath.EasingCubicEaseInOut(CPath.CreateLoop().Action(() => MovingToRight = true), SwingTime * 0.5f, 0,
                        1, Swing).Action(() => MovingToRight = false), SwingTime * 0.5f, 1, 0, Swing);
            }
            else
            {
                Path = EasingPath.EasingCubicEaseInOut(
                    EasingPath.EasingCubicEaseInOut(CPath.CreateLoop().Action(() => MovingToRight = false), SwingTime * 0.5f, 1,
                        0, Swing).Action(() => MovingToRight = true), SwingTime * 0.5f, 0, 1, Swing);
            }
        }

        public void Swing(float t)
        {
            // t 0 tilts the claw to -AngleMax and t 1 to +AngleMax.
            VelocityNormalized = VelocityCurve.Evaluate(t);
            transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(-AngleMax, AngleMax, t));
            // The wires are lerped 70% back toward upright, so a 30° claw tilt leaves them at
            // about 9°.
            Quaternion wireRot = Quaternion.Lerp(transform.rotation, Quaternion.identity, 0.7f);
            WireObj.rotation = wireRot;
            RoofWireObj.rotation = wireRot;
        }

        public void ReceiveDropInput()
        {
            RectTransform targetWire;
            // Only the wire that carries this block type is made visible.
            if (Block.RoofObj)
                RoofWireH.color = Color.white;
            else
                WireH.color = Color.white;
            if (Block.RoofObj)
                targetWire = RoofWireObj;
            else
                targetWire = WireObj;
            // On each pass of the shake path, the action moves the previous target into oldPos and
            // picks a new one within ±1.5 in x and 10±5 in y. The wire then eases toward that
            // target over 0.06 s, and stopping the path puts it back at (0, 10).
            Vector2 oldPos = Vector2.zero, newPos = new Vector2(0, 10);
            ShakePath?.StopPath();
            ShakePath = EasingPath.EasingQuadEaseInOut(CreateNewPath(true)
                .Action(() =>
                {
                    oldPos = newPos;
                    newPos = new Vector2(Random.Range(-1.5f, 1.5f), 10 + Random.Range(-5f, 5f));
                }), 0.06f, 0, 1, (t) => { targetWire.anchoredPosition = Vector2.Lerp(oldPos, newPos, t); })
                .Stop(() => { targetWire.anchoredPosition = new Vector2(0, 10); }, true);

            // StartDrop is called by name after a random 0.35–0.6 s delay, so renaming that method
            // breaks the drop.
            Invoke("StartDrop", Random.Range(0.35f, 0.6f));
        }

        public void StartDrop()
        {
            // worldPositionStays true keeps the block where it hung on screen while it moves under
            // the tower parent.
            Block.transform.SetParent(Model.Get<GameLogic>("GameLogicInstance").HousePartsParent, true);
            dropped = true;
            // Captured here because the swing keeps changing VelocityNormalized; WinStateReceived
            // uses this value if the result arrives later.
            dropVelocity = VelocityNormalized;
            ShakePath?.StopPath();
            ClawUp();

            // angle is the tilt magnitude in degrees on either side. The bool is true when the
            // claw's right axis points upward, which is a positive z rotation (swing t above 0.5),
            // and it is passed on as clawOnRightSide.
            float angle = Vector2.Angle(Vector2.down, -transform.up);
            bool left = Vector2.Dot(Vector2.down, transform.right) < 0;

            if (winReceived)
                DropDeterministic(angle, VelocityNormalized, left);
            else
                DropPreStateReceived(angle, VelocityNormalized, left);
        }

        /// <summary>
        /// Plays only the fall toward a provisional position; WinStateReceived later adds the
        /// slide, fall or win finish and clears Block. A tilt up to 12.5° counts as centre, up to
        /// 40° as mid, and anything more as high.
        /// </summary>
        void DropPreStateReceived(float angle, float velocity, bool clawOnRightSide)
        {
            Vector3 endPos = Vector3.zero;
            AnimationCurve xCurve, yCurve;

            GameLogic gameLogic = Model.Get<GameLogic>("GameLogicInstance");

            if (angle <= 12.5f) //Center
            {
                Log.Warn("Center Slip");
                // Centre: slips toward the swing direction by a distance that grows with velocity;
                // velocity 0.5 gives 0.35 of the way to the edge.
                endPos = gameLogic.GetEdgePos(MovingToRight,
                    Mathf.Lerp(0f, 0.7f, velocity));
                
                xCurve = SlightSlipX;
                yCurve = SlightSlipY;
                Block.DropAnimation(endPos, xCurve, yCurve, MovingToRight, true);
            }
            else if (angle <= 40f) //Mid
            {
                // Mid tilt that is fast and swinging back toward the centre: slips toward the
                // swing direction, with the distance clamped to 0.4–0.85 (velocity 0.35 gives
                // 0.4).
                if (velocity > 0.30f && clawOnRightSide != MovingToRight)
                {
                    Log.Warn("Slip (angle) " + velocity);
                    xCurve = SlightSlipX;
                    yCurve = SlightSlipY;

                    endPos = gameLogic.GetEdgePos(MovingToRight,
                        Mathf.Clamp(velocity, 0.4f, 0.85f));
                    Block.DropAnimation(endPos, xCurve, yCurve, MovingToRight, true);
                }
                else
                {
                    // Otherwise the block swings off toward the claw's own side, 85–95% of the way
                    // to the edge, and swingDrop is set so that a later loss turns into a fall.
                    Log.Warn("Swing-drop (SlowDown)");
                    swingDrop = true;
                    xCurve = SwingWinX;
                    yCurve = SwingWinY;

                    endPos = gameLogic.GetEdgePos(clawOnRightSide,
                        Random.Range(0.85f, 0.95f));

                    Block.DropAnimation(endPos, xCurve, yCurve, clawOnRightSide, false);
                }
            }
            else //High Angle
            {
                // A high tilt always takes the swing-drop route, whatever the velocity.
                Log.Warn("Swing-drop (High angle)");
                swingDrop = true;
                xCurve = SwingWinX;
                yCurve = SwingWinY;

                endPos = gameLogic.GetEdgePos(clawOnRightSide,
                    Random.Range(0.85f, 0.95f));

                Block.DropAnimation(endPos, xCurve, yCurve, clawOnRightSide, false);
            }
        }

        /// <summary>
        /// The result is already known, so the whole outcome plays at once, with the win finish,
        /// slide or fall added here; both branches clear Block at the end.
        /// </summary>
        void DropDeterministic(float angle, float velocity, bool clawOnRightSide)
        {
            Vector3 endPos = Vector3.zero;
            AnimationCurve xCurve, yCurve;

            GameLogic gameLogic = Model.Get<GameLogic>("GameLogicInstance");

            if (Win)
            {
                // Centre win: drops straight down at the block's current x, clamped onto the top
                // of the last block.
                if (angle <= 12.5f) //Center
                {
                    endPos = gameLogic.GetDirectWinPos(Block.transform.position.x);
                    xCurve = StraightFallCurve;
                    yCurve = StraightFallCurve;
                    Block.DropAnimation(endPos, xCurve, yCurve, clawOnRightSide, false);
                    Block.AddWinFinish();
                }
                else if (angle <= 40f) 
                {
                    // A mid win swinging outward (claw on the side it is moving toward) lands
                    // directly; swinging back toward the centre makes it slip but still win.
                    if (clawOnRightSide == MovingToRight) //Normal Win
                    {
                        xCurve = SwingWinX;
                        yCurve = SwingWinY;
                        endPos = gameLogic.GetDirectWinPos(Block.transform.position.x);
                        Block.DropAnimation(endPos, xCurve, yCurve, clawOnRightSide, false);
                        Block.AddWinFinish();  
                    }
                    else //Slip
                    {
                        xCurve = SlightSlipX;
                        yCurve = SlightSlipY;
                        // Here !clawOnRightSide equals MovingToRight. Lerp(-0.2, 0.6, velocity) is
                        // negative below velocity 0.25 and GetEdgePos mirrors it, so velocity 0.1
                        // gives -0.12 and lands 0.12 toward the claw's side.
                        endPos = gameLogic.GetEdgePos(!clawOnRightSide,
                            Mathf.Lerp(-0.2f, 0.6f, velocity));
                        Block.DropAnimation(endPos, xCurve, yCurve, !clawOnRightSide, true);
                        Block.AddSlideToPath(true, velocity * 0.5f);
                    }
                }
                else //High Angle
                {
                    xCurve = SwingWinX;
                    yCurve = SwingWinY;
                    endPos = gameLogic.GetDirectWinPos(Block.transform.position.x);
                    Block.DropAnimation(endPos, xCurve, yCurve, clawOnRightSide, false);
                    Block.AddWinFinish();
                }

                Block = null;
            }
            else
            {
                if (angle <= 12.5f) //Center
                {
                    // Centre loss: slips 60–80% of the way toward the swing direction, then slides
                    // off at the release velocity.
                    endPos = gameLogic.GetEdgePos(MovingToRight, 
                        Mathf.Lerp(0.6f, 0.8f, velocity));

                    xCurve = SlightSlipX;
                    yCurve = SlightSlipY;
                    Block.DropAnimation(endPos, xCurve, yCurve, MovingToRight, true);
                    Block.AddSlideToPath(false, velocity);
                }
                else if (angle <= 40f) //Mid
                {
                    // Same fast, back-swinging test as in DropPreStateReceived, but the distance
                    // has only a lower bound of 0.4.
                    if (velocity > 0.30f && clawOnRightSide != MovingToRight)
                    {
                        xCurve = SlightSlipX;
                        yCurve = SlightSlipY;
                        endPos = gameLogic.GetEdgePos(MovingToRight, 
                            Mathf.Max(0.4f, velocity));
                        Block.DropAnimation(endPos, xCurve, yCurve, MovingToRight, true);
                        Block.AddSlideToPath(false, velocity);
                    }
                    else
                    {
                        xCurve = SwingWinX;
                        yCurve = SwingWinY;
                        // A slow or outward mid-tilt loss lands just past the claw-side edge and
                        // then falls.
                        endPos = gameLogic.GetEdgeLosePos(clawOnRightSide);
                        Block.DropAnimation(endPos, xCurve, yCurve, clawOnRightSide, false);
                        Block.AddFallToPath();
                    }
                }
                else
                {
                    // High-tilt loss: the same edge fall as the slow mid case.
                    xCurve = SwingWinX;
                    yCurve = SwingWinY;
                    endPos = gameLogic.GetEdgeLosePos(clawOnRightSide);
                    Block.DropAnimation(endPos, xCurve, yCurve, clawOnRightSide, false);
                    Block.AddFallToPath();
                }

                Block = null;
            }
        }

        void ClawUp()
        {
            // Stops any running up/down ease so that two paths never drive the position at once;
            // the wire images are hidden as the claw lifts.
            UpDownPath?.StopPath();

            RoofWireH.color = Color.clear;
            WireH.color = Color.clear;

            // No path is made when the claw is already at UpPos. startPos is taken now, so the
            // ease starts from wherever a stopped ClawDown left the claw.
            if (rectTransform.anchoredPosition != UpPos)
            {
                Vector3 startPos = rectTransform.anchoredPosition;
                UpDownPath = EasingPath.EasingCircEaseIn(CreateNewPath(false), 0.2f, 0, 1, (float t) =>
                {
                    rectTransform.anchoredPosition = Vector3.Lerp(startPos, UpPos, t);
                });
            }
        }

        void ClawDown()
        {
            UpDownPath?.StopPath();

            // Mirror of ClawUp, easing out toward DownPos over 0.3 s instead of 0.2 s.
            if (rectTransform.anchoredPosition != DownPos)
            {
                Vector3 startPos = rectTransform.anchoredPosition;
                UpDownPath = EasingPath.EasingCircEaseOut(CreateNewPath(false), 0.3f, 0, 1, (float t) =>
                {
                    rectTransform.anchoredPosition = Vector3.Lerp(startPos, DownPos, t);
                });
            }
        }
    }
}
