/*
 * Panel that forwards layout edits for the selected groups to two design controllers. Nine
 * position buttons pick a SpriteAlignment anchor, two buttons align to the upper or lower layer,
 * and optional buttons rotate or delete. Every click is sent to both fcl and arkCtl through ?., so
 * either may be left unassigned. SetShow decides visibility, and listeners are attached once, in
 * Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LaShouSetCtl : MonoBehaviour
{
    public FCLDesignCrl fcl;
    public CoumnArkDesignCtl arkCtl;
    //三角板位置相关
    public Button btnUpLeft;           //上左
    public Button btnUpCenter;         //上中
    public Button btnUpRight;          //上右

    public Button btnCenterLeft;       //中左
    public Button btnCenter;           //中
    public Button btnCenterRight;      //中右

    public Button btnDownLeft;         //下左
    public Button btnDownCenter;       //下中
    public Button btnDownRight;        //下右

    public Button btnUpAlign;          //对齐上层
    public Button btnDownAlign;        //对齐下层

    public InputField offsetX;
    public InputField offsetY;

    public Button btnRot;
    public Button btnDelete;
    /// <summary>
    /// 设置辅材显示隐藏
    /// </summary>
    /// <param name="mgsc"></param>
    public void SetShow(List<ModelGroupCtl> mgsc = null)
    {
        // A null or empty selection hides the panel and sets targets to null, not to an empty
        // list.
        if (mgsc == null || mgsc.Count == 0)
        {
            gameObject.SetActive(false);
            targets = null;
            return;
        }
        targets = mgsc;
        // A non-empty selection is remembered even when the panel then stays hidden because
        // FCLComm.HaveLaShouForSelectMGC returns false.
        gameObject.SetActive(FCLComm.HaveLaShouForSelectMGC(mgsc));
    }
    /// <summary>
    /// Init runs from Start, so it happens on first activation; calling Init again would register
    /// every listener a second time.
    /// </summary>
    private void Start()
    {
        Init();
    }

    public List<ModelGroupCtl> targets = new List<ModelGroupCtl>();

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // All nine-grid and align buttons are dereferenced without null checks and must be
        // assigned; only btnRot and btnDelete are optional.
        btnUpAlign.onClick.AddListener(() =>
        {
            fcl?.SetUpAlign();
            arkCtl?.SetUpAlign();
        });
        btnDownAlign.onClick.AddListener(() =>
        {
            fcl?.SetDownAlign();
            arkCtl?.SetDownAlign();
            
        });
        // Each grid button maps its row and column to the matching SpriteAlignment, for example
        // bottom-right to BottomRight.
        btnUpLeft.onClick.AddListener(() =>
        {
            fcl?.SetLaShouPos(SpriteAlignment.TopLeft);
            arkCtl?.SetLaShouPos(SpriteAlignment.TopLeft);
        });
        btnUpCenter.onClick.AddListener(() =>
        {
            fcl?.SetLaShouPos(SpriteAlignment.TopCenter);
            arkCtl?.SetLaShouPos(SpriteAlignment.TopCenter);
        });
        btnUpRight.onClick.AddListener(() =>
        {
            fcl?.SetLaShouPos(SpriteAlignment.TopRight);
            arkCtl?.SetLaShouPos(SpriteAlignment.TopRight);
        });

        btnCenterLeft.onClick.AddListener(() =>
        {
            fcl?.SetLaShouPos(SpriteAlignment.LeftCenter);
            arkCtl?.SetLaShouPos(SpriteAlignment.LeftCenter);
        });
        btnCenter.onClick.AddListener(() =>
        {
            fcl?.SetLaShouPos(SpriteAlignment.Center);
            arkCtl?.SetLaShouPos(SpriteAlignment.Center);
        });
        btnCenterRight.onClick.AddListener(() =>
        {
            fcl?.SetLaShouPos(SpriteAlignment.RightCenter);
            arkCtl?.SetLaShouPos(SpriteAlignment.RightCenter);
        });

        btnDownCenter.onClick.AddListener(() =>
        {
            fcl?.SetLaShouPos(SpriteAlignment.BottomCenter);
            arkCtl?.SetLaShouPos(SpriteAlignment.BottomCenter);
        });
        btnDownRight.onClick.AddListener(() =>
        {
            fcl?.SetLaShouPos(SpriteAlignment.BottomRight);
            arkCtl?.SetLaShouPos(SpriteAlignment.BottomRight);
        });
        btnDownLeft.onClick.AddListener(() =>
        {
            fcl?.SetLaShouPos(SpriteAlignment.BottomLeft);
            arkCtl?.SetLaShouPos(SpriteAlignment.BottomLeft);
        });
        offsetX.onEndEdit.AddListener((string value) =>
        {
        });
        offsetY.onEndEdit.AddListener((string value) =>
        {
        });

        if (btnRot != null)
        {
            btnRot.onClick.AddListener(() =>
            {
                // Each click passes a fixed 90, so repeated clicks request further 90 degree
                // steps.
                fcl?.SetLaShouRotate(90);
                arkCtl?.SetLaShouRotate(90);
            });
        }

        if (btnDelete != null)
        {
            btnDelete.onClick.AddListener(() =>
            {
                // Delete is sent to both controllers, and the panel itself stays visible until
                // SetShow is called again.
                fcl?.DeleteLaShou();
                arkCtl?.DeleteLaShou();
            });
        }
    }
}
