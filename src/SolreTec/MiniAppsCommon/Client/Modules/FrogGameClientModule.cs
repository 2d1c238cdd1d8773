/*
 * For responses with a frog section, pushes the info flags through UpdateClientFlags and stores
 * the state in Model under "P{PlaceId}State", the same key the other games use.
 */
using System.Linq;
using org.ElvoMex.Core.Settings;
using ZalmeNo.Internal.Proto.QuadaNia;
using SolreTec.Common.Internal.Client;

namespace SolreTec.MiniAppsCommon.Client.Modules
{
    public class FrogGameClientModule : AGameClientModule
    {     
        public override void OnResponseHandler(PClientResponse res)
        {
            if (res.Frog == null)
                return;
            if (res.Frog.Info != null)
            {
                UpdateClientFlags(res.Frog.Info.Flags.ToList());
            }

            if (res.Frog.State != null)
            {
                Model.Set($"P{res.PlaceId}State",res.Frog.State);
            }
        }
    }
}
