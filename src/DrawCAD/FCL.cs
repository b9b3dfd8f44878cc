/*
 * Groups ModelGroupCtl objects into pages, and each page grows a bounding box that covers every
 * group added to it and that group's children of the listed component types, with coordinates
 * scaled by 1000. FullFCL is a page of all its groups. It also files each new group into a lower
 * or upper page, chosen by the group's minimum y against 0.5. It also sorts groups into numbered
 * pages in dicMgc: a group joins the first page whose first member faces the same way and lies
 * within the thicker of the two zoomThick values along that member's local z. The isAmbry flag
 * becomes true as soon as any added group reports IsAmbryArk.
 */
using System.Collections.Generic;
using DrawCAD;
using Operation;
using UnityEngine;

namespace DrawCAD
{
    public class FCLPage
    {
        public string name="";
        public List<ModelGroupCtl> mgcs =new List<ModelGroupCtl>();
        public Vector3? minPoint;
        public Vector3? maxPoint;
        /// <summary>
        /// Reading Size before the first Add throws InvalidOperationException, because Value is
        /// read from an empty Nullable.
        /// </summary>
        public Vector3 Size { get { return maxPoint.Value - minPoint.Value; } }
        
        public void Add(ModelGroupCtl mgc)
        {
            if (mgc == null)
            {
                return;
            }
            
            // AddComputePoint still runs for a group that is already listed and merges its current
            // bounds again, so the box can only widen.
            if (!mgcs.Contains(mgc))
            {
                mgcs.Add(mgc);
            }
            
            AddComputePoint(mgc);
        }

        /// <summary>
        /// Collects the group plus its children of the listed types. FCLComm.GetMiniAndMaxPoint
        /// then gives a min at index 0 and a max at index 1, which are scaled by 1000 and merged
        /// into the page's box.
        /// </summary>
        protected void AddComputePoint(ModelGroupCtl mgc)
        {
            List<ModelGroupCtl> childMgcs = new List<ModelGroupCtl>();
            childMgcs.Add(mgc);
            List<ModelClass.ComponentType> childTypes=new List<ModelClass.ComponentType>();
            childTypes.Add(ModelClass.ComponentType.平开门);
            childTypes.Add(ModelClass.ComponentType.横板);
            childTypes.Add(ModelClass.ComponentType.竖板);
            childTypes.Add(ModelClass.ComponentType.叉框);
            childTypes.Add(ModelClass.ComponentType.楣板);
            childTypes.Add(ModelClass.ComponentType.平竖);
            childTypes.Add(ModelClass.ComponentType.内抽);
            childTypes.Add(ModelClass.ComponentType.台面);
            childTypes.Add(ModelClass.ComponentType.围栏);
            childTypes.Add(ModelClass.ComponentType.抽面);
            childTypes.Add(ModelClass.ComponentType.酒格);
            
            List<ModelGroupCtl>childsMGCS= mgc.GetMGCsForChildOnType(childTypes);
            if (childsMGCS.Count>0)
            {
                childMgcs.AddRange(childsMGCS);
            }

            List<Vector3>  mPoint=FCLComm.GetMiniAndMaxPoint(childMgcs);
            // The first call sets the box directly, since there is nothing to merge with yet.
            if (!minPoint.HasValue||!maxPoint.HasValue)
            {
                minPoint = mPoint[0]*1000;
                maxPoint = mPoint[1]*1000;
                return;
            }

            // This is a per-axis merge. For example, a stored min of (0,0,0) and a new min of
            // (-0.2,0.1,0) give (-200,0,0).
            minPoint =new Vector3(Mathf.Min(minPoint.Value.x, mPoint[0].x*1000), Mathf.Min(minPoint.Value.y, mPoint[0].y*1000),
                Mathf.Min(minPoint.Value.z, mPoint[0].z*1000));
            
            maxPoint =new Vector3(Mathf.Max(maxPoint.Value.x,mPoint[1].x*1000), Mathf.Max(maxPoint.Value.y, mPoint[1].y*1000),
                Mathf.Max(maxPoint.Value.z, mPoint[1].z*1000));
        }
    }

    public class FullFCL:FCLPage
    {
        public FCLPage topFCLPage;
        public FCLPage downFCLPage;
        
        public string fullFCLName;

        public string materialInfo;
        public string colorInfo;
        public string mainBoard;
        public string backBoard;

        public string hingedDoorStyle;
        public string hingedDoorColor;
        public string slidingDoorStyle;
        public string slidingDoorColor;
        
        
        public string remark;
        /// <summary>
        /// Keys come from dicMgc.Count at insertion, so in this class they run 0, 1, 2 in the order
        /// the pages were created.
        /// </summary>
        public Dictionary<int,FCLPage> dicMgc =new Dictionary<int, FCLPage>();
        public bool isAmbry;
        public void AddMGC(ModelGroupCtl mgc)
        {
            if (mgc == null)
            {
                return;
            }

            // The flag only ever goes from false to true; later groups cannot reset it.
            if (!isAmbry)
            {
                if (mgc.IsAmbryArk)
                {
                    isAmbry = true;
                }
                
            }
             
            // The split tests the unscaled minimum y. It runs even for a repeated group, whose
            // page Add then skips the list insert.
            if (mgc.GetMinAndMaxPoint(false,true)[0].y<0.5f)
            {
                
                if (downFCLPage == null)
                {
                downFCLPage=new FCLPage();    
                }
                downFCLPage.Add(mgc);
                
                
                
            }
            else
            {
                if (topFCLPage == null)
                {
                topFCLPage=new FCLPage();    
                }
                topFCLPage.Add(mgc);
            }
            
            
            //全部组件
            if (!mgcs.Contains(mgc))
            {
                // Only a group not yet in the full list goes on to the dicMgc grouping and to this
                // object's own box; a repeat stops here.
                mgcs.Add(mgc);
                //0 加入列表
                if (dicMgc.Count == 0)
                {
                    FCLPage pageTemp=new FCLPage();
                    pageTemp.Add(mgc);
                    dicMgc.Add(dicMgc.Count,pageTemp);
                }
                else
                {
                     
                    bool isOne = false;
                    // The first matching page wins. Pages with no members are skipped because
                    // their first member is used as the reference.
                    foreach (var dic in dicMgc)
                    {
                        if (dic.Value.mgcs.Count>0)
                        {
                            ModelGroupCtl mgcAtDicTemp = dic.Value.mgcs[0];
                            //空间轴 相等
                            bool isSameDirection = mgcAtDicTemp.ISSameDirection(mgc.thisTran);
                        
                            if (isSameDirection)
                            {
                            
                            
                                // The offset is the new group's position in the reference member's
                                // local space, with z scaled by 1000. For example, a z of 0.01
                                // gives 10, and thicknesses of 18 and 25 give a limit of 25, so
                                // the group joins.
                                if (Mathf.Abs(mgcAtDicTemp.thisTran.InverseTransformPoint(mgc.GetPositon()).z * 1000) <
                                    Mathf.Abs(Mathf.Max(mgcAtDicTemp.zoomThick, mgc.zoomThick)))
                                {
                                    dic.Value.Add(mgc);
                                    isOne = true;
                                    break;
                                }
                            }
                        }
                       
                    }
                    // When no page matched, the group starts a new page keyed by the current
                    // count.
                    if (!isOne)
                    {
                        FCLPage pageTemp=new FCLPage();
                        pageTemp.Add(mgc);
                        dicMgc.Add(dicMgc.Count,pageTemp);
                    }
                }
                // Called directly rather than through Add because mgcs was already updated above.
                AddComputePoint(mgc);
            }
        }
    }
}
