/*
 * Acts as the main player UI hub. It subscribes to named model events and routes each one to a
 * child panel or helper. Balance sync copies BalanceValue into ViewBalance, which the
 * win-to-balance effect later adds to. Win and multiplier events show panels either timed or held.
 * Layout events switch between the normal and Plinko panel sets. Tooltip events show one entry of
 * InputTooltips. Input and lobby events drive the hold-to-exit tooltip, and error events show
 * translated messages through ErrorHandler.
 */
using UnityEngine;
using org.ElvoMex.Core;
using org.ElvoMex.Tools.Anims.AnimCore;
using org.ElvoMex.Core.Translation;
using SolreTec.Common.Device;

namespace SolreTec
{
    public class PlayerMainUI : Binder
    {
        private static float BalanceChangeAnimTime = 1f;
        
        public CurrencyDataBindAnimatedPro ViewBalanceText;
        public AxAnim ClickFlash;
        public AxAnim BetFlash;

        [Space(5)] 
        public LobbyErrorGeneric ErrorHandler;
        
        public WinPanelAnimations WinPanel;
        public KFPanelAnimations KFPanel;
        public PlinkoFreeGamePanelAnimations FreeGamesPanel;

        public GameObject[] InputTooltips;
        
        public GameObject NormalTooltipsParent;
        public ExitingTooltip ExitTooltip;

        protected override void BindOnStart()
        {
            AutoBind("SyncBalance", SyncBalance);
            
            AutoBind<ulong, float, float>("UI_ShowWinSum", ShowWinSum);
            AutoBind("UI_HideWinSum", HideWinSum);
            AutoBind<ulong, float>("UI_ShowKFPanel", ShowKF);
            AutoBind("UI_HideKFPanel", HideKF);

            AutoBind("UI_NormalPanels", SetNormalPanels);
            AutoBind("UI_PlinkoPanels", SetPlinkoPanels);
            
            AutoBind("UI_HideAllTooltips", HideAllTooltips);
            // The tooltip events use fixed indices 0 to 4 into InputTooltips, so the array needs
            // at least five entries in that order.
            AutoBind("UI_ShowStartTooltip", () => ShowTooltip(0));
            
            AutoBind("UI_MidGameTooltipGeneric", () => ShowTooltip(1));
            AutoBind("UI_MidGameTooltipFrogger", () => ShowTooltip(2));
            AutoBind("UI_MidGameTooltipBalloon", () => ShowTooltip(3));
            AutoBind("UI_MidGameTooltipTower", () => ShowTooltip(4));

            AutoBind<ECustomInputCode, EButtonMode>("OnPlayerInputEvent", InputReceived);

            AutoBind("OnBetValueChanged", BetChanged);

            AutoBind<bool>("OnCanLeaveToLobbyChanged", LobbyLeaveChanged);
            AutoBind("StartHoldExit", ShowExitingTooltip);
            AutoBind("StopHoldExit", HideExitingTooltip);
            AutoBind("UI_CantLeaveToLobby", ShowCantLeaveToLobbyTooltip);
            
            AutoBind("UI_InsufficientBalance", ShowInsufficientBalanceTooltip);
            
            AutoBind<string>("UI_ShowErrorMessage", ShowError);
            
            AutoBind("UI_ShowGameDisabled", ShowGameDisabled);
        }

        private void SetNormalPanels()
        {
            // The win panel is active in both layouts. The normal layout uses the multiplier panel
            // and the Plinko layout uses the free-games panel.
            WinPanel.transform.parent.gameObject.SetActive(true);
            KFPanel.transform.parent.gameObject.SetActive(true);
            FreeGamesPanel.transform.parent.gameObject.SetActive(false);
        }

        private void SetPlinkoPanels()
        {
            WinPanel.transform.parent.gameObject.SetActive(true);
            KFPanel.transform.parent.gameObject.SetActive(false);
            FreeGamesPanel.transform.parent.gameObject.SetActive(true);
        }

