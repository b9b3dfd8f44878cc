/*
 * Describes one corner of an edge path: its position, a type code, and the sizes, radius and
 * segment count used by each corner type. Equality compares only the fields that apply to the
 * corner's type.
 */
using Data.Common;
using UnityEngine;

namespace ModelClass
{
    public class ChamferPoint
    {
        /// <summary>
        /// 导角点类型
        /// </summary>
        public ChamferingType GetType => (ChamferingType)type;

        /// <summary>
        /// 导角点坐标
        /// </summary>
        public MVector2 point;

        /// <summary>
        /// 导角点类型
        /// </summary>
        public int type;

        /// <summary>
        /// 参数1
        /// </summary>
        public int size1;

        /// <summary>
        /// 参数2
        /// </summary>
        public int size2;

        /// <summary>
        /// 参数3
        /// </summary>
        public int radius;

        /// <summary>
        /// 弧线精度
        /// </summary>
        public int segment = 10;

        public bool Equals(ChamferPoint other)
        {
            // Type 0 compares position only. Types 1 and 2 add size1, radius and segment but not
            // size2. Types 3 and 4 add size1 and size2. Any other type is never equal.
            if (other == null || !point.Equals(other.point) || type != other.type) return false;
            switch (type)
            {
                case 0:
                    return true;
                case 1:
                case 2: //弧线
                    return size1 == other.size1 &&radius==other.radius&& segment == other.segment;
                case 3: //切角
                case 4: //直角
                    return size1 == other.size1 && size2 == other.size2;
            }

            return false;
        }

        public ChamferPoint()
        {
        }

        public ChamferPoint(MVector2 _node, int _type, int _size1 = 100, int _size2 = 100, int _radius = 100,
            int _segment = 10)
        {
            point = _node;
            type = _type;
            size1 = _size1;
            size2 = _size2;
            radius = _radius;
            segment = _segment;
        }

        /// <summary>
        /// 获取导角点左侧坐标
        /// </summary>
        /// <returns></returns>
        public Vector2 GetLeftPoint(MVector2 _point)
        {
            // Both side points return the corner position itself; the argument is not read.
            return point.Get();
        }

        public Vector2 GetRightPoint(MVector2 _point)
        {
            return point.Get();
        }
    }
}
