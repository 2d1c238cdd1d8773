using UnityEngine.UI;

namespace SolreTec.Balloon.UIExtensions
{
    /// <summary>
    /// Stand-in for the Unity UI Extensions line renderer: it holds the points of the line and
    /// draws nothing.
    /// </summary>
    public class UILineRenderer : MaskableGraphic
    {
        public UnityEngine.Vector2[] Points { get; set; }
    }
}
