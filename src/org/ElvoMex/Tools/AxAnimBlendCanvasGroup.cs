/*
 * Fades a CanvasGroup between _start and _end. Mathf.Lerp clamps the curve value to 0..1, so f 0.5
 * with 0 and 1 gives alpha 0.5.
 */
using org.ElvoMex.Core.Path;
using org.ElvoMex.Tools.Anims;
using org.ElvoMex.Tools.Anims.AnimCore;
using UnityEngine;
using UnityEngine.UI;

namespace org.ElvoMex.Tools
{
    public class AxAnimBlendCanvasGroup : AxAnimBlend
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] protected float _start;
        [SerializeField] protected float _end;

        protected override void SetValues(float f)
        {
            _canvasGroup.alpha = Mathf.Lerp(_start, _end, f);
        }
    }
}
