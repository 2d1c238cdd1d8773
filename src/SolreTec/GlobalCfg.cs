/*
 * Maps player indices to display colors. Index 0 is None and 1 to 8 each have their own color.
 */
using System.Collections.Generic;
using SolreTec.Common.Device;

namespace SolreTec
{
    public static class GlobalCfg
    {
        public static readonly Dictionary<int, EPlayerColor> PlayerColors = new Dictionary<int, EPlayerColor>()
        {
            {0, EPlayerColor.None},
            {1, EPlayerColor.Yellow}, //1
            {2, EPlayerColor.Blue}, //2
            {3, EPlayerColor.Orange}, //3
            {4, EPlayerColor.Purple}, //4
            {5, EPlayerColor.Green}, //5
            {6, EPlayerColor.Red}, //6
            {7, EPlayerColor.Cyan}, //7
            {8, EPlayerColor.Black}//8
        };

        public static EPlayerColor GetPlayerColorAtIndex(int playerIndex)
        {
            // TryGetValue leaves result at the enum's default for indices outside the table, so no
            // exception is thrown.
            PlayerColors.TryGetValue(playerIndex, out var result);
            return result;
        }
    }
}
