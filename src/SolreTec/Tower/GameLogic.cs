/*
 * Builds and tracks the stack of HouseBlocks under HousePartsParent and supplies the landing
 * positions the claw aims for. On restart it clears the parent, creates the base plus CurrentFloor
 * + 1 blocks at random winning spots, and stores the top block as the LastPlacedBlock model value.
 * OnBetAwait scrolls so the top stays in view, and OnTake flies a normal roof onto the top. The
 * position helpers measure against the TopPoint rect of LastPlacedBlock and refresh TotalHeight to
 * its y as a side effect. CrumbleTower breaks every block and reports HouseAnimationFinished after
 * a wait.
 */
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using UnityEngine;
using UnityEngine.UI;

namespace SolreTec.Tower
{
    public class GameLogic : Binder
    {
        public Transform HousePartsParent, GroundPoint;
        public float TotalHeight;

        /// <summary>
        /// winXOffset insets win positions from the top edges of the last block; loseXOffset pushes
        /// edge positions beyond those edges.
        /// </summary>
        private float winXOffset = 0.1f, loseXOffset = 0.1f;

        [Space(5)] 
        public RectTransform PointPref;
        public HouseBlock HouseBasePref;
        public HouseBlock[] HouseBlocksPref;
        public HouseBlock NormalRoofPref, GoldRoofPref;

        [Space(5)]
        public GameObject DropTip;
        
        [Space(5)] 
        public Transform TakeRoofSpawnPos;

        HouseBlock baseBlock;

        protected override void BindOnStart()
        {
            AutoBind("RestartGame", OnGameRestart);
            AutoBind("AwaitingBet", OnBetAwait);
            AutoBind("TowerDrop", OnTowerDrop);
            AutoBind("TakeMoney", OnTake);
        }

        public void OnGameRestart()
        {
            // DropTip shows only while no floor has been reached (CurrentFloor below 0).
            Model.EventManager.Invoke("ScrollReset");
            DropTip.SetActive(Model.GetInt("CurrentFloor") < 0);
            
            // Destroy is deferred to the end of the frame, so the children stay in place while
            // this loop walks them.
            foreach (Transform part in HousePartsParent)
            {
                Destroy(part.gameObject);
            }
            Model.Set("TowerAnchor", Instantiate(PointPref, GroundPoint.position, Quaternion.identity, HousePartsParent));
        
            HouseBlock block = Instantiate(HouseBasePref, GroundPoint.position, Quaternion.identity, HousePartsParent);
            baseBlock = block;
            // TotalHeight follows the top of each newly placed block.
            TotalHeight = block.TopPoint.position.y;

            if (Model.GetInt("CurrentFloor") > -1)
            {
                // Builds CurrentFloor + 1 blocks, each placed on the one before: CurrentFloor 2
                // runs i = -1, 0, 1 for three blocks above the base.
                for (var i = -1; i < Model.GetInt("CurrentFloor"); i++)
                {
                    Vector3 pos = GetRandomWinPos(block);
                    block = Instantiate(HouseBlocksPref[Random.Range(0, HouseBlocksPref.Length)], pos,
                        Quaternion.identity, HousePartsParent);
                    TotalHeight = block.TopPoint.position.y;
                }
                // The top block's flag shows the KfValues entry for the current floor.
                block.SetFlagText(Model.Get<ulong[]>("KfValues")[Model.GetInt("CurrentFloor")], true);
            }

            // LastPlacedBlock is the base block itself when no floor has been reached.
            Model.Set("LastPlacedBlock", block);
        }

        public void OnBetAwait()
        {
            HouseBlock last = Model.Get<HouseBlock>("LastPlacedBlock");
            TotalHeight = last.TopPoint.position.y;

            if (Model.GetInt("CurrentFloor") > -1)
            {
                // This shift would bring the top of the last block to the base's position plus 1.5
                // units up; it is sent to ScrollScreenEvent and skipped while only the base
                // stands.
                Vector3 moveTowerVector = (baseBlock.transform.position - last.TopPoint.position) + new Vector3(0, 1.5f, 0);
                Model.EventManager.Invoke("ScrollScreenEvent", moveTowerVector);
            }
        }

        public void OnTowerDrop()
        {
            DropTip.SetActive(false);
            HouseBlock last = Model.Get<HouseBlock>("LastPlacedBlock");
            // Hides the flag on the current top block when a drop starts.
            if (last.Anima != null)
                last.Anima.SetBool("ShowFlag", false);
        }

