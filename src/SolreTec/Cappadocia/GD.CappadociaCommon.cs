/*
 * Declares Cappadocia's event names, one state-machine event name, its scroll speeds, a restart
 * duration and the string names of its stored values.
 */
using UniRx;

namespace SolreTec.Cappadocia
{
    public static class GD_Events
    {
        public const string AwaitingBet = "AwaitingBet";
        public const string StartFly =    "StartFly";
        public const string EndFly = "EndFly";
    }

    public static class GD_FSMEvents
    {
        /// <summary>
        /// The member name and the value differ, so code that compares strings sees SendFlyFail.
        /// </summary>
        public const string SendFlyOut = "SendFlyFail";
    }

    public static class GD_Values
    {
        public const float NORMAL_SCROLL_SPEED =         80;
        /// <summary>
        /// Both aftertake speeds, 150 at the start and 650 at the end, are above the normal speed
        /// of 80.
        /// </summary>
        public const float AFTERTAKE_SCROLL_SPEED_START =      150;
        public const float AFTERTAKE_SCROLL_SPEED_END =      650;
        public const float LOSE_RESTART_DURATION =       3;
        public const string BetData = "CappaBetData";
        public const string TickInterval = "TickInterval";
        public const string Kf = "KfValue";
        public const string KfView = "KfView";
        public const string Height = "BGHeight";
        public const string ScrollSpeed = "BGScrollSpeed";
        public const string KfToWinAmount = "KfToWinAmount";
    }
}
