/*
 * Changes the carousel background sprite, either instantly or through a sequence that fades the
 * image to the disable color, swaps the sprite, waits, then fades up to the enable color.
 */
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using org.ElvoMex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace SolreTec.LobbyCarousel
{
    public class CarouselBgGame : MonoBehaviourPath
    {
        public Image bg;
        public float timeClose = 0.1f;
        public float timeOpen = 0.3f;
        public float timeWait = 0.1f;
        public Color enable = new Color(1,1,1,0.2f);
        public Color disable = new Color(1,1,1,0f);

        public void ShowAnim(Sprite iconNext)
        {
            // The start color is read in the first step, when the sequence runs, so the fade-out
            // begins from the image's color at that moment rather than white.
            Color lastColor = Color.white;
            Path = new CPath()
                .Action(() => { lastColor = bg.color; })
                .EasingLinear(timeClose, 0, 1, f => bg.color = Color.Lerp(lastColor, disable, f))
                .Action(() =>
                {
                    bg.sprite = iconNext;
                })
                .Wait(timeWait)
                .EasingLinear(timeOpen, 0, 1, f => bg.color = Color.Lerp(disable, enable, f));
        }
        
        public void ShowHard(Sprite iconNext)
        {
            bg.sprite = iconNext;
        }
    }
}
