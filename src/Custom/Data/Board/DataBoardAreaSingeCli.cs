/*
 * Links one cut type to one neighbouring block of the fill board: the constructor sorts the target
 * into the open slot op or the close slot cp, and CtrlMoveMM passes a shift on to whichever slot
 * is set.
 */
using UnityEngine;

namespace Custom.Data.Board
{
    //用于描述填充板上单个 累加计算缺口描述block - 打开?
    public class DataBoardAreaSingeCli : DataBase
    {
        //区域扣除 - fill yj 最终扣除
        public int t;
        //打开板件？
        public DataBoardAreaSingleOpen op;
        //关闭板件？
        public DataBoardAreaSingleClose cp;

        //用于为 UE 的正常打开服务的默认构建方式
        public DataBoardAreaSingeCli()
        {
        }
        public DataBoardAreaSingeCli(CustomBoradAreaPolCliType t, DataBoardAreaSingle target)
        {
            this.t = (int)t;
            // A target that is neither kind leaves both op and cp null, so this entry then moves
            // nothing.
            if (target is DataBoardAreaSingleOpen)
            {
                //隔板的吗 - 隔板的照样处理吗？
                op = target as DataBoardAreaSingleOpen;
            }
            else if (target is DataBoardAreaSingleClose)
            {
                //隔板的吗 - 隔板的照样处理吗？
                cp = target as DataBoardAreaSingleClose;
            }
        }
        //用于获取当前扣除类型
        public CustomBoradAreaPolCliType GetCustomBoradAreaPolCliType() { return (CustomBoradAreaPolCliType)t; }
        //用于定量描述 切块 板件位置发生改变
        public void CtrlMoveMM(float data_dpos_x_mm, float data_dpos_y_mm)
        {
            op?.CtrlMoveMM(data_dpos_x_mm, data_dpos_y_mm);
            cp?.CtrlMoveMM(data_dpos_x_mm, data_dpos_y_mm);
        }
    }
}
