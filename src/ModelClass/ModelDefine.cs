/*
 * Serializable model records: a base model record with spacing, thickness, material and texture
 * fields, float and int vector structs, a relative transform, component data with size, position
 * and rotation, and light, animation, share and deform records. Float vectors round every value to
 * four decimals when set through their setters. A nested plate object is kept as a JSON string in
 * jsonData_CSP and rebuilt on demand. Component data turns its integer size, float position and a
 * chosen anchor corner into a min/max box. Deform records pass size and mirror changes on to a
 * bend only when their type is the bend value.
 */
using BelraDor;
using Newtonsoft.Json;
using UnityEngine;
using Vector3Int = UnityEngine.Vector3Int;

namespace ModelClass
{
    public class ModelBaseData
    {
        /// <summary>
        /// 默认true，只有单开门或单开抽取消
        /// </summary>
        public bool isEnable = true;
        public string name;
        public string materialName;
        public long textureID;
        public bool colorSameDoor;
        public MTransform mTrans;
        /// <summary>
        /// The nine spacing values come in three groups of three (left/centre X/right, front/centre
        /// Z/back, up/centre Y/down); all are plain ints with no range checks here.
        /// </summary>
        public int Space_Left;
        public int Space_CenterX;
        public int Space_Right;
        public int Space_Front;
        public int Space_CenterZ;
        public int Space_Back;
        public int Space_Up;
        public int Space_CenterY;
        public int Space_Down;
        public int Thickness;
        public int Widthness;
        public int DegreeValue;
        public int UV_ZoomX;
        public int UV_ZoomY;
        public MVector3 UV_Offset;
        public string jsonData;
        /// <summary>
        /// Serializes target through ZalreRen.JsonHelper.ConvertJson into jsonData_CSP; passing
        /// null clears the string so GetCSpellPlate will return null.
        /// </summary>
        public void SetCSpellPlate(Data.SpellPlate.CSpellPlate target)
        {
            if (target == null)
            {
                jsonData_CSP = null;
                return;
            }
            jsonData_CSP = ZalreRen.JsonHelper.ConvertJson(target);
        }
        /// <summary>
        /// Reads back from jsonData_CSP; a null or empty string returns null without calling the
        /// converter, otherwise the string is deserialized on every call.
        /// </summary>
        public Data.SpellPlate.CSpellPlate GetCSpellPlate()
        {
            if (string.IsNullOrEmpty(jsonData_CSP))
            {
                return null;
            }
            return ZalreRen.JsonHelper.ConvertClass<Data.SpellPlate.CSpellPlate>(jsonData_CSP);
        }
        /// <summary>
        /// The serialized plate payload; because it is a public string field, it is written out
        /// with the rest of the record.
        /// </summary>
        public string jsonData_CSP;
    }

    public class CameraData
    {
        public MVector3 pos;
        public MVector3 rot;
        public float fov;
    }
    public class ModelData
    {
        public MVector3 pos;
        public MVector3 size;
        public MVector3 rot;
    }

    /// <summary>
    /// 2D直线
    /// </summary>
    [System.Serializable]
    public struct MLine2D
    {
        public MVector2 start;
        public MVector2 end;
        /// <summary>
        /// Euclidean distance between the two points through Vector2.Distance; for example start
        /// (0,0) and end (3,4) give 5.
        /// </summary>
        public float GetLength
        {
            get
            {
                return Vector2.Distance(start.Get(), end.Get());
            }
        }
    }

    /// <summary>
    /// 2D向量
    /// </summary>
    [System.Serializable]
    public struct MVector2Int
    {
        public int x;
        public int y;

        public MVector2Int(int _x, int _y)
        {
            x = _x;
            y = _y;
        }
        public void Set(int _x, int _y)
        {
            x = _x;
            y = _y;
        }
    }

