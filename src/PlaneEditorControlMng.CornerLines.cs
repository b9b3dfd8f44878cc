/*
 * Applies editor property changes to lists of selected 2D draw objects: custom light strip and
 * edge-bar light settings, offsets, jigsaw parameters, YinJiao and YangJiao corner lines, edge-bar
 * profile type and size, cut-area width and height, and PX width and height. Most methods look at
 * the first element to choose a concrete type, cast each element with as, and skip any element
 * that is null or of the other type, so a mixed selection is only partly changed. The per-object
 * work is forwarded to each element's own setter; the manager decides when to rebuild and when to
 * report the change. Most geometry commands call InitKits (InitPXs for PX objects) and then
 * OnChangeData only if some element changed, while the light setters call OnChangeData only when
 * b_his is true. The offset and cut-area commands first group the selected areas by the kit from
 * IGetKit, so that each kit is handled once.
 */
using Data;
using Data.Common;
using GLDraw;
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.XR.ARFoundation;

public partial class PlaneEditorControlMng : EditorControlMng
{
    #region 自定义灯带

    /// <summary>
    /// Applies color, intensity and range through the three MngChangeCustomLightLDD setters, each
    /// called with b_his false, so the whole change is followed by at most one OnChangeData(false,
    /// false), made here when b_his is true.
    /// </summary>
    public void MngChangeCustomLightLDD(List<GLDrawObj2D> target, Color _color, int _intensity, int _range,bool b_his)
    {
        MngChangeCustomLightLDDColor(target, _color,false);
        MngChangeCustomLightLDDIntensity(target, _intensity,false);
        MngChangeCustomLightLDDRange(target, _range,false);

        if(b_his)
        {
            OnChangeData(false, false);
        }
    }

    /// <summary>
    /// Switches the custom light strip on or off. The first element picks the branch: a
    /// GLDrawObj2DPlaneAre first sets only elements of that type, and a GLDrawObj2DPlaneLineCut
    /// first sets only line cuts. When b_his is true, OnChangeData(true, false) runs after the loop
    /// even if nothing matched, for example when target[0] is null.
    /// </summary>
    public void MngChangeCustomLightLDDState(List<GLDrawObj2D> target, bool v, bool b_his)
    {
        // A null or empty list returns before OnChangeData, so b_his has no effect for such input.
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];

