/*
 * Plain data records for a designed UI element: a name and label holder plus a RectTransfromData.
 * RectTransfromData stores anchors, pivot, position, rotation, size and scale as separate float
 * fields, with Vector get and set pairs for each group. It also works out the element's min and
 * max corners from position, pivot and size alone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UIClass
{
    /// <summary>
    /// 数据总称
    /// </summary>
    public class UIDesignBase
    {
        /// <summary>
        /// 计算过后的
        /// </summary>
        public RectTransfromData RectTransfromData;
        /// <summary>
        /// GameCore生成的名字
        /// </summary>
        public string name;
        public int retract;
        public List<string> menName=new List<string>();
        public string guiTiName;
    }
    /// <summary>
    /// 对应最佳小界面的数据
    /// 这个只是数据过程和RectTranTool可重用 防止混淆弄个新的出来
    /// </summary>
    public class RectTransfromData
    {
        
        /// <summary>
        /// Defaults put anchors and pivot at the bottom centre: 0.5 on X and 0 on Y.
        /// </summary>
        public float AnchorsMinX = 0.5f;
        public float AnchorsMaxX = 0.5f;
        public float AnchorsMinY;
        public float AnchorsMaxY;
        public float PivotX = 0.5f;
        public float PivotY;
        /// <summary>
        /// 位置
        /// </summary>
        public float PosX;
        public float PosY;
        public float PosZ;
        
        /// <summary>
        /// 3D旋转角度
        /// </summary>
        public float RotationX;
        public float RotationY;
        public float RotationZ;

        /// <summary>
        /// 数据归放
        /// </summary>
        /// <param name="pos"></param>
        public void SetRotation(Vector3 pos)
        {
            RotationX = pos.x;
            RotationY = pos.y;
            RotationZ = pos.z;
        }
        /// <summary>
        /// 数据获取
        /// </summary>
        /// <returns></returns>
        public Vector3 GetRotation()
        {
            return new Vector3(RotationX, RotationY, RotationZ);
        }
        /// <summary>
        /// 数据归放
        /// </summary>
        /// <param name="pos"></param>
        public void SetPos(Vector3 pos)
        {
            PosX = pos.x;
            PosY = pos.y;
            PosZ = pos.z;
        }
        /// <summary>
        /// 数据获取
        /// </summary>
        /// <returns></returns>
        public Vector3 GetPos()
        {
            return new Vector3(PosX, PosY,PosZ);
        }
        /// <summary>
        /// 数据获取
        /// </summary>
        /// <returns></returns>
        public Vector2 GetPosV2()
        {
            // Drops PosZ and returns only the X and Y position.
            return new Vector2(PosX, PosY);
        }
        /// <summary>
        /// 宽高
        /// </summary>
        public float Width;
        public float Height;
        /// <summary>
        /// 数据归放
        /// </summary>
        /// <param name="size"></param>
        public void SetSize(Vector2 size)
        {
            Width = size.x;
            Height = size.y;
        }
        /// <summary>
        /// 数据获取
        /// </summary>
        /// <returns></returns>
        public Vector2 GetSize()
        {
            return new Vector2(Width, Height);
        }
        /// <summary>
        /// Scale defaults to 1 on every axis, so a record that never sets scale means unscaled.
        /// </summary>
        public float ScaleX = 1f;
        public float ScaleY = 1f;
        public float ScaleZ = 1f;

        public void SetScale(Vector3 Value)
        {
            ScaleX = Value.x;
            ScaleY = Value.y;
            ScaleZ = Value.z;
        }
        public Vector3 GetScale()
        {
            return new Vector3(ScaleX, ScaleY, ScaleZ);
        }
        /// <summary>
        /// min = pos - pivot*size per axis; anchors, rotation and scale are not used. Example: pos
        /// (100,50), pivot (0.5,0) and size (200,80) give min (0,50).
        /// </summary>
        public Vector2 GetMinPoint()
        {
            return new Vector2(PosX - PivotX * Width, PosY - PivotY * Height);
        }
        /// <summary>
        /// max = pos + (1-pivot)*size; with the same example, max is (200,130).
        /// </summary>
        public Vector2 GetMaxPoint()
        {
            return new Vector2(PosX + (1 - PivotX) * Width, PosY + (1 - PivotY) * Height);
        }
    }
}
