/*
 * Builds the point list for a UI line that runs from StartPoint through MidPoints to EndPoint.
 * Every frame, in the editor as well, the two end transforms are converted from world space into
 * ScreenRect's local space. They are then placed around the mid points, which are already stored
 * in that local space.
 */
using org.ElvoMex.Core;
using SolreTec.Balloon.UIExtensions;
using UnityEngine;

namespace SolreTec.Balloon
{
    [ExecuteAlways, RequireComponent(typeof(UILineRenderer))]
    public class BalloonTubePoints : MonoBehaviour
    {
        public UILineRenderer target;
        public RectTransform ScreenRect;
        [Space(5)]
        public RectTransform StartPoint;
        public RectTransform EndPoint;

        private Camera _cam;
        /// <summary>
        /// Looks up the camera lazily, first MiniGamesController.MainCamera and then Camera.main,
        /// and caches whichever is found.
        /// </summary>
        private Camera cam
        {
            get
            {
                if (!_cam)
                {
                    _cam = MiniGamesController.MainCamera;
                }

                if (!_cam)
                {
                    _cam = Camera.main;
                }

                return _cam;
            }
        }

        public Vector2[] MidPoints = new Vector2[0];
        private Vector2[] pos = new Vector2[0];

        protected void Update()
        {
            if (!target || !EndPoint || !StartPoint) return;

            // A new array is built each frame. With three mid points it has five entries: the
            // start at 0, the mid points at 1 to 3 and the end at 4.
            pos = new Vector2[MidPoints.Length + 2];
            pos[0] = WorldPosToTubePoint(StartPoint.position);
            pos[pos.Length - 1] = WorldPosToTubePoint(EndPoint.position);

            for (int i = 0; i < MidPoints.Length; i++)
            {
                pos[i+1] = MidPoints[i]; 
            }

            target.Points = pos;
        }


        /// <summary>
        /// Projects the world position to screen pixels with the camera, then back into
        /// ScreenRect's local space, which is the space the line renderer's points are given in.
        /// </summary>
        public Vector2 WorldPosToTubePoint(Vector2 Position) {

            var newpos = cam.WorldToScreenPoint(Position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(ScreenRect, newpos, cam, out Vector2 localpos);
            return localpos;
        }
    }
}
