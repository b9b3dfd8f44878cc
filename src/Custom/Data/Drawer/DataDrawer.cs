/*
 * Declares an empty DataDrawer base and eight variant subclasses, each bundling nested data
 * objects typed to its own variant. Five variants carry pol, huagui and lashou; KeyBoard and
 * Lattice carry only pol and huagui; PantsRack has guagan in lashou's place. No field has an
 * initializer, so every nested object is null until something assigns it, and code reading one
 * must handle that.
 */
using Data.Common;
using Newtonsoft.Json;
using UnityEngine;

namespace Custom.Data.Drawer
{
    public class DataDrawer : DataBase
    {
    }

    public class DataDrawerBottom : DataDrawer
    {
        /// <summary>
        /// Every variant that has a lashou uses the same DataDrawerLaShou type; pol and huagui
        /// change type per variant.
        /// </summary>
        public DataDrawerPolBottom pol;
        public DataDrawerHuaGuiBottom huagui;
        public DataDrawerLaShou lashou;
    }

    public class DataDrawerConcave : DataDrawer
    {
        public DataDrawerPolConcave pol;
        public DataDrawerHuaGuiConcave huagui;
        public DataDrawerLaShou lashou;
    }

    public class DataDrawerConvex : DataDrawer
    {
        public DataDrawerPolConvex pol;
        public DataDrawerHuaGuiConvex huagui;
        public DataDrawerLaShou lashou;
    }

    public class DataDrawerHorseRiding : DataDrawer
    {
        public DataDrawerPolHorseRiding pol;
        public DataDrawerHuaGuiHorseRiding huagui;
        public DataDrawerLaShou lashou;
    }

    public class DataDrawerKeyBoard : DataDrawer
    {
        public DataDrawerPolKeyBoard pol;
        public DataDrawerHuaGuiKeyBoard huagui;
    }

    public class DataDrawerLattice : DataDrawer
    {
        public DataDrawerPolLattice pol;
        public DataDrawerHuaGuiLattice huagui;
    }

    public class DataDrawerPantsRack : DataDrawer
    {
        public DataDrawerPolPantsRack pol;
        public DataDrawerHuaGuiPantsRack huagui;
        public DataDrawerGuaGan guagan;
    }

    public class DataDrawerUsually : DataDrawer
    {
        public DataDrawerPolUsually pol;
        public DataDrawerHuaGuiUsually huagui;
        public DataDrawerLaShou lashou;
    }
}
