/*
 * Passes every response straight to the base AGameClientModule handler and adds no handling of its
 * own.
 */
using ZalmeNo.Internal.Proto.QuadaNia;
using SolreTec.Common.Internal.Client;

namespace SolreTec.MiniAppsCommon.Client.Modules
{
    public class MiniAppsGameClientModule : AGameClientModule
    {
        public override void OnResponseHandler(PClientResponse res)
        {
            base.OnResponseHandler(res);
        }
    }
}
