/*
 * Holds the data of a new-user guide and turns parts of it into scene and UI state. GuideList
 * keeps an ordered list of GuideStep entries, looked up by id or by the step that points to an id.
 * Each step carries texts, an input rule, a tag key, a mask layout, and select and drag
 * descriptors. GuideSelectEvent resolves a descriptor into live transforms.
 * GuideStep.InitRectTransform lays out a highlight rect from a tag found by GuideManager, or from
 * the stored mask layout.
 */
using CommFun;
using static ModelViewer;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

#region 新手引导配置表
public class GuideList
{
    public int id;
    public string name;
    public string description;
    /// <summary>
    ///1 取图步骤
    ///2 灯光开关
    ///3 添加构件
    ///4 添加模型
    ///5 桌游设计
    /// </summary>
    public List<int> type;
    public List<GuideStep> guideSteps = new List<GuideStep>();

    /// <summary>
    /// Linear scan in list order: with duplicate ids the earliest step wins, and a missing id gives
    /// null.
    /// </summary>
    public GuideStep GetGuideStep(int id)
    {
        foreach (var step in guideSteps)
        {
            if (step.id == id) return step;
        }
        return null;
    }

    /// <summary>
    /// Finds the step whose nextId equals id, which is the step that leads into step id; returns
    /// the earliest such step, or null.
    /// </summary>
    public GuideStep GetGuideStepForNextId(int id)
    {
        foreach (var step in guideSteps)
        {
            if (step.nextId == id) return step;
        }
        return null;
    }
}

/// <summary>
/// 执行操作
/// </summary>
public class GuideStateEvent
{
    public int layer;       //层级
    public int operation;   //操作
    public float value;     //值
}


public class GuideDragEvent
{
    public string parent;
    public string dropTarget;
}

public class GuideSelectEvent
{
    public string parent;
    public List<string> select;
    public string wall;
    public int componentType;
    public int state;