    /// <summary>
    /// 2D向量
    /// </summary>
    [System.Serializable]
    public struct MVector2
    {
        public float x;
        public float y;
        /// <summary>
        /// Compares each axis with a 0.000001 tolerance rather than exactly; this is an overload,
        /// not an override of object.Equals, so code that uses default equality does not call it.
        /// </summary>
        public bool Equals(MVector2 other)
        {
            return Mathf.Abs(other.x - x) < 0.000001f && Mathf.Abs(other.y - y) < 0.000001f;
        }
        public MVector2(float _x, float _y)
        {
            x = _x;
            y = _y;
        }
        public MVector2(Vector2 node)
        {
            x = node.x;
            y = node.y;
        }
        public void SetX(float _x)
        {
            // Each setter formats the value with "F4" and parses it back, so at most four decimals
            // are kept; for example 1.234567 is stored as 1.2346. Formatting and parsing both use
            // the current culture.
            x = float.Parse(_x.ToString("F4"));
        }
        public void SetY(float _y)
        {
            y = float.Parse(_y.ToString("F4"));
        }
        public void Set(float _x, float _y)
        {
            x = float.Parse(_x.ToString("F4"));
            y = float.Parse(_y.ToString("F4"));
        }
        public void Set(Vector2 v2)
        {
            x = float.Parse(v2.x.ToString("F4"));
            y = float.Parse(v2.y.ToString("F4"));
        }
        /// <summary>
        /// Returns the stored fields as they are; assigning x or y directly skips the four-decimal
        /// rounding.
        /// </summary>
        public Vector2 Get()
        {
            return new Vector2(x, y);
        }
    }
    [System.Serializable]
    public struct MVector3Int
    {
        public int x;
        public int y;
        public int z;

        public MVector3Int(int _x, int _y, int _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }
        public MVector3Int(Vector3Int value)
        {
            this.x = value.x;
            this.y = value.y;
            this.z = value.z;
        }
        /// <summary>
        /// Exact integer comparison on all three axes.
        /// </summary>
        public bool Equals(MVector3Int other)
        {
            return x == other.x && y == other.y && z == other.z;
        }
        /// <summary>
        /// Builds a Vector3Int and returns it through Unity's implicit conversion to Vector3.
        /// </summary>
        public Vector3 Get()
        {
            return new Vector3Int(x, y, z);
        }
    }
    [System.Serializable]
    public struct MVector3
    {
        public float x;
        public float y;
        public float z;
       
        public void SetX(float _x)
        {
            x = float.Parse(_x.ToString("F4"));
        }
        public void SetY(float _y)
        {
            y = float.Parse(_y.ToString("F4"));
        }
        public void SetZ(float _z)
        {
            z = float.Parse(_z.ToString("F4"));
        }
        /// <summary>
        /// Same "F4" round trip as MVector2: each axis is rounded to four decimals before it is
        /// stored.
        /// </summary>
        public void Set(float _x, float _y, float _z)
        {
            x = float.Parse(_x.ToString("F4"));
            y = float.Parse(_y.ToString("F4"));
            z = float.Parse(_z.ToString("F4"));
        }
        public void Set(Vector3 v3)
        {
            x = float.Parse(v3.x.ToString("F4"));
            y = float.Parse(v3.y.ToString("F4"));
            z = float.Parse(v3.z.ToString("F4"));
        }
        public Vector3 Get()
        {
            return new Vector3(x, y, z);
        }
    }
    /// <summary>
    /// 相对Transform(相对于解析Transform，不可写)
    /// </summary>
    [System.Serializable]
    public class MTransform
    {
        public MVector3 offsetMin;
        public MVector3 offsetMax;
        public MVector3 anchorMin;
        public MVector3 anchorMax;
        public MVector3 pivot;
        public MVector3 anchoredPosition;
        /// <summary>
        /// Anchors and pivot start at the centre, 0.5 on every axis; the offsets and
        /// anchoredPosition stay at zero because MVector3 is a struct with default fields.
        /// </summary>
        public MTransform()
        {
            anchorMin.Set(0.5f, 0.5f, 0.5f);
            anchorMax.Set(0.5f, 0.5f, 0.5f);
            pivot.Set(0.5f, 0.5f, 0.5f);

        }
        /// <summary>
        /// Returns the per-axis span between anchorMax and anchorMin; with the constructor defaults
        /// this is the zero vector.
        /// </summary>
        public Vector3 Anchor()
        {
            return anchorMax.Get() - anchorMin.Get();
        }
    }
    public class ComponentBaseData : ModelBaseData
    {
        /// <summary>
        /// Size is kept as integers; SetSize rounds with Mathf.RoundToInt, which rounds halves to
        /// even, so 600.5 becomes 600 and 601.5 becomes 602.
        /// </summary>
        public int zoomWidth;
        public int zoomHigh;
        public int zoomThick;

