using UnityEngine;
using UnityEngine.UI;

namespace EasyTransition
{
    /// <summary>
    /// This class clones the material and modify its stencil properties so that it is used as a UI component cutout mask.
    /// </summary>
    public class CutoutMaskUI : Image
    {
        /// <summary>
        /// Builds a new Material on every access. NotEqual draws only where the stencil was not
        /// written, which cuts the mask shape out.
        /// </summary>
        public override Material materialForRendering
        {
            get
            {
                var material = new Material(base.materialForRendering);
                material.SetInt("_StencilComp", (int)UnityEngine.Rendering.CompareFunction.NotEqual);
                return material;
            }
        }
    }
}
