/*
 * Holds a plate template: size, thickness, a fill from the base area, open cut lines, open areas
 * that refer to those lines by id, closed punch areas, chamfers at integer points and nested sub
 * plates. Most methods walk each list, skip null entries and forward the call to every element, so
 * id collection, id replacement, mirroring and rotation reach all parts. Point mapping between the
 * template rectangle from GetTemplateRect and a target rectangle goes through the static DJGG zoom
 * while jgg is null, and through jgg once a split method or a JGG setter has created it. Cleanup
 * methods keep areas, lines and chamfers consistent with each other.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Data.SpellPlate
{
    /// <summary>
    /// 拼版的模板数据
    /// </summary>
    [System.Serializable]
    public class CSpellPlate : CSpellPlateArea
    {
        /// <summary>
        /// 切口线 
        /// </summary>
        public List<CSpellPlateLineCutOpen> ls_open_cut;
        /// <summary>
        /// 切口区域
        /// </summary>
        public List<CSpellPlateAreaOpen> as_open_cut;

        /// <summary>
        /// 冲口区域
        /// </summary>
        public List<CSpellPlateAreaClose> as_close_cut;
        /// <summary>
        /// 倒角
        /// </summary>
        public List<CSpellPlateChamfer> chams_cut;
        /// <summary>
        /// 当前拼版的 十字工具 数据, 第二版增加,为了兼容以前的版本, 在空的时候使用原来的所有逻辑
        /// </summary>
        public Data.Common.DJGG jgg;
        /// <summary>
        /// 当前拼版内的子拼版
        /// </summary>
        public List<CSpellPlateSub> subs;

        /// <summary>
        /// Defaults used by the parameterless constructor; the three-argument constructor
        /// overwrites them. width and height also set the base template rectangle in
        /// GetTemplateRect and the corner chamfer points in CheckRemoveAddChamCut.
        /// </summary>
        public int width = 1000;
        public int height = 1000;
        /// <summary>
        /// thickness is only read back by GetPlateThickness and copied by Replace; no transform,
        /// rotation or mirror here changes it.
        /// </summary>
        public int thickness = 20;
        public CSpellPlate()
        {
            // Only this constructor creates the sub plate list. The other constructor, and so both
            // Create methods, leaves subs and every other element list null, which the add and
            // copy methods handle by creating the list on first use.
            subs = new List<CSpellPlateSub>();
        }
        /// <summary>
        /// Sets size and thickness only; fill, jgg and all element lists stay null until something
        /// assigns them.
        /// </summary>
        public CSpellPlate(int width,int height,int thickness)
        {
            this.width = width;
            this.height = height;
            this.thickness = thickness;
        }
        /// <summary>
        /// Gives the plate an empty default fill, so the base fill is not null for plates made this
        /// way.
        /// </summary>
        public static CSpellPlate Create(int width, int height, int thickness)
        {
            return new CSpellPlate(width, height, thickness)
            {
                fill =  new CSpellPlateAreaFill()
            };
        }
        /// <summary>
        /// Same as the other Create, but the fill is built from the given id and material name; the
        /// remaining fill arguments are fixed here.
        /// </summary>
        public static CSpellPlate Create(long id, string mat_name, int width, int height, int thickness)
        {
            return new CSpellPlate(width, height, thickness)
            {
                fill = new CSpellPlateAreaFill(id, mat_name, 0, 0, (byte)1)
            };
        }
        /// <summary>
        /// 获取当前拼版中所有可能使用的中间图的id
        /// </summary>
        /// <returns></returns>
        public override void GetTextureIDs(ref List<long> ids)
        {
            // Base part first, then open lines, open areas, closed areas and sub plates, each
            // appending to the same list passed by ref. Chamfers and jgg are not visited, null
            // lists and null entries are skipped, and this method does no duplicate filtering of
            // its own.
            base.GetTextureIDs(ref ids);
            if (ls_open_cut != null)
            {
                for (int i = 0; i < ls_open_cut.Count; i++)
                {
                    if (ls_open_cut[i] != null)
                    {
                        ls_open_cut[i].GetTextureIDs(ref ids);
                    }
                }
            }
            if (as_open_cut != null)
            {
                for (int i = 0; i < as_open_cut.Count; i++)
                {
                    if (as_open_cut[i] != null)
                    {
                        as_open_cut[i].GetTextureIDs(ref ids);
                    }
                }
            }
            if (as_close_cut != null)
            {
                for (int i = 0; i < as_close_cut.Count; i++)
                {
                    if (as_close_cut[i] != null)
                    {
                        as_close_cut[i].GetTextureIDs(ref ids);
                    }
                }
            }

            if (subs != null)
            {
                for (int i = 0; i < subs.Count; i++)
                {
                    if (subs[i] != null)
                    {
                        subs[i].GetTextureIDs(ref ids);
                    }
                }
            }
        }
        /// <summary>
        /// 获取当前拼版中所有可能使用的子资源id
        /// </summary>
        /// <returns></returns>
        public override void GetComponentIDs(ref List<long> ids)
        {
            // Same traversal and order as GetTextureIDs, collecting component ids instead of
            // texture ids.
            base.GetComponentIDs(ref ids);
            if (ls_open_cut != null)
            {
                for (int i = 0; i < ls_open_cut.Count; i++)
                {
                    if (ls_open_cut[i] != null)
                    {
                        ls_open_cut[i].GetComponentIDs(ref ids);
                    }
                }
            }
            if (as_open_cut != null)
            {
                for (int i = 0; i < as_open_cut.Count; i++)
                {
                    if (as_open_cut[i] != null)
                    {
                        as_open_cut[i].GetComponentIDs(ref ids);
                    }
                }
            }
            if (as_close_cut != null)
            {
                for (int i = 0; i < as_close_cut.Count; i++)
                {
                    if (as_close_cut[i] != null)
                    {
                        as_close_cut[i].GetComponentIDs(ref ids);
                    }
                }
            }
            if (subs != null)
            {
                for (int i = 0; i < subs.Count; i++)
                {
                    if (subs[i] != null)
                    {
                        subs[i].GetComponentIDs(ref ids);
                    }
                }
            }
        }
        /// <summary>
        /// 替换当前拼版中引用的所有之前的id
        /// </summary>
        /// <returns></returns>
        public override void ReplaceID(long oldid, long newid)
        {
            // Walks the same four lists as the id collectors, in the same order, so chamfers and
            // jgg are left alone here as well.
            base.ReplaceID(oldid, newid);
            if (ls_open_cut != null)
            {
                for (int i = 0; i < ls_open_cut.Count; i++)
                {
                    if (ls_open_cut[i] != null)
                    {
                        ls_open_cut[i].ReplaceID(oldid, newid);
                    }
                }
            }
            if (as_open_cut != null)
            {
                for (int i = 0; i < as_open_cut.Count; i++)
                {
                    if (as_open_cut[i] != null)
                    {
                        as_open_cut[i].ReplaceID(oldid, newid);
                    }
                }
            }
            if (as_close_cut != null)
            {
                for (int i = 0; i < as_close_cut.Count; i++)
                {
                    if (as_close_cut[i] != null)
                    {
                        as_close_cut[i].ReplaceID(oldid, newid);
                    }
                }
            }
            if (subs != null)
            {
                for (int i = 0; i < subs.Count; i++)
                {
                    if (subs[i] != null)
                    {
                        subs[i].ReplaceID(oldid,  newid);
                    }
                }
            }
        }
        /// <summary>
        /// 检查是否包含了指定的的切割模式
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool CheckContains(CSpellPlateLineCutOpen item)
        {
            // A null item, or a list that was never created, counts as not contained instead of
            // throwing. List.Contains compares with the element type's Equals.
            if (item == null)
            {
                return false;
            }
            if (ls_open_cut == null)
            {
                return false;
            }
            return ls_open_cut.Contains(item);
        }
        /// <summary>
        /// 检查是否包含了指定的的切割模式
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool CheckContains(CSpellPlateAreaOpen item)
        {
            // Same null handling as the line overload, checked against the open area list.
            if (item == null)
            {
                return false;
            }
            if (as_open_cut == null)
            {
                return false;
            }
            return as_open_cut.Contains(item);
        }
        /// <summary>
        /// 检查是否包含了指定的的切割模式
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool CheckContains(CSpellPlateAreaClose item)
        {
            // Same null handling, checked against the closed area list.
            if (item == null)
            {
                return false;
            }
            if (as_close_cut == null)
            {
                return false;
            }
            return as_close_cut.Contains(item);
        }
        /// <summary>
        /// 检查是否包含了指定的的子拼版
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool CheckContains(CSpellPlateSub item)
        {
            // Same null handling, checked against the sub plate list.
            if (item == null)
            {
                return false;
            }
            if (subs == null)
            {
                return false;
            }
            return subs.Contains(item);
        }
        /// <summary>
        /// 检查当前的切割区域是否为空
        /// </summary>
        /// <returns>true 空白 false 非空白</returns>
        public bool CheckIsClear()
        {
            // Chamfers count as content only when CheckHaveCham reports one, so chamfer entries
            // that report none do not make the plate non-empty.
            if (chams_cut != null && chams_cut.Count > 0)
            {
                for (int i=0;i<chams_cut.Count;i++)
                {
                    if (chams_cut[i] != null && chams_cut[i].CheckHaveCham()) return false;
                }
            }
            // The remaining lists count by size alone: a list that holds only null entries still
            // makes the plate non-empty, while a null or empty list counts as clear.
            if (ls_open_cut != null && ls_open_cut.Count > 0) return false;
            if (as_open_cut != null && as_open_cut.Count > 0) return false;
            if (as_close_cut != null && as_close_cut.Count > 0) return false;
            if (subs != null && subs.Count > 0) return false;
            return true;
        }
        /// <summary>
        /// 检查切口线id是否使用
        /// </summary>
        /// <param name="lineid"></param>
        /// <returns></returns>
        public bool CheckCutLineIsUse(int lineid)
        {
            // A line id counts as used when any open area lists it; closed areas, chamfers and sub
            // plates are not consulted. CheckRemoveRedundantLines relies on this test to decide
            // which lines to drop.
            if(as_open_cut == null)
            {
                return false;
            }
            for(int i=0;i< as_open_cut.Count;i++)
            {
                if (as_open_cut[i] != null && as_open_cut[i].CheckContainsLineID(lineid))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 检查切口线id是否存在
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public bool CheckCutIDsIsExist(List<int> ids)
        {
            if (ls_open_cut == null)
            {
                return false;
            }
            if (ids==null)
            {
                return false;
            }
            for (int i = 0; i < ids.Count; i++)
            {
                // Reset for each requested id; a single miss ends the whole check.
                bool isb = false;
                for (int j = 0; j < ls_open_cut.Count; j++)
                {
                    if(ls_open_cut[j] != null && ls_open_cut[j].id == ids[i])
                    {
                        isb = true;
                        break;
                    }
                }
                if (isb == false)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 查询模板的大小点
        /// </summary>
        /// <param name="template_minx"></param>
        /// <param name="template_maxx"></param>
        /// <param name="template_miny"></param>
        /// <param name="template_maxy"></param>
        protected virtual void GetTemplateRect(ref float template_minx,ref float template_maxx,ref float template_miny,ref float template_maxy)
        {
            // The base template rectangle is the plate itself from 0,0, e.g. a 1000 by 500 plate
            // gives x 0..1000 and y 0..500. Overrides receive the caller's target rectangle in the
            // ref values and may keep parts of it.
            template_minx = 0;
            template_maxx = width;
            template_miny = 0;
            template_maxy = height;
        }
        #region 调整
        public Vector2 DoTransform(Vector2 template_target, float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // The template values start as copies of the target rectangle and are then filled in
            // by GetTemplateRect. The base version overwrites all four, so the copies only matter
            // to an override that leaves some unchanged.
            float template_minx = new_minx, template_maxx = new_maxx, template_miny = new_miny, template_maxy = new_maxy;
            GetTemplateRect(ref template_minx, ref template_maxx, ref template_miny, ref template_maxy);
            // Plates without cross-tool data map with the static DJGG.DoZoom between the two
            // rectangles. A plate that has a jgg maps through it instead, with the same argument
            // order.
            if (jgg == null)
            {
                return Data.Common.DJGG.DoZoom(template_target, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
            else
            {
                return jgg.DoTransform(template_target, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
        }
        public List<Vector2> DoTransform(List<Vector2> template_target, float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // The list overloads follow the same steps and hand the whole nested list to the
            // matching overload in one call.
            float template_minx = new_minx, template_maxx = new_maxx, template_miny = new_miny, template_maxy = new_maxy;
            GetTemplateRect(ref template_minx, ref template_maxx, ref template_miny, ref template_maxy);
            if (jgg == null)
            {
                return Data.Common.DJGG.DoZoom(template_target, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
            else
            {
                return jgg.DoTransform(template_target, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
        }
        public List<List<Vector2>> DoTransform(List<List<Vector2>> template_target, float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            float template_minx = new_minx, template_maxx = new_maxx, template_miny = new_miny, template_maxy = new_maxy;
            GetTemplateRect(ref template_minx, ref template_maxx, ref template_miny, ref template_maxy);
            if (jgg == null)
            {
                return Data.Common.DJGG.DoZoom(template_target, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
            else
            {
                return jgg.DoTransform(template_target, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
        }
        public List<List<List<Vector2>>> DoTransform(List<List<List<Vector2>>> template_target, float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            float template_minx = new_minx, template_maxx = new_maxx, template_miny = new_miny, template_maxy = new_maxy;
            GetTemplateRect(ref template_minx, ref template_maxx, ref template_miny, ref template_maxy);
            if (jgg == null)
            {
                return Data.Common.DJGG.DoZoom(template_target, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
            else
            {
                return jgg.DoTransform(template_target, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
        }
        /// <summary>
        /// 变形线条数量 - 不处理复杂的,新版本再说
        /// </summary>
        /// <param name="new_minx"></param>
        /// <param name="new_maxx"></param>
        /// <param name="new_miny"></param>
        /// <param name="new_maxy"></param>
        public void DoTransform(float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            #region 复杂线条
            //输出线
            if (ls_open_cut != null)
            {
                // Each open line is rebuilt as a LineOpen shape from its type, endpoints and
                // parameter string, so its control nodes can be read as points. The endpoints are
                // mapped and written back as new DPoint2 values. Arcs, Bezier curves and sine
                // lines also map their nodes, push them into the shape with the setters and copy
                // the shape's par_str back into the stored line. Other line types only have their
                // endpoints moved.
                for (int i = 0; i < ls_open_cut.Count; i++)
                {
                    CSpellPlateLineCutOpen a = ls_open_cut[i];
                    // A line without data or without either endpoint is left untouched instead of
                    // throwing.
                    if (a != null && a.line != null && a.line.start != null && a.line.end != null)
                    {
                        LineOpen line = LineOpen.Get((Data.Common.EnumLineType)a.line.type, a.line.start.ToVector2(),a.line.end.ToVector2(), a.line.par_string);
                        a.line.start = new  Data.Common.DPoint2(DoTransform(line.start,new_minx,new_maxx,new_miny,new_maxy));
                        a.line.end = new Data.Common.DPoint2(DoTransform(line.end, new_minx, new_maxx, new_miny, new_maxy));
                        if (line is LineOpenArc)
                        {
                            LineOpenArc arc = (line as LineOpenArc);
                            if (arc != null)
                            {
                                Vector2 node = DoTransform(arc.node, new_minx, new_maxx, new_miny, new_maxy);
                                arc.SetNode(node);
                                a.line.par_string = arc.par_str;
                            }
                        }
                        else if (line is LineBezier)
                        {
                            LineBezier bezier = (line as LineBezier);
                            if (bezier != null)
                            {
                                Vector2 node1 = DoTransform(bezier.node1, new_minx, new_maxx, new_miny, new_maxy);
                                bezier.SetNode1(node1);
                                Vector2 node2 = DoTransform(bezier.node2, new_minx, new_maxx, new_miny, new_maxy);
                                bezier.SetNode2(node2);
                                a.line.par_string = bezier.par_str;
                            }
                        }
                        else if (line is LineOpenSin)
                        {
                            LineOpenSin sin = (line as LineOpenSin);
                            if (sin != null)
                            {
                                Vector2 node = DoTransform(sin.node, new_minx, new_maxx, new_miny, new_maxy);
                                sin.SetNode(node);
                                a.line.par_string = sin.par_str;
                            }
                        }
                    }
                }
            }
            //输出面
            if (as_close_cut != null)
            {
                // A closed area stores only a parameter string, so the shape is rebuilt from it,
                // and its center and its four extreme points up, down, left and right are mapped.
                // The new width is the rounded distance between mapped left and right, the new
                // height the distance between mapped up and down; angle and mirror are passed on
                // as read. Example: if left and right map to (100,100) and (300,100), nw is 200.
                for (int i = 0; i < as_close_cut.Count; i++)
                {
                    CSpellPlateAreaClose a = as_close_cut[i];
                    if (a != null && a.line != null && a.line.line != null)
                    {
                        LineClose line = LineClose.Get((Data.Common.EnumLineType)a.line.line.type, a.line.line.par_string);
                        Vector2 na = DoTransform(line.center, new_minx, new_maxx, new_miny, new_maxy);
                        Vector2 npo1 = DoTransform(line.up, new_minx, new_maxx, new_miny, new_maxy);
                        Vector2 npo2 = DoTransform(line.down, new_minx, new_maxx, new_miny, new_maxy);
                        Vector2 npo3 = DoTransform(line.left, new_minx, new_maxx, new_miny, new_maxy);
                        Vector2 npo4 = DoTransform(line.right, new_minx, new_maxx, new_miny, new_maxy);
                        int nw = Mathf.RoundToInt(Vector2.Distance(npo3, npo4));
                        int nh = Mathf.RoundToInt(Vector2.Distance(npo1, npo2));
                        if (line is LineCloseEllipse)
                        {
                            // An ellipse is written back from center, size, angle and mirror
                            // alone.
                            a.line.line.par_string = LineClose.CconversionParameterString(na, line.angle, nw, nh, line.mirror);
                        }
                        else if (line is LineCloseRect)
                        {
                            LineCloseRect rect = (line as LineCloseRect);
                            if (rect != null)
                            {
                                // A rectangle also carries its n value over unchanged.
                                a.line.line.par_string = LineCloseRect.CconversionParameterString(na, line.angle, nw, nh, line.mirror, rect.n);
                            }
                        }
                        else if (line is LineCloseWJX)
                        {
                            LineCloseWJX wjx = (line as LineCloseWJX);
                            if (wjx != null)
                            {
                                // This shape maps one extra point, po. GetOByPo combines the new
                                // height, n, the mapped center and the mapped po into the value
                                // no, which goes into the new parameter string along with n.
                                Vector2 npo = DoTransform(wjx.po, new_minx, new_maxx, new_miny, new_maxy);
                                int no = LineCloseWJX.GetOByPo(nh, wjx.n, na, npo);
                                a.line.line.par_string =  LineCloseWJX.CconversionParameterString(na, line.angle, nw, nh, line.mirror, wjx.n,no);
                            }
                        }
                    }
                }
            }
            //倒角
            if(chams_cut != null)
            {
                // Each chamfer point is mapped and rounded back to integers, which keeps it
                // matchable by the integer keys CheckRemoveAddChamCut builds; e.g. 249.6 becomes
                // 250.
                for(int i=0;i< chams_cut.Count;i++)
                {
                    CSpellPlateChamfer a = chams_cut[i];
                    if (a != null)
                    {
                        Vector2 np = DoTransform(new Vector2(a.x, a.y), new_minx, new_maxx, new_miny, new_maxy);
                        a.x = Mathf.RoundToInt(np.x);
                        a.y = Mathf.RoundToInt(np.y);
                    }
                }
            }
            #endregion
            //图形大小
            this.width = Mathf.RoundToInt(new_maxx - new_minx);
            // The size changes only after every element has been mapped, because each DoTransform
            // call reads width and height through GetTemplateRect; changing them first would
            // measure the template against the new size. Example: a target of x 0..1500 and y
            // 0..800 leaves width 1500 and height 800.
            this.height = Mathf.RoundToInt((new_maxy - new_miny));
        }
        private Vector2 RotateNum(int w,int h, Vector2 v,int num)
        {
            // Turns a point by quarter turns inside a w by h box. Each step maps (x, y) to (h - y,
            // x) and swaps w and h, so the next step uses the turned box. Example: w 100, h 50,
            // point (10,20), num 1 gives (30,10); num 2 continues with h 100 and gives (90,30).
            // Only num % 4 steps run, and a negative num runs none because C# keeps the sign in %.
            float v_x = v.x;
            float v_y = v.y;
            int r = num % 4;
            for (int i=0;i<r;++i)
            {
                float t_v_x = v_x;
                v_x = h - v_y;
                v_y = t_v_x;
                // The swap only changes the local copies; the caller passes the original w and h
                // again for every point.
                int n = w;
                w = h;
                h = n;
            }
            return new Vector2(v_x, v_y);
        }
        /// <summary>
        /// 以4的倍数旋转
        /// </summary>
        /// <param name="num">0 - 不旋转 1 - 90 2 - 180 3 - 270 旋转</param>
        /// <param name="w">宽</param>
        /// <param name="h">高</param>
        public void RotateNum(int num,int w,int h)
        {
            #region 复杂线条
            //输出线
            if (ls_open_cut != null)
            {
                // Same element walk as the rectangle DoTransform, but every point goes through the
                // quarter-turn RotateNum with the caller's w and h. Shape handling here mirrors
                // that method type by type.
                for (int i = 0; i < ls_open_cut.Count; i++)
                {
                    CSpellPlateLineCutOpen a = ls_open_cut[i];
                    if (a != null && a.line != null && a.line.start != null && a.line.end != null)
                    {
                        LineOpen line = LineOpen.Get((Data.Common.EnumLineType)a.line.type, a.line.start.ToVector2(), a.line.end.ToVector2(), a.line.par_string);
                        a.line.start = new Data.Common.DPoint2(RotateNum(w,h,line.start, num));
                        a.line.end = new Data.Common.DPoint2(RotateNum(w, h, line.end, num));
                        if (line is LineOpenArc)
                        {
                            LineOpenArc arc = (line as LineOpenArc);
                            if (arc != null)
                            {
                                Vector2 node = RotateNum(w,h, arc.node, num);
                                arc.SetNode(node);
                                a.line.par_string = arc.par_str;
                            }
                        }
                        else if (line is LineBezier)
                        {
                            LineBezier bezier = (line as LineBezier);
                            if (bezier != null)
                            {
                                Vector2 node1 = RotateNum(w, h, bezier.node1, num);
                                bezier.SetNode1(node1);
                                Vector2 node2 = RotateNum(w, h, bezier.node2, num);
                                bezier.SetNode2(node2);
                                a.line.par_string = bezier.par_str;
                            }
                        }
                        else if (line is LineOpenSin)
                        {
                            LineOpenSin sin = (line as LineOpenSin);
                            if (sin != null)
                            {
                                Vector2 node = RotateNum(w, h, sin.node, num);
                                sin.SetNode(node);
                                a.line.par_string = sin.par_str;
                            }
                        }
                    }
                }
            }
            //输出面
            if (as_close_cut != null)
            {
                for (int i = 0; i < as_close_cut.Count; i++)
                {
                    CSpellPlateAreaClose a = as_close_cut[i];
                    if (a != null && a.line != null && a.line.line != null)
                    {
                        LineClose line = LineClose.Get((Data.Common.EnumLineType)a.line.line.type, a.line.line.par_string);
                        // The closed shape's width and height are measured again from the turned
                        // extreme points; angle and mirror are passed on as read.
                        Vector2 na = RotateNum(w, h, line.center, num);
                        Vector2 npo1 = RotateNum(w, h, line.up, num);
                        Vector2 npo2 = RotateNum(w, h, line.down, num);
                        Vector2 npo3 = RotateNum(w, h, line.left, num);
                        Vector2 npo4 = RotateNum(w, h, line.right, num);
                        int nw = Mathf.RoundToInt(Vector2.Distance(npo3, npo4));
                        int nh = Mathf.RoundToInt(Vector2.Distance(npo1, npo2));
                        if (line is LineCloseEllipse)
                        {
                            a.line.line.par_string = LineClose.CconversionParameterString(na, line.angle, nw, nh, line.mirror);
                        }
                        else if (line is LineCloseRect)
                        {
                            LineCloseRect rect = (line as LineCloseRect);
                            if (rect != null)
                            {
                                a.line.line.par_string = LineCloseRect.CconversionParameterString(na, line.angle, nw, nh, line.mirror, rect.n);
                            }
                        }
                        else if (line is LineCloseWJX)
                        {
                            LineCloseWJX wjx = (line as LineCloseWJX);
                            if (wjx != null)
                            {
                                Vector2 npo = RotateNum(w, h, wjx.po, num);
                                int no = LineCloseWJX.GetOByPo(nh, wjx.n, na, npo);
                                a.line.line.par_string = LineCloseWJX.CconversionParameterString(na, line.angle, nw, nh, line.mirror, wjx.n,no);
                            }
                        }
                    }
                }
            }
            //倒角
            if (chams_cut != null)
            {
                for (int i = 0; i < chams_cut.Count; i++)
                {
                    CSpellPlateChamfer a = chams_cut[i];
                    if (a != null)
                    {
                        // Chamfer points turn with the plate and are rounded back to integers.
                        Vector2 np = RotateNum(w, h, new Vector2(a.x, a.y), num);
                        a.x = Mathf.RoundToInt(np.x);
                        a.y = Mathf.RoundToInt(np.y);
                    }
                }
            }
            #endregion
            //图形大小
            if (num % 2 == 0)
            {
                this.width = w;
                this.height = h;
            }
            else
            {
                this.width = h;
                this.height = w;
            }
        }
        /// <summary>
        /// Counterpart entry of DoTransform: the same template rectangle and argument order, routed
        /// to DJGG.DoUnZoom or jgg.DoUnTransform.
        /// </summary>
        public Vector2 DoUnTransform(Vector2 template_target, float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            float template_minx = new_minx, template_maxx = new_maxx, template_miny = new_miny, template_maxy = new_maxy;
            GetTemplateRect(ref template_minx, ref template_maxx, ref template_miny, ref template_maxy);
            if (jgg == null)
            {
                return Data.Common.DJGG.DoUnZoom(template_target, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
            else
            {
                return jgg.DoUnTransform(template_target, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
        }
        /// <summary>
        /// The list overloads follow the same steps with the matching overload.
        /// </summary>
        public List<Vector2> DoUnTransform(List<Vector2> template_target, float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            float template_minx = new_minx, template_maxx = new_maxx, template_miny = new_miny, template_maxy = new_maxy;
            GetTemplateRect(ref template_minx, ref template_maxx, ref template_miny, ref template_maxy);
            if (jgg == null)
            {
                return Data.Common.DJGG.DoUnZoom(template_target, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
            else
            {
                return jgg.DoUnTransform(template_target, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
        }
        public List<List<Vector2>> DoUnTransform(List<List<Vector2>> template_target, float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            float template_minx = new_minx, template_maxx = new_maxx, template_miny = new_miny, template_maxy = new_maxy;
            GetTemplateRect(ref template_minx, ref template_maxx, ref template_miny, ref template_maxy);
            if (jgg == null)
            {
                return Data.Common.DJGG.DoUnZoom(template_target, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
            else
            {
                return jgg.DoUnTransform(template_target, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
        }
        public List<List<List<Vector2>>> DoUnTransform(List<List<List<Vector2>>> template_target, float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            float template_minx = new_minx, template_maxx = new_maxx, template_miny = new_miny, template_maxy = new_maxy;
            GetTemplateRect(ref template_minx, ref template_maxx, ref template_miny, ref template_maxy);
            if (jgg == null)
            {
                return Data.Common.DJGG.DoUnZoom(template_target, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
            else
            {
                return jgg.DoUnTransform(template_target, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
        }
        public void SplitTemplatePolygon(List<Vector2> template_target, float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // Splitting needs cross-tool data, so a null jgg is created here first. From then on
            // every DoTransform and DoUnTransform call on this plate takes the jgg branch instead
            // of the plain zoom.
            if (jgg == null)
            {
                jgg = Data.Common.DJGG.Create();
            }
            // Only the template rectangle reaches jgg. The new_ arguments only seed
            // GetTemplateRect, and the base version overwrites them, so they do not affect the
            // split.
            float template_minx = new_minx, template_maxx = new_maxx, template_miny = new_miny, template_maxy = new_maxy;
            GetTemplateRect(ref template_minx, ref template_maxx, ref template_miny, ref template_maxy);
            jgg.SplitTemplatePolygon(template_target,template_minx, template_maxx, template_miny, template_maxy);
        }
        public void SplitTemplatePath(List<Vector2> template_target, float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // Same lazy creation, then the target is handed to jgg as a path instead of a polygon.
            if (jgg == null)
            {
                jgg = Data.Common.DJGG.Create();
            }
            float template_minx = new_minx, template_maxx = new_maxx, template_miny = new_miny, template_maxy = new_maxy;
            GetTemplateRect(ref template_minx, ref template_maxx, ref template_miny, ref template_maxy);
            jgg.SplitTemplatePath(template_target, template_minx, template_maxx, template_miny, template_maxy);
        }
        public void SplitTemplatePolygon(List<List<Vector2>> template_target, float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            if (jgg == null)
            {
                jgg = Data.Common.DJGG.Create();
            }
            float template_minx = new_minx, template_maxx = new_maxx, template_miny = new_miny, template_maxy = new_maxy;
            GetTemplateRect(ref template_minx, ref template_maxx, ref template_miny, ref template_maxy);
            // Each inner list is split on its own against the same template rectangle. A null
            // outer list is skipped, but jgg has already been created by then.
            if (template_target != null)
            {
                for (int i = 0; i < template_target.Count; i++)
                {
                    jgg.SplitTemplatePolygon(template_target[i], template_minx, template_maxx, template_miny, template_maxy);
                }
            }
        }
        public void SplitTemplatePath(List<List<Vector2>> template_target, float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            if (jgg == null)
            {
                jgg = Data.Common.DJGG.Create();
            }
            float template_minx = new_minx, template_maxx = new_maxx, template_miny = new_miny, template_maxy = new_maxy;
            GetTemplateRect(ref template_minx, ref template_maxx, ref template_miny, ref template_maxy);
            // Same per-item loop for paths, with the same null handling.
            if (template_target != null)
            {
                for (int i = 0; i < template_target.Count; i++)
                {
                    jgg.SplitTemplatePath(template_target[i], template_minx, template_maxx, template_miny, template_maxy);
                }
            }
        }

        #endregion
        /// <summary>
        /// 获取jgg 上边
        /// </summary>
        /// <returns></returns>
        public int GetJGGTop()
        {
            // The readers report 0 when no jgg exists and never create one, so reading an edge
            // does not switch the plate to the jgg mapping.
            if (jgg == null) return 0;
            return jgg.GetJGGTop();
        }
        /// <summary>
        /// 获取jgg 下边
        /// </summary>
        /// <returns></returns>
        public int GetJGGBottom()
        {
            if (jgg == null) return 0;
            return jgg.GetJGGBottom();
        }
        /// <summary>
        /// 获取jgg 左边
        /// </summary>
        /// <returns></returns>
        public int GetJGGLeft()
        {
            if (jgg == null) return 0;
            return jgg.GetJGGLeft();
        }
        /// <summary>
        /// 获取jgg 右边
        /// </summary>
        /// <returns></returns>
        public int GetJGGRight()
        {
            if (jgg == null) return 0 ;
            return jgg.GetJGGRight();
        }
        /// <summary>
        /// 获取厚度
        /// </summary>
        /// <returns></returns>
        public int GetPlateThickness()
        {
            // Plain accessor; no method here changes thickness except the constructors and
            // Replace.
            return thickness;
        }

        /// <summary>
        /// 设置jgg 上边
        /// </summary>
        /// <returns></returns>
        public bool SetJGGTop(int v)
        {
            // The setters create jgg on demand, so setting any edge switches later transforms from
            // plain zoom to jgg. The returned flag is whatever jgg reports for the new value.
            if (jgg == null) jgg = Data.Common.DJGG.Create();
            return jgg.SetJGGTop(v);
        }
        /// <summary>
        /// 设置jgg 下边
        /// </summary>
        /// <returns></returns>
        public bool SetJGGBottom(int v)
        {
            if (jgg == null) jgg = Data.Common.DJGG.Create();
            return jgg.SetJGGBottom(v);
        }
        /// <summary>
        /// 设置jgg 左边
        /// </summary>
        /// <returns></returns>
        public bool SetJGGLeft(int v)
        {
            if (jgg == null) jgg = Data.Common.DJGG.Create();
            return jgg.SetJGGLeft(v);
        }
        /// <summary>
        /// 设置jgg 右边
        /// </summary>
        /// <returns></returns>
        public bool SetJGGRight(int v)
        {
            if (jgg == null) jgg = Data.Common.DJGG.Create();
            return jgg.SetJGGRight(v);
        }
        #region 
        //随机切口内相关生产线
        public void RemoveCutAreaLineID(int id)
        {
            // Removes the id from each open area's own list only; the line itself stays in
            // ls_open_cut until CheckRemoveRedundantLines finds no area using it.
            if (as_open_cut == null)
            {
                return;
            }
            for (int i=0;i< as_open_cut.Count; i++)
            {
                if (as_open_cut[i] != null)
                {
                    as_open_cut[i].RemoveLineID(id);
                }
            }
        }
        /// <summary>
        /// 检查并清除冗余的线条
        /// </summary>
        public void CheckRemoveRedundantLines()
        {
            if (ls_open_cut == null)
            {
                return;
            }
            for(int i=0;i< ls_open_cut.Count;i++)
            {
                // A line survives only if some open area lists its id, so with no open areas the
                // whole list is emptied. After RemoveAt the index steps back so the element
                // shifted into slot i is checked too; e.g. removing index 2 of five moves the old
                // index 3 into 2.
                if (ls_open_cut[i] == null || !CheckCutLineIsUse(ls_open_cut[i].id))
                {
                    ls_open_cut.RemoveAt(i);
                    i--;
                }
            }
        }
        /// <summary>
        /// 检查并清楚冗余的区域
        /// </summary>
        public void CheckRemoveRedundantArea()
        {
            if (as_open_cut == null)
            {
                return;
            }
            for (int i = 0; i < as_open_cut.Count; i++)
            {
                // An area survives only if every id in its ids names an existing line. The outcome
                // depends on call order: removing lines first can make areas redundant, and
                // removing areas first can leave lines unused. A null ids list, or a null line
                // list, removes the area.
                if (as_open_cut[i] == null || !CheckCutIDsIsExist(as_open_cut[i].ids))
                {
                    as_open_cut.RemoveAt(i);
                    i--;
                }
            }
        }
        /// <summary>
        /// 检查并且删除或添加倒角
        /// </summary>
        public void CheckRemoveAddChamCut()
        {
            // Rebuilds the chamfer list so it holds one entry per point among the four plate
            // corners and the start and end of every open line. Existing chamfers are indexed by
            // the key x_y; null entries are removed from the list in place first, and of several
            // chamfers at one point only the first is kept.
            Dictionary<string, CSpellPlateChamfer> dic_cham = new Dictionary<string, CSpellPlateChamfer>();
            if (chams_cut != null)
            {
                for (int i = 0; i < chams_cut.Count; i++)
                {
                    if (chams_cut[i] == null)
                    {
                        this.chams_cut.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        // The underscore keeps keys apart, e.g. (1,23) gives 1_23 and (12,3) gives
                        // 12_3.
                        string key = chams_cut[i].x.ToString() + "_" + chams_cut[i].y.ToString();
                        if (!dic_cham.ContainsKey(key))
                        {
                            dic_cham.Add(key, chams_cut[i]);
                        }
                    }
                }
            }
            Dictionary<string, CSpellPlateChamfer> dic_cham_last = new Dictionary<string, CSpellPlateChamfer>();
            // Adds a point once. It reuses the chamfer already at that key, so its settings
            // survive, or creates a new one with CSpellPlateChamfer.Create and no data. Repeated
            // points, such as two lines sharing an end, are ignored after the first.
            System.Action<int, int> ActionA = (int x, int y) =>
            {
                string key = x.ToString() + "_" + y.ToString();
                if (!dic_cham_last.ContainsKey(key))
                {
                    CSpellPlateChamfer c = null;
                    if (dic_cham.ContainsKey(key))
                    {
                        c = dic_cham[key];
                    }
                    else
                    {
                        c = CSpellPlateChamfer.Create(x, y, null);
                    }
                    dic_cham_last.Add(key, c);
                }
            };
            // Corners come from the current width and height; e.g. a 1000 by 500 plate gives keys
            // 0_0, 0_500, 1000_500 and 1000_0. Running this after a resize keeps the corners
            // matching the plate.
            ActionA(0, 0);
            ActionA(0, this.height);
            ActionA(this.width, this.height);
            ActionA(this.width, 0);
            if (ls_open_cut != null)
            {
                for (int i = 0; i < ls_open_cut.Count; i++)
                {
                    if (ls_open_cut[i] != null && ls_open_cut[i].line != null)
                    {
                        if (ls_open_cut[i].line.start != null) ActionA(ls_open_cut[i].line.start.x, ls_open_cut[i].line.start.y);
                        if (ls_open_cut[i].line.end != null) ActionA(ls_open_cut[i].line.end.x, ls_open_cut[i].line.end.y);
                    }
                }
            }
            // Only the collected chamfers form the new list, so chamfers at points that are no
            // longer corners or line ends are dropped.
            this.chams_cut = dic_cham_last.Values.ToList();
            dic_cham.Clear();
            dic_cham = null;
            dic_cham_last.Clear();
            dic_cham_last = null;
        }

        /// <summary>
        /// 更新点的倒角 - 编辑器
        /// </summary>
        /// <param name="old_p"></param>
        /// <param name="new_p"></param>
        public void UpdatePointChamCut(Vector2 old_p,Vector2 new_p)
        {
            // Points are rounded because chamfers are matched by exact integer x and y; e.g.
            // (99.6, 20.2) looks for a chamfer at (100, 20).
            int oldx = Mathf.RoundToInt(old_p.x);
            int oldy = Mathf.RoundToInt(old_p.y);
            int newx = Mathf.RoundToInt(new_p.x);
            int newy = Mathf.RoundToInt(new_p.y);
            UpdatePointChamCut(oldx, oldy, newx, newy);
        }
        /// <summary>
        /// 更新点的倒角 - 编辑器
        /// </summary>
        /// <param name="oldx"></param>
        /// <param name="oldy"></param>
        /// <param name="newx"></param>
        /// <param name="newy"></param>
        public void UpdatePointChamCut(int oldx, int oldy, int newx, int newy)
        {
            if (chams_cut == null)
            {
                return;
            }
            for (int i=0;i<chams_cut.Count;i++)
            {
                // Only the first chamfer at the old point moves. A null list or no match changes
                // nothing, and any other chamfer at the same point stays behind.
                if(chams_cut[i] != null && chams_cut[i].x == oldx && chams_cut[i].y == oldy)
                {
                    chams_cut[i].x = newx;
                    chams_cut[i].y = newy;
                    return;
                }
            }
        }
        #endregion
        /// <summary>
        /// 完全替换切割
        /// </summary>
        /// <param name="newdata"></param>
        public void Replace(List<CSpellPlateLineCutOpen> newdata)
        {
            // Stores the caller's list object itself, so later changes to that list show up in
            // this plate, and passing null clears the lines.
            this.ls_open_cut = newdata;
        }
        /// <summary>
        /// 完全替换切割
        /// </summary>
        /// <param name="newdata"></param>
        public void Replace(List<CSpellPlateAreaOpen> newdata)
        {
            // Same for open areas; no consistency check between the new areas and the lines runs
            // here.
            this.as_open_cut = newdata;
        }
        /// <summary>
        /// 完全替换切割
        /// </summary>
        /// <param name="plane"></param>
        public void Replace(CSpellPlate plane)
        {
            // A null plate leaves this one unchanged.
            if (plane == null)
            {
                return;
            }
            // Every field below is read from the result of Tool.Copy.CopyData rather than from
            // plane directly, and each replaces this plate's value wholesale, including jgg and
            // the sub plates.
            CSpellPlate newdata = Tool.Copy.CopyData<CSpellPlate>(plane);
            this.fill = newdata.fill;
            this.width = newdata.width;
            this.height = newdata.height;
            this.thickness = newdata.thickness;
            this.chams_cut = newdata.chams_cut;
            this.ls_open_cut = newdata.ls_open_cut;
            this.as_open_cut = newdata.as_open_cut;
            this.as_close_cut = newdata.as_close_cut;
            this.jgg = newdata.jgg;
            this.subs = newdata.subs;
        }
        /// <summary>
        /// 添加出刀输出面
        /// </summary>
        /// <param name="line"></param>
        public void AddCutLine(LineClose line)
        {
            // The list is created on first use; CSpellPlateAreaClose.Create receives this plate
            // along with the shape.
            if (this.as_close_cut == null)
            {
                this.as_close_cut = new List<CSpellPlateAreaClose>();
            }
            CSpellPlateAreaClose c = CSpellPlateAreaClose.Create(this, line);
            this.as_close_cut.Add(c);
        }


        #region 
        //子拼版
        public CSpellPlateSub AddSubPlate(CSpellPlate sub, float rect_minx_bl, float rect_maxx_bl, float rect_miny_bl, float rect_maxy_bl)
        {
            // A null sub plate adds nothing and returns null. Otherwise CSpellPlateSub.To wraps it
            // with the four rectangle values, and the new entry is returned so the caller can keep
            // editing it.
            if (sub == null)
            {
                return null;
            }

            if(subs == null)
            {
                subs = new List<CSpellPlateSub>();
            }
            CSpellPlateSub data = CSpellPlateSub.To(sub, rect_minx_bl, rect_maxx_bl, rect_miny_bl, rect_maxy_bl);
            subs.Add(data);
            return data;
        }
        /// <summary>
        /// 复制指定数据到当前拼版中
        /// </summary>
        /// <param name="target"></param>
        /// <param name="dpos"></param>
        public CSpellPlateAreaClose Copy(CSpellPlateAreaClose target, Vector2 dpos)
        {
            if (target == null)
            {
                return null;
            }
            // The result of CopyData, not target, is moved by dpos and stored, so target keeps its
            // place. If the list already holds an entry equal to the copy under Equals, the copy
            // is returned without being added.
            CSpellPlateAreaClose item = Tool.Copy.CopyData<CSpellPlateAreaClose>(target);
            item.Move(dpos);
            if (this.as_close_cut == null)
            {
                this.as_close_cut = new List<CSpellPlateAreaClose>();
            }
            if (this.as_close_cut.Contains(item))
            {
                return item;
            }
            this.as_close_cut.Add(item);
            return item;
        }
        /// <summary>
        /// 复制指定数据到当前拼版中
        /// </summary>
        /// <param name="target"></param>
        /// <param name="d_bl_x"></param>
        /// <param name="d_bl_y"></param>
        public CSpellPlateSub Copy(CSpellPlateSub target, float d_bl_x, float d_bl_y)
        {
            if (target == null)
            {
                return null;
            }
            // Same as the closed-area copy, but the copy is shifted with MoveRectBL by d_bl_x and
            // d_bl_y.
            CSpellPlateSub item = Tool.Copy.CopyData<CSpellPlateSub>(target);
            item.MoveRectBL(d_bl_x, d_bl_y);
            if (this.subs == null)
            {
                this.subs = new List<CSpellPlateSub>();
            }
            if (this.subs.Contains(item))
            {
                return item;
            }
            this.subs.Add(item);
            return item;
        }
        #endregion
        /// <summary>
        /// 清除拼版画的数据
        /// </summary>
        public void Clear()
        {
            // Only the element lists are cleared; size, thickness, fill and jgg stay. The add and
            // copy methods recreate lists on next use, and the check and delete methods treat null
            // as empty.
            this.chams_cut = null;
            this.ls_open_cut = null;
            this.as_open_cut = null;
            this.as_close_cut = null;
            this.subs = null;
        }
        /// <summary>
        /// 删除指定数据
        /// </summary>
        /// <param name="target"></param>
        public bool Delete(CSpellPlateLineCutOpen target)
        {
            if (target == null)
            {
                return false;
            }
            if (ls_open_cut == null)
            {
                return false;
            }
            // An absent target returns false without touching the list; Remove then takes out the
            // first equal entry only.
            if (!ls_open_cut.Contains(target))
            {
                return false;
            }
            return ls_open_cut.Remove(target);
        }
        /// <summary>
        /// 删除指定数据
        /// </summary>
        /// <param name="target"></param>
        public bool Delete(CSpellPlateAreaClose target)
        {
            if (target == null)
            {
                return false;
            }
            if (as_close_cut == null)
            {
                return false;
            }
            // Same checks for closed areas.
            if (!as_close_cut.Contains(target))
            {
                return false;
            }
            return as_close_cut.Remove(target);
        }
        /// <summary>
        /// 删除指定数据
        /// </summary>
        /// <param name="target"></param>
        public bool Delete(CSpellPlateAreaOpen target)
        {
            if (target == null)
            {
                return false;
            }
            if (as_open_cut == null)
            {
                return false;
            }
            // Same checks for open areas.
            if (!as_open_cut.Contains(target))
            {
                return false;
            }
            return as_open_cut.Remove(target);
        }
        /// <summary>
        /// 删除指定数据
        /// </summary>
        /// <param name="target"></param>
        public bool Delete(CSpellPlateSub target)
        {
            if (target == null)
            {
                return false;
            }
            if (subs == null)
            {
                return false;
            }
            // Same checks for sub plates.
            if (!subs.Contains(target))
            {
                return false;
            }
            return subs.Remove(target);
        }
        /// <summary>
        /// 水平翻转 - 以计算指定的中心线,0 为当前拼版的中心线 1 = 0.5f 0 就是 x=0 的线
        /// </summary>
        public void MirrorX(int center)
        {
            // Open lines, closed areas and chamfers mirror about the line chosen by center. Open
            // areas and sub plates are not visited, and jgg mirrors itself without the center
            // value.
            if (ls_open_cut != null)
            {
                for(int i=0;i< ls_open_cut.Count;i++)
                {
                    if (ls_open_cut[i] != null)
                    {
                        ls_open_cut[i].MirrorX(center);
                    }
                }
            }
            if (as_close_cut != null)
            {
                for (int i = 0; i < as_close_cut.Count; i++)
                {
                    if (as_close_cut[i] != null)
                    {
                        as_close_cut[i].MirrorX(center);
                    }
                }
            }
            if (chams_cut != null)
            {
                for (int i = 0; i < chams_cut.Count; i++)
                {
                    if (chams_cut[i] != null)
                    {
                        chams_cut[i].MirrorX(center);
                    }
                }
            }
            if (jgg != null)
            {
                jgg.MirrorX();
            }
        }
        /// <summary>
        /// 垂直翻转 - 以计算指定的中心线,0 为当前拼版的中心线 1 = 0.5f 0 就是 y=0 的线
        /// </summary>
        public void MirrorY(int center)
        {
            // Vertical counterpart of MirrorX, visiting the same parts; jgg again mirrors without
            // the center value.
            if (ls_open_cut != null)
            {
                for (int i = 0; i < ls_open_cut.Count; i++)
                {
                    if (ls_open_cut[i] != null)
                    {
                        ls_open_cut[i].MirrorY(center);
                    }
                }
            }
            if (as_close_cut != null)
            {
                for (int i = 0; i < as_close_cut.Count; i++)
                {
                    if (as_close_cut[i] != null)
                    {
                        as_close_cut[i].MirrorY(center);
                    }
                }
            }
            if (chams_cut != null)
            {
                for (int i = 0; i < chams_cut.Count; i++)
                {
                    if (chams_cut[i] != null)
                    {
                        chams_cut[i].MirrorY(center);
                    }
                }
            }
            if (jgg != null)
            {
                jgg.MirrorY();
            }
        }
        /// <summary>
        /// 绕点旋转
        /// </summary>
        /// <param name="c"></param>
        /// <param name="angle"></param>
        public void Rotate(Vector2 c, int angle)
        {
            // Open lines turn about c by angle. The base fill, each open area's fill and each
            // closed area's fill are turned through RotateFill, which takes no center or angle.
            // Closed areas and chamfers also turn about c, jgg.Rotate gets no arguments, and sub
            // plates are not visited.
            if (ls_open_cut != null)
            {
                for (int i = 0; i < ls_open_cut.Count; i++)
                {
                    if (ls_open_cut[i] != null)
                    {
                        ls_open_cut[i].Rotate(c,angle);
                    }
                }
            }
            RotateFill();
            if (as_open_cut != null)
            {
                for (int i = 0; i < as_open_cut.Count; i++)
                {
                    if (as_open_cut[i] != null)
                    {
                        as_open_cut[i].RotateFill();
                    }
                }
            }
            if (as_close_cut != null)
            {
                for (int i = 0; i < as_close_cut.Count; i++)
                {
                    if (as_close_cut[i] != null)
                    {
                        as_close_cut[i].Rotate(c, angle);
                        as_close_cut[i].RotateFill();
                    }
                }
            }
            if (chams_cut != null)
            {
                for (int i = 0; i < chams_cut.Count; i++)
                {
                    if (chams_cut[i] != null)
                    {
                        chams_cut[i].Rotate(c, angle);
                    }
                }
            }
            if (jgg != null)
            {
                jgg.Rotate();
            }
        }

        /// <summary>
        /// 将参照区域设定在0点的情况下运行完毕这个当前数据
        /// </summary>
        /// <param name="new_minx"></param>
        /// <param name="new_maxx"></param>
        /// <param name="new_miny"></param>
        /// <param name="new_maxy"></param>
        protected static void CheckOutMoveZore(bool b_move_zore, ref float new_minx, ref float new_maxx, ref float new_miny, ref float new_maxy)
        {
            // Shifts the rectangle so its minimum corner lands on 0,0 while keeping its size; e.g.
            // x 200..700 and y 100..400 become 0..500 and 0..300. The minimums are saved first
            // because new_minx and new_miny are overwritten during the shift. With b_move_zore
            // false nothing changes.
            if (b_move_zore)
            {
                float minx = new_minx;
                float miny = new_miny;
                new_minx = new_minx - minx;
                new_maxx = new_maxx - minx;
                new_miny = new_miny - miny;
                new_maxy = new_maxy - miny;
            }
        }
        /// <summary>
        /// 当前的尺寸变更 - 这个是计算在左下角为原点的计算的
        /// </summary>
        /// <param name="new_minx"></param>
        /// <param name="new_maxx"></param>
        /// <param name="new_miny"></param>
        /// <param name="new_maxy"></param>
        public void DoTransformData(float template_minx, float template_maxx, float template_miny, float template_maxy, float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            //图形大小
            this.width = Mathf.RoundToInt(new_maxx - new_minx);
            // The size is taken before the shift, which gives the same extent as after it. Each
            // line, closed area and chamfer then maps with this plate's jgg, which may be null,
            // between the template rectangle and the zero-based target; open areas and sub plates
            // are not visited.
            this.height = Mathf.RoundToInt((new_maxy - new_miny));
            CheckOutMoveZore(true, ref new_minx, ref new_maxx, ref new_miny, ref new_maxy);
            if (ls_open_cut != null)
            {
                for (int i = 0; i < ls_open_cut.Count; i++)
                {
                    if (ls_open_cut[i] != null)
                    {
                        ls_open_cut[i].DoTransformData(this.jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
                    }
                }
            }
            if (as_close_cut != null)
            {
                for (int i = 0; i < as_close_cut.Count; i++)
                {
                    if (as_close_cut[i] != null)
                    {
                        as_close_cut[i].DoTransformData(this.jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
                    }
                }
            }
            if (chams_cut != null)
            {
                for (int i = 0; i < chams_cut.Count; i++)
                {
                    if (chams_cut[i] != null)
                    {
                        chams_cut[i].DoTransformData(this.jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
                    }
                }
            }
        }
    }

}
