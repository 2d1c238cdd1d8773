/*
 * Declares Plinko's state-machine and UI event names, the string names of its stored values, and
 * PathItem, a serializable record of one step on a grid path. Each step holds a direction, a grid
 * position, an outcome type and references to a Nail and a PlinkoGate.
 */
using UniRx;
using UnityEngine;

namespace SolreTec.Plinko
{

    public static class GD_FSMEvents
    {
        public const string HitBonus =       "FSMHitBonus";
        public const string ShowWheelReward = "FSMShowWheelReward";
        public const string HideWheel = "FSMHideWheel";
    }
    public static class GD_Events
    {
        public const string AwaitingBet = "AwaitingBet";
        public const string RedrawGates =    "RedrawGates";
        /// <summary>
        /// OutL and OutR hold the same strings as Tower's OutL and OutR.
        /// </summary>
        public const string OutL = "OutL_UI";
        public const string OutR = "OutR_UI";
        public const string ShowFreeGame ="ShowFreeGame";
        public const string HideFreeGame ="HideFreeGame";
        public const string ShowWheel ="ShowPlinkoWheel";
    }
    public static class GD_Values
    {
        public const string GameLogic = "GameLogicInstance";
        public const string FreeGamesDisplay = "FreeGamesDisplay";
        public const string FreeGamesQueue = "FreeGamesQueue";
        public const string BallDropData = "PlinkoBallDropData";
        public const string WheelBonusData = "PlinkoWheelBonusData";
        public const string AllNails = "NailDictionary";
        public const string ActiveBallsCount = "ActiveBallsCount";
        public const string GatesData = "GatesDataArray";
    }
    
    [System.Serializable]
    public struct PathItem {
    
        /// <summary>
        /// Six directions, from Right at 0 to TopRight at 5; default(PathItem) has Right, GridPos
        /// (0,0) and NextPin.
        /// </summary>
        public enum Dirs { Right, BottomRight, BottomLeft, Left, TopLeft, TopRight }
        public Dirs Dir;
        public Vector2Int GridPos;
        public enum Types { NextPin, CantMove, Out, Win }
        /// <summary>
        /// Unity's Space attribute adds five pixels of spacing above Type in the inspector.
        /// </summary>
        [Space(5)]
        public Types Type;
        public Nail Nail;
        public PlinkoGate Gate;
    }
}
