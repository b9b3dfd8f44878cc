/*
 * Holds one block of a fill board with its offset-cut settings in offc and a stack of extra cut
 * entries in cli. Getters read offc and fall back to e_fill or null when it is missing, setters
 * create offc on demand and pass the call through, and CtrlAddCli and CtrlRemoveCli push and pop
 * DataBoardAreaSingeCli entries. CtrlMoveMM shifts every linked target by the same millimetre
 * offsets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Custom.Data.Board
{
    //用于描述填充板上单个板件
    public class DataBoardAreaSingle : DataBase
    {
        //偏移对象
        public DataBoardPolOffsetCut offc;
        //累加单元计算
        public List<DataBoardAreaSingeCli> cli;

        public DataBoardAreaSingle()
        {
            offc = new DataBoardPolOffsetCut();
        }

        /// <summary>
        /// offc and cli may be null (cli starts null), so the setters and add/remove go through
        /// these creators before use.
        /// </summary>
        DataBoardPolOffsetCut CheckCreateDataBoardPolOffsetCut()
        { if (offc == null) { offc = new DataBoardPolOffsetCut(); } return offc; }
        List<DataBoardAreaSingeCli> CheckCreateDataBoardPolCli()
        {
            if (cli == null) { cli = new List<DataBoardAreaSingeCli>(); } return cli;
        }
        /// <summary>
        /// A missing offc reads as plain e_fill with no parameters and no forward or back values.
        /// </summary>
        public CustomBoradAreaFillType GetOffsetFillType()
        { return (offc == null ? CustomBoradAreaFillType.e_fill : offc.GetOffsetFillType()); }
        public List<DataBoardSingleParDescribe> GetOffsetFillPars()
        { return offc == null ? null : offc.GetOffsetFillPars(); }
        public DataBoardValueFloatDescribeGroup GetOffsetCutForwardDes()
        { return offc == null ? null : offc.GetOffsetCutForwardDes(); }
        public DataBoardValueFloatDescribeGroup GetOffsetCutBackDes()
        { return offc == null ? null : offc.GetOffsetCutBackDes(); }
        //判断定义扣除
        public bool CheckIsHole()
        { return offc == null ? false : offc.CheckIsHole(); }
       //检测刷新切块数据描述
        public bool CheckHaveAreaCli()
        {
            if (cli == null || cli.Count == 0) { return false; }
            return true;
        }
        /// <summary>
        /// Returns whatever offc reports; for the type, false means the value was already set.
        /// </summary>
        public bool CtrlSetOffsetCutType(CustomBoradAreaFillType t)
        {
            DataBoardPolOffsetCut _offc = CheckCreateDataBoardPolOffsetCut(); if (_offc == null) { return false; }
            return _offc.CtrlSetOffsetCutType(t);
        }
        public bool CtrlSetOffsetCutPars(string k, DataBoardValueFloatDescribeGroup v)
        {
            DataBoardPolOffsetCut _offc = CheckCreateDataBoardPolOffsetCut(); if (_offc == null) { return false; }
            return _offc.CtrlSetOffsetCutPars(k, v);
        }
        public bool CtrlSetOffsetCutForward(DataBoardValueFloatDescribeGroup o_f)
        {
            DataBoardPolOffsetCut _offc = CheckCreateDataBoardPolOffsetCut(); if (_offc == null) { return false; }
            return _offc.CtrlSetOffsetCutForward(o_f);
        }
        public bool CtrlSetOffsetCutBack(DataBoardValueFloatDescribeGroup o_b)
        {
            DataBoardPolOffsetCut _offc = CheckCreateDataBoardPolOffsetCut(); if (_offc == null) { return false; }
            return _offc.CtrlSetOffsetCutBack(o_b);
        }
        //用于为层隔板 扣除细节 增加 额外扣除构件
        public bool CtrlAddCli(CustomBoradAreaPolCliType t, DataBoardAreaSingle target)
        {
            // A null target adds nothing and returns false; the same target may be added again,
            // each time as a new entry.
            if (target == null) { return false; }
            List<DataBoardAreaSingeCli> clis = CheckCreateDataBoardPolCli(); if (clis == null) { return false; }
            //创建新的扣除用块状结构 增加定义并保存
            clis.Add(new DataBoardAreaSingeCli(t, target));
            return true;
        }
        //用于为层隔板 扣除细节 删除 额外扣除构件 - 当前改装换代，该功能将不需要其他目标
        public DataBoardAreaSingle CtrlRemoveCli()
        {
            List<DataBoardAreaSingeCli> _cli = CheckCreateDataBoardPolCli(); if (_cli == null) { return null; }
            if (_cli.Count == 0) { return null; }
            // Pops from the end, so entries come off in reverse order of CtrlAddCli; an empty list
            // or a null last entry returns null and leaves the list as it is.
            DataBoardAreaSingeCli _new_cli = _cli[_cli.Count - 1]; if (_new_cli == null) { return null; }
            _cli.RemoveAt(_cli.Count - 1);
            // Hands back the open target if set, else the close target, which is null when the
            // entry held neither.
            return _new_cli.op == null ? (DataBoardAreaSingle)_new_cli.cp : _new_cli.op;
        }
        //用于切块移动
        public virtual void CtrlMoveMM(float data_dpos_x_mm, float data_dpos_y_mm)
        {
            // Only linked cut targets are shifted; a null or empty cli, or a null entry, moves
            // nothing.
            if (cli == null) { return; }
            for (int i = 0; i < cli.Count; i++)
            {
                cli[i]?.CtrlMoveMM(data_dpos_x_mm, data_dpos_y_mm);
            }
        }
    }
}
