/*
 * Eight bet outcomes; CashIn is 6 here but 0 in EGameEventType.
 */
using Sirenix.Serialization;
using UnityEngine.Events;

namespace SolreTec.Common.GameComponents.Stats
{
    public enum BetStatus
    {
        Bet,
        CancelBet,
        Win,
        Lose,
        FinalBonus,
        Jackpot,
        CashIn, 
        CashOut
    }
}
