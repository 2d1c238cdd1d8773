/*
 * Animates a border image's colour along a path. It can first fade from the current colour to the
 * disable colour, then waits and fades to the requested colour, or to the enable colour when none
 * is given.
 */
using System;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using UnityEngine;
using UnityEngine.UI;

namespace SolreTec.LobbyCarousel
{
    public class ImageColorizeAnim : MonoBehaviourPath
    {
        public float timeClose = 0.1f;
        public float timeOpen = 0.3f;
        public float timeWait = 0.1f;
        public Color enable = new Color(1, 1, 1, 1);
        public Color disable = new Color(1, 1, 1, 0);

        public Image border;

        public void Show(Color? colorNext = null, bool disableStart = true)
        {
            Color current = Color.white;
            Color next = Color.white;

            Path = new CPath();
            // The colours are captured when the path reaches this action, not when Show is called,
            // so the fade starts from whatever colour the border has at that moment.
            Path.Action(() =>
            {
                current = border.color;
                next = colorNext ?? enable;
            });
            // With disableStart false, the fade-out is skipped: after the wait the colour blends
            // straight from current to next, taking 0.4 seconds by default instead of 0.5.
            if (disableStart)
                Path
                    .EasingLinear(timeClose, 0f, 1f,
                        f => { border.color = Color.Lerp(current, disable, f); })
                    .Wait(timeWait)
                    .EasingLinear(timeOpen, 0f, 1f, f => { border.color = Color.Lerp(disable, next, f); });
            else
                Path.Wait(timeWait)
                    .EasingLinear(timeOpen, 0f, 1f, f => { border.color = Color.Lerp(current, next, f); });
        }
    }
}
