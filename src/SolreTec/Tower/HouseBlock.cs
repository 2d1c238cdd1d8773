/*
 * Drives one tower block's animations on a single Path: a curve-shaped drop onto a contact point,
 * then either a slide to an edge that ends with a flag, or a slide off followed by a tipping fall,
 * plus a separate shaking crumble. DropAnimation must run first, because it creates the Path and
 * stores the side and win-slide flags that the slide and fall steps read. Blocks share the
 * TowerAnchor transform, the LastPlacedBlock reference and GameLogic through the Model. A block
 * that finishes a win becomes LastPlacedBlock for the next one, and both endings send
 * HouseAnimationFinished to the Fsm.
 */
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using Sirenix.OdinInspector;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using SolreTec.Tower.States;

namespace SolreTec.Tower
{
    public class HouseBlock : Binder
    {
        [System.NonSerialized] private RectTransform m_tr;

        public RectTransform rectTransform
        {
            get
            {
                if (m_tr == null)
                {
                    m_tr = GetComponent<RectTransform>();
                }

                return m_tr;
            }
        }

        public RectTransform TopPoint;

        public RectTransform ImageTr;
        public bool HouseBase, RoofObj;
        public Animator Anima;

        public TextMeshProUGUI ValueText;
        public Vector2 WireAnchoredPos;


        public void SetFlagText(ulong kf, bool callShowFlag = false)
        {
            if (ValueText)
            {
                // The shown value is kf percent of BetValue: kf 150 with BetValue 200 gives 150 *
                // 200 * 0.01 = 300.
                ValueText.text = GameUtils.FormatValue((ulong)(kf * Model.Get("BetValue", (ulong)0) * 0.01));
            }

            if (Anima)
            {
                Anima.SetBool("ShowFlag", callShowFlag);
            }
        }

        /// <summary>
        /// Shakes the image seven times, 0.06 s each, to random offsets within 6 units, then drops
        /// it over 1 s to a random x within ±260 and y -1800 while turning it up to ±60 degrees;
        /// base blocks do not crumble.
        /// </summary>
        public void Crumble()
        {
            if (HouseBase)
            {
                return;
            }
            
            Path?.StopPath();
            Vector2 oldPos = Vector2.zero, newPos = Vector2.zero;
            Path = CPath.Create();
            for (int i = 0; i < 7; i++)
            {
                // oldPos and newPos are shared by the closures, and each Action picks the next
                // target when the Path reaches it, so every segment starts where the previous one
                // ended.
                EasingPath.EasingQuadEaseInOut(Path.Action(() =>
                {
                    oldPos = newPos;
                    newPos = Random.insideUnitCircle * 6;
                }), .06f, 0, 1, (t) =>
                {
                    ImageTr.anchoredPosition = Vector2.Lerp(oldPos, newPos, t);
                });
            }

            Quaternion endRot = Quaternion.Euler(0, 0, Random.Range(-60f, 60f));

            EasingPath.EasingQuadEaseIn(Path.Action(() =>
            {
                oldPos = newPos;
                newPos = new Vector2(Random.Range(-260, 260), -1800f);
            }), 1, 0, 1, (t) =>
            {
                ImageTr.anchoredPosition = Vector2.Lerp(oldPos, newPos, t);
                ImageTr.rotation =  Quaternion.Lerp(Quaternion.identity, endRot, t);
            });
        }

        private bool rightSide, winSlide;
        AnimationCurve xEasing, yEasing;

        /// <summary>
        /// Moves the shared TowerAnchor to the contact point, then for 0.27 s moves from the
        /// current transform to the anchor, with x and y shaped by separate curves. LerpUnclamped
        /// lets curve values outside 0 to 1 overshoot the anchor; rotation settles to identity and
        /// z follows the anchor.
        /// </summary>
        public void DropAnimation(Vector3 contactPos, AnimationCurve x, AnimationCurve y, bool _rightSide, bool _winSlide)
        {
            rightSide = _rightSide;
            winSlide = _winSlide;
            RectTransform anchor = Model.Get<RectTransform>("TowerAnchor");
            anchor.position = contactPos;
            transform.GetPositionAndRotation(out var startPos, out var startRot);
            xEasing = x;
            yEasing = y;
            Path = EasingPath.EasingLinear(CPath.Create(), .27f, 0, 1, (t) =>
            {
                var pos = new Vector3(
                    Mathf.LerpUnclamped(startPos.x, anchor.position.x, xEasing.Evaluate(t)),
                    Mathf.LerpUnclamped(startPos.y, anchor.position.y, yEasing.Evaluate(t)),
                    anchor.position.z);
                transform.SetPositionAndRotation(pos, Quaternion.Lerp(startRot, Quaternion.identity, t));
            }).Action(() =>
            {
                // LastBlockLanded is set only after the whole drop has played.
                Model.Set("LastBlockLanded", true);
            });
        }


