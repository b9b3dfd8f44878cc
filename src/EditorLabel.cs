/*
 * Serves as the base for label drawers that add UGUI and TextMesh labels on top of the editor's GL
 * drawing. Init stores the owning label manager and the parent transform, then FindPrefab looks up
 * template objects under that parent by child name. Init must therefore run before any subclass
 * uses a template. CheckLabels and Clear are empty hooks for subclasses; EditorLabelMng calls them
 * from its update. The static Destroy overloads tear down collections of created labels by
 * destroying each label's GameObject and then emptying the collection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static System.Collections.Specialized.BitVector32;

public class EditorLabel : EditorGL
{
    public Action OnActionChangeCustomData;
    public Action OnActionChangeModel;

    /// <summary>
    /// Parent transform whose named children serve as label templates; FindPrefab reads it, so it
    /// must be set first.
    /// </summary>
    [SerializeField]
    protected Transform lable_parent;
    /// <summary>
    /// 文本组件,用来绘制UGUI的文本
    /// </summary>
    protected Text prefab_Text;
    /// <summary>
    /// 长度组件输入框
    /// </summary>
    protected UILableInputSize2D prefab_UILableInputSize2D;
    protected UILableInputSize prefab_UILableInputSize;
    protected UILableWallTextSize prefab_UILableWallTextSize;
    protected UILableWallTextSizeOut prefab_UILableWallTextSizeOut;

    protected UILableInputSize3D prefab_UILableInputSize3D;
    protected UILableLead prefab_UILableLead;
    protected UILableText prefab_UILableText;
    protected UILableLeadText prefab_UILableLeadText;
    protected TextMesh prefab_TextMesh;

    private EditorLabelMng mng
    {
        get;
        set;
    }
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();

    }
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
        // Dropping the subscribers keeps destroyed listeners from being called through these
        // actions.
        OnActionChangeCustomData = null;
        OnActionChangeModel = null;
    }
    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init(EditorLabelMng mng, Transform label_parent)
    {
        // Order matters here: FindPrefab depends on lable_parent being assigned just before it.
        this.mng = mng;
        this.lable_parent = label_parent;
        FindPrefab();
    }

    public virtual void CheckLabels()
    {

    }
    /// <summary>
    /// 清除所有绘制
    /// </summary>
    public virtual void Clear()
    {

    }
    #region 2d通用组件
    protected virtual void FindPrefab()
    {
        // A missing child yields null through the null-conditional, so any template field may be
        // null and must be checked before use.
        prefab_Text = lable_parent.Find("Text")?.GetComponent<Text>();
        prefab_UILableInputSize2D = lable_parent.Find("UILableInputSize2D")?.GetComponent<UILableInputSize2D>();
        prefab_UILableInputSize = lable_parent.Find("UILableInputSize")?.GetComponent<UILableInputSize>();
        prefab_UILableWallTextSize = lable_parent.Find("UILableWallTextSize")?.GetComponent<UILableWallTextSize>();
        prefab_UILableWallTextSizeOut = lable_parent.Find("UILableWallTextSizeOut")?.GetComponent<UILableWallTextSizeOut>();

        prefab_UILableInputSize3D = lable_parent.Find("UILableInputSize3D")?.GetComponent<UILableInputSize3D>();

        prefab_UILableLead = lable_parent.Find("UILableLead")?.GetComponent<UILableLead>();
        prefab_UILableText = lable_parent.Find("UILableText")?.GetComponent<UILableText>();
        prefab_UILableLeadText = lable_parent.Find("UILableLeadText")?.GetComponent<UILableLeadText>();

        prefab_TextMesh = lable_parent.Find("TextMesh")?.GetComponent<TextMesh>();
    }
    #endregion

    #region 小函数
    /// <summary>
    /// 获取基础管理器
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T GetLabelMng<T>() where T : EditorLabelMng
    {
        // Returns null when the stored manager is not of type T, or when Init has not run.
        return mng as T;
    }
    protected static void Destroy<T>(Dictionary<object, List<T>> dic) where T : MonoBehaviour
    {
        if (dic == null || dic.Count == 0)
        {
            return;
        }
        foreach (var item in dic)
        {
            // Each value is a List<T>, so this resolves to the list overload, which destroys the
            // components' GameObjects.
            Destroy(item.Value);
        }
        dic.Clear();
    }
    /// <summary>
    /// TextMesh is a Component rather than a MonoBehaviour, so it needs its own overload outside
    /// the generic constraint.
    /// </summary>
    protected static void Destroy(List<TextMesh> dic)
    {
        if (dic == null || dic.Count == 0)
        {
            return;
        }
        foreach (var item in dic)
        {
            // Entries already destroyed elsewhere compare equal to null in Unity and are skipped.
            if (item == null || item.gameObject == null)
            {
                continue;
            }
            GameObject.Destroy(item.gameObject);
        }
        dic.Clear();
    }
    protected static void Destroy(Dictionary<object, Text> dic)
    {
        if (dic == null || dic.Count == 0)
        {
            return;
        }
        foreach (var item in dic)
        {
            if (item.Value == null || item.Value.gameObject == null)
            {
                continue;
            }
            GameObject.Destroy(item.Value.gameObject);
        }
        dic.Clear();
    }
    protected static void Destroy<T>(Dictionary<string, List<T>> dic) where T : MonoBehaviour
    {
        if (dic == null || dic.Count == 0)
        {
            return;
        }
        foreach (var item in dic)
        {
            Destroy(item.Value);
        }
        dic.Clear();
    }
    protected static void Destroy<TKey, T>(Dictionary<TKey, List<T>> dic) where TKey : class where T : MonoBehaviour
    {
        if (dic == null || dic.Count == 0)
        {
            return;
        }
        foreach (var item in dic)
        {
            Destroy(item.Value);
        }
        dic.Clear();
    }
    /// <summary>
    /// Holds one label per key; the whole GameObject is destroyed, not only the component, and the
    /// dictionary is cleared even when some values were already gone.
    /// </summary>
    protected static void Destroy<TKey, T>(Dictionary<TKey, T> dic) where TKey : class where T : MonoBehaviour
    {
        if (dic == null || dic.Count == 0)
        {
            return;
        }
        foreach (var item in dic)
        {
            if (item.Value == null || item.Value.gameObject == null)
            {
                continue;
            }
            GameObject.Destroy(item.Value.gameObject);
        }
        dic.Clear();
    }
    /// <summary>
    /// Unity defers Object destruction to the end of the frame, but the list is cleared at once, so
    /// callers lose their references immediately.
    /// </summary>
    protected static void Destroy<T>(List<T> list) where T : MonoBehaviour
    {
        if (list == null || list.Count == 0)
        {
            return;
        }
        for (int _i = 0; _i < list.Count; _i++)
        {
            if (list[_i] == null || list[_i].gameObject == null)
            {
                continue;
            }
            GameObject.Destroy(list[_i].gameObject);
        }
        list.Clear();
    }
    #endregion
}