    /// <summary>
    /// For HouseRoot with a wall name, the wall, or a matching component group on it, goes in
    /// first. Each select entry then adds the transform reached by its index path from the parent.
    /// Entries that fail to resolve are skipped, so the list can be shorter than select or empty,
    /// but never null.
    /// </summary>
    public List<Transform> GetSelect()
    {
        int count = 0;
        List<Transform> tranList = new List<Transform>();
        Transform _pTran = null;
        // A parent other than Root or HouseRoot leaves _pTran null, so no select entry resolves.
        switch (parent)
        {
            case "Root":
                _pTran = ActivateModelViewer.modelParent.Find("Root");
                break;
            case "HouseRoot":
                //从界面获取
                UICfg uiCfg = UIMgr.Instance.GetCacheUI("EditorView");
                if(uiCfg != null)
                {
                    var editorView = uiCfg.instance.GetComponent<EditorView>();
                    if(editorView != null)
                    {
                        _pTran = editorView.GuideHouse_Get_HouseMng().transform;
                        if (!string.IsNullOrEmpty(wall))
                        {
                            Transform _wTran = null;
                            switch (wall)
                            {
                                case "Top":
                                    _wTran = editorView.GuideHouse_Get_NewWallMng_Top()?.transform;
                                    break;
                                case "Left":
                                    _wTran = editorView.GuideHouse_Get_NewWallMng_Left()?.transform;
                                    break;
                                case "Down":
                                    _wTran = editorView.GuideHouse_Get_NewWallMng_Down()?.transform;
                                    break;
                                case "Right":
                                    _wTran = editorView.GuideHouse_Get_NewWallMng_Right()?.transform;
                                    break;
                            }
                            // A nonzero componentType swaps the wall for the first ModelGroupCtl
                            // found under it, the wall itself included, whose componentType hash
                            // code equals the number; if none matches, the wall stays.
                            if (componentType != 0 && _wTran != null)
                            {
                                var _g = _wTran.GetComponentsInChildren<ModelGroupCtl>();
                                if (_g.Length > 0)
                                {
                                    foreach (var item in _g)
                                    {
                                        if (item.componentType.GetHashCode() == componentType)
                                        {
                                            _wTran = item.thisTran;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (_wTran != null)
                                tranList.Add(_wTran);
                        }
                    }
                }
                break;
        }

        if (_pTran != null && select != null && select.Count > 0)
        {
            foreach (var name in select)
            {
                // Each token from GetListForStrSpace is one child index, walked one level per
                // token; every token must be an integer, as int.Parse throws otherwise.
                List<string> similars = name.GetListForStrSpace('_');
                var _tran = _pTran;
                while (similars.Count != 0)
                {
                    count = int.Parse(similars[0]);
                    // Negative indices count from the end. With 3 children, 1 gives child 1 and -1
                    // gives child 3 + -1 = 2, while 3 and -3 both fail, since the absolute value
                    // must be below childCount.
                    if (_tran.childCount > Mathf.Abs(count))
                    {
                        if (count >= 0)
                        {
                            _tran = _tran.GetChild(count);
                        }
                        else
                        {
                            _tran = _tran.GetChild(_tran.childCount + count);
                        }
                        similars.RemoveAt(0);
                    }
                    else
                    {
                        // An out-of-range step drops only this entry; the loop goes on with the
                        // next one.
                        _tran = null;
                        break;
                    }
                }
                if (_tran != null)
                    tranList.Add(_tran);
            }
        }

        return tranList;
    }
}

public class GuideStep
{
    #region 配置
    public int id;
    public int nextId;
    /// <summary>
    /// 延迟
    /// </summary>
    public float delayed;

    /// <summary>
    /// 完成后下一步延迟
    /// </summary>
    public float delayedNextStep;
    /// <summary>
    /// 执行后不会自动新手步骤数据
    ///1 钱包
    ///2 取图
    ///3 场景
    ///4 闭环风格
    ///5 系列风格
    ///6 风格
    ///7 多房间双人床
    ///8 旋转
    ///9 构件
    ///10 连接方式
    ///11 材质
    ///12 布置
    ///13 洗漱
    ///14 桌游
    ///15 添加模型
    /// </summary>
    public int state;

    /// <summary>
    /// 界面名
    /// </summary>
    public string viewName;

    /// <summary>
    /// 标题
    /// </summary>
    public string title;

    /// <summary>
    /// 指导内容
    /// </summary>
    public string guideContent;

    /// <summary>
    /// 用户输入要求
    /// </summary>
    public string inputValue;

    /// <summary>
    /// 对话框 11-14时才有 12末尾需要注意
    /// </summary>
    public List<GuideDialog> guideDialogs;

    /// <summary>
    /// 指引路径
    /// </summary>
    public string dataPath;

    /// <summary>
    /// PC指引路径
    /// </summary>
    public string dataPCPath;

    /// <summary>
    /// 图片路径
    /// </summary>
    public string GetDataPath
    {
        // A null dataPCPath means one path for all platforms; otherwise the PC path is used only
        // on WindowsPlayer, even if it is empty.
        get
        {
            if (dataPCPath == null) return dataPath;
            if (App.Instance.platform == ZalreRenPlatform.WindowsPlayer)
            {
                return dataPCPath;
            }
            else
            {
                return dataPath;
            }
        }
    }

    /// <summary>
    /// 遮罩展示
    /// </summary>
    public MaskData maskData;
    /// <summary>
    /// 标记
    /// </summary>
    public int tagOrder;
    /// <summary>
    /// 标记符 层级左右加/- 名字加&
    /// </summary>
    public string tagKey;
    /// <summary>
    /// 执行内容
    /// </summary>
    public GuideStateEvent stateEvent;

    /// <summary>
    /// 选择类事件
    /// </summary>
    public GuideSelectEvent selectEvent;

    /// <summary>
    /// 拖拽类
    /// </summary>
    public GuideSelectEvent dropEvent;

    /// <summary>
    /// 新手引导的样式
    /// 0：上一步+立即体验
    /// 1：上一步+下一步
    /// </summary>
    public int style = 1;
    #endregion

    /// <summary>
    /// A '?' in tagKey turns the test into a substring match with every '?' removed: tagKey 'Btn?'
    /// matches 'Btn_Ok' because that contains 'Btn'. Otherwise the test is exact equality. tagKey
    /// must not be null.
    /// </summary>
    public bool IsMatchKey(string value)
    {
        if (tagKey.Contains("?"))
        {
            var key = tagKey.Replace("?", "");
            return value.Contains(key);
        }
        return string.Equals(tagKey, value);
    }

    /// <summary>
    /// 判断输入是否符合要求
    /// </summary>
    /// <param name="_value"></param>
    /// <returns></returns>
    public bool JudgeInputValue(string _value)
    {
        // Spaces are stripped from the input only, not from inputValue. NOTNULL, in any case,
        // accepts any non-empty input. Two tokens from GetListForStrSpace are inclusive integer
        // bounds: with tokens 1 and 10, input ' 7 ' becomes 7 and gives true. Otherwise the
        // stripped input must equal inputValue exactly. Any exception is logged and gives false.
        try
        {
            _value = _value.Replace(" ", "");
            if (inputValue.ToUpper() == "NOTNULL" && !string.IsNullOrEmpty(_value))
            {
                return true;
            }
            var array = inputValue.GetListForStrSpace('_', '-');
            if (array.Count == 2)
            {
                var a = int.Parse(array[0]);
                var b = int.Parse(array[1]);
                var c = int.Parse(_value);
                if (a <= c && c <= b)
                {
                    return true;
                }
            }
            else if (inputValue == _value)
            {
                return true;
            }
            return false;
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
            return false;
        }

    }

    /// <summary>
    /// Replaces every [UserName] placeholder with the user's full name, wrapped in bold color tags
    /// for rich text or left bare for plain text; guideContent must not be null.
    /// </summary>
    public string GetGuideContent(bool isRichText = true)
    {
        if (isRichText)
            return guideContent.Replace("[UserName]", "<color=#FE7300ff><b>" + ConfigDataManger.Instance.userInfoStatus.info.fullname + "</b></color>");
        else
            return guideContent.Replace("[UserName]", ConfigDataManger.Instance.userInfoStatus.info.fullname);
    }

    /// <summary>
    /// A non-null tagKey takes priority: the rect copies pivot, size and world position from the
    /// tag GuideManager returns for this step. If no tag is found, the rect is left as is, with no
    /// fallback to maskData. Only with a null tagKey does the mask layout apply; with neither,
    /// nothing changes.
    /// </summary>
    public void InitRectTransform(RectTransform rectTran)
    {
        if (tagKey != null)
        {
            var tagRect = ZalreRen.SingletonMono<GuideManager>.Instance.GetGuideTag(this);
            if (tagRect != null)
            {
                rectTran.pivot = tagRect.thisRect.pivot;
                // sizeDelta equals the drawn size only when rectTran's anchors meet at one point,
                // since it is added to the span between the anchors.
                rectTran.sizeDelta = tagRect.thisRect.rect.size;
                rectTran.position = tagRect.thisRect.position;
            }
        }
        else if (maskData != null)
        {
            maskData.pos.InitRectTransform(rectTran);
        }
    }
}

/// <summary>
/// 对话框
/// </summary>
public class GuideDialog
{
    public string value;
    public GuideRectTransform pos;
}

/// <summary>
/// 展示遮罩
/// </summary>
public class MaskData
{
    /// <summary>
    /// 0矩形蒙版1圆形蒙版
    /// </summary>
    public int maskType;
    /// <summary>
    /// 遮罩形状0全屏遮罩 1矩形 2圆形 3矩形透光 4圆形透光
    /// </summary>
    public int maskShape;
    public GuideRectTransform pos;
}

public class GuideRectTransform
{
    public float pivotX = 0.5f;
    public float pivotY = 0.5f;
    public float anchorsX = 0.5f;
    public float anchorsY = 0.5f;
    public float posX;
    public float posY;
    public float posZ;
    public float width = 100;
    public float height = 100;

    /// <summary>
    /// Both anchors go to one point, so sizeDelta is the exact width and height, and
    /// anchoredPosition3D is the pivot's offset from that point. Anchors and pivot 0,0, position
    /// 20,30 and size 100 by 50 span 20 to 120 across and 30 to 80 up.
    /// </summary>
    public void InitRectTransform(RectTransform rect)
    {
        rect.anchorMin = new Vector2(anchorsX, anchorsY);
        rect.anchorMax = new Vector2(anchorsX, anchorsY);
        rect.pivot = new Vector2(pivotX, pivotY);
        rect.anchoredPosition3D = new Vector3(posX, posY, posZ);
        rect.sizeDelta = new Vector2(width, height);
    }
}
#endregion


public class GuideBase
{

}