        public float localP_x;
        public float localP_y;
        public float localP_z;

        public float localR_x;
        public float localR_y;
        public float localR_z;
        /// <summary>
        /// JsonIgnore keeps these computed properties out of the JSON, so only the underlying
        /// scalar fields are serialized.
        /// </summary>
        [JsonIgnore]
        public Vector3 GetSize
        {
            get
            {
                return new Vector3(zoomWidth, zoomHigh, zoomThick);
            }
        }
        [JsonIgnore]
        public Vector3 GetPos
        {
            get
            {
                return new Vector3(localP_x, localP_y, localP_z);
            }
        }
        [JsonIgnore]
        public Vector3 GetRot
        {
            get
            {
                return new Vector3(localR_x, localR_y, localR_z);
            }
        }

        public void SetSize(Vector3 size)
        {
            zoomWidth = Mathf.RoundToInt(size.x);
            zoomHigh = Mathf.RoundToInt(size.y);
            zoomThick = Mathf.RoundToInt(size.z);
        }
        public void SetPos(Vector3 pos)
        {
            localP_x = pos.x;
            localP_y = pos.y;
            localP_z = pos.z;
        }
        public void SetRot(Vector3 rot)
        {
            localR_x = rot.x;
            localR_y = rot.y;
            localR_z = rot.z;
        }

        /// <summary>
        /// The axis vector gives, per dimension, the fraction of the size that lies below the
        /// position. min = pos - axis*size and max = pos + (1-axis)*size. Example with the default
        /// 前下 axis (0.5,0,0), position (0,0,0) and size 600x720x18: min (-300,0,0), max
        /// (300,720,18).
        /// </summary>
        public SpaceInfo GetSpaceInfo(AxisType axisType = AxisType.前下)
        {
            Vector3 min = Vector3.zero;
            Vector3 max = Vector3.zero;
            // This starting value is kept for any enum value the switch does not list, which gives
            // the same box as 前中.
            Vector3 axis = new Vector3(0.5f, 0.5f, 0f);
            switch (axisType)
            {
                case AxisType.中心:
                    axis = new Vector3(0.5f, 0.5f, 0.5f);
                    break;
                case AxisType.前下:
                    axis = new Vector3(0.5f, 0f, 0f);
                    break;
                case AxisType.前中:
                    axis = new Vector3(0.5f, 0.5f, 0f);
                    break;
                case AxisType.前上:
                    axis = new Vector3(0.5f, 1f, 0f);
                    break;
                case AxisType.上中:
                    axis = new Vector3(0.5f, 1f, 0.5f);
                    break;
                case AxisType.后上:
                    axis = new Vector3(0.5f, 1f, 1f);
                    break;
                case AxisType.后中:
                    axis = new Vector3(0.5f, 0.5f, 1f);
                    break;
                case AxisType.后下:
                    axis = new Vector3(0.5f, 0, 1f);
                    break;
                case AxisType.下中:
                    axis = new Vector3(0.5f, 0, 0.5f);
                    break;
                default:
                    break;
            }

            min = this.GetPos - new Vector3(axis.x * zoomWidth, axis.y * zoomHigh, axis.z * zoomThick);
            max = this.GetPos + new Vector3(((1 - axis.x) * zoomWidth), (1 - axis.y) * zoomHigh, (1 - axis.z) * zoomThick);

            return new SpaceInfo(min, max);
        }

    }

