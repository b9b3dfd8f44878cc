/*
 * Forwards Unity's Awake, OnDestroy, Update, LateUpdate and OnPostRender messages to empty
 * protected virtual hooks, so subclasses override those hooks instead of the private message
 * methods; CheckIsPC_HDRP returns false.
 */
using UnityEngine;

public class EditorBase : GLMngBase
{
    private void Awake()
    {
        OnAwakeDo();
    }

    private void OnDestroy()
    {
        OnDestroyDo();
    }


    private void Update()
    {
        OnUpdateDo();
    }


    private void LateUpdate()
    {
        OnLateUpdateDo();
    }

    private void OnPostRender()
    {
        OnPostRenderDo();
    }

    protected virtual void OnAwakeDo()
    {
    }

    protected virtual void OnDestroyDo()
    {
    }

    protected virtual void OnUpdateDo()
    {
    }


    protected virtual void OnLateUpdateDo()
    {
    }

    protected virtual void OnPostRenderDo()
    {
    }

    protected bool CheckIsPC_HDRP()
    {
        return false;
    }
}
