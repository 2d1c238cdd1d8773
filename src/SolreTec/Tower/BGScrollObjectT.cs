/*
 * Moves a spawned background object each frame by SelfSpeed scaled by DistanceMultiplier and turns
 * it about z at RotationSpeed degrees per second. It deactivates itself once it is farther than
 * its Layer's MaxDistance from the layer's TargetParent, so Layer must be set before the first
 * Update.
 */
using UnityEngine;

namespace SolreTec.Tower
{
    public class BGScrollObjectT : MonoBehaviour
    {
        public Vector2 InitRect;
        public BGObjectsLayerT Layer;

        public float DistanceMultiplier = 1f;
        public Vector2 SelfSpeed;
        public float RotationSpeed;

        private void Update()
        {
            // Example: SelfSpeed (100, 20), DistanceMultiplier 0.5 and a 0.02 s frame move it by
            // (1, 0.2).
            Vector3 newPos = DistanceMultiplier * Time.deltaTime * SelfSpeed;
            Quaternion newRot = Quaternion.Euler(0, 0,
                transform.eulerAngles.z + RotationSpeed * Time.deltaTime);
            transform.SetLocalPositionAndRotation(transform.localPosition + (Vector3)newPos, newRot);
            if (IsOutOfContainer())
            {
                gameObject.SetActive(false);
            }
        }
        
        public void SetScale(float scale)
        {
            // Size is always derived from InitRect, so repeated calls do not compound.
            GetComponent<RectTransform>().sizeDelta = InitRect * scale;
        }

        bool IsOutOfContainer()
        {
            return Vector2.Distance(transform.position, Layer.TargetParent.position) > Layer.MaxDistance;
        }
    }
}
