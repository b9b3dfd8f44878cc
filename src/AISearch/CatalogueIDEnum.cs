namespace AISearch
{
    //3D
    public enum CatalogueIDEnum
    {
        /// <summary>
        /// Values are catalogue ids that follow no order or nesting (bedside cabinet 543 sits under
        /// bed 348, texture root 60 below scheme root 83), so each must match its catalogue entry
        /// exactly.
        /// </summary>
        ID_Model_Root = 1, //模型根目录
        ID_Tex_Root = 60, //贴图根目录
        ID_Mat_Root = 111, //材质根目录
        ID_FangAn_Root = 83, //方案根目录

        //模型
        ID_Model_YingZhuang = 210, //硬装父目录
        ID_Model_YingZhuang_Door = 248, //门目录
        ID_Model_YingZhuang_Window = 249, //窗目录
        ID_Model_YingZhuang_Other = 426, //其他目录
        ID_Model_YingZhuang_QiangBan = 395, // 墙板

        ID_Model_ChengPin = 347, //成品父目录
        ID_Model_ChengPin_Bed = 348, //床目录
        ID_Model_ChengPin_Bed_ShiMu = 508, //实木床
        ID_Model_ChengPin_Bed_PiYi = 505, //皮艺床
        ID_Model_ChengPin_Bed_BuYi = 504, //布艺床
        ID_Model_ChengPin_Bed_ShangXia = 509, //上下床
        ID_Model_ChengPin_Bed_ChuangTouGui = 543, //床头柜
        ID_Model_ChengPin_Desk = 350, //桌子目录
        ID_Model_ChengPin_Chair = 521, //椅子目录
        ID_Model_ChengPin_Sofa = 349, //沙发目录

        ID_Model_DianQi = 447, //电器目录
        ID_Model_ShiPin = 448, //饰品目录
        ID_Model_MenPei_MenSuo = 739, //门锁目录

        //方案
        ID_FangAn_DZG = 84, //定制柜根目录
        ID_FangAn_ZuHe = 477, //定制柜组合目录
        ID_FangAn_GeShanMuBan = 322, //定制柜隔山板目录
        ID_FangAn_DingQiang = 502, //定制柜吊柜目录    
        /// <summary>
        /// ID_FangAn_DingQiang_Wall, _Ceiling and _Ground are separate entries (499, 665, 744)
        /// beside their parent 502.
        /// </summary>
        ID_FangAn_DingQiang_Wall = 499, //定制柜吊柜-墙面目录
        ID_FangAn_DingQiang_Ceiling = 665, //定制柜吊柜-顶面目录
        ID_FangAn_DingQiang_Ground = 744, //定制柜吊柜-地面目录
        ID_FangAn_PinFa = 705, //定制柜吊柜-拼花目录

        ID_FangAn_YiXingPinBan = 700, //余料-一型拼板目录
        ID_FangAn_GuiZe = 469, //定制柜规则根目录
        ID_FangAn_GuiZe_Ground = 471, //定制柜规则-定制柜贴地目录
        ID_FangAn_GuiZe_Ceiling = 470, //定制柜规则-定制柜贴顶目录

        ID_FangAn_XianTiao = 667, //定制柜-线条目录
        ID_FangAn_XianTiao_YJX = 669, //定制柜-线条目录-阳角线目录        
        ID_FangAn_XianTiao_TJX = 668, //定制柜-线条目录-踢脚线目录        
        ID_FangAn_XianTiao_PX = 670, //定制柜-线条目录 -扇形平线目录

        //贴图
        ID_Tex_BanCai_MuWen = 61, //木纹贴图
        ID_Tex_DingQiang = 203, //吊墙
        ID_Tex_Ground_DiZhuan = 208, //地砖
        ID_Tex_Ground_DiBan = 207, //地板
        ID_Tex_YanBan = 294,
    }
}