        /// <summary>
        /// Appends to the Path made by DropAnimation, so it must follow that call. A win on a block
        /// not marked for a win slide finishes in place. Otherwise an Action first moves the anchor
        /// to the edge that GameLogic gives: a win edge from side, velocity and x, or a lose edge
        /// from side alone.
        /// </summary>
        public void AddSlideToPath(bool win , float velocity)
        {
            if (!winSlide&&win)
            {
                AddWinFinish();
                return;
            }
            GameLogic logic = Model.Get<GameLogic>("GameLogicInstance");
            RectTransform anchor = Model.Get<RectTransform>("TowerAnchor");
            var startPos = transform.position;

            Path.Action(() =>
            {
                // startPos is read again here, when the Path reaches this step, because the drop
                // has moved the block since the Path was built.
                startPos = transform.position;
                if (win)
                {
                    anchor.position = logic.GetEdgePos(rightSide, velocity, startPos.x);
                }
                else
                {
                    anchor.position = logic.GetEdgeLosePos(rightSide);
                }
            });

            if (win)
            {
                
                // A winning slide eases out to the edge position that GameLogic chooses from side,
                // velocity and start x. Its time is measured from the anchor, where the drop lands.
                EasingPath.EasingCubicEaseOut(Path, GetSlipTime(anchor, velocity), 0, 1, (t) =>
                {
                    Vector3 pos = new Vector3(Mathf.LerpUnclamped(startPos.x, anchor.position.x, t),
                        anchor.position.y, anchor.position.z);
                    transform.position = pos;
                });
                AddWinFinish();
                return;
            }
            // A losing slide is linear and takes 35% of the slip time before the fall is appended:
            // a slip time of 0.2 s gives 0.07 s.
            EasingPath.EasingLinear(Path, GetSlipTime(anchor, velocity) * .35f, 0, 1, (t) =>
            {
                Vector3 pos = new Vector3(Mathf.LerpUnclamped(startPos.x, anchor.position.x, t),
                    anchor.position.y, anchor.position.z);
                transform.position = pos;
                
            });
           
            AddFallToPath();
        }


        /// <summary>
        /// Slip time grows with the distance from fromTr to the matching top corner of
        /// LastPlacedBlock, relative to that block's top width, and shrinks as velocity rises.
        /// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so v[1] and v[2]
        /// are the top corners. Example: distance 1, width 2 and velocity 0.4 give 0.3 * 0.5 * 0.8
        /// = 0.12 s.
        /// </summary>
        float GetSlipTime(Transform fromTr, float velocity)
        {
            var lastBlock = Model.Get<HouseBlock>("LastPlacedBlock");
            Vector3[] v = new Vector3[4];
            lastBlock.TopPoint.GetWorldCorners(v);
            var size = Vector2.Distance(v[1], v[2]);
            var xDist = rightSide? Vector2.Distance(fromTr.position, v[2]):Vector2.Distance(fromTr.position, v[1]);
            return .3f * (xDist / (size)) * (1 - velocity * .5f);
        }

        /// <summary>
        /// Queues the success ending: sets the flag text from KfValues at CurrentFloor, makes this
        /// block LastPlacedBlock so the next block measures against it and shows the flag. After
        /// 0.15 s it raises HouseAnimationFinished.
        /// </summary>
        public void AddWinFinish()
        {
            Path.Action(() =>
            {
                SetFlagText(Model.Get<ulong[]>("KfValues")[Model.GetInt("CurrentFloor", 0)]);
                Model.Set("LastPlacedBlock", this);
                if (Anima)
                {
                    Anima.SetBool("ShowFlag", true);
                }
            }).Wait(.15f).Action(() =>
            {
                Fsm.Invoke("HouseAnimationFinished");
            });
        }

        public void AddFallToPath()
        {
            Vector3 posStart = Vector3.zero, posEnd = Vector3.zero;
            // The nested calls queue steps from the inside out: the inner Action and the 0.3 s
            // tilt run first, then the outer Action and the 1 s fall, then the finish.
            EasingPath.EasingLinear(EasingPath.EasingLinear(Path.Action(() =>
            {
                var lastBlock = Model.Get<HouseBlock>("LastPlacedBlock");
                Vector3[] v = new Vector3[4];
                lastBlock.TopPoint.GetWorldCorners(v);
                // Moving the image pivot onto the support's top corner on this block's side makes
                // both tilts rotate about that edge, while SetPivotInWorldSpace keeps the image
                // where it is.
                if (rightSide)
                {
                    ImageTr.SetPivotInWorldSpace(v[2]);
                }
                else
                {
                    ImageTr.SetPivotInWorldSpace(v[1]);
                }
            } ), .3f, 0, 1, (t) =>
            {
                if (rightSide)
                {
                    // Negative z turns clockwise, so a right-side block tips right, to 80 degrees
                    // here and to 125 by the end of the fall.
                    ImageTr.rotation = Quaternion.Lerp(Quaternion.identity, Quaternion.Euler(0,0,-80), t);
                }
                else
                {
                    ImageTr.rotation = Quaternion.Lerp(Quaternion.identity, Quaternion.Euler(0,0,80), t);
                }
            } ).Action(() =>
            {
                // The fall starts from the position after the tilt and drops 5 units with a 0.5
                // unit drift outward; the Out event lets MissUIHandler show the matching miss
                // marker.
                posStart = transform.position;
                if (rightSide)
                {
                    posEnd = posStart + new Vector3(.5f, -5f, 0f);
                    Model.EventManager.Invoke("OutR_UI");
                }
                else
                {
                    posEnd = posStart + new Vector3(-.5f, -5f, 0f);
                    Model.EventManager.Invoke("OutL_UI");
                }
                    } ), 1, 0, 1, (t) =>
            {
                if (rightSide)
                {
                    ImageTr.rotation = Quaternion.Lerp(Quaternion.Euler(0,0,-80), Quaternion.Euler(0,0,-125), t);
                }
                else
                {
                    ImageTr.rotation = Quaternion.Lerp(Quaternion.Euler(0,0,80), Quaternion.Euler(0,0,125), t);
                }
                transform.position = Vector3.Lerp(posStart, posEnd, t);
            } ).Action(() =>
            {
                Fsm.Invoke("HouseAnimationFinished");
            });
            
        }
    }
}
