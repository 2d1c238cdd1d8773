/*
 * RectTransform variant of the position blend that works in local positions. It can lengthen the
 * path by half the rect's size at both ends: the start is shifted by minus the offset and the end
 * by plus the offset. The offset is computed in Start and stays zero until then. Init also calls
 * base.Init, so the inherited Transform cache is filled too.
 */
using org.ElvoMex.Core.Path;
using org.ElvoMex.Tools.Anims;
using org.ElvoMex.Tools.Anims.AnimCore;
using UnityEngine;
using UnityEngine.UI;

namespace org.ElvoMex.Tools
{
    [RequireComponent(typeof(RectTransform))]
    public class AxAnimBlendRect : AxAnimBlendPos
    {
        [SerializeField] protected bool addOffsetFromSizeX;
        [SerializeField] protected bool addOffsetFromSizeY;
        [SerializeField] protected bool invertOffsetX;
        [SerializeField] protected bool invertOffsetY;

        private RectTransform _rt;
        private Vector3 _offset;

        protected override void Start()
        {
            base.Start();
            _offset = Vector3.zero;
            if (addOffsetFromSizeX)
                _offset.x = _rt.rect.size.x / 2;
            if (addOffsetFromSizeY)
                _offset.y = _rt.rect.size.y / 2;

            if (invertOffsetX)
                _offset.x *= -1;
            if (invertOffsetY)
                _offset.y *= -1;
        }

        protected override void SetValues(float f)
        {
            _rt.localPosition = Vector3.Lerp(pointStart.localPosition - _offset, pointEnd.localPosition + _offset, f);
        }

        protected override void Init()
        {
            base.Init();
            _rt = GetComponent<RectTransform>();
        }
    }
}
