/*
 * Moves one pooled background object each frame by its own SelfSpeed plus the downward
 * "BGScrollSpeed", both scaled by DistanceMultiplier. It also spins at RotationSpeed and
 * deactivates itself once it is beyond the layer's MaxDistance.
 */
using org.ElvoMex.Core;
using UnityEngine;

namespace SolreTec.Cappadocia
{
    public class BGScrollObject : Binder
    {
        public Vector2 InitRect;

        public BGObjectsLayer Layer;

        public Vector2 SelfSpeed;
        public float DistanceMultiplier = 1f;

        public float RotationSpeed;

        protected override void Update()
        {
            base.Update();
            // A SelfSpeed.y of 20, a scroll speed of 80 and a multiplier of 0.5 move the object
            // down 30 units per second.
            var self = new Vector3(SelfSpeed.x * DistanceMultiplier * Time.deltaTime,
                    (SelfSpeed.y + -Model.GetFloat("BGScrollSpeed")) * DistanceMultiplier * Time.deltaTime, 0);
            var rot = Quaternion.Euler(0, 0, transform.eulerAngles.z + RotationSpeed * Time.deltaTime);
            transform.SetLocalPositionAndRotation(transform.localPosition + self, rot);

            if (IsOutOfContainer())
            {
                gameObject.SetActive(false);
            }
        }

        public void SetScale(float scale)
        {
            // InitRect is the unscaled size, and scale multiplies it rather than the current size.
            GetComponent<RectTransform>().sizeDelta = InitRect * scale;
        }

        private bool IsOutOfContainer()
        {
            return Vector2.Distance(transform.position, Layer.transform.position) > Layer.MaxDistance;
        }
    }
}
