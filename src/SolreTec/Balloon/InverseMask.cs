#region usings
using UnityEngine;
using UnityEngine.UI;
#endregion

namespace SolreTec.Balloon
{
    public class InverseMask : Image
    {
        /// <summary>
        /// Switching the stencil comparison to NotEqual draws this image only where the mask
        /// stencil is not set, inverting an ordinary mask.
        /// </summary>
        public override Material materialForRendering
        {
            get
            {
                Material material = new Material(base.materialForRendering);
                material.SetInt("_StencilComp", (int) UnityEngine.Rendering.CompareFunction.NotEqual);
                return material;
            }
        }
    }
}
