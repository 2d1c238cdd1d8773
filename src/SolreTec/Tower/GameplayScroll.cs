/*
 * Moves this UI element to an offset from the position it had at start when a ScrollScreenEvent
 * arrives, easing there over ScrollTime with a circular ease-out, and snaps it back on
 * ScrollReset. Both handlers stop the running Path first, so a new scroll or reset takes over from
 * wherever the element is. In OnlyY mode it moves only vertically and publishes BGHeight to the
 * Model as it goes.
 */
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using UnityEngine;
using UnityEngine.Serialization;

namespace SolreTec.Tower
{
    public class GameplayScroll : Binder
    {
        public float DistanceMultiplier = 1f;
        public float ScrollTime = 1;
        [System.NonSerialized] private RectTransform m_tr;
        public bool OnlyY;
        private Vector3 initPos;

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


        protected override void BindOnStart()
        {
            // Every later target is initPos plus the offset, so the same offset sent twice goes to
            // the same place instead of adding up.
            initPos = rectTransform.position;
            AutoBind("ScrollReset", Reset);
            AutoBind<Vector3>("ScrollScreenEvent", OnScroll);
        }

        public void Reset()
        {
            Path?.StopPath();
            rectTransform.position = initPos;
        }
        
        

        public void OnScroll(Vector3 offset)
        {
            Path?.StopPath();
            Vector3 startPos = rectTransform.position;
            // Example: initPos y 0, offset y 3 and DistanceMultiplier 2 give a target y of 6,
            // reached from wherever the element sits now.
            Vector3 endPos = initPos + offset * DistanceMultiplier;
            if (OnlyY)
            {
                Path = EasingPath.EasingCircEaseOut(CPath.Create(), ScrollTime, 0, 1, (t) =>
                {
                    // BGHeight is written before the position changes, so each step publishes the
                    // height from the step before.
                    Model.Set("BGHeight",-rectTransform.anchoredPosition.y);
                    rectTransform.position = new Vector3(initPos.x, Mathf.Lerp(startPos.y, endPos.y, t), initPos.z);
                });
            }
            else
            {
                Path = EasingPath.EasingCircEaseOut(CPath.Create(), ScrollTime, 0, 1, (t) =>
                {
                    rectTransform.position = Vector3.Lerp(startPos, endPos, t);
                });
            }
            
        }
    }
}
