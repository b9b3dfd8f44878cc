namespace Data.House.Client
{
    /// <summary>
    /// 门窗构件类型
    /// </summary>
    public enum DWGJType
    {
        /// <summary>
        /// Bands: doors from 1, windows from 100, structural parts from 200, the air-conditioning
        /// hole at 300. Only window values coincide with AISearchCtrlType.
        /// </summary>
        e_door_dk = 1,//单开
        e_door_sk = 2,//双开
        e_door_zm = 3,//子母
        e_door_tl = 4,//推拉
        e_door_yk = 5,
        e_door_hole_fx = 6,//方形洞口
        e_door_hole_gx = 7,

        e_win_yz = 100,//一字窗
        e_win_ld = 101,//落地
        e_win_pc_yz = 102,//一字飘窗
        e_win_pc_L = 103,//L形飘窗
        e_win_pc_U = 104,//U形飘窗

        e_zhuzi = 200,//柱子
        e_baoguan = 201,//包管
        e_yandao = 202,//烟道
        e_ditai = 203,//地台
        e_hengliang = 204,//横梁
        e_halfwall = 205,//半墙

        e_kongtiaokong = 300,//空调孔

        e_window_hole = 105,//窗洞 (no maker creates it yet)

        // Older names of the same kinds, as the wall and manager code lists them: each list
        // names every door and window kind but the arched hole, in band order.
        e_Nor = e_door_dk,
        e_Jz = e_door_sk,
        e_Jlc = e_door_zm,
        e_jdb = e_door_tl,
        e_EX = e_door_yk,
        e_door_hole_normal = e_door_hole_fx,
        e_Other = e_win_yz,
        e_yangan = e_win_ld,
        e_window_hole_2 = e_window_hole,
        e_door_down = e_door_dk,
        e_door_up = e_door_sk,
        e_dw_down = e_door_zm,
        e_dw_up = e_door_tl,
        e_dw_all = e_door_yk,
        e_door_hole = e_door_hole_fx,
        e_dw_other = e_win_yz,
        e_jin_men = e_win_ld,
        e_ydt = e_window_hole,
        // Bay windows that turn a corner.
        e_win_pc_yz_jiaodu = e_win_pc_L,
        e_win_pc_yz_zhixian = e_win_pc_U,
    }
}
