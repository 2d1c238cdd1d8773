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
                var source = base.materialForRendering;
                if (invertedMaterial == null || sourceMaterial != source)
                {
                    Destroy(invertedMaterial);
                    sourceMaterial = source;
                    invertedMaterial = new Material(source);
                    invertedMaterial.SetInt("_StencilComp", (int) UnityEngine.Rendering.CompareFunction.NotEqual);
                }
                return invertedMaterial;
            }
        }
    }
}
