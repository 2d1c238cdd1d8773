/*
 * Makes this Image mirror another Image each late frame. It copies the source color with the
 * CanvasGroup's alpha, the source's position, rotation and size, and a scale equal to the group's
 * local scale times the source's. When the group is inactive or fully transparent, the copy is
 * turned clear instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolreTec.Balloon
{
    public class CopyStage : MonoBehaviour
    {
        public Image SourceImage;
        public CanvasGroup SourceAlpha;
        Image target;

        private void Start()
        {
            target = GetComponent<Image>();
            target.rectTransform.pivot = SourceImage.rectTransform.pivot;
            target.color = Color.clear;
        }

        public void LateUpdate()
        {
            // Runs in LateUpdate, so it reads the source after that frame's animation has moved
            // it.
            if (!SourceAlpha.gameObject.activeSelf || SourceAlpha.alpha == 0) {
                target.color = Color.clear;
                return;
            }

            target.color = new Color(SourceImage.color.r, SourceImage.color.g, SourceImage.color.b, SourceAlpha.alpha);

            SourceImage.transform.GetPositionAndRotation(out var pos, out var rot);
            target.transform.SetPositionAndRotation(pos, rot);
            // Scales are multiplied per axis; a group scale of 0.5 with a source scale of 2 gives
            // 1.
            target.transform.localScale = new Vector3(SourceAlpha.transform.localScale.x * SourceImage.transform.localScale.x, 
                SourceAlpha.transform.localScale.y * SourceImage.transform.localScale.y, SourceAlpha.transform.localScale.z * SourceImage.transform.localScale.z);
            target.rectTransform.sizeDelta = SourceImage.rectTransform.sizeDelta;
        }
    }
}