        public void OnTake()
        {
            HouseBlock last = Model.Get<HouseBlock>("LastPlacedBlock");

            // Rotation and scale are reset after Instantiate under HousePartsParent.
            HouseBlock roof = Instantiate(NormalRoofPref, TakeRoofSpawnPos.position, Quaternion.identity, HousePartsParent);
            roof.transform.rotation = Quaternion.identity;
            roof.transform.localScale = Vector3.one;

            RectTransform anchor = Model.Get<RectTransform>("TowerAnchor");
            // The anchor is moved onto the current top and re-read at every step, so the roof ends
            // exactly there.
            anchor.position = last.TopPoint.position;

            Path?.StopPath();
            Vector3 startPos = roof.transform.position;
            // After the 0.33 s flight, the roof becomes LastPlacedBlock.
            Path = EasingPath.EasingLinear(CPath.Create(), 0.33f, 0, 1, (t) => { roof.transform.position = Vector3.Lerp(startPos, anchor.position, t);})
                .Action(() =>
                {
                    Model.Set("LastPlacedBlock", roof);
                });
        }

        public void CrumbleTower()
        {
            // Stops a running roof flight before crumbling.
            Path?.StopPath();

            foreach (Transform part in HousePartsParent)
            {
                if (part.GetComponent<HouseBlock>() != null)
                    part.GetComponent<HouseBlock>().Crumble();
            }

            // HouseAnimationFinished is sent to the Fsm only after Wait(2).
            Path = CPath.Create().Wait(2).Action(() =>
            {
                Fsm.Invoke("HouseAnimationFinished");
            });
        }

        /// <summary>
        /// Measures against the current top block.
        /// </summary>
        public Vector3 GetRandomWinPos()
        {
            return GetRandomWinPos(Model.Get<HouseBlock>("LastPlacedBlock"));
        }

        public Vector3 GetRandomWinPos(HouseBlock last)
        {
            TotalHeight = last.TopPoint.position.y;

            Vector3[] rootCorners = new Vector3[4];
            last.TopPoint.GetWorldCorners(rootCorners);

            // Corners 1 and 2 are the top-left and top-right of TopPoint; with edges at x -1 and 1
            // and winXOffset 0.1, x is drawn from -0.9 to 0.9. z follows the last block.
            return new Vector3(
                Random.Range(rootCorners[1].x + winXOffset, rootCorners[2].x - winXOffset), 
                TotalHeight,
                last.rectTransform.position.z);
        }

        public Vector3 GetDirectWinPos(float x)
        {
            HouseBlock last = Model.Get<HouseBlock>("LastPlacedBlock");
            TotalHeight = last.TopPoint.position.y;

            Vector3[] rootCorners = new Vector3[4];
            last.TopPoint.GetWorldCorners(rootCorners);

            // Keeps x on the top surface: with edges at -1 and 1, x 1.5 becomes 0.9 and x 0.3 is
            // unchanged.
            x = Mathf.Max(x, rootCorners[1].x + winXOffset);
            x = Mathf.Min(x, rootCorners[2].x - winXOffset);

            return new Vector3(
                x, 
                TotalHeight,
                last.rectTransform.position.z);
        }

        /// <summary>
        /// 0 lands at minX (default the top centre) and 1 lands loseXOffset past the chosen edge. A
        /// negative value mirrors to the other side: -0.2 lands as 0.2 does on that side.
        /// </summary>
        public Vector3 GetEdgePos(bool right, float distToEdgeNormalized, float minX = float.NaN)
        {
            HouseBlock last = Model.Get<HouseBlock>("LastPlacedBlock");
            TotalHeight = last.TopPoint.position.y;

            Vector3[] rootCorners = new Vector3[4];
            last.TopPoint.GetWorldCorners(rootCorners);

            // NaN marks the parameter as unset, because a default value must be a constant and
            // cannot read TopPoint.
            if (float.IsNaN(minX))
                minX = last.TopPoint.position.x;

            if (distToEdgeNormalized < 0)
            {
                right = !right;
                distToEdgeNormalized = -distToEdgeNormalized;
            }

            float calcX;
            // Example with the TopPoint centre at 0 and edges at ±1: right with 0.5 gives Lerp(0,
            // 1.1, 0.5) = 0.55, and left with 0.5 gives Lerp(-1.1, 0, 0.5) = -0.55. Lerp clamps,
            // so values above 1 stop at the offset edge.
            if (right)
            {
                calcX = Mathf.Lerp(minX, rootCorners[2].x + loseXOffset, distToEdgeNormalized);
            }
            else
            {
                calcX = Mathf.Lerp(rootCorners[1].x - loseXOffset, minX, 1f - distToEdgeNormalized);
            }

            return new Vector3(
                calcX,
                TotalHeight,
                last.rectTransform.position.z);
        }

        /// <summary>
        /// Claw uses this for losing drops that are followed by AddFallToPath.
        /// </summary>
        public Vector3 GetEdgeLosePos(bool right)
        {
            return GetEdgePos(right, 1f);
        }
    }
}
