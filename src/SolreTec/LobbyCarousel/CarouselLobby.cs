/*
 * Lays out a lobby carousel of 2*count+1 game tiles around a centre slot, with scale and position
 * depending on distance from the centre. Click chooses a game and the second button advances. The
 * background switches to the centre tile's art, or the next tile's art after advancing.
 * RedrawAllElements reassigns which game each slot shows from deltaIndex, but not while a movement
 * path is playing.
 */
using System.Collections.Generic;
using SolreTec.Common.Device;
using org.ElvoMex.Core;
using org.ElvoMex.Tools.Carousel;
using UnityEngine;
using UnityEngine.UI;
using ECustomInputCode = SolreTec.Common.Device.ECustomInputCode;

namespace SolreTec.LobbyCarousel
{
    public class CarouselLobby : Carousel
    {
        /// <summary>
        /// While true, Click does nothing, blocking game selection.
        /// </summary>
        public bool blockClick = false;
        public CarouselBgGame BG;

        public override void Init()
        {
            base.Init();
            SetBgAnim(true, false);
        }
        

        public override void Refresh(float delta = 0)
        {
            // i runs from -count to count and index shifts it to 0..2*count. delta is the
            // fractional offset applied while items slide.
            for (int i = -count; i <= count; i++)
            {
                int index = i + count;
                CarouselItem item = items[index];
                
                // Scale is 1 - |i+delta| * scaleFactor, clamped at 0: with scaleFactor 0.2, a slot
                // two away gets 0.6.
                Vector3 scale = Vector3.one * Mathf.Max(1 - Mathf.Abs(i + delta) * scaleFactor, 0);
                // Closer slots are drawn on top: the centre gets sibling index count and the
                // outermost gets 0; the int cast truncates toward zero.
                item.RectTransformThis.SetSiblingIndex(count - Mathf.Abs((int) (i + delta)));
                // x grows linearly with distance, while y is (i+delta) times positionFactor.y
                // raised to the distance: with factor 0.8, slot 2 sits 2 * 0.64 = 1.28 offsets
                // away.
                Vector3 pos = new Vector3(Mathf.Abs(i + delta) * positionFactor.x * positionOffset.x, (i + delta) * Mathf.Pow(positionFactor.y, Mathf.Abs(i + delta)) * positionOffset.y, 1);
                item.transform.localPosition = pos;
                item.transform.localScale = scale;
                item.SetElementFloatIndex(i + delta);
            }
        }

        public void InputReceived(ECustomInputCode input, EButtonMode mode)
        {
            if(input == ECustomInputCode.ClickButton && mode == EButtonMode.Up)
                Click();
            if (input == ECustomInputCode.SecondButton && mode == EButtonMode.Up)
                Next();
        }

        public void RedrawAllElements()
        {
            if (Path != null && Path.IsPlaying) return;
            for (int i = -count; i <= count; ++i)
            {
                int index = i + count;
                // Adding ElementCount offsets the negative remainders of C#'s % operator. With
                // count 2, deltaIndex 5 and 4 elements, slot i = -1 gets (-1 + 5 + 4) % 4 = 0.
                items[index].ElementIndex =
                    (i % (2 * count) + deltaIndex + items[index].ElementCount) %
                    items[index].ElementCount;
            }

            Refresh();
        }

        private List<CarouselItemLobby> _itemsLobby = new List<CarouselItemLobby>();

        protected override void InstantiateProtoInit(CarouselItem item)
        {
            base.InstantiateProtoInit(item);
            CarouselItemLobby casted = item as CarouselItemLobby;
            if (casted == null) return;
            _itemsLobby.Add(casted);
        }

        public void SetBgAnim(bool hard, bool next)
        {
            // With next true, it reads the slot one past the centre; the base Next runs before
            // this call.
            CarouselItemLobby item = items[count + (next ? 1 : 0)] as CarouselItemLobby;
            if (item == null) return;
            Sprite bg = item.Game.LobbyBG;
            if (hard)
                BG.ShowHard(bg);
            else
                BG.ShowAnim(bg);
            // Game ID 3 uses a simple background image; all other games tile it.
            if (item.Game.GameID == 3)
                BG.bg.type = Image.Type.Simple;
            else
                BG.bg.type = Image.Type.Tiled;
        }
        
        public override void Next()
        {
            base.Next();
            SetBgAnim(false, true);
        }
        
        public override void Click()
        {
            if (!blockClick)
            {
                base.Click();
            }
        }
    }
}
