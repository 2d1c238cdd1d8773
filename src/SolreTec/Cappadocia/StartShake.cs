/*
 * Shakes the transform while idle and centres it when flight starts. RestartGame starts a looping
 * path whose actions pick the next target, first x = +ShakeMax and then x = −ShakeMax, each with a
 * random y within half of ShakeMax. The path's eases move to each target over Duration seconds.
 * StartFly stops the loop and eases back to the origin in half a second.
 */
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using UnityEngine;

namespace SolreTec.Cappadocia
{
    public class StartShake : Binder
    {
        public float ShakeMax = 3;
        public float Duration = 2;

        private RectTransform rectTr;

        /// <summary>
        /// These are shared between the path actions, which set them, and the ease callbacks that
        /// read them right after.
        /// </summary>
        private Vector3 nextPos;
        private Vector3 startPos;

        protected override void BindOnStart()
        {
            rectTr = GetComponent<RectTransform>();
            
            AutoBind("RestartGame", OnRestart);
            AutoBind("StartFly", OnStart);
        }

        public void OnRestart()
        {
            Path?.StopPath();

            Path = EasingPath.EasingQuadEaseInOut(EasingPath.EasingQuadEaseInOut(CPath.CreateLoop().Action(() =>
                    {
                        // Each leg starts from the current position, so the loop continues without
                        // jumps.
                        startPos = rectTr.anchoredPosition;
                        nextPos = new Vector3(ShakeMax, Random.Range(-ShakeMax * 0.5f, ShakeMax * 0.5f), 0);
                    }), Duration, 0, 1, t =>
                {
                    rectTr.anchoredPosition = Vector3.Lerp(startPos, nextPos, t);
                }).Action(() => {
                    startPos = rectTr.anchoredPosition;
                    nextPos = new Vector3(-ShakeMax, Random.Range(-ShakeMax * 0.5f, ShakeMax * 0.5f), 0);
                }), Duration, 0, 1, t =>
            {
                rectTr.anchoredPosition = Vector3.Lerp(startPos, nextPos, t);
            });
        }

        public void OnStart()
        {
            Path?.StopPath();

            startPos = rectTr.anchoredPosition;
            Path = EasingPath.EasingCubicEaseInOut(CPath.Create(), 0.5f, 0, 1, t =>
            {
                rectTr.anchoredPosition = Vector3.Lerp(startPos, Vector3.zero, t);
            });
        }
    }
}
