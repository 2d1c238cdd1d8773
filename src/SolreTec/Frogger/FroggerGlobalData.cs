/*
 * Declares Frogger's state-machine event name, its event names, its timing constants and the
 * string names of its stored values.
 */
using UniRx;

namespace SolreTec.Frogger
{

    public static class GD_FSMEvents
    {
        public const string SendJump = "SendJumpEvent";
    }
    /// <summary>
    /// GD_Events and GD_Values also exist in the other game namespaces, so a file that imports two
    /// of those namespaces must qualify these names.
    /// </summary>
    public static class GD_Events
    {
        public const string AwaitingBet = "AwaitingBet";
        public const string FrogJump =    "FrogJump";
        public const string KillFrog =    "KillFrogEvent";
        public const string SpawnMoped =    "SpawnMoped";
        public const string RoadPresent =    "RoadPresent";
        public const string AwaitJump =    "AwaitJump";
        public const string UI_MidGameTooltip =            "UI_MidGameTooltipFrogger";
    }
    public static class GD_Values
    {
        /// <summary>
        /// Same string as the GameLogic constants of Plinko and Tower.
        /// </summary>
        public const string GameLogic = "GameLogicInstance";
        /// <summary>
        /// At 0.6, JUMP_DURATION is the only fractional duration here; the other three are 3.
        /// </summary>
        public const float JUMP_DURATION =               0.6f;
        public const float CASHOUT_DURATION = 3;
        public const float LOSE_RESTART_DURATION =       3;
        public const float WIN_RESTART_DURATION = 3;
        public const string RoadPartCount = "RoadPartCount";
        public const string FrogJumpPosition = "FrogJumpPosition";
        public const string GameStatus = "JumpStatus";
        public const string NeedToSpawnMoped = "NeedToSpawnMoped";
        public const string PrizeSum = "PrizeSum";
        public const string PrizeSumDelta = "PrizeSumDelta";
    }
}
