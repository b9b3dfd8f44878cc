/*
 * Component base that renames its GameObject after the runtime subclass on Awake. Unity's
 * OnDestroy and the public Destroy both run the overridable OnDestroyDo hook, and CreateGameObject
 * parents new objects under this transform.
 */
using UnityEngine;

public class PlateComBase : ComMngBase
{
    void Awake()
    {
        OnAwakeDo();
    }

    private void OnDestroy()
    {
        OnDestroyDo();
    }

    protected virtual void OnAwakeDo()
    {
        transform.name = this.GetType().Name;
    }

    protected virtual void OnDestroyDo()
    {
    }

    public GameObject CreateGameObject()
    {
        GameObject go = new GameObject();
        go.transform.parent = this.transform;
        return go;
    }

    public void Destroy()
    {
        OnDestroyDo();
        if (gameObject == null)
            return;
        // DestroyImmediate removes the object in this same call rather than at the end of the
        // frame.
        GameObject.DestroyImmediate(this.gameObject);
    }
}
