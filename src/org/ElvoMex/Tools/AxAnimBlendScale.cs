/*
 * Blends local scale from _from to _to by the curve value. Vector3.Lerp clamps f, so curve values
 * above 1 hold at _to. Init caches the Transform before the first SetValues.
 */
using org.ElvoMex.Core.Path;
using org.ElvoMex.Tools.Anims;
using org.ElvoMex.Tools.Anims.AnimCore;
using UnityEngine;
using UnityEngine.UI;

namespace org.ElvoMex.Tools
{
    public class AxAnimBlendScale : AxAnimBlend
    {
        
        [SerializeField] private Vector3 _from;
        [SerializeField] private Vector3 _to;

        private Transform _transform;

        protected override void SetValues(float f)
        {
            _transform.localScale = Vector3.Lerp(_from, _to, f);
        }
        
        protected override void Init()
        {
            _transform = GetComponent<Transform>();
        }
    }
}
