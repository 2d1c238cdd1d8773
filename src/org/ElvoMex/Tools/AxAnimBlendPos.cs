/*
 * Moves this object in world space between the positions of two marker transforms. Init caches the
 * Transform before the first value is set.
 */
using org.ElvoMex.Core.Path;
using org.ElvoMex.Tools.Anims;
using org.ElvoMex.Tools.Anims.AnimCore;
using UnityEngine;
using UnityEngine.UI;

namespace org.ElvoMex.Tools
{
    public class AxAnimBlendPos : AxAnimBlend
    {

        [SerializeField] protected Transform pointStart;
        [SerializeField] protected Transform pointEnd;

        private Transform _transform;

        protected override void SetValues(float f)
        {
            // Markers are read on every call, so markers that move during playback are followed.
            // Vector3.Lerp clamps f to 0..1.
            _transform.position = Vector3.Lerp(pointStart.position, pointEnd.position, f);
        }
        
        protected override void Init()
        {
            _transform = GetComponent<Transform>();
        }
    }
}