        if (type is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null)
                {
                    continue;
                }
                var tar = target[i] as GLDrawObj2DPlaneAre;
                if (tar == null)
                {
                    continue;
                }
                tar.SetCustomLightLDD(v);
            }
        }
        else if (type is GLDrawObj2DPlaneLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null)
                {
                    continue;
                }
                var tar = target[i] as GLDrawObj2DPlaneLineCut;
                if (tar == null)
                {
                    continue;
                }
                tar.SetCustomLightLDD(v);
            }
        }

        if (b_his)
        {
            OnChangeData(true, false);
        }
    }

    #endregion

    #region 自定义灯带 光条

    /// <summary>
    /// Sets the edge-bar color on every target matching the first element's type, with the same
    /// dispatch as MngChangeCustomLightLDDState; b_his again adds one OnChangeData(true, false)
    /// after the loop.
    /// </summary>
    public void MngChangeCustomLightEdgeBarColor(List<GLDrawObj2D> target, Color _color, bool b_his)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];

        if (type is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null)
                {
                    continue;
                }
                var tar = target[i] as GLDrawObj2DPlaneAre;
                if (tar == null)
                {
                    continue;
                }
                tar.SetCustomLightEdgeBarColor(_color);
            }
        }
        else if (type is GLDrawObj2DPlaneLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null)
                {
                    continue;
                }
                var tar = target[i] as GLDrawObj2DPlaneLineCut;
                if (tar == null)
                {
                    continue;
                }
                tar.SetCustomLightEdgeBarColor(_color);
            }
        }

        if (b_his)
        {
            OnChangeData(true, false);
        }
    }

    /// <summary>
    /// Same dispatch as the color setter; the integer intensity is passed to
    /// SetCustomLightEdgeBarIntensity as given, with no range check in this method.
    /// </summary>
    public void MngChangeCustomLightEdgeBarIntensity(List<GLDrawObj2D> target, int _intensity, bool b_his)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];

        if (type is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null)
                {
                    continue;
                }
                var tar = target[i] as GLDrawObj2DPlaneAre;
                if (tar == null)
                {
                    continue;
                }
                tar.SetCustomLightEdgeBarIntensity(_intensity);
            }
        }
        else if (type is GLDrawObj2DPlaneLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null)
                {
                    continue;
                }
                var tar = target[i] as GLDrawObj2DPlaneLineCut;
                if (tar == null)
                {
                    continue;
                }
                tar.SetCustomLightEdgeBarIntensity(_intensity);
            }
        }

        if (b_his)
        {
            OnChangeData(true, false);
        }
    }

    /// <summary>
    /// Same dispatch again for the range value, which reaches SetCustomLightEdgeBarRange unchanged.
    /// </summary>
    public void MngChangeCustomLightEdgeBarRange(List<GLDrawObj2D> target, int _range, bool b_his)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];

        if (type is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null)
                {
                    continue;
                }
                var tar = target[i] as GLDrawObj2DPlaneAre;
                if (tar == null)
                {
                    continue;
                }
                tar.SetCustomLightEdgeBarRange(_range);
            }
        }
        else if (type is GLDrawObj2DPlaneLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null)
                {
                    continue;
                }
                var tar = target[i] as GLDrawObj2DPlaneLineCut;
                if (tar == null)
                {
                    continue;
                }
                tar.SetCustomLightEdgeBarRange(_range);
            }
        }

        if (b_his)
        {
            OnChangeData(true, false);
        }
    }

    /// <summary>
    /// Combines the three edge-bar setters, each called with b_his false so none of them reports on
    /// its own; one OnChangeData(false, false) follows when b_his is true. Because those setters
    /// return quietly on a null or empty list, this final call still runs for such input. The
    /// combined call passes false as the first argument, where the single setters pass true.
    /// </summary>
    public void MngChangeCustomLightEdgeBar(List<GLDrawObj2D> target, Color _color, int _intensity, int _range, bool b_his)
    {
        MngChangeCustomLightEdgeBarColor(target, _color,false);
        MngChangeCustomLightEdgeBarIntensity(target, _intensity,false);
        MngChangeCustomLightEdgeBarRange(target, _range,false);

        if (b_his)
        {
            OnChangeData(false, false);
        }
    }

    /// <summary>
    /// Turns the edge-bar light on or off with the same first-element dispatch; a target[0] of
    /// neither type leaves every element unchanged but still reaches OnChangeData when b_his is
    /// true.
    /// </summary>
    public void MngChangeCustomLightEdgeBarState(List<GLDrawObj2D> target, bool v, bool b_his)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];

        if (type is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null)
                {
                    continue;
                }
                var tar = target[i] as GLDrawObj2DPlaneAre;
                if (tar == null)
                {
                    continue;
                }
                tar.SetCustomLightEdgeBar(v);
            }
        }
        else if (type is GLDrawObj2DPlaneLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null)
                {
                    continue;
                }
                var tar = target[i] as GLDrawObj2DPlaneLineCut;
                if (tar == null)
                {
                    continue;
                }
                tar.SetCustomLightEdgeBar(v);
            }
        }


        if (b_his)
        {
            OnChangeData(true, false);
        }
    }

    #endregion

    #region 墙偏移

    /// <summary>
    /// Applies offset v to selected GLDrawObj2DPlaneAre objects, grouped by kit. Any other
    /// first-element type leaves b false, so nothing is rebuilt. The callback receives the list
    /// from NewPlaneMeshKit.RootOffset and is called only when something changed and a root offset
    /// took place.
    /// </summary>
    public void FunActionCmd_Plane_ChangeOffset(List<GLDrawObj2D> target, int v,Action<List<DBase>> callback)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];

        // b records whether any element changed; it gates InitKits, OnChangeData and the callback.
        bool b = false;

        // Each RootOffset call overwrites keep, so if several kits each have a single selected
        // root, only the list from the kit enumerated last reaches the callback.
        List<DBase> keep = null;

        if (type is GLDrawObj2DPlaneAre)
        {
            // Grouping by kit lets a kit with one selected area be told apart from a kit with
            // several; areas whose IGetKit returns null are dropped here.
            Dictionary<NewPlaneMeshKit, List<GLDrawObj2DPlaneAre>> mng_data = new Dictionary<NewPlaneMeshKit, List<GLDrawObj2DPlaneAre>>();

            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneAre;
                if (tar != null)
                {
                    var kit = tar.IGetKit();
                    if (kit != null)
                    {
                        if (mng_data.ContainsKey(kit))
                        {
                            mng_data[kit].Add(tar);
                        }
                        else
                        {
                            mng_data.Add(kit,new List<GLDrawObj2DPlaneAre>() { tar });
                        }
                    }
                }
            }

            // Returning here skips InitKits and OnChangeData when no selected area belongs to a
            // kit.
            if (mng_data.Count == 0)
            {
                return;
            }

            foreach (var data in mng_data)
            {
                var kit = data.Key;
                var data_tars = data.Value;

                if (kit != null && data_tars != null && data_tars.Count > 0)
                {
                    // With exactly one selected area in the kit, a root area offsets the whole kit
                    // through RootOffset and sets b without checking a result; a non-root area
                    // uses its own SetOffset, whose return value decides b.
                    if (data_tars.Count == 1)
                    {
                        var tar_data = data_tars[0];

                        if (tar_data == null)
                        {
                            return;
                        }

                        if (tar_data.CheckIsRoot())
                        {
                            keep = NewPlaneMeshKit.RootOffset(kit,v);
                            b = true;
                        }
                        else
                        {
                            if(tar_data.SetOffset(v))
                            {
                                b = true;
                            }
                        }
                    }
                    else
                    {
                        // With two or more areas from the same kit, each uses SetOffset, even a
                        // root area, so RootOffset is not called for that kit. Example: selecting
                        // a kit's root and one child applies SetOffset(v) to both.
                        for (int i = 0; i < data_tars.Count; i++)
                        {
                            var tar_data = data_tars[i];

                            if (tar_data != null)
                            {
                                if (tar_data.SetOffset(v))
                                {
                                    b = true;
                                }
                            }
                        }
                    }
                }
            }

            
        }

        // InitKits runs once for the whole list after every kit has been processed, and the
        // callback runs only after OnChangeData.
        if (b)
        {
            InitKits(target);
            OnChangeData(false, false);

            if (keep != null && callback != null)
            {
                callback(keep);
            }
        }
    }

    public void FunActionCmd_Plane_ChangeOffset(List<GLDrawObj3D> target, int v)
    {

    }

    #endregion

    #region 拼接

    /// <summary>
    /// Sends the jigsaw parameter string v to each GLDrawObj2DPlaneAre; other first-element types
    /// change nothing. InitKits and OnChangeData run only if at least one SetJigsawPar call returns
    /// true, so when every call returns false nothing is rebuilt.
    /// </summary>
    public void FunActionCmd_Plane_ChangeJigsawPar(List<GLDrawObj2D> target, string v)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];

        bool b = false;

        if (type is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneAre;
                if (tar != null)
                {
                    if (tar.SetJigsawPar(v))
                    {
                        b = true;
                    }
                }
            }
        }

        if (b)
        {
            InitKits(target);
            OnChangeData(false, false);
        }
    }

    public void FunActionCmd_Plane_ChangeJigsawPar(List<GLDrawObj3D> target, string v)
    {

    }

    #endregion

    #region 阴角线
    /// <summary>
    /// Adds YinJiao when v is true and deletes it when false, on each target matching the first
    /// element's type. AddYinJiao and DeleteYinJiao give no result that is checked, so b turns true
    /// for any matched element, whatever the call did, and the kits are rebuilt.
    /// </summary>
    public void FunActionCmd_House_ChangeYJXHave(List<GLDrawObj2D> target, bool v)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];

        bool b = false;

        if (type is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneAre;
                if (tar != null)
                {
                    if (v)
                    {
                        tar.AddYinJiao();
                    }
                    else
                    {
                        tar.DeleteYinJiao();
                    }

                    b = true;
                }
            }
        }
        else if (type is GLDrawObj2DPlaneLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneLineCut;
                if (tar != null)
                {
                    if (v)
                    {
                        tar.AddYinJiao();
                    }
                    else
                    {
                        tar.DeleteYinJiao();
                    }
                    b = true;
                }
            }
        }

        if (b)
        {
            InitKits(target);
            OnChangeData(false, false);
        }
    }

    public void FunActionCmd_House_ChangeYJXHave(List<GLDrawObj3D> target, bool v)
    {

    }

    /// <summary>
    /// Same pattern as FunActionCmd_House_ChangeYJXHave, but with AddYangJiao and DeleteYangJiao;
    /// any matched element leads to InitKits and OnChangeData.
    /// </summary>
    public void FunActionCmd_House_ChangeYangJXHave(List<GLDrawObj2D> target, bool v)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];

        bool b = false;

        if (type is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneAre;
                if (tar != null)
                {
                    if (v)
                    {
                        tar.AddYangJiao();
                    }
                    else
                    {
                        tar.DeleteYangJiao();
                    }

                    b = true;
                }
            }
        }
        else if (type is GLDrawObj2DPlaneLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneLineCut;
                if (tar != null)
                {
                    if (v)
                    {
                        tar.AddYangJiao();
                    }
                    else
                    {
                        tar.DeleteYangJiao();
                    }

                    b = true;
                }
            }
        }

        if (b)
        {
            InitKits(target);
            OnChangeData(false, false);
        }
    }

    public void FunActionCmd_House_ChangeYangJXHave(List<GLDrawObj3D> target, bool v)
    {
        
    }


    /// <summary>
    /// Passes width v to ChangeYinJiaoWidth on each matching target; the call has no result to
    /// check, so a single matched element is enough to trigger the rebuild.
    /// </summary>
    public void FunActionCmd_House_ChangeYJXWidth(List<GLDrawObj2D> target, int v)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];

        bool b = false;

        if (type is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneAre;
                if (tar != null)
                {
                    tar.ChangeYinJiaoWidth(v);
                    b = true;
                }
            }
        }
        else if (type is GLDrawObj2DPlaneLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneLineCut;
                if (tar != null)
                {
                    tar.ChangeYinJiaoWidth(v);
                    b = true;
                }
            }
        }

        if (b)
        {
            InitKits(target);
            OnChangeData(false, false);
        }
    }

    /// <summary>
    /// Height counterpart of FunActionCmd_House_ChangeYJXWidth, calling ChangeYinJiaoHeight with
    /// the same first-element dispatch and a rebuild whenever any element matches.
    /// </summary>
    public void FunActionCmd_House_ChangeYJXHeight(List<GLDrawObj2D> target, int v)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];

        bool b = false;

        if (type is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneAre;
                if (tar != null)
                {
                    tar.ChangeYinJiaoHeight(v);
                    b = true;
                }
            }
        }
        else if (type is GLDrawObj2DPlaneLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneLineCut;
                if (tar != null)
                {
                    tar.ChangeYinJiaoHeight(v);
                    b = true;
                }
            }
        }

        if (b)
        {
            InitKits(target);
            OnChangeData(false, false);
        }
    }

    /// <summary>
    /// Width setter for YangJiao with the same dispatch; b is set by a type match, not by anything
    /// ChangeYangJiaoWidth reports.
    /// </summary>
    public void FunActionCmd_House_ChangeYangJXWidth(List<GLDrawObj2D> target, int v)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];

        bool b = false;

        if (type is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneAre;
                if (tar != null)
                {
                    tar.ChangeYangJiaoWidth(v);
                    b = true;
                }
            }
        }
        else if (type is GLDrawObj2DPlaneLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneLineCut;
                if (tar != null)
                {
                    tar.ChangeYangJiaoWidth(v);
                    b = true;
                }
            }
        }

        if (b)
        {
            InitKits(target);
            OnChangeData(false, false);
        }
    }

    /// <summary>
    /// Height setter for YangJiao; like the other corner-line size setters, it rebuilds the kits
    /// whenever at least one target matches the first element's type.
    /// </summary>
    public void FunActionCmd_House_ChangeYangJXHeight(List<GLDrawObj2D> target, int v)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];

        bool b = false;

        if (type is GLDrawObj2DPlaneAre)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneAre;
                if (tar != null)
                {
                    tar.ChangeYangJiaoHeight(v);
                    b = true;
                }
            }
        }
        else if (type is GLDrawObj2DPlaneLineCut)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneLineCut;
                if (tar != null)
                {
                    tar.ChangeYangJiaoHeight(v);
                    b = true;
                }
            }
        }

        if (b)
        {
            InitKits(target);
            OnChangeData(false, false);
        }
    }

    #endregion

    #region 罩套

    /// <summary>
    /// Changes the edge-bar profile type. Unlike the methods above, each element is checked for its
    /// own type, so a mixed list of GLDrawObj2DPlaneLineCut and GLDrawObj2DPlaneAre objects is
    /// handled in full, and a null first element does not stop the rest. Only elements whose
    /// ChangeEdgeBarType returns true set b and trigger InitKits and OnChangeData.
    /// </summary>
    public void FunActionCmd_Common_ChangeGTType(List<GLDrawObj2D> target, int v)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }

        bool b = false;
        for (int i = 0; i < target.Count; i++)
        {
            if(target[i]is GLDrawObj2DPlaneLineCut)
            {
                var tar = target[i]as GLDrawObj2DPlaneLineCut;
                if(tar != null)
                {
                    // v is cast directly to EdgeBarProfileType; a C# enum cast does not check that
                    // the number names a defined member, so any int value is passed on.
                    if(tar.ChangeEdgeBarType((EdgeBarProfileType)v))
                    {
                        b = true;
                    }
                }
            }
            else if (target[i] is GLDrawObj2DPlaneAre)
            {
                var tar = target[i] as GLDrawObj2DPlaneAre;
                if (tar != null)
                {
                    if (tar.ChangeEdgeBarType((EdgeBarProfileType)v))
                    {
                        b = true;
                    }
                }
            }
        }

        if (b)
        {
            InitKits(target);
            OnChangeData(false, false);
        }
    }

    public void FunActionCmd_Common_ChangeGTType(List<GLDrawObj3D> target, int v)
    {

    }

    /// <summary>
    /// Edge-bar height setter with the same per-element type check as
    /// FunActionCmd_Common_ChangeGTType; the rebuild depends on ChangeEdgeBarHight returning true
    /// for at least one element.
    /// </summary>
    public void FunActionCmd_Common_ChangeGTHeight(List<GLDrawObj2D> target, int v)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        bool b = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] is GLDrawObj2DPlaneLineCut)
            {
                var tar = target[i] as GLDrawObj2DPlaneLineCut;
                if (tar != null)
                {
                    if (tar.ChangeEdgeBarHight(v))
                    {
                        b = true;
                    }
                }
            }
            else if (target[i] is GLDrawObj2DPlaneAre)
            {
                var tar = target[i] as GLDrawObj2DPlaneAre;
                if (tar != null)
                {
                    if (tar.ChangeEdgeBarHight(v))
                    {
                        b = true;
                    }
                }
            }
        }

        if (b)
        {
            InitKits(target);
            OnChangeData(false, false);
        }
    }

    public void FunActionCmd_Common_ChangeGTHeight(List<GLDrawObj3D> target, int v)
    {

    }

    /// <summary>
    /// Edge-bar width setter following the same pattern, with ChangeEdgeBarWidth's result deciding
    /// whether anything is rebuilt.
    /// </summary>
    public void FunActionCmd_Common_ChangeGTWidth(List<GLDrawObj2D> target, int v)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        bool b = false;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] is GLDrawObj2DPlaneLineCut)
            {
                var tar = target[i] as GLDrawObj2DPlaneLineCut;
                if (tar != null)
                {
                    if (tar.ChangeEdgeBarWidth(v))
                    {
                        b = true;
                    }
                }
            }
            else if (target[i] is GLDrawObj2DPlaneAre)
            {
                var tar = target[i] as GLDrawObj2DPlaneAre;
                if (tar != null)
                {
                    if (tar.ChangeEdgeBarWidth(v))
                    {
                        b = true;
                    }
                }
            }
        }

        if (b)
        {
            InitKits(target);
            OnChangeData(false, false);
        }
    }

    public void FunActionCmd_Common_ChangeGTWidth(List<GLDrawObj3D> target, int v)
    {

    }

    #endregion

    #region 退模

    /// <summary>
    /// Resizes the horizontal extent of the selected cut areas in each kit to width v. Work is done
    /// only when the first element is a GLDrawObj2DPlaneAre, and then InitKits and OnChangeData
    /// always run at the end, even if every kit was skipped. An anchor_state of -1 and any other
    /// value choose opposite stretch directions and different last-but-one arguments for
    /// StretchArea.
    /// </summary>
    public void FunActionCmd_Common_ChangeCutAreaSizeH(List<GLDrawObj2D> target, int v,int anchor_state)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];
        if (type is GLDrawObj2DPlaneAre)
        {
            Dictionary<NewPlaneMeshKit, List<NewCustomPlaneMesh>> mng_data = new Dictionary<NewPlaneMeshKit, List<NewCustomPlaneMesh>>();

            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneAre;

                // An area is kept only if it has a mng, ICheckIsCloseAre returns false and it is
                // not the root; its mng, not the area itself, is what gets grouped by kit.
                if (tar != null && tar.mng != null && !tar.ICheckIsCloseAre() && !tar.CheckIsRoot())
                {
                    var kit = tar.IGetKit();
                    if (kit != null)
                    {
                        if (mng_data.ContainsKey(kit))
                        {
                            mng_data[kit].Add(tar.mng);
                        }
                        else
                        {
                            mng_data.Add(kit, new List<NewCustomPlaneMesh>() { tar.mng });
                        }
                    }
                }
            }


            foreach (var data in mng_data)
            {
                var kit = data.Key;
                var data_tars = data.Value;

                if (kit != null && data_tars != null && data_tars.Count > 0)
                {
                    // points gathers the template outline of every cut-line mesh in the kit, and
                    // outlines collects their out lines without repeats, so a line shared by two
                    // meshes is passed to StretchArea once.
                    List<Vector2> points = new List<Vector2>();
                    List<NewCustomLineMng> outlines = new List<NewCustomLineMng>();
                    for (int i = 0; i < data_tars.Count; i++)
                    {
                        // A mng that is not a NewCustomCutLinePlaneMesh adds nothing, and when
                        // GetTemplateOuts2 returns null that mesh's out lines are skipped as well.
                        var tar = data_tars[i] as NewCustomCutLinePlaneMesh;

                        if (tar != null)
                        {
                            var list = tar.GetTemplateOuts2();
                            if (list != null)
                            {
                                points.AddRange(list);
                                var lines = tar.GetOutLines();
                                if (lines != null)
                                {
                                    for (int j = 0; j < lines.Count; j++)
                                    {
                                        if (lines[j] != null && !outlines.Contains(lines[j]))
                                        {
                                            outlines.Add(lines[j]);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // A kit with no collected points is left alone; LINQ Min and Max would throw
                    // on an empty sequence.
                    if (points.Count == 0)
                    {
                        continue;
                    }
                    // The width is taken between the rounded extremes of all points in the kit.
                    // Mathf.RoundToInt sends exact halves to the even integer, so 10.5 becomes 10
                    // and 11.5 becomes 12.
                    int left = Mathf.RoundToInt(points.Min(t=>t.x));
                    int right = Mathf.RoundToInt(points.Max(u => u.x));

                    var left_right = right - left;
                    // If the rounded width already equals v, this kit is skipped and the next
                    // kit is handled.
                    if(left_right == v)
                    {
                        continue;
                    }
                    // The stretch amount is the current width minus the target. Example: points
                    // from x 10.4 to 209.6 round to left 10 and right 210, width 200; with v 150,
                    // _v is (50, 0). An anchor_state of -1 passes (-50, 0) with 3, any other value
                    // passes (50, 0) with 2.
                    Vector2 _v = Vector2.right* (left_right-v);
                    NewPlaneMeshKit.StretchArea(kit, outlines, left, right, anchor_state == -1 ? -_v: _v, anchor_state == -1 ? 3 : 2, false);
                }   
            }


            // These run once for the whole list after all kits, whether or not StretchArea was
            // called.
            InitKits(target);
            OnChangeData(false, false);
        }
    }

    /// <summary>
    /// Vertical counterpart of FunActionCmd_Common_ChangeCutAreaSizeH, with the same filtering,
    /// grouping, outline collection and unconditional rebuild, but measuring along y.
    /// </summary>
    public void FunActionCmd_Common_ChangeCutAreaSizeV(List<GLDrawObj2D> target, int v, int anchor_state)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];
        if (type is GLDrawObj2DPlaneAre)
        {
            Dictionary<NewPlaneMeshKit, List<NewCustomPlaneMesh>> mng_data = new Dictionary<NewPlaneMeshKit, List<NewCustomPlaneMesh>>();

            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneAre;

                if (tar != null && tar.mng != null && !tar.ICheckIsCloseAre() && !tar.CheckIsRoot())
                {
                    var kit = tar.IGetKit();
                    if (kit != null)
                    {
                        if (mng_data.ContainsKey(kit))
                        {
                            mng_data[kit].Add(tar.mng);
                        }
                        else
                        {
                            mng_data.Add(kit, new List<NewCustomPlaneMesh>() { tar.mng });
                        }
                    }
                }
            }


            foreach (var data in mng_data)
            {
                var kit = data.Key;
                var data_tars = data.Value;

                if (kit != null && data_tars != null && data_tars.Count > 0)
                {
                    List<Vector2> points = new List<Vector2>();
                    List<NewCustomLineMng> outlines = new List<NewCustomLineMng>();
                    for (int i = 0; i < data_tars.Count; i++)
                    {
                        var tar = data_tars[i] as NewCustomCutLinePlaneMesh;

                        if (tar != null)
                        {
                            var list = tar.GetTemplateOuts2();
                            if (list != null)
                            {
                                points.AddRange(list);
                                var lines = tar.GetOutLines();
                                if (lines != null)
                                {
                                    for (int j = 0; j < lines.Count; j++)
                                    {
                                        if (lines[j] != null && !outlines.Contains(lines[j]))
                                        {
                                            outlines.Add(lines[j]);
                                        }
                                    }
                                }
                            }
                        }
                    }

                        

                    if (points.Count == 0)
                    {
                        continue;
                    }
                    // top is the rounded smallest y and bottom the rounded largest, so top_bottom
                    // is never negative and uses the same rounding as the horizontal case.
                    int top = Mathf.RoundToInt(points.Min(t => t.y));
                    int bottom = Mathf.RoundToInt(points.Max(u => u.y));

                    var top_bottom = bottom - top;
                    if (top_bottom == v)
                    {
                        continue;
                    }

                    // The signs are the reverse of the horizontal method: anchor_state -1 passes
                    // _v with 1, any other value passes -_v with 0. Example: y from 0 to 300 with
                    // v 250 gives _v (0, 50); anchor -1 sends (0, 50), otherwise (0, -50).
                    Vector2 _v = Vector2.up * (top_bottom - v);
                    NewPlaneMeshKit.StretchArea(kit, outlines, top, bottom, anchor_state == -1 ? _v : -_v, anchor_state == -1 ? 1 : 0, false);
                }
            }
            

            InitKits(target);
            OnChangeData(false, false);
        }
    }

    #endregion

    #region 背板

    /// <summary>
    /// Sets PX width v on each target of the first element's type, GLDrawObj2DPlaneCloseLinePX or
    /// GLDrawObj2DPlaneOpenLinePX. These objects are rebuilt with InitPXs rather than InitKits, and
    /// only when some SetPXWidth call returns true.
    /// </summary>
    public void FunActionCmd_Plane_ChangePXWidth(List<GLDrawObj2D> target, int v)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];

        bool b = false;

        if (type is GLDrawObj2DPlaneCloseLinePX)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneCloseLinePX;
                if (tar != null)
                {
                    if (tar.SetPXWidth(v))
                    {
                        b = true;
                    }
                }
            }
        }
        else if (type is GLDrawObj2DPlaneOpenLinePX)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneOpenLinePX;
                if (tar != null)
                {
                    if (tar.SetPXWidth(v))
                    {
                        b = true;
                    }
                }
            }
        }

        if (b)
        {
            InitPXs(target);
            OnChangeData(false, false);
        }
    }

    /// <summary>
    /// Height counterpart of FunActionCmd_Plane_ChangePXWidth, driven by SetPXHeight's result and
    /// followed by InitPXs and OnChangeData when something changed.
    /// </summary>
    public void FunActionCmd_Plane_ChangePXHeight(List<GLDrawObj2D> target, int v)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        var type = target[0];

        bool b = false;

        if (type is GLDrawObj2DPlaneCloseLinePX)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneCloseLinePX;
                if (tar != null)
                {
                    if (tar.SetPXHeight(v))
                    {
                        b = true;
                    }
                }
            }
        }
        else if (type is GLDrawObj2DPlaneOpenLinePX)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var tar = target[i] as GLDrawObj2DPlaneOpenLinePX;
                if (tar != null)
                {
                    if (tar.SetPXHeight(v))
                    {
                        b = true;
                    }
                }
            }
        }

        if (b)
        {
            InitPXs(target);
            OnChangeData(false, false);
        }
    }

    #endregion
}
