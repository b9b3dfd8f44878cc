/*
 * Draws dimension markings around a UI rectangle, with up, left, right and down markers that each
 * have a line, two end pieces and a label showing the rect's width or height rounded to a whole
 * number. Init resets the object's scale and rotation, hides all four markers and calls SetZoom.
 * After that, SetUp, SetLeft, SetRight and SetDown each place one marker at an offset outside or
 * inside the rect, show it and write its size. SetZoom scales the labels and one axis of each line
 * from the active model viewer camera's distance and field of view. Colour is read from the first
 * active label and written through the SkinColor components below this object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using ZalreRen;
public class SizeMarkingTemp : MonoBehaviour
{
    /// <summary>
    /// Set only by Init. SetZoom returns early while this is null, and the Set* methods read its
    /// rect, so Init must run before any of them.
    /// </summary>
    RectTransform thisTran;
    public Transform upTran;
    public Transform leftTran;
    public Transform rightTran;
    public Transform downTran;
    public RectTransform upLine;
    public RectTransform leftLine;
    public RectTransform rightLine;
    public RectTransform downLine;
    public RectTransform upL;
    public RectTransform upR;
    public RectTransform leftU;
    public RectTransform leftD;
    public RectTransform rightU;
    public RectTransform rightD;
    public RectTransform downL;
    public RectTransform downR;
    public Text texUp;
    public Text texLeft;
    public Text texRight;
    public Text texDown;

    float distance;
    float scaleValue;
    /// <summary>
    /// Multiplier from Init, applied after clamping, so the final scale lies between 0.5 × scaleArg
    /// and 1.5 × scaleArg.
    /// </summary>
    float scaleArg;
    public void Init(float scale = 1)
    {
        scaleArg = scale;
        thisTran = transform as RectTransform;
        thisTran.localScale = Vector3.one;
        thisTran.localEulerAngles=Vector3.zero;
        // Every marker starts hidden and becomes visible only when its own Set* method is called.
        upTran.gameObject.SetActive(false);
        leftTran.gameObject.SetActive(false);
        rightTran.gameObject.SetActive(false);
        downTran.gameObject.SetActive(false);
        SetZoom();
    }

    /// <summary>
    /// Labels that are not assigned are skipped; the rest all get the same size.
    /// </summary>
    public void SetFontSize(int size)
    {
        if (texUp != null)
        {
            texUp.fontSize = size;
        }
        if (texLeft != null)
        {
            texLeft.fontSize = size;
        }
        if (texRight != null)
        {
            texRight.fontSize = size;
        }
        if (texDown != null)
        {
            texDown.fontSize = size;
        }
    }
    /// <summary>
    /// Labels are checked in the order up, left, right, down, and the first one active in the
    /// hierarchy gives the colour. If none is active, for example right after Init, white is
    /// returned.
    /// </summary>
    public Color GetColor()
    {
        if (texUp != null && texUp.gameObject.activeInHierarchy)
        {
            return texUp.color; ;
        }
        if (texLeft != null && texLeft.gameObject.activeInHierarchy)
        {
            return texLeft.color;
        }
        if (texRight != null && texRight.gameObject.activeInHierarchy)
        {
            return texRight.color;
        }
        if (texDown != null && texDown.gameObject.activeInHierarchy)
        {
            return texDown.color;
        }
        return Color.white;
    }
    public void SetColor(Color color)
    {
        if (this != null)
        {
            // Passing true includes inactive children, so hidden markers are recoloured as well
            // and show the new colour when they are later activated.
            var temps = GetComponentsInChildren<SkinColor>(true).ToList();
            foreach (var pair in temps)
            {
                pair.Change(color);
            }
        }
    }

    public void SetZoom()
    {
        // With no active model viewer, no camera controller, or before Init, the existing scales
        // are left as they are.
        if (ModelViewer.ActivateModelViewer == null
            || ModelViewer.ActivateModelViewer.cameraCtrl == null
            || thisTran == null)
        {
            return;
        }
        distance = Vector3.Distance(ModelViewer.ActivateModelViewer.cameraCtrl.transform.position, thisTran.transform.position);
        // Worked example: distance 2 at field of view 60 gives 2 × 1 × 0.5 = 1, and distance 4 at
        // 30 also gives 1. Distance 10 at 60 gives 5, which is clamped to 1.5 and then, with
        // scaleArg 2, becomes 3.
        scaleValue = distance * (ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView / 60f) * 0.5f;
        scaleValue = Mathf.Clamp(scaleValue, 0.5f, 1.5f); scaleValue *= scaleArg;

        // Labels scale on all axes. The up and down lines scale only on y and the left and right
        // lines only on x; their other axes keep their current values.
        texUp.transform.localScale = Vector3.one * scaleValue;
        upLine.transform.localScale = new Vector3(upLine.transform.localScale.x, scaleValue, upLine.transform.localScale.z);

        texLeft.transform.localScale = Vector3.one * scaleValue;
        leftLine.transform.localScale = new Vector3(scaleValue, leftLine.transform.localScale.y, leftLine.transform.localScale.z);

        texRight.transform.localScale = Vector3.one * scaleValue;
        rightLine.transform.localScale = new Vector3(scaleValue, rightLine.transform.localScale.y, rightLine.transform.localScale.z);

        texDown.transform.localScale = Vector3.one * scaleValue;
        downLine.transform.localScale = new Vector3(downLine.transform.localScale.x, scaleValue, downLine.transform.localScale.z);
    }

    /// <summary>
    /// distance is an offset in anchored units. Outside, the marker sits distance above the rect.
    /// Inside, the pivot moves to its top edge and it sits distance below, with the label pivoted
    /// at its bottom. A later call with inside false does not restore these pivots.
    /// </summary>
    public void SetUp(int distance = 10, bool inside = false)
    {
        var tran = upTran.GetComponent<RectTransform>();
        // The outward offset is written first and is replaced when inside is true; for example,
        // distance 10 gives y 10 outside and -10 inside.
        tran.anchoredPosition3D = new Vector3(tran.anchoredPosition3D.x, distance, tran.anchoredPosition3D.z);
        if (inside)
        {
            tran.pivot = new Vector2(0.5f, 1);
            tran.anchoredPosition3D = new Vector3(tran.anchoredPosition3D.x, -distance, tran.anchoredPosition3D.z);
            texUp.rectTransform.pivot = new Vector2(0.5f, 0);
            texUp.rectTransform.anchoredPosition3D = Vector3.zero;
        }
        upTran.gameObject.SetActive(true);
        // The label shows the rect width rounded to the nearest integer; a width of 199.6 shows
        // "200".
        texUp.text = Mathf.RoundToInt(thisTran.rect.width).ToString();
        if (upL != null)
        {
            // The lower edge of each end piece is pushed down by distance.
            upL.offsetMin = new Vector2(upL.offsetMin.x, -distance);
        }
        if (upR != null)
        {
            upR.offsetMin = new Vector2(upR.offsetMin.x, -distance);
        }
    }
    /// <summary>
    /// Mirror of SetUp on the x axis. Outside, the marker sits distance to the left. Inside, it is
    /// pivoted on its left edge at +distance, and its label is pivoted at (0.5, 0.2) and shifted 20
    /// units right. The label shows the rounded height.
    /// </summary>
    public void SetLeft(int distance = 10, bool inside = false)
    {
        var tran = leftTran.GetComponent<RectTransform>();
        tran.anchoredPosition3D = new Vector3(-distance, tran.anchoredPosition3D.y, tran.anchoredPosition3D.z);
        if (inside)
        {
            tran.pivot = new Vector2(0, 0.5f);
            tran.anchoredPosition3D = new Vector3(distance, tran.anchoredPosition3D.y, tran.anchoredPosition3D.z);

            texLeft.rectTransform.pivot = new Vector2(0.5f, 0.2f);
            texLeft.rectTransform.anchoredPosition3D = new Vector3(20, 0, 0);
        }
        leftTran.gameObject.SetActive(true);
        texLeft.text = Mathf.RoundToInt(thisTran.rect.height).ToString();
        if (leftU != null)
        {
            // The right edge of each end piece is set to distance.
            leftU.offsetMax = new Vector2(distance, leftU.offsetMax.y);
        }
        if (leftD != null)
        {
            leftD.offsetMax = new Vector2(distance, leftD.offsetMax.y);
        }
    }
    /// <summary>
    /// Mirror of SetLeft. Outside, the marker sits distance to the right. Inside, it is pivoted on
    /// its right edge at -distance, and its label is pivoted at the bottom with zero offset.
    /// </summary>
    public void SetRight(int distance = 10, bool inside = false)
    {
        var tran = rightTran.GetComponent<RectTransform>();
        tran.anchoredPosition3D = new Vector3(distance, tran.anchoredPosition3D.y, tran.anchoredPosition3D.z);
        if (inside)
        {
            tran.pivot = new Vector2(1, 0.5f);
            tran.anchoredPosition3D = new Vector3(-distance, tran.anchoredPosition3D.y, tran.anchoredPosition3D.z);

            texRight.rectTransform.pivot = new Vector2(0.5f, 0);
            texRight.rectTransform.anchoredPosition3D = Vector3.zero;
        }
        rightTran.gameObject.SetActive(true);
        texRight.text = Mathf.RoundToInt(thisTran.rect.height).ToString();
        if (rightU != null)
        {
            // The left edge of each end piece is set to -distance.
            rightU.offsetMin = new Vector2(-distance, rightU.offsetMin.y);
        }
        if (rightD != null)
        {
            rightD.offsetMin = new Vector2(-distance, rightD.offsetMin.y);
        }
    }
    /// <summary>
    /// Mirror of SetUp. Outside, the marker sits distance below. Inside, it is pivoted on its
    /// bottom edge at +distance, and its label is pivoted at (0.5, 0.2) and shifted 20 units up.
    /// The label shows the rounded width.
    /// </summary>
    public void SetDown(int distance = 10, bool inside = false)
    {
        var tran = downTran.GetComponent<RectTransform>();
        tran.anchoredPosition3D = new Vector3(tran.anchoredPosition3D.x, -distance, tran.anchoredPosition3D.z);
        if (inside)
        {
            tran.pivot = new Vector2(0.5f, 0);
            tran.anchoredPosition3D = new Vector3(tran.anchoredPosition3D.x, distance, tran.anchoredPosition3D.z);

            texDown.rectTransform.pivot = new Vector2(0.5f, 0.2f);
            texDown.rectTransform.anchoredPosition3D = new Vector3(0, 20, 0);
        }
        downTran.gameObject.SetActive(true);
        texDown.text = Mathf.RoundToInt(thisTran.rect.width).ToString();
        if (downL != null)
        {
            // The upper edge of each end piece is set to distance.
            downL.offsetMax = new Vector2(downL.offsetMax.x, distance);
        }
        if (downR != null)
        {
            downR.offsetMax = new Vector2(downR.offsetMax.x, distance);
        }
    }
}
