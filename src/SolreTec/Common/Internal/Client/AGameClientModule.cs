using System.Collections.Generic;
using SolreTec.Common.SystemSrc;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace SolreTec.Common.Internal.Client
{
    /// <summary>
    /// Takes every response the client gets. The base applies the balances to the seats and to
    /// "P{place}BalanceReal" in the settings model, then raises the pushed game event there, so
    /// listeners to "OnGameEvent" see the new balance. The game modules take their own sections.
    /// </summary>
    public abstract class AGameClientModule
    {
        public virtual void OnResponseHandler(PClientResponse res)
        {
            ServerToClient.Upd_Balances(res.Balances, false);
            foreach (var balance in res.Balances) Settings.Model.Set($"P{balance.Place}BalanceReal", (long)balance.Value);
            if (res.Event != null) Settings.Model.EventManager.Invoke("OnGameEvent", res.Event);
        }

        protected void UpdateClientFlags(List<PClientFlag> flags)
        {
            if (StellarConfig.Instance.StellarConfigData == null) StellarConfig.Instance.CreateData(new StellarConfigData());
            StellarConfig.Instance.UpdateFlags(flags);
        }
    }
}
