/*
 * For split pilot responses, updates client flags from the info block and stores both the whole
 * response and the game state in Model under keys built from the place id.
 */
using System.Linq;
using org.ElvoMex.Core.Settings;
using ZalmeNo.Internal.Proto.QuadaNia;
using SolreTec.Common.Internal.Client;

namespace SolreTec.MiniAppsCommon.Client.Modules
{
    public class SplitPilotGameClientModule: AGameClientModule
    {
        public override void OnResponseHandler(PClientResponse res)
        {
            if (res.SplitPilot == null)
                return;
            if (res.SplitPilot.Info != null)
            {
                UpdateClientFlags(res.SplitPilot.Info.Flags.ToList());
            }
            // The whole response is stored, not only its split pilot part, and this happens even
            // when State is null.
            Model.Set($"P{res.PlaceId}SplitPilotResponse", res);
            if (res.SplitPilot.State != null)
            {
                Model.Set($"P{res.PlaceId}State",res.SplitPilot.State);
            }
        }
    }
}
