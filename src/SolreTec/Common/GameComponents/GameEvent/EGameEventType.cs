/*
 * Four kinds of game event; CashIn is 0 here.
 */
namespace SolreTec.Common.GameComponents.GameEvent
{
    public enum EGameEventType
    {
        CashIn,
        Jackpot,
        FinalBonus,
        CashOut,
    }
}
