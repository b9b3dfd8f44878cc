/*
 * Wraps one plate-area manager (mng) as an editable 2D drawing object. The constructor caches the
 * area's size and data record, then InitInfo rebuilds every fill, outline and control handle from
 * the manager's geometry. Most public methods guard against a null mng and pass the call through
 * to it. Many work only when mng is a SpellPlateAreaCloseMng, and return false, null or a default,
 * or do nothing, for other manager types. Some editing calls redraw by calling InitInfo after
 * changing the manager, while others leave that to the caller. The edge-bar and GT light setters
 * walk the manager's line infos, change each line's data and re-init the matching GT found through
 * the parent SpellPlateMng.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GLDraw
{
    /// <summary>
    /// 板块对区域的显示管理
    /// </summary>
    public class GLDrawObj2DSpellPlateAre : GLDrawObj2D,IGLDrawObjChooseInfoSpellPlateAre
    {
        /// <summary>
        /// Area of template_outs, measured once in the constructor with GeometryHelper.GetArea.
        /// Later moves, rotations or resizes made through this object do not update it.
        /// </summary>
        public float area { get; protected set; }
        /// <summary>
        /// Its runtime type picks the drawing branch in InitInfo and decides which closed-area
        /// operations take effect. It may be null, in which case nearly every method falls back to
        /// its default result.
        /// </summary>
        public SpellPlateAreaMng mng { get; protected set; }

        /// <summary>
        /// Taken from mng.infobase.database. It stays null when mng or its infobase is missing, and
        /// it is what GetPrtObjs and GetCDataObjsByData hand out.
        /// </summary>
        public Data.SpellPlate.CSpellPlateArea data { get; protected set; }
        public GLDrawObj2DSpellPlateAre(EditorControl2D cam, SpellPlateAreaMng mng)
        {
            #region 初始化

            this.cam = cam;
            this.mng = mng;
            // When mng or its infobase is missing, area and data keep their defaults. InitInfo
            // still runs, and after its Clear it draws nothing.
            if (this.mng != null)
            {
                if (this.mng.infobase != null)
                {
                    area = GeometryHelper.GetArea(this.mng.infobase.template_outs);
                    data = this.mng.infobase.database;
                }
            }

            InitInfo();

            #endregion
        }

        /// <summary>
        /// 获得中心m2
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public override Vector2? GetObjCenterM2(List<GLDrawObj2D> list)
        {
            // Only entries of this type count. The centre is taken over the pooled zoom_jgg_outs
            // points of all of them, not over this object alone.
            if (list == null)
            {
                return null;
            }

            if (list.Count == 0)
            {
                return null;
            }

            var r_ps = new List<Vector2>();

            // An entry is skipped silently if it is another drawing type or lacks a manager, an
            // infobase or points. If every entry is skipped, the method returns null.
            for (int i = 0; i < list.Count; i++)
            {
                var l2 = list[i] as GLDrawObj2DSpellPlateAre;
                if (l2 == null)
                {
                    continue;
                }
                if (l2.mng == null)
                {
                    continue;
                }
                if (l2.mng.infobase == null)
                {
                    continue;
                }
                var ps = l2.mng.infobase.zoom_jgg_outs;
                if (ps == null)
                {
                    continue;
                }
                if (ps.Count == 0)
                {
                    continue;
                }
                r_ps.AddRange(ps);
            }

            if (r_ps.Count == 0)
            {
                return null;
            }
            else
            {
                // The centre of all pooled points is divided by 1000. For example, a centre of
                // (1500, 3000) becomes (1.5, 3.0).
                var r = GeometryHelper.GetCenter(r_ps) / 1000f;
                r_ps.Clear();
                r_ps = null;
                return r;
            }
        }

        /// <summary>
        /// 获得贴图大小 m2
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public override Vector2? GetObjSizeM2(List<GLDrawObj2D> list)
        {
            // Pools points exactly as GetObjCenterM2 does, but reports the size of their bounds
            // instead of the centre.
            if (list == null)
            {
                return null;
            }

            if (list.Count == 0)
            {
                return null;
            }

            var r_ps = new List<Vector2>();

            for (int i = 0; i < list.Count; i++)
            {
                var l2 = list[i] as GLDrawObj2DSpellPlateAre;
                if (l2 == null)
                {
                    continue;
                }
                if (l2.mng == null)
                {
                    continue;
                }
                if (l2.mng.infobase == null)
                {
                    continue;
                }
                var ps = l2.mng.infobase.zoom_jgg_outs;
                if (ps == null)
                {
                    continue;
                }
                if (ps.Count == 0)
                {
                    continue;
                }
                r_ps.AddRange(ps);
            }

            if (r_ps.Count == 0)
            {
                return null;
            }
            else
            {
                // The bounds size is divided by 1000. For example, a bounds size of (2400, 600)
                // becomes (2.4, 0.6).
                var r = GeometryHelper.GetBoundsSize(r_ps) / 1000f;
                r_ps.Clear();
                r_ps = null;
                return r;
            }
        }


        /// <summary>
        /// The box-select test uses the manager's template outline, so this returns null when mng
        /// is null.
        /// </summary>
        public override List<Vector2> GetKuangXuanBoundPolygon()
        {
            return GetTemplateOuts();
        }



        /// <summary>
        /// Always returns a one-element list. That element is null when data was never set.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            return new List<object> { data };
        }

        public override Data.Common.DBase GetCDataObjsByData()
        {
            return data;
        }

        #region 初始化

        /// <summary>
        /// Full rebuild with zero offsets, which draws the area at its stored position. Editing
        /// methods call this after they change the manager.
        /// </summary>
        public override void InitInfo()
        {
            InitInfo(Vector2.zero, Vector2.zero);
        }

        private void InitInfo(Vector2 dpos, Vector2 dpos_xf)
        {
            // Clear runs first so that repeated rebuilds replace the earlier primitives instead of
            // stacking on them. It also means the early returns below leave the object empty.
            Clear();

            if (this.mng == null)
            {
                return;
            }
            if (this.mng.infobase == null)
            {
                return;
            }

            // The fill comes from the manager's plane vertices and triangle indices. dpos and
            // dpos_xf are summed into one offset, applied to the fill, the outlines and the
            // closed-area handles; this is how MoveDraw shows a drag preview.
            AddFill2D(mng.plane_vs2, mng.plane_ts, null, null, true, dpos + dpos_xf);
            // Closed areas draw their template line plus draggable handles. Open areas draw each
            // sorted line as an open path. Any other manager draws template_outs as a closed
            // polygon.
            if (mng is SpellPlateAreaCloseMng)
            {
                var cmng = mng as SpellPlateAreaCloseMng;
                if (cmng.info != null)
                {
                    if (cmng.info.lineinfo != null)
                    {
                        var line = cmng.info.lineinfo.template_line;
                        if (line != null)
                        {
                            AddPolygonLine2D(
                                           line.GetPaths(),

                                           GLDrawObjColorType.e_color_black255,
                                           GLDrawObjColorType.e_color_white_255_128_64_change,
                                           null, 4,
                                           dpos + dpos_xf
                                           );

                            //width
                            int w = line.length;
                            int h = line.width;
                            int size = 10;
                            // The handle radius is a fifth of the larger of length and width,
                            // clamped to the range 5 to 60. w and h are ints, so the division
                            // truncates before rounding. For length 1200 and width 600, 1200/5 =
                            // 240, which is clamped to 60. For length 20, 20/5 = 4, which is
                            // raised to 5.
                            int cpos_r = Mathf.RoundToInt(Mathf.Max(w, h) / 5);
                            if (cpos_r < 5)
                            {
                                cpos_r = 5;
                            }
                            if (cpos_r > 60)
                            {
                                cpos_r = 60;
                            }

                            // The width handle sits at line.up and the length handle at line.left.
                            // Both share one radius and size; the ctrl type passed in is what
                            // tells them apart when one is picked.
                            AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_closeline_width, line.up, cpos_r, size,
                               GLDrawObjColorType.e_color_green100, GLDrawObjColorType.e_color_255_128_64_255,
                               true, dpos + dpos_xf
                               );

                            //长度

                            AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_closeline_length, line.left, cpos_r, size,
                               GLDrawObjColorType.e_color_red100, GLDrawObjColorType.e_color_255_128_64_255,
                               true, dpos + dpos_xf
                               );

                            // Only LineCloseWJX lines get the third handle at wjx.po, which drives
                            // MngMoveCloseLineJX_O.
                            if (line is LineCloseWJX)
                            {
                                var wjx = line as LineCloseWJX;
                                if (wjx != null)
                                {
                                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_closeline_jx_o, wjx.po, cpos_r, size,
                                          GLDrawObjColorType.e_color_blue100, GLDrawObjColorType.e_color_255_128_64_255,
                                          true, dpos + dpos_xf
                                          );
                                }
                            }


                        }
                    }
                }
            }
            else if (mng is SpellPlateAreaOpenMng)
            {
                var omng = mng as SpellPlateAreaOpenMng;
                if (omng != null)
                {
                    if (omng.info != null)
                    {
                        if (omng.info.ls_sort != null)
                        {
                            // Null entries in ls_sort are skipped. Each remaining line is drawn as
                            // an open path, with the same colours and width used for closed
                            // outlines.
                            for (int i = 0; i < omng.info.ls_sort.Count; i++)
                            {
                                if (omng.info.ls_sort[i] != null)
                                {
                                    AddPathLine2D(
                                           omng.info.ls_sort[i].GetPaths(),
                                           GLDrawObjColorType.e_color_black255,
                                           GLDrawObjColorType.e_color_white_255_128_64_change,
                                           null, 4, dpos + dpos_xf
                                           );
                                }
                            }
                        }
                    }


                }

            }
            else
            {
                AddPolygonLine2D(
                mng.infobase.template_outs,
                GLDrawObjColorType.e_color_black255,
                GLDrawObjColorType.e_color_white_255_128_64_change,
                null, 4,
                dpos + dpos_xf
                );
            }

            #region 门锁点

            // Door-lock handles are added only for door areas where FindDoorLockPos succeeds. That
            // call fills apos, the anchor, and doorpos, which is added to apos to place the lock.
            // These door-lock primitives are not given the dpos + dpos_xf offset.
            if (mng.CheckIsDoorArea())
            {
                var apos = Vector2.zero;
                var doorpos = Vector2.zero;
                if (mng.FindDoorLockPos(ref apos, ref doorpos))
                {
                    //轴辅助线


                    {
                        // Builds four wedges around apos with radius al = 100. The rotation steps
                        // are 10, 70, 20, 70, 20, 70, 20, 70, so ap1 to ap8 lie at 10, 80, 100,
                        // 170, 190, 260, 280 and 350 from Vector2.right. Each wedge spans 70, and
                        // the four 20-wide gaps fall on the axes, because as2 is 90 minus twice
                        // as1.
                        float al = 100f;

                        float as1 = 10f;
                        float as2 = 90f - as1 * 2;
                        var ap1 = GeometryHelper.Rotate(Vector2.right, as1);
                        var ap2 = GeometryHelper.Rotate(ap1, as2);
                        var ap3 = GeometryHelper.Rotate(ap2, as1 * 2);
                        var ap4 = GeometryHelper.Rotate(ap3, as2);
                        var ap5 = GeometryHelper.Rotate(ap4, as1 * 2);
                        var ap6 = GeometryHelper.Rotate(ap5, as2);
                        var ap7 = GeometryHelper.Rotate(ap6, as1 * 2);
                        var ap8 = GeometryHelper.Rotate(ap7, as2);

                        // Vertex 0 is apos, and the index triples 0,1,2 / 0,3,4 / 0,5,6 / 0,7,8
                        // make one triangle per wedge. The outline that follows returns to apos
                        // between wedges so all four are drawn as a single line strip. Fill and
                        // outline share change_door_lock_anchor, so both act as the anchor handle.
                        AddCtrlFill2D(GLDrawObjCtrlType.change_door_lock_anchor,
                            new List<Vector2>{
                           apos,
                           apos + ap1*al,
                           apos + ap2*al,

                           apos + ap3*al,
                           apos + ap4*al,

                           apos + ap5*al,
                           apos + ap6*al,

                           apos + ap7*al,
                           apos + ap8*al
                            },
                            new List<int>{
                            0,1,2,
                            0,3,4,
                            0,5,6,
                            0,7,8
                            }
                            , GLDrawObjColorType.e_color_white100, GLDrawObjColorType.e_color_yellow100, true);
                        //lines
                        AddCtrlPolygonLine2D(GLDrawObjCtrlType.change_door_lock_anchor, new List<Vector2>{
                           apos,
                           apos + ap1*al,
                           apos + ap2*al,
                           apos,
                           apos + ap3*al,
                           apos + ap4*al,

                           apos,
                           apos + ap5*al,
                           apos + ap6*al,

                           apos,
                           apos + ap7*al,
                           apos + ap8*al
                            }, GLDrawObjColorType.e_color_green100, GLDrawObjColorType.e_color_green200, null, 2);
                    }


                    {
                        // Square of side 2*ls = 200, centred at apos + doorpos. Subtracting
                        // (-100,-100), (-100,100), (100,100) and (100,-100) gives corners at
                        // offsets (+100,+100), (+100,-100), (-100,-100) and (-100,+100). Triangles
                        // 0,1,2 and 0,2,3 cover the square.
                        float ls = 100;
                        var lsp = new List<Vector2>{
                        apos+doorpos-new Vector2(-ls,-ls),
                        apos+doorpos-new Vector2(-ls,ls),
                        apos+doorpos-new Vector2(ls,ls),
                        apos+doorpos-new Vector2(ls,-ls)
                        };
                        AddCtrlFill2D(GLDrawObjCtrlType.change_door_lock, lsp, new List<int>{
                          0,1,2,0,2,3
                        }, GLDrawObjColorType.e_color_white100, GLDrawObjColorType.e_color_yellow100, true);
                        // Fill and outline both use change_door_lock, which differs from the
                        // anchor wedges' type, so the two door handles can be told apart when
                        // picked.
                        AddCtrlPolygonLine2D(GLDrawObjCtrlType.change_door_lock, lsp, GLDrawObjColorType.e_color_green100, GLDrawObjColorType.e_color_green200, null, 2);
                    }

                }

            }

            #endregion




        }
        #endregion


        #region 外部调用
        /// <summary>
        /// True when mng is a SpellPlateAreaCloseMng or a type derived from it. Move and
        /// CheckCanMove rely on this test; the other closed-area methods repeat the same cast
        /// themselves.
        /// </summary>
        public bool CheckIsCloseAre()
        {
            if (mng == null)
            {
                return false;
            }
            var cmng = mng as SpellPlateAreaCloseMng;
            if (cmng == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null when there is no manager; otherwise returns whatever the manager holds as
        /// its custom light.
        /// </summary>
        public ModelClass.LightZALREREN GetCustomLight()
        {
            if (mng == null)
            {
                return null;
            }
            return mng.GetCustomLight();
        }


        /// <summary>
        /// Only open and root managers supply point-cut infos. A closed or plain manager, or a null
        /// mng, yields null.
        /// </summary>
        public List<SpellPlatePointCutInfo> GetSpellPlatePointCutInfo()
        {
            if (mng is SpellPlateAreaOpenMng)
            {
                var m = mng as SpellPlateAreaOpenMng;
                if (m != null)
                {
                    return m.FindPointCutInfos();
                }
            }
            else if (mng is SpellPlateAreaRootMng)
            {
                var m = mng as SpellPlateAreaRootMng;
                if (m != null)
                {
                    return m.FindPointCutInfos();
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the closed area's template line. It is null when mng is not closed or when info,
        /// lineinfo or template_line is missing.
        /// </summary>
        public LineClose GetLineClose()
        {
            SpellPlateAreaCloseMng m = mng as SpellPlateAreaCloseMng;
            if (m != null)
            {
                if (m.info != null)
                {
                    if (m.info.lineinfo != null)
                    {
                        return m.info.lineinfo.template_line;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Falls back to lineclose_rect whenever the closed line cannot be reached. A caller
        /// therefore cannot tell a real rectangle from a missing line by this value alone.
        /// </summary>
        public Data.Common.EnumLineType GetLineCloseType()
        {
            var r = Data.Common.EnumLineType.lineclose_rect;
            SpellPlateAreaCloseMng m = mng as SpellPlateAreaCloseMng;
            if (m != null)
            {
                if (m.info != null)
                {
                    if (m.info.lineinfo != null)
                    {
                        if (m.info.lineinfo.template_line != null)
                        {
                            return m.info.lineinfo.template_line.type;
                        }
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// Without a manager, the getters in this region return fixed defaults: 0, an empty string,
        /// e_none, v_left_info or e_fill_not.
        /// </summary>
        public long GetFillWayType()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetFillWayType();
        }

        public string GetFillWayParString()
        {
            if (mng == null)
            {
                return "";
            }
            return mng.GetFillWayParString();
        }

        public int GetFillWayRotate()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetFillWayRotate();
        }

        public Data.SpellPlate.SpellPlateAreaAttributeType GetSpellPlateAreaAttributeType()
        {
            if (mng == null)
            {
                return Data.SpellPlate.SpellPlateAreaAttributeType.e_none;
            }
            return mng.GetSpellPlateAreaAttributeType();
        }

        public string GetSpellPlateAreaAttributeString()
        {
            if (mng == null)
            {
                return "";
            }
            return mng.GetSpellPlateAreaAttributeString();
        }

        public SpellOpenDoorFunTypeTemp GetSpellOpenDoorFunType()
        {
            if (mng == null)
            {
                return SpellOpenDoorFunTypeTemp.v_left_info;
            }
            return mng.GetSpellOpenDoorFunType();
        }

        public Data.SpellPlate.CSpellPlateAreaFillType GetFillType()
        {
            if (mng == null)
            {
                return Data.SpellPlate.CSpellPlateAreaFillType.e_fill_not;
            }
            return mng.GetFillType();
        }

        public int GetPlateOffsetForward()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetPlateOffsetForward();
        }

        public int GetPlateOffsetBack()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetPlateOffsetBack();
        }

        /// <summary>
        /// The thickness comes from the owning plate (mng.belong), not from the area itself. It is
        /// 0 when either the manager or its owner is missing.
        /// </summary>
        public int GetPlateAllThick()
        {
            if (mng == null || mng.belong == null)
            {
                return 0;
            }
            return mng.belong.GetPlateThickness();
        }
        public bool SetFillWayType(long id)
        {
            if (mng == null)
            {
                return false;
            }

            return mng.SetFillWayType(id);
        }

        public bool CheckHaveLockModel()
        {
            if (this.mng == null)
            {
                return false;
            }
            return this.mng.CheckHaveLockModel();
        }

        #endregion

        #region 封装后调用
        /// <summary>
        /// Only closed areas may be dragged; open, root and plain areas report false.
        /// </summary>
        public override bool CheckCanMove()
        {
            if (CheckIsCloseAre())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when mng is a SpellPlateAreaRootMng or a type derived from it.
        /// </summary>
        public bool CheckIsRoot()
        {
            if (mng == null)
            {
                return false;
            }
            var cmng = mng as SpellPlateAreaRootMng;
            if (cmng == null)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// 判断是否是矩形
        /// </summary>
        /// <returns></returns>
        public bool CheckIsRect()
        {
            if (mng == null)
            {
                return false;
            }
            return mng.CheckIsRect();
        }

        public bool CheckNotHaveChild()
        {
            if (this.mng == null)
            {
                return false;
            }
            return this.mng.CheckNotHaveChild();
        }

        /// <summary>
        /// Asks the area's own manager for a light. CheckHaveCustomLight asks the first line's data
        /// instead, so the two can disagree.
        /// </summary>
        public bool CheckCustomLight()
        {
            if (mng == null)
            {
                return false;
            }
            return mng.GetCustomLight() != null;
        }

        /// <summary>
        /// 检查开放区域是否包含传入ID的线段
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckOpenAreaContains(int id)
        {
            if (mng == null)
            {
                return false;
            }
            var cmng = mng as SpellPlateAreaOpenMng;
            if (cmng == null)
            {
                return false;
            }

            return cmng.CheckContainsLineID(id);
        }

        public bool CheckIsDoorArea()
        {
            if (mng == null)
            {
                return false;
            }
            return mng.CheckIsDoorArea();
        }



        /// <summary>
        /// Moves the length handle to the given point through the closed manager. The redraw
        /// afterwards puts the handles at their new places. Non-closed areas are left unchanged.
        /// </summary>
        public void MngMoveCloseLineLength(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }
            var cmng = mng as SpellPlateAreaCloseMng;
            if (cmng == null)
            {
                return;
            }
            cmng.MoveCloseLineLength(w_point_mm);


            // Without this rebuild, the outline and handles would keep showing the geometry from
            // before the change.
            this.InitInfo();
        }

        /// <summary>
        /// Same flow as MngMoveCloseLineLength, applied to the width handle.
        /// </summary>
        public void MngMoveCloseLineWidth(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }
            var cmng = mng as SpellPlateAreaCloseMng;
            if (cmng == null)
            {
                return;
            }
            cmng.MoveCloseLineWidth(w_point_mm);

            this.InitInfo();
        }

        /// <summary>
        /// Same flow, applied to the LineCloseWJX handle at po.
        /// </summary>
        public void MngMoveCloseLineJX_O(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }
            var cmng = mng as SpellPlateAreaCloseMng;
            if (cmng == null)
            {
                return;
            }
            cmng.MoveCloseLineJX_O(w_point_mm);


            this.InitInfo();
        }

        /// <summary>
        /// Preview only: redraws a closed area shifted by dpos + dpos_xf without touching the
        /// manager, so the data stays put until Move commits the shift. Other area types ignore the
        /// call.
        /// </summary>
        public void MoveDraw(Vector2 dpos, Vector2 dpos_xf)
        {
            var cmng = mng as SpellPlateAreaCloseMng;
            if (cmng == null)
            {
                return;
            }
            InitInfo(dpos, dpos_xf);
        }

        /// <summary>
        /// Commits a shift of dpos on the manager, then redraws at the new position. The call is
        /// ignored for areas that are not closed.
        /// </summary>
        public void Move(Vector2 dpos)
        {
            if (!CheckIsCloseAre())
            {
                return;
            }

            if (mng == null)
            {
                return;
            }
            mng.Move(dpos);
            this.InitInfo();
        }

        /// <summary>
        /// Lets the closed manager rotate the area toward the given handle point, then redraws.
        /// </summary>
        public void RotateByCtrlPoint(Vector2 w_point_mm)
        {
            var cmng = mng as SpellPlateAreaCloseMng;
            if (cmng == null)
            {
                return;
            }
            cmng.RotateByCtrlPoint(w_point_mm);
            this.InitInfo();
        }



        /// <summary>
        /// 删除区域
        /// </summary>
        /// <returns></returns>
        public bool Delete()
        {
            if (mng == null)
            {
                return false;
            }
            if (mng.CheckHaveLockModel())
            {
                return mng.SetSpellPlateAreaAttributeDoorLockModel(null);
            }
            var cmng = mng as SpellPlateAreaCloseMng;
            if (cmng == null)
            {
                return false;
            }

            return cmng.Delete();
        }

        /// <summary>
        /// 旋转UV
        /// </summary>
        /// <returns></returns>
        public bool RotateUV45()
        {
            // Unlike Rotate(), this works for every manager type, not just closed ones.
            if (mng == null)
            {
                return false;
            }

            return mng.RotateUV45();
        }

        /// <summary>
        /// Works only for closed areas and does not redraw.
        /// </summary>
        public bool Rotate()
        {
            var cmng = mng as SpellPlateAreaCloseMng;
            if (cmng == null)
            {
                return false;
            }
            return cmng.Rotate();
        }

        /// <summary>
        /// The template getters return 0 when mng is null, which looks the same as a real zero
        /// coordinate.
        /// </summary>
        public int GetTemplateX()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetTemplateX();
        }


        public int GetTemplateY()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetTemplateY();
        }

        public int GetTemplateMinX()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetTemplateMinX();
        }


        public int GetTemplateMaxX()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetTemplateMaxX();
        }


        public int GetTemplateMinY()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetTemplateMinY();
        }


        public int GetTemplateMaxY()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetTemplateMaxY();
        }

        /// <summary>
        /// Returns null when mng is null; otherwise the outline GetKuangXuanBoundPolygon also uses.
        /// </summary>
        public List<Vector2> GetTemplateOuts()
        {
            if (mng == null)
            {
                return null;
            }
            return mng.GetTemplateOuts();
        }

        public bool SetFillType(Data.SpellPlate.CSpellPlateAreaFillType t)
        {
            if (mng == null)
            {
                return false;
            }
            return mng.SetFillType(t);
        }

        public bool SetPlateOffsetForward(int v)
        {
            if (mng == null)
            {
                return false;
            }
            return mng.SetPlateOffsetForward(v);
        }

        public bool SetPlateOffsetBack(int v)
        {
            if (mng == null)
            {
                return false;
            }
            return mng.SetPlateOffsetBack(v);
        }

        public bool SetTextureID(long tid)
        {
            if (mng == null)
            {
                return false;
            }
            return mng.SetTextureID(tid);
        }

        public bool SetMaterialName(string mat_name)
        {
            if (mng == null)
            {
                return false;
            }
            return mng.SetMaterialName(mat_name);
        }

        /// <summary>
        /// 修改封闭线段类型
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public bool ChangeCloseLineType(Data.Common.EnumLineType t)
        {
            if (mng == null)
            {
                return false;
            }
            var cmng = mng as SpellPlateAreaCloseMng;
            if (cmng == null)
            {
                return false;
            }
            cmng.ChangeCloseLineType(t);


            return true;
        }

        /// <summary>
        /// Same shape as ChangeCloseLineType: true for any closed manager, with no redraw.
        /// </summary>
        public bool ChangeCloseLineLength(int v)
        {
            if (mng == null)
            {
                return false;
            }
            var cmng = mng as SpellPlateAreaCloseMng;
            if (cmng == null)
            {
                return false;
            }
            cmng.ChangeCloseLineLength(v);


            return true;
        }

        /// <summary>
        /// Same shape: true for any closed manager, with no redraw.
        /// </summary>
        public bool ChangeCloseLineWidth(int v)
        {
            if (mng == null)
            {
                return false;
            }
            var cmng = mng as SpellPlateAreaCloseMng;
            if (cmng == null)
            {
                return false;
            }
            cmng.ChangeCloseLineWidth(v);


            return true;
        }

        public bool ChangeCloseLineAngle(int v)
        {
            if (mng == null)
            {
                return false;
            }
            var cmng = mng as SpellPlateAreaCloseMng;
            if (cmng == null)
            {
                return false;
            }
            // The only Change* method in this class that calls InitInfo itself.
            cmng.ChangeCloseLineAngle(v);
            this.InitInfo();

            return true;
        }

        /// <summary>
        /// True for any closed manager; the drawing is not refreshed here.
        /// </summary>
        public bool ChangeCloseLineJX_O(int v)
        {
            if (mng == null)
            {
                return false;
            }
            var cmng = mng as SpellPlateAreaCloseMng;
            if (cmng == null)
            {
                return false;
            }
            cmng.ChangeCloseLineJX_O(v);

            return true;
        }

        /// <summary>
        /// True for any closed manager; the drawing is not refreshed here.
        /// </summary>
        public bool ChangeCloseLineJX_ZDBX_Num(int v)
        {
            if (mng == null)
            {
                return false;
            }
            var cmng = mng as SpellPlateAreaCloseMng;
            if (cmng == null)
            {
                return false;
            }
            cmng.ChangeCloseLineJX_ZDBX_Num(v);

            return true;
        }

        /// <summary>
        /// Each light-plane setter first updates the manager, then calls its InitNotMesh.
        /// </summary>
        public void SetCustomLightPlaneColor(Color _color)
        {
            if (mng == null)
            {
                return;
            }
            mng.SetCustomLightColor(_color);
            mng.InitNotMesh();
        }

        public void SetCustomLightPlaneIntensity(int _intensity)
        {
            if (mng == null)
            {
                return;
            }
            mng.SetCustomLightIntensity(_intensity);
            mng.InitNotMesh();
        }

        public void SetCustomLightPlaneRange(int _range)
        {
            if (mng == null)
            {
                return;
            }
            mng.SetCustomLightRange(_range);
            mng.InitNotMesh();
        }

        /// <summary>
        /// b chooses between SetOpenLight and SetCloseLight; InitNotMesh follows either way.
        /// </summary>
        public void SetCustomLightPlaneState(bool b)
        {
            if (mng == null)
            {
                return;
            }
            if (b)
            {
                mng.SetOpenLight();
            }
            else
            {
                mng.SetCloseLight();
            }

            mng.InitNotMesh();
        }


        /// <summary>
        /// Forwards to the manager's SetSpellPlateAreaWayParameter, a differently named method.
        /// </summary>
        public bool SetSpellPlateAreaParameter(string key, int v)
        {
            if (mng == null)
            {
                return false;
            }
            return mng.SetSpellPlateAreaWayParameter(key, v);
        }


        public bool SetFillWayRotate(int v)
        {
            if (mng == null)
            {
                return false;
            }
            return mng.SetFillWayRotate(v);
        }

        public bool SetFillWayUsePingBan()
        {
            if (mng == null)
            {
                return false;
            }
            return mng.SetFillWayUsePingBan();
        }


        /// <summary>
        /// InitDoorLock(null) runs after the setter whether or not the setter reported a change.
        /// The same order holds for the two methods below.
        /// </summary>
        public bool SetSpellPlateAreaAttributeType(Data.SpellPlate.SpellPlateAreaAttributeType t)
        {
            if (mng == null)
            {
                return false;
            }
            var r = mng.SetSpellPlateAreaAttributeType(t);
            mng.InitDoorLock(null);
            return r;
        }

        public bool SetSpellPlateAreaAttributeParameter(string key, int v)
        {
            if (mng == null)
            {
                return false;
            }
            var r = mng.SetSpellPlateAreaAttributeParameter(key, v);
            mng.InitDoorLock(null);
            return r;
        }

        public bool SetSpellOpenDoorFunType(SpellOpenDoorFunTypeTemp t)
        {
            if (mng == null)
            {
                return false;
            }
            var r = mng.SetSpellOpenDoorFunType(t);
            mng.InitDoorLock(null);
            return r;
        }

        /// <summary>
        /// Unlike the three setters above, the door-lock setters from here on call neither
        /// InitDoorLock nor InitInfo.
        /// </summary>
        public bool SetSpellPlateAreaAttributeDoorLockModel(ModelClass.ComponentModel coms)
        {
            if (mng == null)
            {
                return false;
            }

            return mng.SetSpellPlateAreaAttributeDoorLockModel(coms);
        }

        public bool SetSpellPlateAreaAttributeDoorLockAnchorType(Data.SpellPlate.DoorLockAnchor t)
        {
            if (mng == null)
            {
                return false;
            }

            return mng.SetSpellPlateAreaAttributeDoorLockAnchorType(t);
        }

        public bool SetSpellPlateAreaAttributeDoorLockDpos(Vector2 dpos)
        {
            if (mng == null)
            {
                return false;
            }

            return mng.SetSpellPlateAreaAttributeDoorLockDpos(dpos);
        }

        public bool SetSpellDoorOpenState(bool b)
        {
            if (mng == null)
            {
                return false;
            }

            return mng.SetSpellDoorOpenState(b);
        }
        #endregion

        /// <summary>
        /// Looks up the parent SpellPlateMng, then asks each line's data to take the colour. Lines
        /// that accept it have their GT, found by FindGTByLine, re-inited; lines that refuse are
        /// skipped. Returns true if at least one line changed. A null entry or null database stops
        /// the loop with false, and lines already changed stay changed. Example: line A accepts,
        /// then line B has no database; A and its GT are updated, and the method returns false.
        /// </summary>
        public bool SetGTCustomLightColor(Color c)
        {
            if (mng == null)
            {
                return false;
            }

            // Without the parent SpellPlateMng no GT can be found, so the method returns false
            // before changing any line.
            var mng_g = mng.GetMngByParent<SpellPlateMng>();
            if (mng_g == null)
            {
                return false;
            }

            var ls = GetLineInfos();
            if (ls == null)
            {
                return false;
            }
            if (ls.Count == 0)
            {
                return false;
            }

            var r = false;
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i] == null)
                {
                    return false;
                }
                var l = ls[i];
                if (l == null)
                {
                    return false;
                }

                if (l.database == null)
                {
                    return false;
                }

                if (l.database.SetGTCustomLightColor(c))
                {
                    r = true;
                }

                else
                {
                    continue;
                }

                // A line whose GT is not found keeps its new data and still counts toward a true
                // result.
                var gt = mng_g.FindGTByLine(l);
                if (gt == null)
                {
                    continue;
                }
                gt.Init();
            }

            return r;
        }

        /// <summary>
        /// Same walk as SetGTCustomLightColor, calling SetGTCustomLightIntensity on each line's
        /// data.
        /// </summary>
        public bool SetGTCustomLightIntensity(int v)
        {
            if (mng == null)
            {
                return false;
            }

            var mng_g = mng.GetMngByParent<SpellPlateMng>();
            if (mng_g == null)
            {
                return false;
            }

            var ls = GetLineInfos();
            if (ls == null)
            {
                return false;
            }
            if (ls.Count == 0)
            {
                return false;
            }

            var r = false;
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i] == null)
                {
                    return false;
                }
                var l = ls[i];
                if (l == null)
                {
                    return false;
                }

                if (l.database == null)
                {
                    return false;
                }

                if (l.database.SetGTCustomLightIntensity(v))
                {
                    r = true;
                }
                else
                {
                    continue;
                }

                var gt = mng_g.FindGTByLine(l);
                if (gt == null)
                {
                    continue;
                }
                gt.Init();
            }

            return r;
        }

        /// <summary>
        /// Same walk as SetGTCustomLightColor, calling SetGTCustomLightRange on each line's data.
        /// </summary>
        public bool SetGTCustomLightRange(int v)
        {
            if (mng == null)
            {
                return false;
            }

            var mng_g = mng.GetMngByParent<SpellPlateMng>();
            if (mng_g == null)
            {
                return false;
            }

            var ls = GetLineInfos();
            if (ls == null)
            {
                return false;
            }
            if (ls.Count == 0)
            {
                return false;
            }

            var r = false;
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i] == null)
                {
                    return false;
                }
                var l = ls[i];
                if (l == null)
                {
                    return false;
                }

                if (l.database == null)
                {
                    return false;
                }

                if (l.database.SetGTCustomLightRange(v))
                {
                    r = true;
                }
                else
                {
                    continue;
                }

                var gt = mng_g.FindGTByLine(l);
                if (gt == null)
                {
                    continue;
                }
                gt.Init();
            }

            return r;
        }

        /// <summary>
        /// Same walk as SetGTCustomLightColor, calling SetGTCloseLight on each line's data.
        /// </summary>
        public bool SetGTCloseLight()
        {
            if (mng == null)
            {
                return false;
            }

            var mng_g = mng.GetMngByParent<SpellPlateMng>();
            if (mng_g == null)
            {
                return false;
            }

            var ls = GetLineInfos();
            if (ls == null)
            {
                return false;
            }
            if (ls.Count == 0)
            {
                return false;
            }

            var r = false;
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i] == null)
                {
                    return false;
                }
                var l = ls[i];
                if (l == null)
                {
                    return false;
                }

                if (l.database == null)
                {
                    return false;
                }

                if (l.database.SetGTCloseLight())
                {
                    r = true;
                }
                else
                {
                    continue;
                }

                var gt = mng_g.FindGTByLine(l);
                if (gt == null)
                {
                    continue;
                }
                gt.Init();
            }

            return r;
        }

        /// <summary>
        /// Same walk as SetGTCustomLightColor, calling SetGTOpenLight on each line's data.
        /// </summary>
        public bool SetGTOpenLight()
        {
            if (mng == null)
            {
                return false;
            }

            var mng_g = mng.GetMngByParent<SpellPlateMng>();
            if (mng_g == null)
            {
                return false;
            }

            var ls = GetLineInfos();
            if (ls == null)
            {
                return false;
            }
            if (ls.Count == 0)
            {
                return false;
            }

            var r = false;
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i] == null)
                {
                    return false;
                }
                var l = ls[i];
                if (l == null)
                {
                    return false;
                }

                if (l.database == null)
                {
                    return false;
                }

                if (l.database.SetGTOpenLight())
                {
                    r = true;
                }
                else
                {
                    continue;
                }

                var gt = mng_g.FindGTByLine(l);
                if (gt == null)
                {
                    continue;
                }
                gt.Init();
            }

            return r;
        }

        /// <summary>
        /// Same walk as SetGTCustomLightColor, calling SetGTProfileType on each line's data.
        /// </summary>
        public bool SetEdgeBarProfileType(EdgeBarProfileType t)
        {
            if (mng == null)
            {
                return false;
            }

            var mng_g = mng.GetMngByParent<SpellPlateMng>();
            if (mng_g == null)
            {
                return false;
            }

            var ls = GetLineInfos();
            if (ls == null)
            {
                return false;
            }
            if (ls.Count == 0)
            {
                return false;
            }

            var r = false;
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i] == null)
                {
                    return false;
                }
                var l = ls[i];
                if (l == null)
                {
                    return false;
                }

                if (l.database == null)
                {
                    return false;
                }

                if (l.database.SetGTProfileType(t))
                {
                    r = true;
                }
                else
                {
                    continue;
                }

                var gt = mng_g.FindGTByLine(l);
                if (gt == null)
                {
                    continue;
                }
                gt.Init();
            }

            return r;
        }

        /// <summary>
        /// Same walk as SetGTCustomLightColor, calling SetGTProfileParString on each line's data.
        /// </summary>
        public bool SetEdgeBarProfileParString(string s)
        {
            if (mng == null)
            {
                return false;
            }

            var mng_g = mng.GetMngByParent<SpellPlateMng>();
            if (mng_g == null)
            {
                return false;
            }

            var ls = GetLineInfos();
            if (ls == null)
            {
                return false;
            }
            if (ls.Count == 0)
            {
                return false;
            }

            var r = false;
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i] == null)
                {
                    return false;
                }
                var l = ls[i];
                if (l == null)
                {
                    return false;
                }

                if (l.database == null)
                {
                    return false;
                }

                if (l.database.SetGTProfileParString(s))
                {
                    r = true;
                }
                else
                {
                    continue;
                }

                var gt = mng_g.FindGTByLine(l);
                if (gt == null)
                {
                    continue;
                }
                gt.Init();
            }

            return r;
        }

        /// <summary>
        /// Same walk as SetGTCustomLightColor, calling SetGTProfileWidth on each line's data.
        /// </summary>
        public bool ChangeEdgeBarWidth(int v)
        {
            if (mng == null)
            {
                return false;
            }

            var mng_g = mng.GetMngByParent<SpellPlateMng>();
            if (mng_g == null)
            {
                return false;
            }

            var ls = GetLineInfos();
            if (ls == null)
            {
                return false;
            }
            if (ls.Count == 0)
            {
                return false;
            }

            var r = false;
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i] == null)
                {
                    return false;
                }
                var l = ls[i];
                if (l == null)
                {
                    return false;
                }

                if (l.database == null)
                {
                    return false;
                }

                if (l.database.SetGTProfileWidth(v))
                {
                    r = true;
                }
                else
                {
                    continue;
                }

                var gt = mng_g.FindGTByLine(l);
                if (gt == null)
                {
                    continue;
                }
                gt.Init();
            }

            return r;
        }

        /// <summary>
        /// Same walk as SetGTCustomLightColor, calling SetGTProfileHight on each line's data.
        /// </summary>
        public bool ChangeEdgeBarHight(int v)
        {
            if (mng == null)
            {
                return false;
            }

            var mng_g = mng.GetMngByParent<SpellPlateMng>();
            if (mng_g == null)
            {
                return false;
            }

            var ls = GetLineInfos();
            if (ls == null)
            {
                return false;
            }
            if (ls.Count == 0)
            {
                return false;
            }

            var r = false;
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i] == null)
                {
                    return false;
                }
                var l = ls[i];
                if (l == null)
                {
                    return false;
                }

                if (l.database == null)
                {
                    return false;
                }

                if (l.database.SetGTProfileHight(v))
                {
                    r = true;
                }
                else
                {
                    continue;
                }

                var gt = mng_g.FindGTByLine(l);
                if (gt == null)
                {
                    continue;
                }
                gt.Init();
            }

            return r;
        }



        /// <summary>
        /// Mirrors a closed area about the given coordinate. There is no redraw, and other area
        /// types are ignored.
        /// </summary>
        public void MirrorX(int center)
        {
            if (mng == null)
            {
                return;
            }

            var m = mng as SpellPlateAreaCloseMng;
            if (m == null)
            {
                return;
            }

            m.MirrorX(center);
        }

        /// <summary>
        /// Same as MirrorX, along the other axis.
        /// </summary>
        public void MirrorY(int center)
        {
            if (mng == null)
            {
                return;
            }

            var m = mng as SpellPlateAreaCloseMng;
            if (m == null)
            {
                return;
            }

            m.MirrorY(center);
        }

        /// <summary>
        /// Rotates a closed area by a fixed 45 about center, through the manager. It does not
        /// redraw.
        /// </summary>
        public void Rotate(Vector2 center)
        {
            if (mng == null)
            {
                return;
            }

            var m = mng as SpellPlateAreaCloseMng;
            if (m == null)
            {
                return;
            }

            m.Rotate(center, 45);
        }

        /// <summary>
        /// Returns the CSpellPlateAreaClose produced by the closed manager's Copy with offset dpos.
        /// Returns null for areas that are not closed.
        /// </summary>
        public Data.SpellPlate.CSpellPlateAreaClose Copy(Vector2 dpos)
        {
            if (mng == null)
            {
                return null;
            }

            var m = mng as SpellPlateAreaCloseMng;
            if (m == null)
            {
                return null;
            }

            return m.Copy(dpos);
        }

        /// <summary>
        /// The line infos that the GT setters and getters walk; null when mng is null.
        /// </summary>
        public List<SpellPlateLineInfo> GetLineInfos()
        {
            if (mng == null)
            {
                return null;
            }
            return mng.GetLineInfos();
        }

        /// <summary>
        /// The GT getters read only the first line info. A null list, an empty list or a missing
        /// first entry or database gives the default.
        /// </summary>
        public EdgeBarProfileType GetGTType()
        {
            var ls = GetLineInfos();
            if (ls == null)
            {
                return EdgeBarProfileType.none;
            }
            if (ls.Count == 0)
            {
                return EdgeBarProfileType.none;
            }
            var l = ls[0];
            if (l == null)
            {
                return EdgeBarProfileType.none;
            }
            if (l.database == null)
            {
                return EdgeBarProfileType.none;
            }
            return l.database.GetGTType();
        }

        public string GetGTString()
        {
            var ls = GetLineInfos();
            if (ls == null)
            {
                return "";
            }
            if (ls.Count == 0)
            {
                return "";
            }
            var l = ls[0];
            if (l == null)
            {
                return "";
            }
            if (l.database == null)
            {
                return "";
            }
            return l.database.GetGTString();
        }

        public bool CheckHaveCustomLight()
        {
            var ls = GetLineInfos();
            if (ls == null)
            {
                return false;
            }
            if (ls.Count == 0)
            {
                return false;
            }
            var l = ls[0];
            if (l == null)
            {
                return false;
            }
            if (l.database == null)
            {
                return false;
            }
            return l.database.CheckHaveCustomLight();
        }

        public ModelClass.LightZALREREN GetGTCustomLight()
        {
            var ls = GetLineInfos();
            if (ls == null)
            {
                return null;
            }
            if (ls.Count == 0)
            {
                return null;
            }
            var l = ls[0];
            if (l == null)
            {
                return null;
            }
            if (l.database == null)
            {
                return null;
            }
            return l.database.GetGTCustomLight();
        }

        /// <summary>
        /// Every area's callback increments cur_n, a counter shared by all the lambdas. OnComplete
        /// fires when the counter reaches the list count, so once per batch if each area reports
        /// back once. Null entries count at once, and a null or empty list completes immediately.
        /// Example: three entries, one null; the null makes 1, and the two callbacks make 2 and 3,
        /// the last of which fires OnComplete.
        /// </summary>
        public static void PlayOpenDoorBackPlay<T>(List<T> list, System.Action OnComplete, float time = 1f) where T : GLDrawObj2DSpellPlateAre
        {
            if (list == null || list.Count == 0)
            {
                OnComplete?.Invoke();
                return;
            }

            int all_n = list.Count;
            int cur_n = 0;

            for (int i = 0; i < list.Count; i++)
            {
                var v = list[i];
                if (v == null)
                {
                    cur_n++;
                    if (cur_n == all_n)
                    {
                        OnComplete?.Invoke();
                    }
                    continue;
                }

                v.PlayOpenDoorBackPlay(() =>
                {
                    cur_n++;
                    if (cur_n == all_n)
                    {
                        OnComplete?.Invoke();
                    }
                }, time);
            }
        }

        /// <summary>
        /// Without a manager, OnComplete fires immediately. Otherwise the manager plays the
        /// animation and receives both OnComplete and a second callback that redraws through
        /// InitInfo.
        /// </summary>
        public void PlayOpenDoorBackPlay(System.Action OnComplete, float time = 1f)
        {
            if (mng == null)
            {
                OnComplete?.Invoke();
                return;
            }
            mng.PlayOpenDoorBackPlay(OnComplete, () =>
            {
                InitInfo();
            }, time);

        }


    }
}
