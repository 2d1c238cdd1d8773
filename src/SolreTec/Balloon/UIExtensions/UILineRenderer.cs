// Stand-in for the line renderer of Unity UI Extensions, an asset that is not here.
using UnityEngine.UI;

namespace SolreTec.Balloon.UIExtensions
{
    /// <summary>
    /// Holds the points of the line and draws nothing.
    /// </summary>
    public class UILineRenderer : MaskableGraphic
    {
        public UnityEngine.Vector2[] Points { get; set; }
    }
}
