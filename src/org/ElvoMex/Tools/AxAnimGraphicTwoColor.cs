/*
 * Blends a Graphic's color between colorStart and colorEnd by the curve value, with f clamped to
 * 0..1 by the Lerp calls. With onlyAlpha, only the lerped alpha is set, through SetA on the
 * Graphic's current color. Otherwise the full colors are lerped. Init caches the Graphic that
 * RequireComponent ensures is present.
 */
using org.ElvoMex.Core.Path;
using org.ElvoMex.Core.Utils;
using org.ElvoMex.Tools.Anims;
using org.ElvoMex.Tools.Anims.AnimCore;
using UnityEngine;
using UnityEngine.UI;

namespace org.ElvoMex.Tools
{
    [RequireComponent(typeof(Graphic))]
    public class AxAnimGraphicTwoColor : AxAnimBlend
    {

        [SerializeField] private Color colorStart;
        [SerializeField] private Color colorEnd;
        [SerializeField] private bool onlyAlpha;

        private Graphic _graphic;

        protected override void SetValues(float f)
        {
            _graphic.color = onlyAlpha ? _graphic.color.SetA(Mathf.Lerp(colorStart.a, colorEnd.a, f)) : Color.Lerp(colorStart, colorEnd, f);
        }

        protected override void Init()
        {
            _graphic = GetComponent<Graphic>();
        }
    }
}
