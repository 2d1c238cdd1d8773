/*
 * Handles responses carrying a balloon section: its info flags go to UpdateClientFlags and its
 * state is stored in Model under a place-based key, e.g. place 2 gives "P2State".
 */
using System.Linq;
using org.ElvoMex.Core.Settings;
using ZalmeNo.Internal.Proto.QuadaNia;
using SolreTec.Common.Internal.Client;

namespace SolreTec.MiniAppsCommon.Client.Modules
{
    public class BalloonGameClientModule: AGameClientModule
    {
        public override void OnResponseHandler(PClientResponse res)
        {
            if (res.Balloon == null)
                return;
            if (res.Balloon.Info != null)
            {
                UpdateClientFlags(res.Balloon.Info.Flags.ToList());
            }

            if (res.Balloon.State != null)
            {
                
                Model.Set($"P{res.PlaceId}State",res.Balloon.State);
            }
        }
    }
}
