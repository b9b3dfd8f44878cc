/*
 * Describes the offset cut of a board block as a fill type stored as an int in t plus a keyed
 * parameter list ps, where "of" holds the forward offset and "ob" the back offset. The constructor
 * adds those keys only for non-zero values, and the getters and setters read or write them through
 * ps.Get and ps.Set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Custom.Data.Board
{
    //用于描述填充板上单个 累加计算缺口描述block - 打开?
    public class DataBoardPolOffsetCut : DataBase
    {
        public int t;
        //区域扣除 - fill yj - 偏移?
        public List<DataBoardSingleParDescribe> ps;

        public DataBoardPolOffsetCut()
        {
        }
        public DataBoardPolOffsetCut(CustomBoradAreaFillType t, float o_f = 0, float o_b = 0)
        {
            //数据转换之 - 描述开孔和开放区
            this.t = (int)t;
            // Zero offsets are not stored: new DataBoardPolOffsetCut(e_fill, 0, 0) leaves ps null,
            // so both GetOffsetCutForwardDes and GetOffsetCutBackDes return null.
            if (o_f != 0) { AddPars(new DataBoardSingleParDescribe("of", new DataBoardValueFloatDescribeGroup(o_f))); }
            if (o_b != 0) { AddPars(new DataBoardSingleParDescribe("ob", new DataBoardValueFloatDescribeGroup(o_b))); }
        }
        List<DataBoardSingleParDescribe> CheckCreateDataBoardSingleParDescribe()
        {
            if (ps == null) { ps = new List<DataBoardSingleParDescribe>(); }
            return ps;
        }
        //检测当前类型是否是 开孔类型
        public bool CheckIsHole()
        {
            // Only auto_hole counts as a hole; every other fill type returns false.
            if (t == (int)CustomBoradAreaFillType.auto_hole) { return true; }
            return false;
        }
        void AddPars(params DataBoardSingleParDescribe[] pars)
        {
            // The list is created before the argument check, so even an empty call leaves ps
            // non-null; null items and items already in the list are skipped.
            List<DataBoardSingleParDescribe> _ps = CheckCreateDataBoardSingleParDescribe(); if (_ps == null) { return; }
            if (pars == null || pars.Length == 0) { return; }
            for (int i = 0; i < pars.Length; i++)
            {
                DataBoardSingleParDescribe _p = pars[i]; if (_p == null) { continue; }
                if (_ps.Contains(_p)) { continue; }
                _ps.Add(_p);
            }
        }
        //用于获取类型数据
        public CustomBoradAreaFillType GetOffsetFillType()
        { return (CustomBoradAreaFillType)t; }
        //用于获取附加类型的参数
        public List<DataBoardSingleParDescribe> GetOffsetFillPars()
        { return ps; }
        //用于设置类型数据
        public bool CtrlSetOffsetCutType(CustomBoradAreaFillType t)
        {
            //转换类型
            int _t = (int)t; if (this.t == _t) { return false; }
            //刷新相关数据
            this.t = _t;
            // Reached only when the type actually changed; an unchanged type returned false above.
            return true;
        }
        public DataBoardValueFloatDescribeGroup GetOffsetCutDesPar(string k)
        {
            if (ps == null) { return null; }
            return ps.Get(k);
        }
        public DataBoardValueFloatDescribeGroup GetOffsetCutForwardDes()
        { return GetOffsetCutDesPar("of"); }
        public DataBoardValueFloatDescribeGroup GetOffsetCutBackDes()
        { return GetOffsetCutDesPar("ob"); }
        //用于设置类型附加数据
        public bool CtrlSetOffsetCutPars(string k, DataBoardValueFloatDescribeGroup v)
        {
            List<DataBoardSingleParDescribe> _ps = CheckCreateDataBoardSingleParDescribe(); if (_ps == null) { return false; }
            // Both CtrlSetOffsetCutForward and CtrlSetOffsetCutBack end here with keys "of" and
            // "ob"; the result is true once ps exists.
            _ps.Set(k, v);
            return true;
        }
        public bool CtrlSetOffsetCutForward(DataBoardValueFloatDescribeGroup v)
        { return CtrlSetOffsetCutPars("of", v); }
        public bool CtrlSetOffsetCutBack(DataBoardValueFloatDescribeGroup v)
        { return CtrlSetOffsetCutPars("ob", v); }
    }
}