        private void InputReceived(ECustomInputCode input, EButtonMode mode)
        {
            // Any button release plays the click flash, whatever the input.
            if (mode == EButtonMode.Up)
            {
                ClickFlash.Play();
            }

            // DoubleButton down and up start and stop the exit hold only while CanLeaveToLobby is
            // true. LobbyLeaveChanged covers the case where the flag turns false mid-hold.
            if (Model.GetBool("CanLeaveToLobby"))
            {
                if (input == ECustomInputCode.DoubleButton && mode == EButtonMode.Down)
                {
                    ShowExitingTooltip();
                }
                else if (input == ECustomInputCode.DoubleButton && mode == EButtonMode.Up)
                {
                    HideExitingTooltip();
                }
            }
        }
        
        private void LobbyLeaveChanged(bool val)
        {
            if (!val) HideExitingTooltip();
        }
        
        private void BetChanged()
        {
            // Flashes only while the bet is on screen.
            if (Model.GetBool("BetIsDisplayed"))
            {
                BetFlash.Play();
            }
        }
        
        public void SyncBalance()
        {
            // Copies the actual balance into the displayed one and refreshes that field.
            Model.Set("ViewBalance", Model.Get<ulong>("BalanceValue"));
            Model.Refresh("ViewBalance");
        }

        public void ShowWinSum(ulong value, float time, float counterMultiplier)
        {
            // A zero win is ignored.
            if (value == 0L) return;

            // A time of positive infinity keeps the panel up until HideWinSum. A finite time hides
            // it automatically.
            if (float.IsPositiveInfinity(time))
            {
                WinPanel.Show(value, counterMultiplier, 1);
                return;
            }

            WinPanel.ShowTimed(time, value, counterMultiplier);
        }

        public void HideWinSum()
        {
            WinPanel.Hide();
        }
        
        private void ShowKF(ulong value, float time)
        {
            // A zero multiplier is ignored. Infinite time shows the panel until HideKF, and a
            // finite time hides it after that many seconds.
            if (value == 0L) return;

            if (float.IsPositiveInfinity(time))
            {
                KFPanel.Show(value);
                return;
            }

            KFPanel.ShowTimed(time, value);
        }

        private void HideKF()
        {
            KFPanel.Hide();
        }

        public void HideAllTooltips()
        {
            foreach (var child in InputTooltips)
            {
                child.SetActive(false);
            }
        }

        public void ShowTooltip(int arrayID)
        {
            // Hides every entry first, so exactly one tooltip is visible. An index outside the
            // array throws IndexOutOfRangeException.
            HideAllTooltips();
            InputTooltips[arrayID].SetActive(true);
        }
        
        public void ShowExitingTooltip()
        {
            // Swaps the normal tooltips for the exit tooltip, then starts its countdown.
            NormalTooltipsParent.SetActive(false);
            ExitTooltip.gameObject.SetActive(true);
            ExitTooltip.StartHold();
        }

        public void HideExitingTooltip()
        {
            // Stops the hold before deactivating, so the timer and the pulse are reset for the
            // next hold.
            ExitTooltip.StopHold();
            ExitTooltip.gameObject.SetActive(false);
            NormalTooltipsParent.SetActive(true);
        }

        public void ShowCantLeaveToLobbyTooltip()
        {
            ErrorHandler.ShowTimed(2f, Text.Get("app.errors.midgameexit"));
        }

        public void ShowError(string errorMessage)
        {
            // Shows a generic translated message with no timeout. It stays until a press dismisses
            // it.
            ErrorHandler.Show(Text.Get("app.errors.something"));
        }

        public void ShowGameDisabled()
        {
            ErrorHandler.ShowTimed(2f, Text.Get("app.errors.gamedisabled"));
        }
        
        public void ShowInsufficientBalanceTooltip()
        {
            ErrorHandler.NegativeBalance();
        }
    }
}
