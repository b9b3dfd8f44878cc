/*
 * Holds one plane's editable layout: cut lines in ls, cut areas in customs that refer to those
 * lines by integer id, close-line areas, pxs entries, sub-planes, a jgg object and per-corner
 * chamfers for the cut lines. CreateAreasByTexRecognition turns raw polygons into cut lines and
 * areas, using Sort and FindLastOut to group the polygons into nesting layers first. ID
 * collection, ID replacement and template transforms visit the base class first and then the child
 * lists, skipping null entries. Because areas hold only line ids, DeleteNotUseCutLine and
 * CheckRemoveRedundantArea keep ls and customs in step. The chamfer methods look up, or go through
 * FindCheckAddChamfer for, a chams_cut entry by corner point and forward to it.
 */
using Data.House.Client;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.House.Client
{
    /// <summary>
    /// Derives from CPlaneCustomRootArea, which supplies the mb, colorLight and light members read
    /// and replaced in Clear, Replace and CheckIsClear.
    /// </summary>
    public class CPlane : CPlaneCustomRootArea
    {
        /// <summary>
        /// 切割线
        /// </summary>
        public List<CPlaneCustomCutLine> ls;
        /// <summary>
        /// 自定义面
        /// </summary>
        public List<CPlaneCustomCutArea> customs;
        /// <summary>
        /// 自定义封边
        /// </summary>
        public List<CPlaneCustomCloseLineArea> close;
        /// <summary>
        /// 拍线
        /// </summary>
        public List<CPlaneCustomPX> pxs;

        /// <summary>
        /// 对格格
        /// </summary>
        public Data.Common.DJGG jgg;
        /// <summary>
        /// 子区域
        /// </summary>
        public List<CPlaneSub> subs;


        /// <summary>
        /// Chamfer settings for the corners of the cut lines, looked up by point. The constructor
        /// does not create it, so it may be null; it is passed by ref to the CPlaneChamfer helpers
        /// so they can assign it.
        /// </summary>
        public List<Data.Common.CPlaneChamfer> chams_cut;//cut


        public CPlane()
        {
            // Only these four lists are created here; jgg, subs and chams_cut start as null, which
            // is why every reader null-checks them and the jgg setters create jgg on demand.
            ls = new List<CPlaneCustomCutLine>();
            customs = new List<CPlaneCustomCutArea>();
            close = new List<CPlaneCustomCloseLineArea>();
            pxs = new List<CPlaneCustomPX>();
        }

        /// <summary>
        /// Returns null for null or empty input. Otherwise each usable polygon becomes a closed
        /// ring of cut lines plus one cut area that lists their ids, with ids numbered from 0
        /// across the whole plane. Sort removes null entries from the caller's list in place.
        /// </summary>
        public static CPlane CreateAreasByTexRecognition(List<List<Vector2>> custom_polygons)
        {
            if (custom_polygons == null || custom_polygons.Count == 0) return null;
            CPlane _plane = new CPlane();

            int cut_line_id = 0;
            // Together with the layer index this yields the area's third Create argument, (ix + 1)
            // % 2 * zx: layer 0 gives 20, layer 1 gives 0, layer 2 gives 20 again.
            int zx = 20;
            // Each element of pols is one layer from Sort; polygons that Sort never takes into a
            // layer are not turned into areas.
            List<List<List<Vector2>>> pols = Sort(custom_polygons);
            for (int ix = 0; ix < pols.Count; ix++)
            {
                List<List<Vector2>> p_list = pols[ix];
                if (p_list != null)
                {
                    for (int px = 0; px < p_list.Count; px++)
                    {
                        List<Vector2> p = p_list[px];
                        // Polygons with fewer than three points are skipped before any id is used.
                        if (p != null && p.Count >= 3)
                        {
                            List<int> new_cut_line_ids = new List<int>();
                            List<CPlaneCustomCutLine> _cutlines = new List<CPlaneCustomCutLine>();
                            for (int i = 0; i < p.Count; i++)
                            {
                                Vector2 start = p[i];
                                // The modulo adds the closing edge from the last point back to the
                                // first, so n points give up to n lines.
                                Vector2 end = p[(i + 1) % p.Count];
                                // Edges whose ends match within a tolerance of 1 are dropped.
                                // Example: four points where p[3] matches p[0] give three lines,
                                // because the edge p[3]→p[0] is skipped.
                                if (GeometryHelper.CheckEqual(start, end, 1f))
                                {
                                    continue;
                                }
                                CPlaneCustomCutLine _cutLinedata = CPlaneCustomCutLine.Create(1, start, end, "", cut_line_id);
                                new_cut_line_ids.Add(cut_line_id);
                                _cutlines.Add(_cutLinedata);
                                // The id counter advances even when the area is later rejected, so
                                // the ids in ls can have gaps.
                                cut_line_id++;
                            }

                            // An area needs at least three non-degenerate edges; otherwise the
                            // collected lines are discarded too.
                            if (new_cut_line_ids.Count >= 3)
                            {
                                CPlaneCustomCutArea _cut_area = CPlaneCustomCutArea.Create(new_cut_line_ids, 0, (ix + 1) % 2 * zx);
                                // If the area cannot be created, its lines are not added either,
                                // so ls never holds lines with no owning area from this method.
                                if (_cut_area == null)
                                {
                                    continue;
                                }
                                _plane.ls.AddRange(_cutlines);
                                _plane.customs.Add(_cut_area);
                            }
                        }
                    }
                }

            }
            return _plane;
        }
        /// <summary>
        /// Builds layers by calling FindLastOut repeatedly; finds holds every polygon already
        /// placed so each call only looks at the rest. The loop stops once a call returns no
        /// polygons: when all are placed, or when every remaining polygon fails the test. This
        /// keeps the loop finite.
        /// </summary>
        static List<List<List<Vector2>>> Sort(List<List<Vector2>> custom_polygons)
        {
            List<List<List<Vector2>>> result = new List<List<List<Vector2>>>();
            List<List<Vector2>> finds = new List<List<Vector2>>();
            while (true)
            {
                if (custom_polygons == null || custom_polygons.Count == 0) break;
                List<List<Vector2>> ps = FindLastOut(custom_polygons, finds);
                if (ps == null || ps.Count == 0) break;
                result.Add(ps);
            }
            finds.Clear();
            return result;
        }
        /// <summary>
        /// Picks every not-yet-placed polygon i for which CheckInPolygon(j, i) is false against
        /// every other not-yet-placed polygon j, then records the picks in finds. Null entries are
        /// removed from custom_polygons in place while scanning.
        /// </summary>
        static List<List<Vector2>> FindLastOut(List<List<Vector2>> custom_polygons, List<List<Vector2>> finds)
        {
            if (finds == null) return null;
            if (custom_polygons == null) return null;
            if (custom_polygons.Count == 0) return null;
            List<List<Vector2>> fl_ps = new List<List<Vector2>>();
            for (int i = 0; i < custom_polygons.Count; i++)
            {
                if (custom_polygons[i] == null)
                {
                    // After RemoveAt the element that moves into slot i is not examined in this
                    // pass; a later call examines it.
                    custom_polygons.RemoveAt(i);
                    continue;
                }
                // finds.Contains compares the list objects with Equals, so a polygon counts as
                // placed once the same list instance is in finds.
                if (!finds.Contains(custom_polygons[i]))
                {
                    bool b_out = false;
                    for (int j = 0; j < custom_polygons.Count; j++)
                    {
                        if (i != j)
                        {
                            if (custom_polygons[j] == null)
                            {
                                custom_polygons.RemoveAt(j);
                                continue;
                            }
                            // Only polygons still unplaced can block i, so after the first layer
                            // is taken the next layer is tested against the remainder alone.
                            if (!finds.Contains(custom_polygons[j]) && GeometryHelper.CheckInPolygon(custom_polygons[j], custom_polygons[i], 1f))
                            {
                                b_out = true;
                            }
                        }

                    }
                    if (!b_out)
                    {
                        fl_ps.Add(custom_polygons[i]);
                    }
                }
            }
            if (fl_ps.Count > 0)
            {
                // Recording the picks here is what makes the next call move on to the next layer.
                finds.AddRange(fl_ps);
            }
            return fl_ps;
        }


        /// <summary>
        /// Adds the base class's texture ids first and then asks each entry of ls, customs, close,
        /// pxs and subs, in that order, to add its own into the same ids list. jgg and chams_cut
        /// are not visited.
        /// </summary>
        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);

            if (ls != null)
            {
                for (int i = 0; i < ls.Count; i++)
                {
                    if (ls[i] == null) continue;
                    ls[i].GetTextureIDs(ref ids);
                }
            }
            if (customs != null)
            {
                for (int i = 0; i < customs.Count; i++)
                {
                    if (customs[i] == null) continue;
                    customs[i].GetTextureIDs(ref ids);
                }
            }
            if (close != null)
            {
                for (int i = 0; i < close.Count; i++)
                {
                    if (close[i] == null) continue;
                    close[i].GetTextureIDs(ref ids);
                }
            }
            if (pxs != null)
            {
                for (int i = 0; i < pxs.Count; i++)
                {
                    if (pxs[i] == null) continue;
                    pxs[i].GetTextureIDs(ref ids);
                }
            }
            if (subs != null)
            {
                for (int i = 0; i < subs.Count; i++)
                {
                    if (subs[i] == null) continue;
                    subs[i].GetTextureIDs(ref ids);
                }
            }
        }

        /// <summary>
        /// Same traversal as GetTextureIDs (base, then ls, customs, close, pxs, subs), collecting
        /// component ids into the shared list.
        /// </summary>
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);

            if (ls != null)
            {
                for (int i = 0; i < ls.Count; i++)
                {
                    if (ls[i] == null) continue;
                    ls[i].GetComponentIDs(ref ids);
                }
            }
            if (customs != null)
            {
                for (int i = 0; i < customs.Count; i++)
                {
                    if (customs[i] == null) continue;
                    customs[i].GetComponentIDs(ref ids);
                }
            }
            if (close != null)
            {
                for (int i = 0; i < close.Count; i++)
                {
                    if (close[i] == null) continue;
                    close[i].GetComponentIDs(ref ids);
                }
            }
            if (pxs != null)
            {
                for (int i = 0; i < pxs.Count; i++)
                {
                    if (pxs[i] == null) continue;
                    pxs[i].GetComponentIDs(ref ids);
                }
            }
            if (subs != null)
            {
                for (int i = 0; i < subs.Count; i++)
                {
                    if (subs[i] == null) continue;
                    subs[i].GetComponentIDs(ref ids);
                }
            }
        }

        /// <summary>
        /// Passes the old/new id pair down the same chain as the id collectors, so every child that
        /// reported an id is also given the chance to replace it.
        /// </summary>
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);

            if (ls != null)
            {
                for (int i = 0; i < ls.Count; i++)
                {
                    if (ls[i] == null) continue;
                    ls[i].ReplaceID(oldid, newid);
                }
            }
            if (customs != null)
            {
                for (int i = 0; i < customs.Count; i++)
                {
                    if (customs[i] == null) continue;
                    customs[i].ReplaceID(oldid, newid);
                }
            }
            if (close != null)
            {
                for (int i = 0; i < close.Count; i++)
                {
                    if (close[i] == null) continue;
                    close[i].ReplaceID(oldid, newid);
                }
            }
            if (pxs != null)
            {
                for (int i = 0; i < pxs.Count; i++)
                {
                    if (pxs[i] == null) continue;
                    pxs[i].ReplaceID(oldid, newid);
                }
            }
            if (subs != null)
            {
                for (int i = 0; i < subs.Count; i++)
                {
                    if (subs[i] == null) continue;
                    subs[i].ReplaceID(oldid, newid);
                }
            }
        }

        /// <summary>
        /// Shifts only the cut lines in ls; close, pxs, subs and chams_cut are not changed by this
        /// method.
        /// </summary>
        public void Move(int dx, int dy)
        {
            if (ls != null)
            {
                for (int i = 0; i < ls.Count; i++)
                {
                    ls[i].Move(dx, dy);
                }
            }

        }


        /// <summary>
        /// Scales only the cut lines in ls by blx and bly about anchor along dirx and diry; the
        /// other lists are left as they are.
        /// </summary>
        public void ZoomPolygon(float blx, float bly, Vector2 anchor, Vector2 dirx, Vector2 diry)
        {
            if (ls != null)
            {
                for (int i = 0; i < ls.Count; i++)
                {
                    ls[i].ZoomPolygon(blx, bly, anchor, dirx, diry);
                }
            }
        }

        /// <summary>
        /// Rotates only the cut lines in ls by d_a about (cx, cy).
        /// </summary>
        public void Rotate(float d_a, int cx, int cy)
        {
            if (ls != null)
            {
                for (int i = 0; i < ls.Count; i++)
                {
                    ls[i].Rotate(d_a, cx, cy);
                }
            }
        }



        /// <summary>
        /// Each getter returns 0 while jgg is null instead of creating it.
        /// </summary>
        public int GetJGGTop()
        {
            if (jgg == null) return 0;
            return jgg.GetJGGTop();
        }
        public int GetJGGBottom()
        {
            if (jgg == null) return 0;
            return jgg.GetJGGBottom();
        }
        public int GetJGGLeft()
        {
            if (jgg == null) return 0;
            return jgg.GetJGGLeft();
        }
        public int GetJGGRight()
        {
            if (jgg == null) return 0;
            return jgg.GetJGGRight();
        }
        /// <summary>
        /// Each setter creates jgg first if needed and returns the result of the matching DJGG
        /// setter.
        /// </summary>
        public bool SetJGGTop(int v)
        {
            if (jgg == null) jgg = Data.Common.DJGG.Create();
            return jgg.SetJGGTop(v);
        }
        public bool SetJGGBottom(int v)
        {
            if (jgg == null) jgg = Data.Common.DJGG.Create();
            return jgg.SetJGGBottom(v);
        }
        public bool SetJGGLeft(int v)
        {
            if (jgg == null) jgg = Data.Common.DJGG.Create();
            return jgg.SetJGGLeft(v);
        }
        public bool SetJGGRight(int v)
        {
            if (jgg == null) jgg = Data.Common.DJGG.Create();
            return jgg.SetJGGRight(v);
        }


        public List<CPlaneCustomCutLine> FindLinesByIDs(List<int> ids)
        {
            List<CPlaneCustomCutLine> result = new List<CPlaneCustomCutLine>();
            if (ls == null) return result;
            for (int i = 0; i < ids.Count; i++)
            {
                int id = ids[i];
                CPlaneCustomCutLine l = null;
                for (int j = 0; j < ls.Count; j++)
                {
                    if (ls[j] != null && ls[j].cut_line_id == id)
                    {
                        l = ls[j];
                        break;
                    }
                }
                if (l != null)
                {
                    result.Add(l);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a close-line area from the line's type (cast to int), its par_str and offset,
        /// creating the close list if needed. A null line adds nothing.
        /// </summary>
        public void AddCustomAreaCloseLine(LineClose l, int offset = 0)
        {
            if (l == null) return;
            CPlaneCustomCloseLineArea _line = CPlaneCustomCloseLineArea.Create((int)l.type, l.par_str, offset);
            if (close == null) close = new List<CPlaneCustomCloseLineArea>();
            close.Add(_line);
        }
        /// <summary>
        /// The pxs list is created even when CPlaneCustomPX.Create returns null and nothing is
        /// added.
        /// </summary>
        public void AddPXCloseLine(LineClose l)
        {
            if (pxs == null)
            {
                pxs = new List<CPlaneCustomPX>();
            }
            CPlaneCustomPX p = CPlaneCustomPX.Create(l);
            if (p == null)
            {
                return;
            }
            pxs.Add(p);
        }
        /// <summary>
        /// The parameter ls hides the field ls here, so this method works only with the open lines
        /// it is given and never touches the cut lines.
        /// </summary>
        public void AddPXOpenLines(List<List<LineOpen>> ls)
        {
            if (pxs == null)
            {
                pxs = new List<CPlaneCustomPX>();
            }
            CPlaneCustomPX p = CPlaneCustomPX.Create(ls);
            if (p == null)
            {
                return;
            }
            pxs.Add(p);
        }
        /// <summary>
        /// Ignores null and an item already in close.
        /// </summary>
        public void AddCloseLine(CPlaneCustomCloseLineArea newp)
        {
            if (newp == null) return;
            if (close == null) close = new List<CPlaneCustomCloseLineArea>();
            if (close.Contains(newp)) return;
            close.Add(newp);
        }
        /// <summary>
        /// Adds a copy of target made with Tool.Copy.CopyData and moved by dpos to close. The copy
        /// is returned even when Contains finds it already present.
        /// </summary>
        public CPlaneCustomCloseLineArea Copy(CPlaneCustomCloseLineArea target, Vector2 dpos)
        {
            if (target == null) return null;
            CPlaneCustomCloseLineArea newp = Tool.Copy.CopyData<CPlaneCustomCloseLineArea>(target);
            newp.Move(dpos);
            if (close == null) close = new List<CPlaneCustomCloseLineArea>();
            if (close.Contains(newp)) return newp;
            close.Add(newp);
            return newp;
        }
        /// <summary>
        /// Same as the close-line overload, but for pxs.
        /// </summary>
        public CPlaneCustomPX Copy(CPlaneCustomPX target, Vector2 dpos)
        {
            if (target == null) return null;
            CPlaneCustomPX newp = Tool.Copy.CopyData<CPlaneCustomPX>(target);
            newp.Move(dpos);
            if (pxs == null) pxs = new List<CPlaneCustomPX>();
            if (pxs.Contains(newp)) return newp;
            pxs.Add(newp);
            return newp;
        }
        /// <summary>
        /// Asks each cut area to drop its reference to line id; the line itself stays in ls until
        /// DeleteNotUseCutLine or Delete removes it.
        /// </summary>
        public void RemoveCutAreaLineByID(int id)
        {
            if (customs == null) return;
            for (int i = 0; i < customs.Count; i++)
            {
                if (customs[i] == null) continue;
                customs[i].RemoveCutAreaLineByID(id);
            }
        }

        /// <summary>
        /// Each Delete overload ignores null and hands the matching list by ref to DBase.Delete,
        /// returning its result.
        /// </summary>
        public bool Delete(CPlaneCustomCloseLineArea target)
        {
            if (target == null) return false;
            return Data.Common.DBase.Delete<CPlaneCustomCloseLineArea>(target, ref close);
        }
        public bool Delete(CPlaneCustomPX target)
        {
            if (target == null) return false;
            return Data.Common.DBase.Delete<CPlaneCustomPX>(target, ref pxs);
        }
        public bool Delete(CPlaneCustomCutLine target)
        {
            if (target == null) return false;
            return Data.Common.DBase.Delete<CPlaneCustomCutLine>(target, ref ls);
        }
        public bool Delete(CPlaneCustomCutArea target)
        {
            if (target == null) return false;
            return Data.Common.DBase.Delete<CPlaneCustomCutArea>(target, ref customs);
        }
        public void DeleteNotUseCutLine()
        {
            if (ls == null) return;
            for (int i = 0; i < ls.Count; i++)
            {
                CPlaneCustomCutLine l = ls[i];
                if (l == null) continue;
                if (!CheckDataUse(l))
                {
                    ls.RemoveAt(i);
                    i--;
                }
            }
        }
        /// <summary>
        /// Removes null areas and every area that refers to a line id missing from ls. The i--
        /// keeps the loop from skipping the element that slides into slot i.
        /// </summary>
        public void CheckRemoveRedundantArea()
        {
            if (customs == null) return;
            for (int i = 0; i < customs.Count; i++)
            {
                if (customs[i] == null || !CheckCutIDsIsExist(customs[i].lines))
                {
                    customs.RemoveAt(i);
                    i--;
                }
            }
        }



        /// <summary>
        /// Empties the lists in place rather than setting them to null, so other holders of the
        /// same list objects see them emptied. jgg, colorLight and light are left unchanged; mb has
        /// its jigsaw and its coms list cleared.
        /// </summary>
        public void Clear()
        {
            customs?.Clear();
            ls?.Clear();
            close?.Clear();
            pxs?.Clear();
            subs?.Clear();
            chams_cut?.Clear();
            if (mb != null)
            {
                mb.ClearJigsaw();
                if (mb.coms != null)
                {
                    mb.coms.Clear();
                }

            }

        }

        /// <summary>
        /// Makes a copy of plane with Tool.Copy.CopyData and takes every field from that copy,
        /// including the base members mb, colorLight and light, so this plane gets the copy's lists
        /// and not the lists held by plane.
        /// </summary>
        public void Replace(CPlane plane)
        {
            if (plane == null) return;
            CPlane cp = Tool.Copy.CopyData<CPlane>(plane);
            this.ls = cp.ls;
            this.customs = cp.customs;
            this.close = cp.close;
            this.pxs = cp.pxs;
            this.jgg = cp.jgg;
            this.subs = cp.subs;
            this.mb = cp.mb;
            this.colorLight = cp.colorLight;
            this.light = cp.light;
            this.chams_cut = cp.chams_cut;
        }


        /// <summary>
        /// True only when CheckIsClearChild holds and mb, if present, has no jigsaw; jgg and
        /// chams_cut are not checked.
        /// </summary>
        public bool CheckIsClear()
        {
            if (!CheckIsClearChild()) return false;
            if (mb != null)
            {
                if (mb.CheckIsJigsaw()) return false;
            }
            return true;
        }
        /// <summary>
        /// True when each of ls, customs, close, pxs and subs is null or empty.
        /// </summary>
        public bool CheckIsClearChild()
        {
            if (ls != null && ls.Count > 0) return false;
            if (customs != null && customs.Count > 0) return false;
            if (close != null && close.Count > 0) return false;
            if (pxs != null && pxs.Count > 0) return false;
            if (subs != null && subs.Count > 0) return false;
            return true;
        }

        /// <summary>
        /// Searches every area's line references for l's cut_line_id and stops at the first match;
        /// returns false when customs is null.
        /// </summary>
        public bool CheckDataUse(CPlaneCustomCutLine l)
        {
            if (customs == null) return false;
            bool b = false;
            for (int i = 0; i < customs.Count; i++)
            {
                CPlaneCustomCutArea _line = customs[i];
                if (_line == null) continue;
                for (int j = 0; j < _line.lines.Count; j++)
                {
                    if (_line.lines[j] == null) continue;
                    if (_line.lines[j].line_id == l.cut_line_id)
                    {
                        b = true;
                        break;
                    }
                }
                if (b) break;
            }
            return b;
        }
        /// <summary>
        /// True only when every reference in ids names a line present in ls. It returns false if ls
        /// or ids is null or any entry is null, and true for an empty ids list. Example: ids for 1
        /// and 7 with ls holding ids 0–5 gives false.
        /// </summary>
        public bool CheckCutIDsIsExist(List<CCustomLine> ids)
        {
            if (ls == null) return false;
            if (ids == null) return false;
            for (int i = 0; i < ids.Count; i++)
            {
                if (ids[i] == null)
                {
                    return false;
                }
                bool b_find = false;
                for (int j = 0; j < ls.Count; j++)
                {
                    if (ls[j] != null && ls[j].cut_line_id == ids[i].line_id)
                    {
                        b_find = true;
                        break;
                    }
                }
                if (!b_find)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Each CheckContains overload returns false for a null item or a null list; otherwise it
        /// reports List.Contains.
        /// </summary>
        public bool CheckContains(CPlaneCustomPX item)
        {
            if (item == null) return false;
            if (pxs == null) return false;
            return pxs.Contains(item);
        }
        public bool CheckContains(CPlaneCustomCloseLineArea item)
        {
            if (item == null) return false;
            if (close == null) return false;
            return close.Contains(item);
        }
        public bool CheckContains(CPlaneCustomCutLine item)
        {
            if (item == null) return false;
            if (ls == null) return false;
            return ls.Contains(item);
        }
        public bool CheckContains(CPlaneCustomCutArea item)
        {
            if (item == null) return false;
            if (customs == null) return false;
            return customs.Contains(item);
        }
        public bool CheckContains(CPlaneSub item)
        {
            if (item == null) return false;
            if (subs == null) return false;
            return subs.Contains(item);
        }


        /// <summary>
        /// When the flag is set, the new bounds are shifted so their minimum corner becomes (0, 0)
        /// while keeping width and height. Example: x 100..300 and y 50..250 become x 0..200 and y
        /// 0..200.
        /// </summary>
        static protected void CheckOutMoveZore(bool b_move_zore,
            ref float new_minx, ref float new_maxx, ref float new_miny, ref float new_maxy)
        {
            if (b_move_zore)
            {
                // The minimums are saved first because new_minx and new_miny are overwritten
                // before the max values are shifted.
                float minx = new_minx;
                float miny = new_miny;
                new_minx = new_minx - minx;
                new_maxx = new_maxx - minx;
                new_miny = new_miny - miny;
                new_maxy = new_maxy - miny;
            }
        }
        /// <summary>
        /// 转换数据到新区域
        /// </summary>
        public void DoTransformData(
            float template_minx, float template_maxx, float template_miny, float template_maxy,
            float new_minx, float new_maxx, float new_miny, float new_maxy,
            bool b_move_zore
            )
        {
            // The bounds are normalised once, up front, so every child below receives the same
            // adjusted new bounds.
            CheckOutMoveZore(b_move_zore,
                ref new_minx, ref new_maxx, ref new_miny, ref new_maxy);

            // Each sub-plane is first given the mapped belong polygon and then transforms its own
            // copied data, passing the same b_move_zore flag.
            if (subs != null)
            {
                for (int i = 0; i < subs.Count; i++)
                {
                    if (subs[i] != null)
                    {
                        subs[i].DoTransformDataBelongPol(jgg,
                            template_minx, template_maxx, template_miny, template_maxy,
                            new_minx, new_maxx, new_miny, new_maxy);
                        subs[i].DoTransformData(b_move_zore);
                    }
                }
            }


            // Maps this plane's own texture coordinates through the base class, then the texture
            // coordinates of customs and close. Geometry is then transformed for ls, close, pxs
            // and chams_cut, so close areas receive both a texture-coordinate pass and a geometry
            // pass, in that order.
            DoTransformDataUV(jgg,
                template_minx, template_maxx, template_miny, template_maxy,
                new_minx, new_maxx, new_miny, new_maxy);
            if (customs != null)
            {
                for (int i = 0; i < customs.Count; i++)
                {
                    if (customs[i] != null)
                    {
                        customs[i].DoTransformDataUV(jgg,
                            template_minx, template_maxx, template_miny, template_maxy,
                            new_minx, new_maxx, new_miny, new_maxy);
                    }
                }
            }

            if (close != null)
            {
                for (int i = 0; i < close.Count; i++)
                {
                    if (close[i] != null)
                    {
                        close[i].DoTransformDataUV(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
                    }
                }
            }
            if (ls != null)
            {
                for (int i = 0; i < ls.Count; i++)
                {
                    if (ls[i] != null)
                    {
                        ls[i].DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
                    }
                }
            }
            if (close != null)
            {
                for (int i = 0; i < close.Count; i++)
                {
                    if (close[i] != null)
                    {
                        close[i].DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
                    }
                }
            }
            if (pxs != null)
            {
                for (int i = 0; i < pxs.Count; i++)
                {
                    if (pxs[i] != null)
                    {
                        pxs[i].DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
                    }
                }
            }

            if (chams_cut != null)
            {
                for (int i = 0; i < chams_cut.Count; i++)
                {
                    if (chams_cut[i] != null)
                    {
                        chams_cut[i].DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
                    }
                }
            }

        }

        /// <summary>
        /// 添加子区域
        /// </summary>
        /// <param name="rectpol">区域多边形</param>
        /// <param name="offset">偏移</param>
        /// <param name="b_move_zore">归零</param>
        public CPlaneSub AddSubPlane(CustomCombination.Data.CustomCombinationPlaneData mb,
            List<Vector2> rectpol, int offset, bool b_move_zore)
        {
            // The parameter mb hides the base field mb; here it is the template combination whose
            // plane and pol are copied into the sub-plane.
            if (mb == null) return null;

            // The target rectangle and the template polygon must each have at least three points,
            // or nothing is added and null is returned.
            if (rectpol == null || rectpol.Count < 3) return null;
            CPlane plane = mb.plane;
            List<Vector2> pol = Data.Common.FPoint2.Conversion(mb.pol);
            if (plane == null) return null;
            if (pol == null || pol.Count < 3) return null;
            CPlaneSub _subplane = CPlaneSub.Create();
            // The sub-plane first takes a copy of the template plane's content, then records the
            // target rectangle as belong_pol and the template outline as data_pol. DoTransformData
            // then uses the two polygons and the offset to map the copied content.
            _subplane.Replace(plane);
            _subplane.belong_pol = Data.Common.DPoint2.ToDPoint2(rectpol);
            _subplane.data_pol = Data.Common.DPoint2.ToDPoint2(pol);
            _subplane.offset = offset;
            _subplane.DoTransformData(b_move_zore);

            // DBase.Add receives subs by ref, so the subs list handed back from the call is kept
            // on this plane.
            Data.Common.DBase.Add<CPlaneSub>(_subplane, ref subs);
            return _subplane;
        }

        /// <summary>
        /// Ignores null and otherwise hands subs by ref to DBase.Delete, returning its result.
        /// </summary>
        public bool Delete(CPlaneSub target)
        {
            if (target == null) return false;
            return Data.Common.DBase.Delete<CPlaneSub>(target, ref subs);
        }


        /// <summary>
        /// Uses FindChamfer, whereas every chamfer method below goes through FindCheckAddChamfer.
        /// </summary>
        public Data.Common.CPlaneChamfer FindCutCham(Vector2 p)
        {
            return Data.Common.CPlaneChamfer.FindChamfer(p, chams_cut);
        }
        /// <summary>
        /// Passes the cut lines together with chams_cut by ref to CheckRemoveAddCham, so chams_cut
        /// may be reassigned.
        /// </summary>
        public void CheckRemoveAddChamCut()
        {
            Data.Common.CPlaneChamfer.CheckRemoveAddCham<CPlaneCustomCutLine>(ls, ref chams_cut);
        }
        /// <summary>
        /// Both overloads move the chamfer data held at an old corner point to a new one; the
        /// second takes integer coordinates.
        /// </summary>
        public void UpdatePointChamCut(Vector2 old_p, Vector2 new_p)
        {
            Data.Common.CPlaneChamfer.UpdatePointCham(old_p, new_p, ref chams_cut);
        }
        public void UpdatePointChamCut(int oldx, int oldy, int newx, int newy)
        {
            Data.Common.CPlaneChamfer.UpdatePointCham(oldx, oldy, newx, newy, ref chams_cut);
        }


        /// <summary>
        /// Each setter below fetches the entry for corner p through FindCheckAddChamfer and calls
        /// it with no null check, so it relies on that helper returning an entry; the Change
        /// methods return the entry's own bool result.
        /// </summary>
        public void SetChamParameterString(Vector2 p, string s)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            ip.SetChamParameterString(s);
        }
        public bool ChangeChamferingTypeCut(Vector2 p, Data.Common.ChamferingType t)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.ChangeChamferingType(t);
        }
        public bool ChangeChamferingArcRCut(Vector2 p, int i)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.ChangeChamferingArcR(i);
        }
        public bool ChangeChamferingArcNumCut(Vector2 p, int i)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.ChangeChamferingArcNum(i);
        }
        public bool ChangeChamferingUnArcRCut(Vector2 p, int i)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.ChangeChamferingUnArcR(i);
        }
        public bool ChangeChamferingUnArcNumCut(Vector2 p, int i)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.ChangeChamferingUnArcNum(i);
        }

        public bool ChangeChamferingCutPLCut(Vector2 p, int i)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.ChangeChamferingCutPL(i);
        }
        public bool ChangeChamferingCutNLCut(Vector2 p, int i)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.ChangeChamferingCutNL(i);
        }
        public bool ChangeChamferingOrthogonalPLCut(Vector2 p, int i)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.ChangeChamferingOrthogonalPL(i);
        }
        public bool ChangeChamferingOrthogonalNLCut(Vector2 p, int i)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.ChangeChamferingOrthogonalNL(i);
        }


        /// <summary>
        /// The getters also go through FindCheckAddChamfer rather than FindChamfer, so reading a
        /// corner follows the same lookup path as writing one.
        /// </summary>
        public Data.Common.ChamferingType GetChamType(Vector2 p)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.GetChamType();
        }
        public string GetChamParameterString(Vector2 p)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.GetChamParameterString();
        }


        /// <summary>
        /// Each type test forwards to the chamfer entry for p in the same way as the getters.
        /// </summary>
        public bool CheckIsNone(Vector2 p)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.CheckIsNone();
        }
        public bool CheckIsArc(Vector2 p)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.CheckIsArc();
        }
        public bool CheckIsUnArc(Vector2 p)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.CheckIsUnArc();
        }
        public bool CheckIsCut(Vector2 p)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.CheckIsCut();
        }
        public bool CheckIsOrthogonal(Vector2 p)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.CheckIsOrthogonal();
        }
        public bool CheckHaveCham(Vector2 p)
        {
            Data.Common.CPlaneChamfer ip = Data.Common.CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut);
            return ip.CheckHaveCham();
        }

    }
}
