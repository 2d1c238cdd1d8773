/*
 * One slot of the lobby game carousel: setting the element index picks an available game and
 * redraws its logo, and the float offset fades an overlay in and moves the border toward its set
 * alpha as the offset moves away from zero. Clicking asks the binder's event manager to start that
 * game, or raises a disabled-game event when the game is off.
 */
using System;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Utils;
using org.ElvoMex.Tools.Carousel;
using UnityEngine;
using UnityEngine.UI;

namespace SolreTec.LobbyCarousel
{
    public class CarouselItemLobby : CarouselItem
    {
        [SerializeField]
        private BinderScope TargetBinder;
        [SerializeField]
        private Image gameLogo;
        [SerializeField]
        private Image border;
        [SerializeField]
        private Image faider;
        [SerializeField]
        private float faderAlpha;
        [SerializeField]
        private float borderAlpha;
        private int _index;

        public void ShowFaider(float f)
        {
            // The sign is dropped, so offsets on either side behave alike; e.g. at -0.5 the fader
            // alpha is faderAlpha/2 and the border alpha sits halfway between 1 and borderAlpha,
            // and past 1 both hold their set values.
            f = Mathf.Abs(f);
            if (f > 1)
            {
                faider.color = faider.color.SetA(faderAlpha);
                border.color = border.color.SetA(borderAlpha);
            }
            else
            {
                faider.color = faider.color.SetA(Mathf.Lerp(0, faderAlpha, f));
                border.color = border.color.SetA(Mathf.Lerp(1, borderAlpha, f));               
            }

        }

        public MiniGamesController.GameData Game =>
            MiniGamesController.main.Games[
                MiniGamesController.main.AvailableGameIndexes[Math.Abs(_index % ElementCount)]];

        public override int ElementIndex
        {
            get => _index;
            set
            {
                _index = value;
                Redraw();
            }
        }

        public void Redraw()
        {

            gameLogo.sprite = Game.LobbyLogo;
            gameLogo.color = gameLogo.color.SetA(Game.LobbyLogo == null ? 0 : 1);
        }

        public override int ElementCount => MiniGamesController.main.AvailableGameIndexes.Count;

        public override void SetElementFloatIndex(float f)
        {
            ShowFaider(f);
        }

        public override void Click()
        {
            if (!MiniGamesController.IsGameEnabled(Game.GameID))
            {
                TargetBinder.Model.EventManager.Invoke("UI_ShowGameDisabled");
                return;
            }
            TargetBinder.Model.EventManager.Invoke("StartNewGame",Game);
        }
    }
}
