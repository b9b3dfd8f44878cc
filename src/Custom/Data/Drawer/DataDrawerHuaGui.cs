/*
 * Declares huagui settings: a base holding only a name, empty by default, and one subclass per
 * drawer variant. Each subclass declares its own copy of shared fields such as length, w_width and
 * k_thick, with its own defaults, so reading them needs the concrete type. The Bottom variant also
 * nests a DataDrawerHuaGuiBottomHBZTK, which is null by default. Every string field other than
 * name defaults to "Auto".
 */
using Data.Common;
using Newtonsoft.Json;
using UnityEngine;

namespace Custom.Data.Drawer
{
    public class DataDrawerHuaGui : DataBase
    {
        public string name = "";
    }

    /// <summary>
    /// Derives from DataBase, not DataDrawerHuaGui, so it has no name field; its only use here is
    /// Bottom's hb_ztk.
    /// </summary>
    public class DataDrawerHuaGuiBottomHBZTK : DataBase
    {
        public float kj = 6;
        public float ks = 10;
        public float m_cbj = 7;
        public float m_cjj = 11;
    }

    public class DataDrawerHuaGuiBottom : DataDrawerHuaGui
    {
        /// <summary>
        /// No initializer, so this stays null until assigned, even though the b_sc_hb_ztk flag
        /// below defaults to true.
        /// </summary>
        public DataDrawerHuaGuiBottomHBZTK hb_ztk;
        public float length = 350;
        public bool b_cd_auto = true;
        public float w_width = 45;
        public float k_thick = 21;
        public float a_bj = 5;
        public float h_cbk_bj = 34;
        public float gdx_x2 = 335;
        public float ftxcx_x1 = 315;
        public string cbk_pos = "Auto";
        public float kj = 5;
        public float ks = 2;
        public bool b_sc_cb_xk = true;
        public bool b_sc_hb_ztk = true;
    }

    /// <summary>
    /// Concave and Convex have the same fields and defaults, including length 250; Usually repeats
    /// them with length 350 and adds cb_kpos.
    /// </summary>
    public class DataDrawerHuaGuiConcave : DataDrawerHuaGui
    {
        public float cb_kgpj = 0;
        public float length = 250;
        public float w_width = 45;
        public float k_thick = 13.5f;
        public float h_bj = 52.5f;
        public bool b_hgzcbzj = true;

        public float d_ymk_zj = 5f;
        public float ymk_sd = 2;
        public string ymk_pos = "Auto";
    }

    public class DataDrawerHuaGuiConvex : DataDrawerHuaGui
    {
        public float cb_kgpj = 0;
        public float length = 250;
        public float w_width = 45;
        public float k_thick = 13.5f;
        public float h_bj = 52.5f;
        public bool b_hgzcbzj = true;

        public float d_ymk_zj = 5f;
        public float ymk_sd = 2;
        public string ymk_pos = "Auto";
    }

    /// <summary>
    /// HorseRiding's defaults stand apart: k_thick 38, where Bottom uses 21 and the rest 13.5, and
    /// h_bj 5.
    /// </summary>
    public class DataDrawerHuaGuiHorseRiding : DataDrawerHuaGui
    {
        public float length = 350;
        public float w_width = 45;
        public float k_thick = 38;
        public float h_bj = 5f;
        public float m_cjj = 44;
        public float a_mbk_bj = 23;
        public float h_cbk_bj = 36;
        public float h1_ydb_jl = 9.5f;
        public float h2_xpk_jl = 36;
        public string cbk_pos = "Auto";
        public float l1_hbk_jl = 10;
        public float l2_hbk_jl = 38;
        public float kj = 5;
        public float ks = 2;
    }

    /// <summary>
    /// KeyBoard has neither b_hgzcbzj nor cb_kgpj, and its h_bj defaults to 0.
    /// </summary>
    public class DataDrawerHuaGuiKeyBoard : DataDrawerHuaGui
    {
        public float h_bj = 0;
        public float length = 350;
        public float w_width = 45;
        public float k_thick = 13.5f;
        public float d_ymk_zj = 5f;
        public float ymk_sd = 2;
        public string ymk_pos = "Auto";
    }

    /// <summary>
    /// Lattice and PantsRack have identical fields and defaults, with h_bj 37.5.
    /// </summary>
    public class DataDrawerHuaGuiLattice : DataDrawerHuaGui
    {
        public float length = 350;
        public float w_width = 45;
        public float k_thick = 13.5f;
        public float h_bj = 37.5f;
        public bool b_hgzcbzj = true;

        public float d_ymk_zj = 5f;
        public float ymk_sd = 2;
        public string ymk_pos = "Auto";
    }

    public class DataDrawerHuaGuiPantsRack : DataDrawerHuaGui
    {
        public float length = 350;
        public float w_width = 45;
        public float k_thick = 13.5f;
        public float h_bj = 37.5f;
        public bool b_hgzcbzj = true;

        public float d_ymk_zj = 5f;
        public float ymk_sd = 2;
        public string ymk_pos = "Auto";
    }

    /// <summary>
    /// The only variant holding both ymk_pos and cb_kpos.
    /// </summary>
    public class DataDrawerHuaGuiUsually : DataDrawerHuaGui
    {
        public float cb_kgpj = 0;
        public float length = 350;
        public float w_width = 45;
        public float k_thick = 13.5f;
        public float h_bj = 52.5f;
        public bool b_hgzcbzj = true;

        public float d_ymk_zj = 5f;
        public float ymk_sd = 2;
        public string ymk_pos = "Auto";
        public string cb_kpos = "Auto";
    }
}
