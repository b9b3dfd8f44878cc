/*
 * Text label tied to a point on a segment, with pos1 and pos2 stored separately. It places itself
 * through UILableBase's shared conversion. It also measures its text rect in scene units, through
 * either a Unity camera or an EditorControl2D.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UILableLeadText : MonoBehaviour
{
    [SerializeField] private Text uitarget;
    public Vector2 point;
    public Vector2 pos1;
    public Vector2 pos2;
    private string info;

    public void SetData(Vector2 point, string info)
    {
        this.point = point;
        this.info = info;
        Init();
    }

    /// <summary>
    /// Only stores the points; the text and point are untouched.
    /// </summary>
    public void SetData(Vector2 pos1, Vector2 pos2)
    {
        this.pos1 = pos1;
        this.pos2 = pos2;
    }

    private void Init()
    {
        uitarget.text = info;
    }

    public void SetScreenPos(Vector2 pos)
    {
        this.GetComponent<RectTransform>().anchoredPosition = CoverScreenPos(pos);
    }

    public static Vector2 CoverScreenPos(Vector2 pos)
    {
        return UILableBase.CoverScreenPos(pos);
    }

    public Vector2 GetPoint()//文字所在线段的某点
    {
        return point;
    }

    /// <summary>
    /// 根据镜头获取当前实际大小 相机必须是Ortho的模式
    /// </summary>
    /// <param name="cam"></param>
    /// <returns></returns>
    public Vector2 GetSizeDelta(Camera cam)
    {
        if (uitarget == null)
        {
            return Vector2.zero;
        }

        if (uitarget.rectTransform == null)
        {
            return Vector2.zero;
        }

        // The converted Vector2 becomes a Vector3 with z 0 for ScreenToWorldPoint. A perspective
        // camera would map every such point to its own position, hence the orthographic
        // requirement.
        var p = UILableBase.CoverScreenPos(uitarget.rectTransform.anchoredPosition);
        var p1 = cam.ScreenToWorldPoint(p);
        var sizeDelta = uitarget.rectTransform.sizeDelta;
        var localScale = uitarget.transform.localScale;
        var sizeDeltaScale = new Vector2(sizeDelta.x * localScale.x, sizeDelta.y * localScale.y);
        // The size is the world offset between the rect's position and that point shifted by its
        // scaled size, times 1000. Only x and z are kept, so the camera is taken to look along y.
        var p2 = (cam.ScreenToWorldPoint(p + sizeDeltaScale) - p1) * 1000;
        var p3 = new Vector2(p2.x, p2.z);

        // Both axes are then scaled by the screen-to-1920x1080 ratios, for example 2x on a
        // 3840x2160 screen.
        var witdthBi = (1f * UILableBase.width / 1920f);
        var heightBi = (1f * UILableBase.height / 1080f);
        p3.x *= witdthBi;
        p3.y *= heightBi;
        return p3;
    }

    public Vector2 GetSizeDelta(EditorControl2D cam)
    {
        if (uitarget == null)
        {
            return Vector2.zero;
        }

        if (uitarget.rectTransform == null)
        {
            return Vector2.zero;
        }

        var p = UILableBase.CoverScreenPos(uitarget.rectTransform.anchoredPosition);
        var p1 = cam.ScreenPoint2ToPlanePoint2MM(p);
        var sizeDelta = uitarget.rectTransform.sizeDelta;
        var localScale = uitarget.transform.localScale;
        var sizeDeltaScale = new Vector2(sizeDelta.x * localScale.x, sizeDelta.y * localScale.y);
        // Here the plane conversion result is used directly, with no factor of 1000.
        var p2 = (cam.ScreenPoint2ToPlanePoint2MM(p + sizeDeltaScale) - p1);

        var witdthBi = (UILableBase.width / 1920f);
        var heightBi = (UILableBase.height / 1080f);
        p2.x *= witdthBi;
        p2.y *= heightBi;
        return p2;
    }
}
