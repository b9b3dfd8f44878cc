/*
 * A grid cell that shows a component's name, some figures and its thumbnail, with the component
 * looked up by id through ConfigDataManger. Each of the three Init variants sizes the label to the
 * cell, sets the text and queues the thumbnail on imageload. The caller's callback runs from the
 * loader's completion, which is how the views count finished cells.
 */
using UnityEngine;
using CommFun;
using BelraDor;
using UnityEngine.UI;

public class UIBrickInfoItem : MonoBehaviour
{
    public Text text_miaoshu;

    public ImageLoadVisible imageload;

    /// <summary>
    /// 正常构件
    /// </summary>
    /// <param name="item"></param>
    /// <param name="callback"></param>
    public void Init(float size, long id, CustomPlaneDrawBrickInfo item, System.Action callback)
    {
        // A null entry returns before anything is set and without invoking callback.
        if (item == null)
            return;

        // Font size scales with the cell width, 30 at 200; for example, a 145.8 cell gives 21.87,
        // rounded to 22. The label width follows the cell and its height is kept.
        text_miaoshu.fontSize = Mathf.RoundToInt(size / 200f * 30f);
        Vector2 tr = text_miaoshu.rectTransform.sizeDelta;
        text_miaoshu.rectTransform.sizeDelta = new Vector2(size, tr.y);

        BasicComponent mm = ConfigDataManger.Instance.GetLocalComponentDicForID(id);

        // num is rounded up for display, so 12.3 shows as 13; unity_num is already a whole number.
        text_miaoshu.text = mm.name + System.Environment.NewLine + item.length.ToString() + "*" + item.width.ToString() + System.Environment.NewLine +
        "约:" + Mathf.CeilToInt(item.num).ToString() + "块" + System.Environment.NewLine +
        "单元数:" + Mathf.CeilToInt((float)item.unity_num).ToString() + "块";

        //加载图片
        imageload.Add(
            CommFuns.GetFileLoadOutPath(
            CommFuns.GetComponentThumbnailPath(mm, true)),
            CommFuns.GetUrlForFileName(mm.thumbnail), (tex) =>
            {
                // Signals completion once the loader delivers; the texture itself is not used
                // here.
                callback?.Invoke();
            }
            , true, false, false
            );

    }

    /// <summary>
    /// 环球板
    /// </summary>
    /// <param name="size"></param>
    /// <param name="id"></param>
    /// <param name="area"></param>
    /// <param name="callback"></param>
    public void InitHQB(float size, long id, float area, System.Action callback)
    {
        text_miaoshu.fontSize = Mathf.RoundToInt(size / 200f * 30f);
        Vector2 tr = text_miaoshu.rectTransform.sizeDelta;
        text_miaoshu.rectTransform.sizeDelta = new Vector2(size, tr.y);

        BasicComponent mm = ConfigDataManger.Instance.GetLocalComponentDicForID(id);

        // The area is shown with two decimals.
        text_miaoshu.text = mm.name + System.Environment.NewLine +
        "约:" + area.ToString("0.00") + "㎡";

        //加载图片
        imageload.Add(
            CommFuns.GetFileLoadOutPath(
            CommFuns.GetComponentThumbnailPath(mm, true)),
            CommFuns.GetUrlForFileName(mm.thumbnail), (tex) =>
            {
                callback?.Invoke();
            }
            , true, false, false
            );
    }

    /// <summary>
    /// 其他构件（0件可以显示图片）
    /// </summary>
    /// <param name="size"></param>
    /// <param name="id"></param>
    /// <param name="callback"></param>
    public void InitOther(float size, long id, System.Action callback)
    {
        text_miaoshu.fontSize = Mathf.RoundToInt(size / 200f * 30f);
        Vector2 tr = text_miaoshu.rectTransform.sizeDelta;
        text_miaoshu.rectTransform.sizeDelta = new Vector2(size, tr.y);

        BasicComponent mm = ConfigDataManger.Instance.GetLocalComponentDicForID(id);

        // Only the name is shown for these ids.
        text_miaoshu.text = mm.name;

        //加载图片
        imageload.Add(
            CommFuns.GetFileLoadOutPath(
            CommFuns.GetComponentThumbnailPath(mm, true)),
            CommFuns.GetUrlForFileName(mm.thumbnail), (tex) =>
            {
                callback?.Invoke();
            }
            , true, false, false
            );
    }

}
