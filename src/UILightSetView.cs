/*
 * Light settings window for a set of selected lights. Init stores the spot, cengbandeng and other
 * LightData lists together with the LightEffectBase objects, then calls Show. OnShowDo then runs
 * InitUI, which picks tab_type based on which lists have entries, shows the matching filter tabs,
 * and initialises the UILightSetSinge panel with only the lists for that tab. Edits coming back
 * from the panel are applied to every non-null effect using the current tab_type as a filter.
 * Committed edits also raise ActionChangeData with ActionOnChangeModelLight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;



public class UILightSetView : ObjInfoBaseView
{
    /// <summary>
    /// Hides the base class member of the same name. It is cleared on every hide, so a caller must
    /// subscribe again after each Init.
    /// </summary>
    new public Action ActionClose;

    [SerializeField] UIEventItem event_exit;

    [SerializeField] UICheckBox box_light_type_all;
    [SerializeField] UICheckBox box_light_type_spot;
    [SerializeField] UICheckBox box_light_type_cengbandeng;
    [SerializeField] UICheckBox box_light_type_other;


    
    [SerializeField] UILightSetSinge light_info;


    /// <summary>
    /// Init replaces these lists. InitUITab and InitUILightInfo read Count on them without null
    /// checks, so Init must not pass null lists. Only lighteffect is checked for null.
    /// </summary>
    List<LightData> lightdata_spot = new List<LightData>();
    List<LightData> lightdata_cengbandeng = new List<LightData>();
    List<LightData> lightdata_other = new List<LightData>();
    List<LightEffectBase> lighteffect = new List<LightEffectBase>();
    /// <summary>
    /// Starts at the enum's zero value and is not reset on hide, so reopening the view tries to
    /// restore the last tab.
    /// </summary>
    LightEffectBase.LightEffectType tab_type = new LightEffectBase.LightEffectType();
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        InitEvent();

    }


    /// <summary>
    /// Show activates the object and then runs this, so every Init rebuilds the tabs and the panel.
    /// </summary>
    protected override void OnShowDo()
    {
        base.OnShowDo();
        InitUI();
    }

    protected override void OnHideDo()
    {
        base.OnHideDo();
        // Handlers check b_init_ok, so callbacks that arrive after hiding are ignored.
        b_init_ok = false;
        ActionClose = null;
    }

    // main
    public void Init(List<LightData> lightdata_spot, List<LightData> lightdata_cengbandeng, List<LightData> lightdata_other, List<LightEffectBase> lighteffect)
    {
        this.lightdata_spot = lightdata_spot;
        this.lightdata_cengbandeng = lightdata_cengbandeng;
        this.lightdata_other = lightdata_other;
        this.lighteffect = lighteffect;
        Show();
    }

    /// <summary>
    /// The order matters: InitUITab settles tab_type before InitUILightInfo uses it to choose which
    /// lists to pass.
    /// </summary>
    void InitUI()
    {
        b_init_ok = false;
        InitUITab();
        InitUILightInfo();
        InitSize();
        b_init_ok = true;
    }



    /// <summary>
    /// When only one list has entries, only that tab is shown, it is forced selected, and the All
    /// tab stays hidden. When two or more lists have entries, the All tab and one tab per non-empty
    /// list are shown.
    /// </summary>
    void InitUITab() {

        box_light_type_all.gameObject.SetActive(false);

        box_light_type_spot.gameObject.SetActive(false);

        box_light_type_cengbandeng.gameObject.SetActive(false);

        box_light_type_other.gameObject.SetActive(false);


        bool b_spot = lightdata_spot.Count > 0;
        bool b_cengbandeng = lightdata_cengbandeng.Count > 0;
        bool b_other = lightdata_other.Count > 0;
        if (!b_spot && !b_cengbandeng && !b_other)
        {
            return;
        }

        if (b_spot && !b_cengbandeng && !b_other)
        {
            tab_type = LightEffectBase.LightEffectType.e_light_spot;
            box_light_type_spot.gameObject.SetActive(true);
            box_light_type_spot.Init(tab_type == LightEffectBase.LightEffectType.e_light_spot ? CheckBoxType.selected : CheckBoxType.uncheck);
            return;
        }
        if (!b_spot && b_cengbandeng && !b_other)
        {
            tab_type = LightEffectBase.LightEffectType.e_light_cengbandeng;
            box_light_type_cengbandeng.gameObject.SetActive(true);
            box_light_type_cengbandeng.Init(tab_type == LightEffectBase.LightEffectType.e_light_cengbandeng ? CheckBoxType.selected : CheckBoxType.uncheck);
            return;
        }
        if (!b_spot && !b_cengbandeng && b_other)
        {
            tab_type = LightEffectBase.LightEffectType.e_light_other;
            box_light_type_other.gameObject.SetActive(true);
            box_light_type_other.Init(tab_type == LightEffectBase.LightEffectType.e_light_other ? CheckBoxType.selected : CheckBoxType.uncheck);
            return;
        }

        // A tab_type pointing at an empty list falls through spot, then cengbandeng, then other,
        // then all. Example: tab_type is spot, spot is empty, and cengbandeng and other have data.
        // The tab moves to cengbandeng, which has data, so it stays there.
        if (tab_type == LightEffectBase.LightEffectType.e_light_spot && !b_spot )
        {
            tab_type = LightEffectBase.LightEffectType.e_light_cengbandeng;
        }

        if (tab_type == LightEffectBase.LightEffectType.e_light_cengbandeng && !b_cengbandeng)
        {
            tab_type = LightEffectBase.LightEffectType.e_light_other;
        }


       

        // A stale other tab goes straight to all, never back to spot.
        if (tab_type == LightEffectBase.LightEffectType.e_light_other && !b_other)
        {
            tab_type = LightEffectBase.LightEffectType.e_light_all;
        }

        box_light_type_all.gameObject.SetActive(true);
        box_light_type_all.Init(tab_type == LightEffectBase.LightEffectType.e_light_all ? CheckBoxType.selected : CheckBoxType.uncheck);

        if (b_spot)
        {
            box_light_type_spot.gameObject.SetActive(true);
            box_light_type_spot.Init(tab_type == LightEffectBase.LightEffectType.e_light_spot ? CheckBoxType.selected : CheckBoxType.uncheck);
        }
        
        if (b_cengbandeng)
        {
            box_light_type_cengbandeng.gameObject.SetActive(true);
            box_light_type_cengbandeng.Init(tab_type == LightEffectBase.LightEffectType.e_light_cengbandeng ? CheckBoxType.selected : CheckBoxType.uncheck);
        }

        if (b_other)
        {
            box_light_type_other.gameObject.SetActive(true);
            box_light_type_other.Init(tab_type == LightEffectBase.LightEffectType.e_light_other ? CheckBoxType.selected : CheckBoxType.uncheck);
        }


    }


    /// <summary>
    /// Hides the panel when there are no lights at all. For the All tab it passes the full lists.
    /// For a single-type tab it passes only the matching list and null for the rest, so the panel's
    /// lookups and checks see only that type.
    /// </summary>
    void InitUILightInfo() {
        light_info.gameObject.SetActive(false);

        bool b_spot = lightdata_spot.Count > 0;
        bool b_cengbandeng = lightdata_cengbandeng.Count > 0;
        bool b_other = lightdata_other.Count > 0;
        if (!b_spot && !b_cengbandeng && !b_other)
        {
            return;
        }

        CheckBoxType c_runtime_state = CheckRunTimeLightState();
       
        switch (tab_type)
        {
            case LightEffectBase.LightEffectType.e_light_all:
                light_info.gameObject.SetActive(true);
                light_info.Init(tab_type, lightdata_spot, lightdata_cengbandeng, lightdata_other, c_runtime_state);
                break;
            case LightEffectBase.LightEffectType.e_light_spot:
                light_info.gameObject.SetActive(true);
                light_info.Init(tab_type, lightdata_spot, null, null, c_runtime_state);
                break;
            case LightEffectBase.LightEffectType.e_light_cengbandeng:
                light_info.gameObject.SetActive(true);
                light_info.Init(tab_type, null, lightdata_cengbandeng, null, c_runtime_state);
                break;
            case LightEffectBase.LightEffectType.e_light_other:
                light_info.gameObject.SetActive(true);
                light_info.Init(tab_type, null, null, lightdata_other, c_runtime_state);
                break;
        }
    }

    /// <summary>
    /// Turns the two saved runtime flags into a box state for the current tab. For All, both flags
    /// true gives selected, one gives Part_of_the_selected, and none gives uncheck. The spot and
    /// cengbandeng tabs read their own flag, and the other tab is always uncheck.
    /// </summary>
    CheckBoxType CheckRunTimeLightState() {



        bool v_spot = ParConfig.LocalConfig.instance.render_light_runtime_spot;
        bool v_cbd = ParConfig.LocalConfig.instance.render_light_runtime_cbd;
        switch (tab_type)
        {
            case LightEffectBase.LightEffectType.e_light_all:
                if (v_spot && v_cbd)
                {
                    return CheckBoxType.selected;
                }

                if (v_spot || v_cbd)
                {
                    return CheckBoxType.Part_of_the_selected;
                }

                return CheckBoxType.uncheck;

            case LightEffectBase.LightEffectType.e_light_spot:
                if (v_spot)
                {
                    return CheckBoxType.selected;
                }
                return CheckBoxType.uncheck;
            case LightEffectBase.LightEffectType.e_light_cengbandeng:
                if (v_cbd)
                {
                    return CheckBoxType.selected;
                }
                return CheckBoxType.uncheck;
            default:
                return CheckBoxType.uncheck;
        }
    }
    /// <summary>
    /// Runs once from OnAwakeDo. Unlike ActionClose, these handlers stay attached across hide and
    /// show.
    /// </summary>
    void InitEvent()
    {
        light_info.ActionLightEnable = FunActionLightEnable;
        light_info.ActionLightColorIng = FunActionLightColorIng;
        light_info.ActionLightIntensityIng = FunActionLightIntensityIng;
        light_info.ActionLightAngleIng = FunActionLightAngleIng;

        light_info.ActionLightColorEnd = FunActionLightColorEnd;
        light_info.ActionLightIntensityEnd = FunActionLightIntensityEnd;
        light_info.ActionLightAngleEnd = FunActionLightAngleEnd;

        light_info.ActionLightRuntime = FunActionLightRuntime;

        light_info.ActionLightIES = FunActionLightIES;



        box_light_type_all.ActionClick = FunActionClickLightAll;
        box_light_type_spot.ActionClick = FunActionClickLightSpot;
        box_light_type_cengbandeng.ActionClick = FunActionClickLightCengbandeng;
        box_light_type_other.ActionClick = FunActionClickLightOther;

        event_exit.OnClickIcon = FunClickClose;
    }
    void FunClickClose() {
        if (!b_init_ok)
        {
            return;
        }
        ActionClose?.Invoke();
    }




    /// <summary>
    /// Applies the switch to every effect, filtered by the tab, then raises the change event.
    /// </summary>
    void FunActionLightEnable(bool v) {
        if (!b_init_ok)
        {
            return;
        }
        if (lighteffect == null) {
            return;
        }
        for (int i = 0; i < lighteffect.Count; i++) {
            LightEffectBase le = lighteffect[i];      
            if (le == null) {
                continue;
            }
            le.SetLightEnable(v, tab_type);
        }
        ActionChangeData?.Invoke(EditorActionType.ActionOnChangeModelLight, null);
    }

    /// <summary>
    /// Applies the color to the effects without raising ActionChangeData, so live dragging does not
    /// notify listeners.
    /// </summary>
    void FunActionLightColorIng(Color v) {
        if (!b_init_ok)
        {
            return;
        }
        if (lighteffect == null)
        {
            return;
        }
        for (int i = 0; i < lighteffect.Count; i++)
        {
            LightEffectBase le = lighteffect[i];
            if (le == null)
            {
                continue;
            }
            le.SetLightColor(v, tab_type);
        }
    }

    void FunActionLightIntensityIng(int v) {
        if (!b_init_ok)
        {
            return;
        }
        if (lighteffect == null)
        {
            return;
        }
        for (int i = 0; i < lighteffect.Count; i++)
        {
            LightEffectBase le = lighteffect[i];
            if (le == null)
            {
                continue;
            }
            le.SetLightIntensity(v, tab_type);
        }
    }

    void FunActionLightAngleIng(int v) {
        if (!b_init_ok)
        {
            return;
        }
        if (lighteffect == null)
        {
            return;
        }
        for (int i = 0; i < lighteffect.Count; i++)
        {
            LightEffectBase le = lighteffect[i];
            if (le == null)
            {
                continue;
            }
            le.SetLightSpotAngle(v, tab_type);
        }
    }

    /// <summary>
    /// Reapplies the final value through the in-progress path, then raises the change event once.
    /// </summary>
    void FunActionLightColorEnd(Color v)
    {
        if (!b_init_ok)
        {
            return;
        }
        FunActionLightColorIng(v);
        ActionChangeData?.Invoke(EditorActionType.ActionOnChangeModelLight, null);
    }

    void FunActionLightIntensityEnd(int v) {
        if (!b_init_ok)
        {
            return;
        }
        FunActionLightIntensityIng(v);
        ActionChangeData?.Invoke(EditorActionType.ActionOnChangeModelLight, null);
    }

    void FunActionLightAngleEnd(int v) {
        if (!b_init_ok)
        {
            return;
        }
        FunActionLightAngleIng(v);
        ActionChangeData?.Invoke(EditorActionType.ActionOnChangeModelLight, null);
    }


    /// <summary>
    /// Writes the runtime flags for the current tab into the local config: both flags for All, and
    /// neither for the other tab. It then calls InitLight on each non-null effect, and no change
    /// event is raised.
    /// </summary>
    void FunActionLightRuntime(bool b) {
        switch (tab_type)
        {
            case LightEffectBase.LightEffectType.e_light_all:
                ParConfig.LocalConfig.instance.render_light_runtime_spot = b;
                ParConfig.LocalConfig.instance.render_light_runtime_cbd = b;
                break;
            case LightEffectBase.LightEffectType.e_light_spot:
                ParConfig.LocalConfig.instance.render_light_runtime_spot = b;
                break;
            case LightEffectBase.LightEffectType.e_light_cengbandeng:
                ParConfig.LocalConfig.instance.render_light_runtime_cbd = b;
                break;
            default:
                break;
        }

        if (lighteffect == null)
        {
            return;
        }
        for (int i = 0; i < lighteffect.Count; i++)
        {
            LightEffectBase le = lighteffect[i];
            if (le == null)
            {
                continue;
            }
            le.InitLight();
        }
    }

    void FunActionLightIES(BelraDor.BasicComponent v) {
        if (!b_init_ok)
        {
            return;
        }
        if (lighteffect == null)
        {
            return;
        }
        // A null selection becomes -1, the same value the panel's FindLightIES uses to mean no
        // profile.
        int v_id = -1;
        if (v != null) {
            v_id = (int)v.id;
        }

        for (int i = 0; i < lighteffect.Count; i++)
        {
            LightEffectBase le = lighteffect[i];
            if (le == null)
            {
                continue;
            }
            le.SetLightIESID(v_id, tab_type);
        }
        ActionChangeData?.Invoke(EditorActionType.ActionOnChangeModelLight, null);
    }



    /// <summary>
    /// Clicking the current tab does nothing. Any other tab sets tab_type and rebuilds everything,
    /// and InitUITab may move the selection again if that tab's list is empty.
    /// </summary>
    void FunActionClickLightAll()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (tab_type == LightEffectBase.LightEffectType.e_light_all)
        {
            return;
        }
        tab_type = LightEffectBase.LightEffectType.e_light_all;
        InitUI();
    }

    void FunActionClickLightSpot() {
        if (!b_init_ok)
        {
            return;
        }
        if (tab_type == LightEffectBase.LightEffectType.e_light_spot)
        {
            return;
        }
        tab_type = LightEffectBase.LightEffectType.e_light_spot;
        InitUI();
    }


    void FunActionClickLightCengbandeng()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (tab_type == LightEffectBase.LightEffectType.e_light_cengbandeng)
        {
            return;
        }
        tab_type = LightEffectBase.LightEffectType.e_light_cengbandeng;
        InitUI();
    }

    void FunActionClickLightOther()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (tab_type == LightEffectBase.LightEffectType.e_light_other)
        {
            return;
        }
        tab_type = LightEffectBase.LightEffectType.e_light_other;
        InitUI();
    }




}
