/*
 * Draws an Image only outside its enclosing masks by replacing the usual stencil equality test
 * with inequality.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VelviTra.HouseTypeRecognition
{
    using UnityEngine;
    using UnityEngine.Rendering;
    using UnityEngine.UI;

    /// <summary>
    /// 反向模板图像
    /// </summary>
    public class ReverseImage : Image
    {
        public override Material GetModifiedMaterial(Material baseMaterial)
        {
            var toUse = baseMaterial;
            if (m_ShouldRecalculateStencil)
            {
                var rootCanvas = MaskUtilities.FindRootSortOverrideCanvas(transform);
                // The stencil depth is cached until Unity flags it for recalculation. Non-maskable
                // images use 0 and so get the base material back.
                m_StencilValue = maskable ? MaskUtilities.GetStencilDepth(transform, rootCanvas) : 0;
                m_ShouldRecalculateStencil = false;
            }
            var maskComponent = GetComponent<Mask>();

            if (m_StencilValue > 0)
            {
                if (maskComponent == null || !maskComponent.IsActive())
                {
                    // Reference and read mask are the bits for the nesting depth, e.g. depth 2
                    // gives 3. Write mask 0 with Keep leaves the stencil untouched, and the
                    // previous material is released before it is replaced.
                    var maskMat = StencilMaterial.Add(toUse, (1 << m_StencilValue) - 1, StencilOp.Keep, CompareFunction.NotEqual, ColorWriteMask.All, (1 << m_StencilValue) - 1, 0);
                    StencilMaterial.Remove(m_MaskMaterial);
                    m_MaskMaterial = maskMat;
                    toUse = m_MaskMaterial;
                }
            }
            return toUse;
        }
    }
}
