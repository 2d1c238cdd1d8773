/*
 * Static entry points that copy server data into the model of the matching active player.
 * Coefficients go to "KfValues", bet lists to "BetArray", balances to "BalanceValue", and pilot
 * state to tick interval and coefficient keys. Null input and inactive player indices are logged
 * and ignored; unknown balance places are skipped without a log. Lookups go through
 * MiniGamesController.ActivePlayers, so a player must exist before its data arrives.
 */
using System.Collections.Generic;
using System.Linq;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Settings;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace SolreTec
{
    public static class ServerToClient 
    {
        /// <summary>
        /// Returns the controller's own dictionary, so lookups see players as they are added or
        /// removed.
        /// </summary>
        static Dictionary<int, MiniGamePlayer> players => MiniGamesController.ActivePlayers;
        
        public static void Upd_Kfs(int playerIndex, IList<int> kfs)
        {
            if (kfs == null)
            {
                Log.Warn("Upd_Kfs: Source is null.");
                return;
            }
            if (!players.TryGetValue(playerIndex, out var player))
            {
                Log.Warn($"Attempting to update Bet Array for player №{playerIndex}, but it is not an active player.");
                return;
            }
            // Widens each int into a new ulong array, so the model never holds the caller's list.
            var k = new ulong[kfs.Count];
            for (int i = 0; i < k.Length; i++)
            {
                k[i] = (ulong)kfs[i];
            }

            player.binderScope.Model.Set("KfValues", k);
        }
        
        public static void Upd_Kfs(int playerIndex, IList<ulong> kfs)
        {
            if (kfs == null)
            {
                Log.Warn("Upd_Kfs: Source is null.");
                return;
            }
            if (!players.TryGetValue(playerIndex, out MiniGamePlayer player))
            {
                Log.Warn($"Attempting to update Bet Array for player №{playerIndex}, but it is not an active player.");
                return;
            }
            var k = new ulong[kfs.Count];
            for (int i = 0; i < k.Length; i++)
            {
                k[i] = kfs[i];
            }

            player.binderScope.Model.Set("KfValues", k);
        }
        
        public static void Upd_BetArr(int playerIndex, IList<uint> betArray)
        {
            if (betArray == null)
            {
                Log.Warn("Upd_BetArr: Source is null.");
                return;
            }
            // The copy is made before the player check, so it is discarded when the player is
            // inactive.
            var b = new uint[betArray.Count];
            for (int i = 0; i < b.Length; i++)
            {
                b[i] = betArray[i];
            }
            if (!players.TryGetValue(playerIndex, out MiniGamePlayer player))
            {
                Log.Warn($"Attempting to update Bet Array for player №{playerIndex}, but it is not an active player.");
                return;
            }

            player.binderScope.Model.Set("BetArray", b);
        }
        
        public static void CheckAndSetValidBet(int playerIndex)
        {
            if (!players.TryGetValue(playerIndex, out MiniGamePlayer player))
            {
                Log.Warn($"Attempting to update Valid Bet for player №{playerIndex}, but it is not an active player.");
                return;
            }
            var mod = player.binderScope.Model;
            ulong balance = mod.Get<ulong>("BalanceValue");
            ulong bet = mod.Get<ulong>("BetValue");
            // Nothing changes while the balance still covers the current bet.
            if (balance >= bet)
            {
                return;
            }
            
            // Picks the largest affordable bet, or the smallest bet when none is affordable. With
            // bets [10, 20, 50], bet 50 and balance 30, this picks 20, index 1. With balance 5, it
            // picks 10, index 0.
            var result = mod.Get<uint[]>("BetArray");
            List<uint> availableBets = 
                result.Where(b => {
                    return balance >= b;
                }).ToList();
            
            uint maxBet = result.Min();
            if (availableBets.Count != 0)
            {
                maxBet = availableBets.Max();
            }
            // IndexOf returns the first position of that amount, which matters only for repeated
            // amounts.
            mod.Set("BetArrayIndex", result.ToList().IndexOf(maxBet));
        }

        public static void Upd_PilotState(int playerIndex, PClientResponse res)
        {
            if (!players.TryGetValue(playerIndex, out MiniGamePlayer player))
            {
                Log.Warn($"Attempting to update Pilot State for player №{playerIndex}, but it is not an active player.");
                return;
            }
            
            var pModel = player.binderScope.Model;
            if (res.Balances != null && res.Balances.Count > 0)
            {
                // Reads position playerIndex-1, so player 1 uses position 0. Upd_Balance then
                // routes by that entry's Place. With syncView false, the view sync only happens
                // when "ViewBalance" is 0.
                Upd_Balance(res.Balances[playerIndex-1], false);
            }
            
            if (res.SplitPilot.State != null)
            {
                var state = res.SplitPilot.State;
                // A Win game state raises "SendFlyFail" on this player's state machine.
                if (state.GameState == PEventGameState.Win)
                {
                    player.binderScope.Fsm.Invoke("SendFlyFail");
                }
                // The tick interval is written only when it differs from the stored one.
                if (state.TickInterval != pModel.Get<ulong>("TickInterval"))
                {
                    pModel.Set("TickInterval", state.TickInterval);
                }

                // A zero value leaves the previous "KfValue" unchanged.
                if (state.Value != 0)
                {
                    pModel.Set("KfValue", state.Value);
                }
            }
        }

        public static void Upd_Balances(IList<PBalance> balances, bool syncView = true)
        {
            if (balances == null)
            {
                Log.Warn("Upd_Balances: Source is null.");
                return;
            }

            foreach (var b in balances)
            {
                Upd_Balance(b, syncView);
            }
        }
        
        public static void Upd_Balance(PBalance balance, bool syncView = true)
        {
            if (balance == null)
            {
                Log.Warn("Upd_Balance: Source is null.");
                return;
            }
            
            // Place picks the player, so a place with no active player is skipped.
            if (!players.TryGetValue((int)balance.Place, out MiniGamePlayer player))
            {
                return;
            }
            
            player.binderScope.Model.Set("BalanceValue", balance.Value);
            // Even without syncView, the first balance (while "ViewBalance" is still 0) makes the
            // displayed balance update.
            if (syncView || player.binderScope.Model.Get<ulong>("ViewBalance") == 0)
            {
                player.binderScope.Model.EventManager.Invoke("SyncBalance");
            }
        }

    }
}
