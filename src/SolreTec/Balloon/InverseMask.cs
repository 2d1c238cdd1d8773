#region usings
using UnityEngine;
using UnityEngine.UI;
#endregion

namespace SolreTec.Balloon
{
    public class InverseMask : Image
    {
        private Material sourceMaterial;
        private Material invertedMaterial;

        /// <summary>
        /// Switching the stencil comparison to NotEqual draws this image only where the mask
        /// stencil is not set, inverting an ordinary mask. The copy is made once for each base
        /// material, and the one it replaces is destroyed.
        /// </summary>
        public override Material materialForRendering
        {
            get
            {
                if (invertedMaterial == null || sourceMaterial != base.materialForRendering)
                {
                    Destroy(invertedMaterial);
                    sourceMaterial = base.materialForRendering;
                    invertedMaterial = new Material(sourceMaterial);
                    invertedMaterial.SetInt("_StencilComp", (int) UnityEngine.Rendering.CompareFunction.NotEqual);
                }
                return invertedMaterial;
            }
        }
    }
}
