/*
 * One peg on the board: it holds its grid Position and neighbour links, flashes HitImage when hit,
 * and gives contact points on a circle of radius BallHitDistance around HitImage. Angles turn the
 * up vector about z, positive counter-clockwise, so positive angles lie to the left and negative
 * ones to the right.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SolreTec.Plinko
{
    public class Nail : MonoBehaviour
    {
        public const float BallHitDistance = 20.6f;

        public Vector2Int Position;

        public PathItem[] Near;

        public Image HitImage;

        private Coroutine HitCoroutine;

        public void Init(Vector2Int pos)
        {
            Position = pos;
        }

        public void Hit()
        {
            if (HitCoroutine != null)
            {
                // A running flash is stopped so two coroutines never write HitImage.color
                // together.
                StopCoroutine(HitCoroutine);
            }

            HitCoroutine = StartCoroutine(HitAnima(0.8f));
        }

        private IEnumerator HitAnima(float duration)
        {
            float t = 0f;
            while (t <= 1f)
            {
                t += Time.deltaTime / duration;
                // Cubic ease-out: at t = 0.5, alpha is 0.125.
                float easedT = 1f - Mathf.Pow(1f - t, 3);
                HitImage.color = new Color(1f, 1f, 1f, 1f - easedT);
                yield return null;
            }

            // The last step can push t past 1, so alpha is set to exactly 0 at the end.
            HitImage.color = new Color(1f, 1f, 1f, 0f);
        }

        public Vector3 GetHitPos(float angle)
        {
            Vector3 local = new Vector3(0f, BallHitDistance, 0f);

            return HitImage.transform.TransformPoint(Quaternion.AngleAxis(angle, Vector3.forward) * (local));
        }

        public Vector3 GetTopHitPos()
        {
            return GetHitPos(0);
        }

        public Vector3 GetRandomRightHitPos()
        {
            return GetHitPos(UnityEngine.Random.Range(-35f, 0f));
        }

        public Vector3 GetRandomLeftHitPos()
        {
            return GetHitPos(UnityEngine.Random.Range(0f, 35f));
        }

        public Vector3 GetRightSideBouncePos()
        {
            return GetHitPos(UnityEngine.Random.Range(-165f, -80f));
        }

        public Vector3 GetLeftSideBouncePos()
        {
            return GetHitPos(UnityEngine.Random.Range(80f, 165f));
        }
    }
}
