/*
 * Holds the Balloon game's string names for events and stored values, plus its fixed timing
 * constants. All are compile-time consts, so code that uses them copies the values in at build
 * time.
 */
using UniRx;

namespace SolreTec.Balloon
{
    public static class GD_Events
    {
        public const string AwaitingBet = "AwaitingBet";
        public const string InflateAir =  "InflateEvent";
        public const string BigWinBalloon =  "BigWinBalloonEvent";
        public const string SetStartAnimationState = "SetStartAnimationState";
        public const string UI_MidGameTooltip = "UI_MidGameTooltipBalloon";
    }
    public static class GD_Values
    {
        public const float INFLATION_DURATION =          1;
        public const float CASHOUT_DURATION = 3;
        public const float LOSE_RESTART_DURATION =       1.5f;
        public const float WIN_RESTART_DURATION = 3;
        public const string BalloonLevel = "BalloonLVL";
        public const string BalloonMaxLevel = "BalloonMaxLVL";
        /// <summary>
        /// The stored string is JumpStatus, the same value that Frogger's GameStatus uses.
        /// </summary>
        public const string GameStatus = "JumpStatus";
    }
}
