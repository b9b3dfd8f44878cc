/*
 * Base for plate components that link into a chain of owners through SetBelong, so any component
 * can climb that chain to find an ancestor manager of a given type. On Awake it names its
 * GameObject after its runtime type, and it can create child objects with an identity local
 * transform.
 */
using UnityEngine;

public class SpellPlateComBase : ComMngBase
{
    SpellPlateComBase belong { get; set; }
    void Awake()
    {
        OnAwakeDo();
    }
    void OnDestroy()
    {
        OnDestroyDo();
    }
    protected virtual void OnAwakeDo()
    {
        // The name is taken from the runtime type, so a subclass instance is named after the
        // subclass.
        this.transform.name = this.GetType().Name;
    }

    protected virtual void OnDestroyDo()
    {

    }

    public GameObject CreateGameObject()
    {
        GameObject go = new GameObject();
        go.transform.SetParent(this.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public void SetBelong(SpellPlateComBase b)
    {
        this.belong = b;
    }

    /// <summary>
    /// Returns this object if it already is a T, otherwise recurses into its owner; returns null
    /// once the chain ends without a match.
    /// </summary>
    public T GetMngByParent<T>() where T : SpellPlateComBase
    {
        if (this is T)
        {
            return this as T;
        }
        else
        {
            if (this.belong == null)
            {
                return null;
            }
            return this.belong.GetMngByParent<T>();
        }
    }

    public override bool CheckCanParent()
    {
        if (belong == null)
        {
            return false;
        }
        if (belong != null)
        {
            return true;
        }
        return false;
    }
}
