/*
 * Declares the game-wide names in the root SolreTec namespace. These are the game type enum, event
 * names for loading, game flow, bets, balance and UI, one state-machine event for leaving to the
 * lobby, and the string names of shared values. Each game's own names sit in sub-namespaces beside
 * these, with a GD_ prefix instead of GGD_.
 */
using UniRx;

namespace SolreTec
{
    /// <summary>
    /// Unknown is 0, so an unset EGameType reads as Unknown.
    /// </summary>
    public enum EGameType
    {
        Unknown,
        Rocket,
        FruitsSlot,
        MiniApps,
        Mobile,
    }

    public static class GGD_Events
    {
        public const string LoadScreenIn       = "LoadScreenIn";
        public const string LoadScreenOut      = "LoadScreenOut";
        public const string InitGame           = "InitGame";
        public const string RestartGame        = "RestartGame";
        public const string TakeMoney          = "TakeMoney";
        public const string GameLost           = "GameLost";
        public const string GameWon            = "GameWon";
        public const string BetWin             = "BetWin";
        public const string BetLose            = "BetLose";
        public const string SyncBalance        = "SyncBalance";
        public const string UI_NormalPanels =      "UI_NormalPanels";
        public const string UI_PlinkoPanels =      "UI_PlinkoPanels";
        public const string UI_HideAllTooltips = "UI_HideAllTooltips";
        public const string UI_MidGameTooltipGeneric = "UI_MidGameTooltipGeneric";
        /// <summary>
        /// Several UI members differ from their values: this one is UI_ShowStartTooltip,
        /// UI_ShowError is UI_ShowErrorMessage and UI_GameDisabled is UI_ShowGameDisabled.
        /// </summary>
        public const string UI_StartTooltip = "UI_ShowStartTooltip";
        public const string UI_ShowWinSum  =       "UI_ShowWinSum";
        public const string UI_ShowKFPanel =       "UI_ShowKFPanel";
        public const string UI_HideWinSum  =       "UI_HideWinSum";
        public const string UI_HideKFPanel =       "UI_HideKFPanel";
        public const string UI_ShowError =         "UI_ShowErrorMessage";
        public const string UI_GameDisabled =      "UI_ShowGameDisabled";
    }
    
    public static class GGD_FSMEvents
    {
        /// <summary>
        /// The value ExitToLobbyEvent has an Event suffix that the member name lacks.
        /// </summary>
        public const string ExitToLobby = "ExitToLobbyEvent";
    }
    public static class GGD_Values
    {
        public const string RequestError = "LastRequestError";
        public const string IsGamePaused = "IsGamePaused";
        public const string BetArray = "BetArray";
        public const string BetArrayIndex = "BetArrayIndex";
        public const string MaxBetIndex = "MaxBetIndex";
        public const string IsReady = "IsReady";
        public const string WinAmount = "WinAmount";
        /// <summary>
        /// Balance and Bet are stored as BalanceValue and BetValue, so a search for the member name
        /// does not find the value string.
        /// </summary>
        public const string Balance = "BalanceValue";
        public const string ViewBalance = "ViewBalance";
        public const string Bet = "BetValue";
        public const string BetIsDisplayed = "BetIsDisplayed";
        public const string KfValues = "KfValues";
        public const string CanLeaveToLobby = "CanLeaveToLobby";
        public const string SyncBalanceNextUpdate = "SyncBalanceNextUpdate";
    }
}