    /// <summary>
    /// 灯箱数据
    /// </summary>
    public class LightZALREREN 
    {
        /// <summary>
        /// 效果种类
        /// </summary>
        public int type;
        public string color;
        public bool enabled;
        public int intensity;
        public int range;
        public int spotAngle;
        public int IESID;//0表示没有
        /// <summary>
        /// Defaults: enabled, intensity 7, range 3, spot angle 50, IESID 0, white colour as a
        /// string, and type stored as the GetHashCode of the enum value.
        /// </summary>
        public LightZALREREN()
        {
            this.enabled = true;
            this.intensity =7;
            this.range =3;
            this.spotAngle =50;
            this.type = LightZALRERENType.自发光.GetHashCode();
            this.color = CommFun.CommColor.ColorToString(Color.white);
        }
        public LightZALREREN(string _color,
            int _intensity,
            int _range,
            LightZALRERENType _type=LightZALRERENType.自发光,
            int iesType=0,
            int _spotAngle=50,
              bool _enable=true)
        {
            // These default assignments are all replaced by the parameters below, so the resulting
            // values are exactly the arguments, with the optional ones falling back to 自发光, IES 0,
            // angle 50 and enabled.
            this.enabled = true;
            this.intensity = 7;
            this.range = 3;
            this.spotAngle = 50;
            this.type = _type.GetHashCode();
            this.color = _color;
            this.intensity = _intensity;
            this.range = _range;
            this.IESID = iesType;
            this.spotAngle = _spotAngle;
            this.enabled = _enable;
        }
    }
    /// <summary>
    /// 动画数据
    /// </summary>
    public class AnimationZALREREN
    {
        public bool open = false;//是否开启动画
        public float pro = 1;//弹出程度
        public int maxAngle = 85;//最大弹出角度
    }

    /// <summary>
    /// 是否使用共享模型
    /// </summary>
    [System.Serializable]
    public class ShareInfo
    {
        public bool isFixedColor = false;
    }

    /// <summary>
    /// Deformed.type values: 0 is a bend (拉弯).
    /// </summary>
    public static class DeformedType
    {
        /// <summary>
        /// The Deformed methods test type == 0 as a literal, which matches this constant.
        /// </summary>
        public const int BEND = 0;
    }

    /// <summary>
    /// 非长方体以及拉弯数据
    /// </summary>
    public class Deformed
    {
        public int type;
        public Bend bend;

        /// <summary>
        /// Leaves type at 0 and bend null, so the size and mirror methods do nothing until a bend
        /// is assigned.
        /// </summary>
        public Deformed()
        {

        }

        public Deformed(int _type, Bend _bend)
        {
            type = _type;
            bend = _bend;
        }

        /// <summary>
        /// Acts only when type is 0 and bend is not null, otherwise nothing happens; the thickness
        /// is written to the bend before the size is forwarded.
        /// </summary>
        public void OnChangeSize(Vector3Int _size, int _thick)
        {
            if (type == 0 && bend != null)
            {
                bend.thick = _thick;
                bend.OnChangeSize(_size);
            }
        }

        /// <summary>
        /// X轴镜像
        /// </summary>
        public void SetXMirror(Vector3Int zoomStretch)
        {
            // Same guard as OnChangeSize: with a non-zero type or no bend this call does nothing.
            if (type == 0 && bend != null)
            {
                bend.SetXMirror(zoomStretch);
            }

        }
        /// <summary>
        ///Y轴镜像
        /// </summary>
        public void SetYMirror(Vector3Int zoomStretch)
        {
            // Forwards the Y mirror to the bend under the same type-0 and non-null guard.
            if (type == 0 && bend != null)
            {
              bend.SetYMirror(zoomStretch);
            }
        }
    }
}
