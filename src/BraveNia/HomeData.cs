/*
 * Serializable data classes for boards, parts and a furniture item. They share identity, size and
 * placement fields through BasicsData. The types nest in three levels: ShareMobileFurniture holds
 * a list of PartData, each PartData holds a list of ObjData, and each ObjData can hold child
 * ObjData and hardware entries. PartData.GetRotate turns its comma-separated Rotate string into a
 * vector.
 */
using CommFun;
using System.Collections.Generic;
using UnityEngine;

namespace BraveNia
{
    [System.Serializable]
    public class BasicsData
    {
        public long Id;
        public string Pid;
        public string Guid;
        public string Name;
        public float Depth;                //板件深度
        public float Height;                //板件高度
        public float Width;                //板件宽度
        public long PartType;              //附属物类型
        public string Position;            //位置
        public string Rotation;            //旋转
    }

    [System.Serializable]
    public class ObjData : BasicsData
    {
        public float Length;               //板件长度
        public float Thickness;            //板件厚度
        public long PlateType;            //板件类型
        public int Orientation;  //板件纹理方向 0:横向(前后) 1:纵向(左右) 2:竖向(上下)
        public bool HasChild;  //是否有子节点
        public int IsGroup;    //是否是组件  0:不是  1：是
        public List<ObjData> Children = new List<ObjData>();   //子组件  只取一级
        public List<ObjData> HardwaresInfo = new List<ObjData>(); //五金

    }

    [System.Serializable]
    public class PartData : BasicsData
    {
        public string ObjFileName;
        public string Rotate;          //板件的旋转
        public Vector3 GetRotate()
        {
            Vector3 rotate = Vector3.zero;
            // If any step throws, the exception is swallowed and the method returns Vector3.zero.
            // Examples are fewer than three entries or a value that is not a number.
            try
            {
                List<string> str = CommFuns.GetListForStrSpace(Rotate, ',');
                // The components are reordered. The first value becomes x, the third becomes y and
                // the second becomes z, so "10,20,30" gives (10, 30, 20).
                rotate = new Vector3(float.Parse(str[0]), float.Parse(str[2]), float.Parse(str[1]));
              

            }
            catch (System.Exception)
            {
            }
            return rotate;
        }
        public List<ObjData> ObjInfo = new List<ObjData>();  

    }




    public class ShareMobileFurniture: BasicsData
    {
        public string ObjFileName;
        public string SlfFileName;
        public string ZpObjFileName;
        public string ImgFileName;
        public string ImgFileNameM;
        public float ImgHeight;
        public float ImgHeightM;
        public float ImgWidth;
        public float ImgWidthM;

        public List<PartData> Data = new List<PartData>();
    }








}
