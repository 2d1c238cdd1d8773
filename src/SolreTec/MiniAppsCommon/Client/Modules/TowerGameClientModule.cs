/*
 * For responses with a tower section, sends the info flags to UpdateClientFlags and puts the state
 * into Model under "P{PlaceId}State", e.g. "P0State" for place 0.
 */
using System.Linq;
using org.ElvoMex.Core.Settings;
using ZalmeNo.Internal.Proto.QuadaNia;
using SolreTec.Common.Internal.Client;

namespace SolreTec.MiniAppsCommon.Client.Modules
{
    public class TowerGameClientModule : AGameClientModule
    {
        public override void OnResponseHandler(PClientResponse res)
        {
            if (res.Tower == null)
                return;
            if (res.Tower.Info != null)
            {
                UpdateClientFlags(res.Tower.Info.Flags.ToList());
            }

            if (res.Tower.State!=null)
            {
                Model.Set($"P{res.PlaceId}State",res.Tower.State);
            }
        }
    }
}
