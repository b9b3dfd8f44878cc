/*
 * Hosts the editing panels of the recording screen and decides which of them to show for the
 * current selection. Init takes the data and a RecordType state. InitUI then lets the panel take
 * clicks only in the free state, hides the whole panel while exporting, and otherwise rebuilds
 * each sub-panel. Each helper first hides its panel and shows it again only when its selection
 * rule holds, so a panel from an earlier selection never stays visible. Awake routes every
 * sub-panel's ActionCtrl to one handler, which forwards commands upward once initialisation has
 * finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class UIVideoRecordRight : MonoBehaviour
{
    public Action<UIVideoRecordCustom.RecordCtrl,List<object>> ActionCtrl = null;

    [SerializeField] CanvasGroup canvasGroup;
    [SerializeField] UIVideoRecordParsVideo ui_video;
    [SerializeField] UIVideoRecordParsGlobal ui_global;
    [SerializeField] UIVideoRecordParsCurentSinge ui_singe;
    [SerializeField] UIVideoRecordParsCurentViewNode ui_viewnode;
    [SerializeField] UIVideoRecordParsCurentAniFramerate ui_ani_framerate;
    [SerializeField] UIVideoRecordParsSunNode ui_sun_node;
    UIVideoRecordCustom.RecordType state;
    VideoRecord.RecordData data=null;
    bool b_init_ok = false;
    void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionCtrl = null;
    }
    public void Init(VideoRecord.RecordData data, UIVideoRecordCustom.RecordType state)
    {
        this.data = data;
        this.state = state;
        InitUI();
    }
    void InitUI()
    {
        b_init_ok = false;
        // Outside the free state the panel can stay visible but ignores pointer input.
        canvasGroup.blocksRaycasts = state == UIVideoRecordCustom.RecordType.free;
        if (state == UIVideoRecordCustom.RecordType.exporting)
        {
            // While exporting, the sub-panels are not re-initialised; they keep their previous
            // contents until Init is called with another state.
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            InitUISinge();
            InitUIViewNode();
            InitUIAniFramerate();
            InitUISunNode();
            InitUIGlobal();
            InitUIVidel();
        }
        b_init_ok = true;
    }
    /// <summary>
    /// The group panel shows only when a view group is chosen and neither a view nor an animation
    /// entry is. A chosen animation entry takes precedence over a view, and a view over a group.
    /// </summary>
    void InitUISinge()
    {
        ui_singe.gameObject.SetActive(false);
        if (data == null)
            return;
        if (data.GetChooseView() != null)
            return;
        if (data.GetChooseAniSinge() != null)
            return;
        if (data.GetChooseViewGroup() == null)
            return;
        ui_singe.gameObject.SetActive(true);
        ui_singe.Init(data.GetChooseViewGroup());
    }
    void InitUIViewNode()
    {
        ui_viewnode.gameObject.SetActive(false);
        if (data == null)
            return;
        if (data.GetChooseAniSinge() != null)
            return;
        if (data.GetChooseView() == null)
            return;
        ui_viewnode.gameObject.SetActive(true);
        ui_viewnode.Init(data.GetChooseView());
    }

    void InitUIAniFramerate()
    {
        ui_ani_framerate.gameObject.SetActive(false);
        if (data == null)
            return;
        if (data.GetChooseAniSinge() == null)
            return;
        // The chosen animation entry picks a panel by its type: a RecordDataAniSingeMesh opens
        // this frame panel, a RecordDataAniSingeSun opens the sun panel below, and any other type
        // opens neither.
        VideoRecord.RecordDataAniSingeMesh ani_mesh = data.GetChooseAniSinge() as VideoRecord.RecordDataAniSingeMesh;
        if (ani_mesh == null)
            return;
        ui_ani_framerate.gameObject.SetActive(true);
        ui_ani_framerate.Init(ani_mesh);
    }

    void InitUISunNode()
    {
        ui_sun_node.gameObject.SetActive(false);
        if (data == null)
            return;
        if (data.GetChooseAniSinge() == null)
            return;
        VideoRecord.RecordDataAniSingeSun ani_singe = data.GetChooseAniSinge() as VideoRecord.RecordDataAniSingeSun;
        if (ani_singe == null)
            return;
        ui_sun_node.gameObject.SetActive(true);
        ui_sun_node.Init(ani_singe);
    }

    /// <summary>
    /// The global settings panel is shown whenever there is data, whatever is selected.
    /// </summary>
    void InitUIGlobal()
    {
        ui_global.gameObject.SetActive(false);
        if (data == null)
            return;
        ui_global.gameObject.SetActive(true);
        ui_global.Init(data);
    }
    void InitUIVidel()
    {
        ui_video.gameObject.SetActive(false);
        if (data == null)
            return;
        if (data.GetChooseAni() == null)
            return;
        // The video list needs the chosen animation to be a RecordDataAniModel that also passes
        // CheckHaveVideo.
        VideoRecord.RecordDataAniModel ani_mesh = data.GetChooseAni() as VideoRecord.RecordDataAniModel;
        if (ani_mesh == null)
            return;
        if (!ani_mesh.CheckHaveVideo())
            return;
        ui_video.gameObject.SetActive(true);
        ui_video.Init(ani_mesh);
    }

    void InitEvent()
    {

        ui_video.ActionCtrl = FunActionCtrl;
        ui_singe.ActionCtrl = FunActionCtrl;
        ui_viewnode.ActionCtrl = FunActionCtrl;
        ui_ani_framerate.ActionCtrl = FunActionCtrl;
        ui_global.ActionCtrl = FunActionCtrl;
        ui_sun_node.ActionCtrl = FunActionCtrl;
    }
    void FunActionCtrl(UIVideoRecordCustom.RecordCtrl t, List<object> pars)
    {
        if (!b_init_ok)
            return;
        ActionCtrl?.Invoke(t, pars);
    }
}
