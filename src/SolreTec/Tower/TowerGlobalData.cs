/*
 * Declares Tower's state-machine event name, its event names, its timing constants and the string
 * names of its stored values, such as floor size, current floor, height and the last placed block.
 */
using UniRx;
using UnityEngine;

namespace SolreTec.Tower
{
    public static class GD_FSMEvents
    {
        public const string HouseAnimationFinished = "HouseAnimationFinished";
    }
    public static class GD_Events
    {
        public const string AwaitingBet = "AwaitingBet";
        public const string ScrollScreen = "ScrollScreenEvent";
        public const string ScrollReset = "ScrollReset";
        public const string TowerDrop = "TowerDrop";
        public const string AwaitDrop="AwaitDrop";
        public const string OutL = "OutL_UI";
        public const string OutR = "OutR_UI";
        public const string UI_MidGameTooltip = "UI_MidGameTooltipTower";
    }
    public static class GD_Values
    {
        public const string GameLogic = "GameLogicInstance";
        public const string Anchor = "TowerAnchor";
        /// <summary>
        /// At 3.3, CASHOUT_DURATION is longer than the 3 used by Frogger and Balloon;
        /// LOSE_RESTART_DURATION is 1 here.
        /// </summary>
        public const float CASHOUT_DURATION =            3.3f;
        public const float LOSE_RESTART_DURATION =       1;
        public const float WIN_RESTART_DURATION = 3;
        public const string TowerFloorSize = "TowerFloorSize";
        public const string CurrentFloor = "CurrentFloor";
        /// <summary>
        /// BGHeight matches Cappadocia's Height value.
        /// </summary>
        public const string Height = "BGHeight";
        public const string LastPlacedBlock = "LastPlacedBlock";
        /// <summary>
        /// Stored as TGameStatus, unlike the JumpStatus used by Frogger and Balloon.
        /// </summary>
        public const string GameStatus = "TGameStatus";
        public const string LastBlockWin = "LastBlockWin";
        public const string LastBlockLanded = "LastBlockLanded";
    }
}
