/*
 * Holds the surround data for a surface. The type byte decides whether a light strip is present
 * (value 1); the light itself is stored as the custom light on the background plane. The object
 * also keeps corner lines (hornys, pos 0 for yin, pos 1 for yang) and an edge bar (ebline, type 0
 * meaning none). The light-strip accessors go through CheckLightWith, which creates the plane if
 * needed and then gives it a default light or removes the light according to type. The edge-bar
 * light accessors only forward to ebline and do nothing when it is absent. The profile helpers
 * read the current size from a profile object and write back the parameter string it returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.House.Client
{
    public class CRoundData : Data.Common.DBase
    {
        /// <summary>
        /// 展示的类型
        /// </summary>

        public byte type;
        /// <summary>
        /// 背景图：type为背景图的时候用到
        /// </summary>
        public CPlane plane;


        /// <summary>
        /// Corner lines keyed by pos: 0 for yin, 1 for yang. AddJiaoXian never adds a second entry
        /// for a pos already present.
        /// </summary>
        public List<CHornyLine> hornys;

        /// <summary>
        /// Edge bar; null or type 0 both count as no edge bar in CheckEdgebar and in the
        /// width/height changers.
        /// </summary>
        public CEdgeBar ebline;

        /// <summary>
        /// Background parameter string, returned as-is by GetRoundProfileParString.
        /// </summary>
        public string par_string = "";

        /// <summary>
        /// plane and ebline stay null here; Create additionally supplies an empty plane.
        /// </summary>
        public CRoundData() : base()
        {
            hornys = new List<CHornyLine>();
        }
        public static CRoundData Create()
        {
            return new CRoundData()
            {

                type = 0,

                par_string = "",
                plane = new CPlane(),
                hornys = new List<CHornyLine>()
            };
        }

        /// <summary>
        /// Order of appended IDs: base, background plane, each non-null corner line, then the edge
        /// bar.
        /// </summary>
        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
            if (plane != null)
            {
                plane.GetTextureIDs(ref ids);
            }

            if (this.hornys != null)
            {
                for (int i = 0; i < this.hornys.Count; i++)
                {
                    CHornyLine temp = this.hornys[i];
                    if (temp != null)
                    {
                        temp.GetTextureIDs(ref ids);
                    }
                }
            }
            if (this.ebline != null)
            {
                this.ebline.GetTextureIDs(ref ids);
            }
        }
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
            if (plane != null)
            {
                plane.GetComponentIDs(ref ids);
            }
            if (this.hornys != null)
            {
                for (int i = 0; i < this.hornys.Count; i++)
                {
                    CHornyLine temp = this.hornys[i];
                    if (temp != null)
                    {
                        temp.GetComponentIDs(ref ids);
                    }
                }
            }
            if (this.ebline != null)
            {
                this.ebline.GetComponentIDs(ref ids);
            }
        }
        /// <summary>
        /// Applies the same old/new pair to the base, the plane, every non-null corner line and the
        /// edge bar.
        /// </summary>
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
            if (plane != null)
            {
                plane.ReplaceID(oldid, newid);
            }

            if (this.hornys != null)
            {
                for (int i = 0; i < this.hornys.Count; i++)
                {
                    CHornyLine temp = this.hornys[i];
                    if (temp != null)
                    {
                        temp.ReplaceID(oldid, newid);
                    }
                }
            }
            if (this.ebline != null)
            {
                this.ebline.ReplaceID(oldid, newid);
            }
        }


        /// <summary>
        /// Brings the plane's light into line with type. With type 1, a missing light is replaced
        /// by a default built from ConstCfg; otherwise any light is removed. Calling it while type
        /// is 0 therefore erases an existing light.
        /// </summary>
        private void CheckLightWith()
        {
            if (plane == null)
            {
                plane = new CPlane();
            }
            if (CheckHaveLightWith())
            {
                if (plane.GetCustomLight() == null)
                {
                    plane.SetCustomLight(new ModelClass.LightZALREREN(CommFun.CommColor.ColorToString(ConstCfg.default_color_L, ','), ConstCfg.default_intensity_L, ConstCfg.default_range_L));
                }
            }
            else
            {
                plane.SetCustomLight();
            }

        }

        public bool CheckHaveLightWith()
        {
            if (type == 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// When type is not 1, the default is returned and the plane is not created or changed;
        /// otherwise the light is ensured first, so a default light may be created as a side effect
        /// of reading.
        /// </summary>
        public Color GetLightWithColor(Color default_v)
        {
            if (!CheckHaveLightWith())
            {
                return default_v;
            }
            CheckLightWith();
            return plane.GetCustomLightColor(default_v);
        }
        public int GetLightWithIntensity(int default_v)
        {
            if (!CheckHaveLightWith())
            {
                return default_v;
            }
            CheckLightWith();
            return plane.GetCustomLightIntensity(default_v);
        }
        public int GetLightWithRange(int default_v)
        {
            if (!CheckHaveLightWith())
            {
                return default_v;
            }
            CheckLightWith();
            return plane.GetCustomLightRange(default_v);
        }

        /// <summary>
        /// Returns null when no light strip is set; otherwise the plane's current light object
        /// after CheckLightWith.
        /// </summary>
        public ModelClass.LightZALREREN GetLightWith()
        {
            if (!CheckHaveLightWith())
            {
                return null;
            }
            CheckLightWith();
            ModelClass.LightZALREREN l = plane.GetCustomLight();
            return l;
        }

        public void SetLightWith(ModelClass.LightZALREREN l)
        {
            // Runs with the old type, so the plane exists before either branch uses it.
            CheckLightWith();
            if (l == null)
            {
                type = 0;
                plane.SetCustomLight();
            }
            else
            {
                type = 1;
                // A new light is built from l's color, intensity and range rather than storing l
                // itself.
                plane.SetCustomLight(new ModelClass.LightZALREREN(l.color, l.intensity, l.range));
            }
        }

        public void SetLightWith(string _color, int _intensity, int _range)
        {
            // Setting type first makes CheckLightWith create a default light instead of clearing
            // it, before the given values are applied.
            type = 1;
            CheckLightWith();
            this.plane.SetCustomLight(_color, _intensity, _range);
        }
        public void SetLightWith()
        {
            // With type 0, CheckLightWith removes the light, and the call below clears it again.
            type = 0;
            CheckLightWith();
            this.plane.SetCustomLight();
        }
        public void SetLightWithColor(Color c)
        {
            // Does not change type: if the strip is off, CheckLightWith removes the light before
            // the color is applied. The same holds for the intensity and range setters below.
            CheckLightWith();
            if (plane == null)
            {
                return;
            }
            this.plane.SetCustomLightColor(c);
        }
        public void SetLightWithIntensity(int i)
        {
            CheckLightWith();
            if (plane == null)
            {
                return;
            }
            this.plane.SetCustomLightIntensity(i);
        }
        public void SetLightWithRange(int i)
        {
            CheckLightWith();
            if (plane == null)
            {
                return;
            }
            this.plane.SetCustomLightRange(i);
        }


        /// <summary>
        /// The edge-bar light methods below forward to ebline. When it is null they return the
        /// default, null or false, or do nothing; no edge bar is created.
        /// </summary>
        public bool CheckHaveCustomLightEdgeBar()
        {
            if (ebline == null)
            {
                return false;
            }
            return ebline.CheckHaveCustomLight();
        }

        public Color GetCustomLightEdgeBarColor(Color default_v)
        {
            if (ebline == null)
            {
                return default_v;
            }
            return ebline.GetCustomLightColor(default_v);
        }
        public int GetCustomLightEdgeBarIntensity(int default_v)
        {
            if (ebline == null)
            {
                return default_v;
            }
            return ebline.GetCustomLightIntensity(default_v);
        }
        public int GetCustomLightEdgeBarRange(int default_v)
        {
            if (ebline == null)
            {
                return default_v;
            }
            return ebline.GetCustomLightRange(default_v);
        }

        public ModelClass.LightZALREREN GetCustomLightEdgeBar()
        {
            if (ebline == null)
            {
                return null;
            }
            return ebline.GetCustomLight();
        }

        public void SetCustomLightEdgeBar(ModelClass.LightZALREREN l)
        {
            if (ebline == null)
            {
                return;
            }
            ebline.SetCustomLight(l);
        }

        public void SetCustomLightEdgeBar(string _color, int _intensity, int _range)
        {
            if (ebline == null)
            {
                return;
            }
            ebline.SetCustomLight(_color, _intensity, _range);
        }
        public void SetCustomLightEdgeBar()
        {
            if (ebline == null)
            {
                return;
            }
            ebline.SetCustomLight();
        }
        public void SetCustomLightEdgeBarColor(Color c)
        {
            if (ebline == null)
            {
                return;
            }
            ebline.SetCustomLightColor(c);
        }
        public void SetCustomLightEdgeBarIntensity(int i)
        {
            if (ebline == null)
            {
                return;
            }
            ebline.SetCustomLightIntensity(i);
        }
        public void SetCustomLightEdgeBarRange(int i)
        {
            if (ebline == null)
            {
                return;
            }
            ebline.SetCustomLightRange(i);
        }

        /// <summary>
        /// True when any non-null corner line has pos 0 (yin).
        /// </summary>
        public bool CheckYinJiao()
        {
            if (hornys == null)
            {
                return false;
            }
            for (int i = 0; i < this.hornys.Count; i++)
            {
                if (hornys[i] != null && hornys[i].pos == (byte)0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when any non-null corner line has pos 1 (yang).
        /// </summary>
        public bool CheckYangJiao()
        {
            if (hornys == null)
            {
                return false;
            }
            for (int i = 0; i < this.hornys.Count; i++)
            {
                if (hornys[i] != null && hornys[i].pos == (byte)1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An edge bar counts only when it exists and its type is non-zero.
        /// </summary>
        public bool CheckEdgebar()
        {
            if (ebline != null && ebline.type != (byte)0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 查找阴角线,返回引用，修改引用可以直接修改数据
        /// </summary>
        /// <returns></returns>
        public CHornyLine FindYinJiao()
        {
            // Returns the first pos 0 entry, or null when the list is null or has none.
            if (hornys == null)
            {
                return null;
            }
            for (int i = 0; i < this.hornys.Count; i++)
            {
                if (hornys[i] != null && hornys[i].pos == (byte)0)
                {
                    return hornys[i];
                }
            }
            return null;
        }
        /// <summary>
        /// FindYangJiao,返回引用，修改引用可以直接修改数据
        /// </summary>
        /// <returns></returns>
        public CHornyLine FindYangJiao()
        {
            // Returns the first pos 1 entry, or null when there is none.
            if (hornys == null)
            {
                return null;
            }
            for (int i = 0; i < this.hornys.Count; i++)
            {
                if (hornys[i] != null && hornys[i].pos == (byte)1)
                {
                    return hornys[i];
                }
            }
            return null;
        }
        /// <summary>
        /// 查扎踢脚线,返回引用，修改引用可以直接修改数据
        /// </summary>
        /// <returns></returns>
        public CEdgeBar FindCEdgeBar()
        {
            // Returns the field itself, which may be null.
            return this.ebline;
        }
        /// <summary>
        /// 删除阴阳角线
        /// </summary>

        void DeleteJiaoXian(byte pos)
        {
            // A null list becomes an empty one. Only the first entry with the given pos is
            // removed; the method returns right after RemoveAt.
            if (this.hornys == null)
            {
                this.hornys = new List<CHornyLine>();
            }
            for (int i = 0; i < this.hornys.Count; i++)
            {
                if (hornys[i] != null && hornys[i].pos == pos)
                {
                    hornys.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// 删除阴角
        /// </summary>
        public void DeleteYinJX()
        {
            DeleteJiaoXian((byte)0);
        }
        /// <summary>
        /// 删除阳角
        /// </summary>
        public void DeleteYangJX()
        {
            DeleteJiaoXian((byte)1);
        }


        /// <summary>
        /// 添加阴阳角线，如果已经存在怎么不会报错
        /// </summary>
        void AddJiaoXian(byte pos)
        {
            if (this.hornys == null)
            {
                this.hornys = new List<CHornyLine>();
            }
            // Adds nothing if an entry with this pos already exists; otherwise it appends a new
            // line with type 0 and empty parameters.
            bool has = false;
            for (int i = 0; i < hornys.Count; i++)
            {
                if (hornys[i] != null)
                {
                    if (hornys[i].pos == pos)
                    {
                        has = true;
                        break;
                    }
                }
            }
            if (!has)
            {
                CHornyLine d = CHornyLine.Create(pos, 0, "");
                hornys.Add(d);
            }
        }
        /// <summary>
        /// 添加阴角
        /// </summary>
        public void AddYinJX()
        {
            AddJiaoXian((byte)0);
        }

        public void AddYangJX()
        {
            AddJiaoXian((byte)1);
        }

        /// <summary>
        /// 修改阴阳角线X轮廓
        /// </summary>
        void ChangeJiaoXianWidth(byte pos, int v)
        {
            if (this.hornys == null)
            {
                return;
            }
            // Unlike the delete helper, every entry with the given pos is updated. The profile is
            // built from the entry's type and parameters, and SetX returns the new parameter
            // string.
            for (int i = 0; i < this.hornys.Count; i++)
            {
                if (hornys[i] != null && hornys[i].pos == pos)
                {
                    var temp = hornys[i];

                    var classtemp = YJXProfileBase.Get(temp.type, temp.par_string);
                    temp.par_string = classtemp.SetX(v);
                } 
            }
        }

        /// <summary>
        /// 修改阴角X轮廓
        /// </summary>
        public void ChangeYinJiaoWidth(int v)
        {
            ChangeJiaoXianWidth((byte)0, v);
        }


        /// <summary>
        /// 修改阳角X轮廓
        /// </summary>
        public void ChangeYangJiaoWidth(int v)
        {
            ChangeJiaoXianWidth((byte)1, v);
        }

        /// <summary>
        /// 修改阴阳角线y轮廓
        /// </summary>
        void ChangeJiaoXianHeight(byte pos, int v)
        {
            if (this.hornys == null)
            {
                return;
            }
            // Same walk as the width change, but it writes the string returned by SetY.
            for (int i = 0; i < this.hornys.Count; i++)
            {
                if (hornys[i] != null && hornys[i].pos == pos)
                {
                    var temp = hornys[i];

                    var classtemp = YJXProfileBase.Get(temp.type, temp.par_string);
                    temp.par_string = classtemp.SetY(v);
                }
            }
        }

        /// <summary>
        /// 修改阴角Y轮廓
        /// </summary>
        public void ChangeYinJiaoHeight(int v)
        {
            ChangeJiaoXianHeight((byte)0, v);
        }

        /// <summary>
        /// 修改阳角Y轮廓
        /// </summary>
        public void ChangeYangJiaoHeight(int v)
        {
            ChangeJiaoXianHeight((byte)1, v);
        }

        public void ChangeEdgeBarType(EdgeBarProfileType t)
        {
            // Creates the edge bar on demand, so a type can be set on a surface that had none.
            if (this.ebline == null)
            {
                this.ebline = new CEdgeBar();
            }
            // From type 0 there is no previous size to keep: the new type starts with empty
            // parameters.
            if (this.ebline.type == (byte)0)
            {
                this.ebline.type = ((byte)t);
                this.ebline.par_string = "";
            }
            else
            {
                // The old width and height are rounded and carried over. For example, 79.6 by 10.2
                // becomes 80 by 10 in the new type's parameters; par_string keeps the string
                // returned by SetY.
                var classtemp = EdgeBarProfileBase.Get((EdgeBarProfileType)ebline.type, ebline.par_string);

                int x = Mathf.RoundToInt(classtemp.GetX());
                int y = Mathf.RoundToInt(classtemp.GetY());

                this.ebline.type = ((byte)t);
                this.ebline.par_string = "";

                var newclasstemp = EdgeBarProfileBase.Get((EdgeBarProfileType)ebline.type, ebline.par_string);
                var ss = newclasstemp.SetX(x);
                ss = newclasstemp.SetY(y);
                this.ebline.par_string = ss;
            }
        }

        /// <summary>
        /// 修改踢脚线X轮廓，
        /// 不能修改为none
        /// </summary>
        public void ChangeEdgeBarWidth(int v)
        {
            // A missing edge bar or type 0 leaves everything unchanged; the height change below
            // uses the same rule.
            if (this.ebline == null || this.ebline.type == (byte)0)
            {
                return;
            }
            var temp = EdgeBarProfileBase.Get((EdgeBarProfileType)ebline.type, ebline.par_string);
            ebline.par_string = temp.SetX(v);
        }

        /// <summary>
        /// 修改踢脚线Y轮廓
        /// 不能修改为none
        /// </summary>
        public void ChangeEdgeBarHight(int v)
        {
            if (this.ebline == null || this.ebline.type == (byte)0)
            {
                return;
            }
            var temp = EdgeBarProfileBase.Get((EdgeBarProfileType)ebline.type, ebline.par_string);
            ebline.par_string = temp.SetY(v);
        }

        /// <summary>
        /// 获取背景图类型
        /// </summary>
        public RoundMeshProfileType GetRoundProfileType()
        {
            return (RoundMeshProfileType)this.type;
        }
        /// <summary>
        /// 获取背景图参数
        /// </summary>
        public string GetRoundProfileParString()
        {
            return this.par_string;
        }

        /// <summary>
        /// 获取踢脚线类型
        /// </summary>
        public EdgeBarProfileType GetEdgeBarProfileType()
        {
            // A missing edge bar reports EdgeBarProfileType.none instead of null.
            if (this.ebline == null)
            {
                return EdgeBarProfileType.none;
            }
            return this.ebline.GetEdgeBarProfileType();
        }

        /// <summary>
        /// 获取踢脚线的参数
        /// </summary>
        public string GetEdgeBarProfileParString()
        {
            // A missing edge bar gives String.Empty, while the corner-line getters below return
            // null.
            if (this.ebline == null)
            {
                return String.Empty;
            }
            return this.ebline.GetEdgeBarProfileParString();
        }

        /// <summary>
        /// 获取阴角线参数
        /// </summary>
        public string GeYinJXParString()
        {
            // Returns null when no yin line exists, otherwise the parameter string of the first
            // pos 0 entry.
            var temp = FindYinJiao();
            if (temp == null)
            {
                return null;
            }
            return temp.par_string;
        }

        /// <summary>
        /// 获取阳角线参数
        /// </summary>
        public string GeYangJXParString()
        {
            // Returns null when no yang line exists, otherwise the parameter string of the first
            // pos 1 entry.
            var temp = FindYangJiao();
            if (temp == null)
            {
                return null;
            }
            return temp.par_string;
        }
    }

}
