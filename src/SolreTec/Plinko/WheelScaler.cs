/*
 * Scales its RectTransform uniformly so that it fits inside FitInto, in both edit mode and play
 * mode. While enabled it marks the scale as driven and refits before every canvas render.
 */
using UnityEngine;

namespace SolreTec.Plinko
{
    [ExecuteAlways]
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public class WheelScaler : MonoBehaviour
    {
        private RectTransform _rectTransform;

        public RectTransform FitInto;

        DrivenRectTransformTracker _tracker = new DrivenRectTransformTracker();

        void OnEnable()
        {
            _rectTransform = GetComponent<RectTransform>();
            _tracker.Clear();
            _tracker.Add(this, _rectTransform, DrivenTransformProperties.Scale);
            Canvas.willRenderCanvases += Fit;
        }

        void OnDisable()
        {
            Canvas.willRenderCanvases -= Fit;
        }

        public void Fit()
        {
            var widthFactor = FitInto.rect.width / _rectTransform.rect.width;
            var heightFactor = FitInto.rect.height / _rectTransform.rect.height;

            // The smaller ratio keeps both sides inside: a 200×100 target and a 100×100 wheel give
            // factors 2 and 1, so the scale is 1.
            var minFactor = Mathf.Min(widthFactor, heightFactor);

            _rectTransform.localScale = new Vector3(minFactor, minFactor, minFactor);
        }
    }
}
