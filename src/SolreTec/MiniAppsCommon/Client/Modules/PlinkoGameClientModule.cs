/*
 * Reacts only to responses with a Plinko section, passing its info flags to UpdateClientFlags;
 * unlike the other game modules it stores nothing in Model.
 */
using System.Linq;
using ZalmeNo.Internal.Proto.QuadaNia;
using SolreTec.Common.Internal.Client;

namespace SolreTec.MiniAppsCommon.Client.Modules
{
    public class PlinkoGameClientModule : AGameClientModule
    {
        public override void OnResponseHandler(PClientResponse res)
        {
            if (res.Plinko == null)
                return;
            if (res.Plinko.Info != null)
            {
                UpdateClientFlags(res.Plinko.Info.Flags.ToList());
            }
        }
    }
}
