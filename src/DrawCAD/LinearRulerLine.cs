/*
 * Holds plain drawing records. DrawRect is a rectangle stored as min and max corners, together
 * with rotation, mirror flags, an axis-swap flag, a plate reference and optional deformation data.
 * Its GetDeformedPath turns a bend path into an outline in the rectangle's frame. RulerLine is a
 * line stored as min and max with a value, a line style and a lead style.
 */
using UnityEngine;

namespace DrawCAD
{
    public class DrawRect
    {
        
        public DrawType drawType;//绘制类型
        
        public Vector2 minPoint;
        public Vector2 maxPoint;
       //比较特殊的 矩形 半空间 的信息 仅仅是 为了显示上的  尺寸 和 工艺 
        
        public string info="";
        
        /// <summary>
        /// Each axis is rounded to the nearest integer. For example, a span of 599.6 by 300.4
        /// reports 600 by 300, while minPoint and maxPoint keep their exact values.
        /// </summary>
        public Vector2 Size{
            get
            {
                            Vector2 v2= maxPoint-minPoint;
                            v2 = new Vector2(Mathf.RoundToInt(v2.x), Mathf.RoundToInt(v2.y));
                            return v2;
            }
        }

        /// <summary>
        /// For example, a center of (100,50) with a size of (40,20) gives a min of (80,40) and a
        /// max of (120,60).
        /// </summary>
        public void Init(Vector2 _center,Vector2 _size)
        {
                
                minPoint=_center-(_size/2);
                maxPoint = _center + (_size / 2);

        }

        /// <summary>
        /// The center uses the unrounded corners, unlike Size.
        /// </summary>
        public Vector2 Center { get{
                return (maxPoint + minPoint)/2;
            } }
        
        
        public float angle;

        public bool mirrorX=false;

        public bool mirrorY=false;

        public Data.Plate.CPlate cPlate;
        
        public ModelClass.Deformed deformed;
        //data xy交换 
        public bool convertXY=false;
        
        /// <summary>
        /// 解析矩形变形之后的path
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.List<Vector2> GetDeformedPath()
        {
            System.Collections.Generic.List<Vector2> deformedPath=new System.Collections.Generic.List<Vector2>();
            // Without deformation data or a bend, an empty list is returned.
            if (deformed != null)
            {
                if (deformed.bend != null)
                {
                    System.Collections.Generic.List<Vector2> temp = deformed.bend.GetBendPaths();
                    System.Collections.Generic.List<System.Collections.Generic.List<Vector2>> bendOuter;
                    // The steps run in a fixed order: axis swap, mirror in x, mirror in y, then a
                    // shift. Changing this order changes the result.
                    if (convertXY)
                    {
                        for (int i = 0; i < temp.Count; i++)
                        {
                            temp[i]=new Vector2(temp[i].y,temp[i].x);
                        }
                    }
                    if (mirrorX)
                    {
                        for (int i = 0; i < temp.Count; i++)
                        {
                            temp[i]=new Vector2(-temp[i].x,temp[i].y);
                        }
                        
                    }
                    if (mirrorY)
                    {
                      
                        
                        for (int i = 0; i < temp.Count; i++)
                        {
                            temp[i]=new Vector2(temp[i].x,-temp[i].y);
                        }
                        
                    }
                    // The shift is half the rounded Size, along y when the axes are swapped and
                    // along x otherwise. For example, the point (10,0) with the swap and Size
                    // (600,300) becomes (0,10) and then (0,160).
                    if (convertXY)
                    {
                        for (int i = 0; i < temp.Count; i++)
                        {
                            temp[i]+=new Vector2(0,Size.y)/2;
                        }
                        
                    }
                    else
                    {
                        for (int i = 0; i < temp.Count; i++)
                        {
                            temp[i]+=new Vector2(Size.x,0)/2;
                        }
                    }
                    // The offset is half the bend thickness, and only the first path in the result
                    // is kept.
                    bendOuter = PlaneHelper.Cli.OffsetOpenButt(new System.Collections.Generic.List<System.Collections.Generic.List<Vector2>>()
                        {temp}, deformed.bend.thick / 2);
                    
                    

                    deformedPath.AddRange(bendOuter[0]);
                    
                }
            }
            return deformedPath;
        }
        




    }

    /// <summary>
    /// Center and Size here use the exact corners; nothing is rounded as it is in DrawRect.Size.
    /// </summary>
    public class RulerLine
    {
        public float value;
        public DrawType drawType;
        public Vector2 Center { get { return (maxPoint + minPoint)/2; } }
        public Vector2 Size { get { return maxPoint - minPoint; } }
        public Vector2 minPoint;
        public Vector2 maxPoint;
        public float angle;
        //线类型
        public DrawLineType drawLineType;
        //线头类型
        public LeadType leadType;
    }
    
}
