/*
 * Manager base that adds a render-model check, delegated to Render.Help.
 */
using UnityEngine;

public class ComMngBase : NewCurvedMngBase
{
    protected bool CheckIsRenderModel()
    {
        return Render.Help.CheckIsRenderModel();
    }
}
