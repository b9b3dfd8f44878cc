/*
 * Shows the selection toolbar buttons and turns every click into one HouseSceneCtrlGroupType
 * value. Awake wires each of the 19 buttons to a small handler that passes its enum value to
 * OnClickOne, which raises OnClick when it has a subscriber. The public Init* methods pick the
 * layout for a selection kind. Each first calls HideAll and then shows a fixed or flag-driven
 * subset, so the latest call fully defines what is visible. Callers subscribe to OnClick and
 * choose a layout, and OnDestroy drops the subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UICustomWallCtrlGroup : MonoBehaviour
{
    /// <summary>
    /// Each button below is tied in InitEvent to one enum value, and HideAll and the Init* layouts
    /// control whether it is visible.
    /// </summary>
    [SerializeField]
    private Button btn_Union;
    [SerializeField]
    private Button btn_Split;
    [SerializeField]
    private Button btn_JunFen_sp;
    [SerializeField]
    private Button btn_JunFen_cz;
    [SerializeField]
    private Button btn_Rotate;
    [SerializeField]
    private Button btn_Delete;
    [SerializeField]
    private Button btn_Copy;
    [SerializeField]
    private Button btn_Quanxuan;
    [SerializeField]
    private Button btn_Fanxuan;

    [SerializeField]
    private Button btn_PuManLie;
    [SerializeField]
    private Button btn_PuManHang;
    [SerializeField]
    private Button btn_uv_fill;
    [SerializeField]
    private Button btn_un_uv_fill;
    [SerializeField]
    private Button btn_tongkuan;
    [SerializeField]
    private Button btn_tiqu;
    [SerializeField]
    private Button btn_mirror;
    [SerializeField]
    private Button btn_fanzhuan;
    
    [SerializeField]
    private Button btn_Cancel;
    [SerializeField]
    private Button btn_KuangXuan;
    /// <summary>
    /// Single outlet for every button click; the argument tells which button fired. It is cleared
    /// in OnDestroy.
    /// </summary>
    public System.Action<HouseSceneCtrlGroupType> OnClick;
    private void Awake()
    {
        InitEvent();
    }
    // Start is called before the first frame update
    void Start()
    {

    }
    private void OnDestroy()
    {
        OnClick = null;
    }
    /// <summary>
    /// Every button field is dereferenced here without a null check, so all 19 must be assigned in
    /// the inspector before Awake. Otherwise this throws NullReferenceException and the listeners
    /// after the failing line are never added.
    /// </summary>
    private void InitEvent()
    {
        btn_Union.onClick.AddListener(OnClickUnion);
        btn_Split.onClick.AddListener(OnClickSplit);
        btn_JunFen_sp.onClick.AddListener(OnClickJunFenSP);
        btn_JunFen_cz.onClick.AddListener(OnClickJunFenCZ);
        btn_Delete.onClick.AddListener(OnClickDelete);
        btn_Rotate.onClick.AddListener(OnClickRotate);
        btn_Copy.onClick.AddListener(OnClickCopy);
        btn_Quanxuan.onClick.AddListener(OnClickQuanxuan);
        btn_Fanxuan.onClick.AddListener(OnClickFanxuan);
        btn_PuManLie.onClick.AddListener(OnClickPuManLie);
        btn_PuManHang.onClick.AddListener(OnClickPuManHang);
        btn_uv_fill.onClick.AddListener(OnClickUVFill);
        btn_un_uv_fill.onClick.AddListener(OnClickUnUVFill);
        btn_tongkuan.onClick.AddListener(OnClickTongKuan);
        btn_tiqu.onClick.AddListener(OnClickTiQu);
        btn_mirror.onClick.AddListener(OnClickMirror);
        btn_fanzhuan.onClick.AddListener(OnClickFanZhuan);
        
        btn_Cancel.onClick.AddListener(OnClickCancel);
        btn_KuangXuan.onClick.AddListener(OnClickKuangXuan);
    }

    private void OnClickKuangXuan()
    {
        OnClickOne(HouseSceneCtrlGroupType.kuangxuan);
    }

    private void OnClickCancel()
    {
        OnClickOne(HouseSceneCtrlGroupType.cancel);
    }

    private void OnClickFanZhuan()
    {
        OnClickOne(HouseSceneCtrlGroupType.fanzhuan);
    }

    private void OnClickMirror()
    {
        OnClickOne(HouseSceneCtrlGroupType.mirror);
    }
    private void OnClickTiQu()
    {
        OnClickOne(HouseSceneCtrlGroupType.tiqu);
    }
    private void OnClickTongKuan()
    {
        OnClickOne(HouseSceneCtrlGroupType.tongkuan);
    }
    private void OnClickUnUVFill()
    {
        OnClickOne(HouseSceneCtrlGroupType.un_uv_fill);
    }
    private void OnClickUVFill()
    {
        OnClickOne(HouseSceneCtrlGroupType.uv_fill);
    }

    /// <summary>
    /// Button and enum names do not always match: Quanxuan sends choose_all, Fanxuan sends
    /// fan_xuan.
    /// </summary>
    private void OnClickQuanxuan()
    {
        OnClickOne(HouseSceneCtrlGroupType.choose_all);
    }

    private void OnClickFanxuan()
    {
        OnClickOne(HouseSceneCtrlGroupType.fan_xuan);
    }

    private void OnClickPuManLie()
    {
        OnClickOne(HouseSceneCtrlGroupType.puman_lie);
    }

    private void OnClickPuManHang()
    {
        OnClickOne(HouseSceneCtrlGroupType.puman_hang);
    }

    
    private void OnClickUnion()
    {
        OnClickOne(HouseSceneCtrlGroupType.union);
    }

    private void OnClickSplit()
    {
        OnClickOne(HouseSceneCtrlGroupType.split);
    }

    private void OnClickJunFenSP()
    {
        OnClickOne(HouseSceneCtrlGroupType.junfen_sp);
    }

    private void OnClickJunFenCZ()
    {
        OnClickOne(HouseSceneCtrlGroupType.junfen_cz);
    }

    /// <summary>
    /// btn_Delete sends shanchu rather than an enum value named after the button.
    /// </summary>
    private void OnClickDelete()
    {
        OnClickOne(HouseSceneCtrlGroupType.shanchu);
    }
    private void OnClickRotate()
    {
        OnClickOne(HouseSceneCtrlGroupType.rotate);
    }
    private void OnClickCopy()
    {
        OnClickOne(HouseSceneCtrlGroupType.copy);
    }

    /// <summary>
    /// Despite its name, b chooses shown (true) or hidden (false). A null button is skipped, so the
    /// layouts tolerate unassigned fields even though InitEvent does not.
    /// </summary>
    private void HideSinge(Button btn, bool b)
    {
        if (btn == null) return;
        btn.gameObject.SetActive(b);
    }

    /// <summary>
    /// Hides all 19 buttons, so each layout below starts from an empty bar and only lists what it
    /// shows.
    /// </summary>
    private void HideAll()
    {
        HideSinge(btn_Union, false);
        HideSinge(btn_Split, false);
        HideSinge(btn_JunFen_sp, false);
        HideSinge(btn_JunFen_cz, false);
        HideSinge(btn_Delete, false);
        HideSinge(btn_Rotate, false);
        HideSinge(btn_Copy,false);
        HideSinge(btn_Quanxuan,false);
        HideSinge(btn_Fanxuan,false);
        HideSinge(btn_PuManLie,false);
        HideSinge(btn_PuManHang,false);
        HideSinge(btn_uv_fill,false);
        HideSinge(btn_un_uv_fill,false);
        HideSinge(btn_tongkuan,false);
        HideSinge(btn_tiqu,false);
        HideSinge(btn_mirror,false);
        HideSinge(btn_fanzhuan,false);
        HideSinge(btn_KuangXuan,false);
        HideSinge(btn_Cancel,false);
    }

    /// <summary>
    /// Shows only Delete, Quanxuan, Fanxuan, KuangXuan and Cancel.
    /// </summary>
    public void InitChooseCustomLine2D()
    {
        HideAll();
        HideSinge(btn_Delete, true);
        HideSinge(btn_Quanxuan,true);
        HideSinge(btn_Fanxuan,true);
        HideSinge(btn_KuangXuan,true);
        HideSinge(btn_Cancel,true);
    }

    /// <summary>
    /// Flag-driven 2D layout. Quanxuan, Fanxuan, Rotate, KuangXuan and Cancel are always shown, and
    /// each flag shows its own button. The exception is b_can_zoomuv, which shows or hides uv_fill
    /// and un_uv_fill together. PuManLie and PuManHang stay hidden. For example, passing every flag
    /// as false leaves exactly those five fixed buttons.
    /// </summary>
    public void InitChooseCustom2D(bool b_union, 
        bool b_split, 
        bool b_junfen_sp, 
        bool b_junfen_cz, 
        bool b_show_delete,
        bool b_tongkuan,
        bool b_tiqu,
        bool b_mirror,
        bool b_fanzhuan,
        bool b_copy,
        bool b_can_zoomuv
    )
    {
        HideAll();
        HideSinge(btn_Union, b_union);
        HideSinge(btn_Split, b_split);
        HideSinge(btn_JunFen_sp, b_junfen_sp);
        HideSinge(btn_JunFen_cz, b_junfen_cz);
        HideSinge(btn_Quanxuan,true);
        HideSinge(btn_Fanxuan,true);
        HideSinge(btn_uv_fill, b_can_zoomuv);
        HideSinge(btn_un_uv_fill, b_can_zoomuv);
        HideSinge(btn_Delete, b_show_delete);
        HideSinge(btn_Rotate, true);
        HideSinge(btn_tongkuan, b_tongkuan);
        HideSinge(btn_tiqu, b_tiqu);
        HideSinge(btn_mirror,b_mirror);
        HideSinge(btn_fanzhuan,b_fanzhuan);
        HideSinge(btn_Copy, b_copy);
        HideSinge(btn_KuangXuan,true);
        HideSinge(btn_Cancel,true);
    }

    /// <summary>
    /// Produces the same eight-button layout as InitChooseOpenLinePX2D: Quanxuan, Fanxuan, Delete,
    /// mirror, fanzhuan, Copy, KuangXuan and Cancel.
    /// </summary>
    public void InitChooseCloseLinePX2D()
    {
        HideAll();
        HideSinge(btn_Quanxuan,true);
        HideSinge(btn_Fanxuan,true);
        HideSinge(btn_Delete, true);
        HideSinge(btn_mirror,true);
        HideSinge(btn_fanzhuan,true);
        HideSinge(btn_Copy, true);
        HideSinge(btn_KuangXuan,true);
        HideSinge(btn_Cancel,true);
    }

    public void InitChooseOpenLinePX2D()
    {
        HideAll();
        HideSinge(btn_Quanxuan,true);
        HideSinge(btn_Fanxuan,true);
        HideSinge(btn_Delete, true);
        HideSinge(btn_mirror,true);
        HideSinge(btn_fanzhuan,true);
        HideSinge(btn_Copy, true);
        HideSinge(btn_KuangXuan,true);
        HideSinge(btn_Cancel,true);
    }

    /// <summary>
    /// Differs from InitChooseHang2D only in showing PuManLie instead of PuManHang. KuangXuan is
    /// not offered in either.
    /// </summary>
    public void InitChooseLie2D()
    {
        HideAll();
        HideSinge(btn_Quanxuan,true);
        HideSinge(btn_PuManLie,true);
        HideSinge(btn_Fanxuan,true);
        HideSinge(btn_Cancel,true);
    }
    public void InitChooseHang2D()
    {
        HideAll();
        HideSinge(btn_Quanxuan,true);
        HideSinge(btn_PuManHang,true);
        HideSinge(btn_Fanxuan,true);
        HideSinge(btn_Cancel,true);
    }

    /// <summary>
    /// 3D counterpart of InitChooseCustom2D, with the same always-on Quanxuan, Fanxuan, Rotate and
    /// Cancel but no KuangXuan. Copy, tiqu, mirror and fanzhuan have no flags here, so they stay
    /// hidden. b_show_fill_uv drives both UV buttons together.
    /// </summary>
    public void InitChooseCustom3D(bool b_union, bool b_split, bool b_junfen_sp, bool b_junfen_cz, bool b_show_delete, bool b_show_fill_uv, bool b_tongkuan)
    {
        HideAll();
        HideSinge(btn_Union, b_union);
        HideSinge(btn_Split, b_split);
        HideSinge(btn_JunFen_sp, b_junfen_sp);
        HideSinge(btn_JunFen_cz, b_junfen_cz);
        HideSinge(btn_Quanxuan,true);
        HideSinge(btn_Fanxuan,true);
        HideSinge(btn_uv_fill, b_show_fill_uv);
        HideSinge(btn_un_uv_fill, b_show_fill_uv);
        HideSinge(btn_Delete, b_show_delete);
        HideSinge(btn_Rotate, true);
        HideSinge(btn_tongkuan, b_tongkuan);
        HideSinge(btn_Cancel,true);
    }
    /// <summary>
    /// The only layout without a Cancel button; it shows Rotate, Quanxuan, Fanxuan and KuangXuan.
    /// </summary>
    public void InitPolygonZhenLieItem2D()
    {
        HideAll();
        HideSinge(btn_Rotate, true);
        HideSinge(btn_Quanxuan,true);
        HideSinge(btn_Fanxuan,true);
        HideSinge(btn_KuangXuan,true);
    }
    /// <summary>
    /// Shows nine buttons, with tongkuan always on, but no Rotate, Union, Split or UV buttons.
    /// </summary>
    public void InitSubPlane2D()
    {
        HideAll();
        HideSinge(btn_mirror,true);
        HideSinge(btn_fanzhuan,true);
        HideSinge(btn_Quanxuan,true);
        HideSinge(btn_Fanxuan,true);
        HideSinge(btn_KuangXuan,true);
        HideSinge(btn_Delete,true);
        HideSinge(btn_Copy,true);
        HideSinge(btn_Cancel,true);
        HideSinge(btn_tongkuan,true);
    }

    /// <summary>
    /// The null check makes a click a no-op when nothing has subscribed.
    /// </summary>
    private void OnClickOne(HouseSceneCtrlGroupType t)
    {
        if (OnClick != null)
        {
            OnClick(t);
        }
    }
}
