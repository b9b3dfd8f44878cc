/*
 * Models one wall as a center line (a DOpenLine) with a thickness on each side, a set of surface
 * pieces keyed by WallRoundPlaneType, and the doors, windows and bay windows attached to it. The
 * full constructor builds the line and one surface piece for each of six sides. FindCreateCWall
 * later returns a piece by type or appends a new one. Texture and component ID gathering and ID
 * replacement run base first, then walls, then doors/windows, then bay windows, skipping null
 * lists and entries. Line edits go to the DOpenLine and are silently ignored when no line exists.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Data.House.Client
{
    //墙
    public class CCenterLine : DBase
    {
        /// <summary>
        /// Returned by GetCenterLineID; nothing in this class assigns it, so it stays 0 unless it
        /// is set elsewhere.
        /// </summary>
        public int id;
        /// <summary>
        /// Wall kind: the full constructor sets 1, SetWallType changes it, and the parameterless
        /// constructor leaves it at 0.
        /// </summary>
        public int type;

        /// <summary>
        /// Geometry of the center line; the Change* methods do nothing and the start/end getters
        /// return Vector2.zero when it is null.
        /// </summary>
        public DOpenLine line;

        public int thickness; //墙厚度
        /// <summary>
        /// Starts at -1 for the parameterless constructor; the full constructor copies thickness
        /// into it, so both sides start equal.
        /// </summary>
        public int thickness_down = -1;
        public int half_h;//底部高度

        /// <summary>
        /// Pieces are found by their ptype; FindCreateCWall returns the first match, so it never
        /// reaches a later piece with a duplicate ptype.
        /// </summary>
        public List<CWall> walls;//有高度的墙面

        public List<CDoorWindow> dws;//门窗
        public List<CWindowPC> pcs;//飘窗

        /// <summary>
        /// Creates all three lists empty, but leaves line null and thickness_down at -1.
        /// </summary>
        public CCenterLine()
        {
            walls = new List<CWall>();
            dws = new List<CDoorWindow>();
            pcs = new List<CWindowPC>();
        }
        /// <summary>
        /// Builds the line from ltype, start, end and par_string and adds six pieces in the order
        /// down, leftdown, leftup, rightdown, rightup, up. Pieces made with this CWall constructor
        /// have both b_yjx and b_tjx false, unlike the field defaults. dws and pcs are not created
        /// here; GetCreateDWs, GetCreatePCs and the Remove methods create them on demand.
        /// </summary>
        public CCenterLine(int thickness, int ltype, Vector2 start, Vector2 end, string par_string)
        {
            this.type = 1;

            this.line = new DOpenLine(ltype, start, end, par_string);
            this.thickness = thickness;
            thickness_down = thickness;
            GetCreate(ref walls);
            Add(new CWall(WallRoundPlaneType.down), ref walls);
            Add(new CWall(WallRoundPlaneType.leftdown), ref walls);
            Add(new CWall(WallRoundPlaneType.leftup), ref walls);
            Add(new CWall(WallRoundPlaneType.rightdown), ref walls);
            Add(new CWall(WallRoundPlaneType.rightup), ref walls);
            Add(new CWall(WallRoundPlaneType.up), ref walls);

        }
        /// <summary>
        /// Appends to the caller's list in the order base, walls, dws, pcs. Null lists and null
        /// entries are skipped, so a wall from the full constructor, whose dws and pcs are still
        /// null, is handled.
        /// </summary>
        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
            if (walls != null)
            {
                for (int i = 0; i < walls.Count; i++)
                {
                    if (walls[i] != null)
                        walls[i].GetTextureIDs(ref ids);
                }
            }
            if (dws != null)
            {
                for (int i = 0; i < dws.Count; i++)
                {
                    if (dws[i] != null)
                        dws[i].GetTextureIDs(ref ids);
                }
            }
            if (pcs != null)
            {
                for (int i = 0; i < pcs.Count; i++)
                {
                    if (pcs[i] != null)
                        pcs[i].GetTextureIDs(ref ids);
                }
            }
        }

        /// <summary>
        /// Same traversal as GetTextureIDs, collecting component IDs instead.
        /// </summary>
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
            if (walls != null)
            {
                for (int i = 0; i < walls.Count; i++)
                {
                    if (walls[i] != null)
                        walls[i].GetComponentIDs(ref ids);
                }
            }
            if (dws != null)
            {
                for (int i = 0; i < dws.Count; i++)
                {
                    if (dws[i] != null)
                        dws[i].GetComponentIDs(ref ids);
                }
            }
            if (pcs != null)
            {
                for (int i = 0; i < pcs.Count; i++)
                {
                    if (pcs[i] != null)
                        pcs[i].GetComponentIDs(ref ids);
                }
            }
        }
        /// <summary>
        /// Passes the same oldid/newid pair to the base and then to every non-null wall piece,
        /// door/window and bay window.
        /// </summary>
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
            if (walls != null)
            {
                for (int i = 0; i < walls.Count; i++)
                {
                    if (walls[i] != null)
                        walls[i].ReplaceID(oldid, newid);
                }
            }
            if (dws != null)
            {
                for (int i = 0; i < dws.Count; i++)
                {
                    if (dws[i] != null)
                        dws[i].ReplaceID(oldid, newid);
                }
            }
            if (pcs != null)
            {
                for (int i = 0; i < pcs.Count; i++)
                {
                    if (pcs[i] != null)
                        pcs[i].ReplaceID(oldid, newid);
                }
            }
        }

        public int GetCenterLineID()
        {
            return this.id;
        }

        public int GetThicknessUp()
        {
            return thickness;
        }
        /// <summary>
        /// Returns -1 for an object made with the parameterless constructor until
        /// SetWallThicknessDown is called.
        /// </summary>
        public int GetThicknessDown()
        {
            return thickness_down;
        }

        public int GetWallType()
        {
            return this.type;
        }

        public int GetWallLineType()
        {
            return this.line.GetLineType();
        }

        /// <summary>
        /// Returns Vector2.zero both when the point is missing and when it really lies at the
        /// origin, so callers cannot tell the two cases apart; GetWallLineEnd behaves the same.
        /// </summary>
        public Vector2 GetWallLineStart()
        {
            if (this.line == null || this.line.start == null)
                return Vector2.zero;
            return this.line.start.ToVector2();
        }
        public Vector2 GetWallLineEnd()
        {
            if (this.line == null || this.line.end == null)
                return Vector2.zero;

            return this.line.end.ToVector2();
        }
        /// <summary>
        /// Returns the live list, creating it if needed, so changes the caller makes to it change
        /// this wall; GetCreatePCs works the same way.
        /// </summary>
        public List<CDoorWindow> GetCreateDWs()
        {
            if (this.dws == null)
                this.dws = new List<CDoorWindow>();
            return dws;
        }
        public List<CWindowPC> GetCreatePCs()
        {
            if (this.pcs == null)
                this.pcs = new List<CWindowPC>();
            return pcs;
        }

        /// <summary>
        /// Scans for the first non-null piece whose ptype equals the requested type. Example: on a
        /// wall from the full constructor, asking for up returns the sixth piece. On a wall from
        /// the parameterless constructor the list is empty, so a new piece with b_yjx and b_tjx
        /// false is appended and returned.
        /// </summary>
        public CWall FindCreateCWall(WallRoundPlaneType type)
        {
            if (this.walls == null)
                this.walls = new List<CWall>();
            for (int i = 0; i < walls.Count; i++)
            {
                if (walls[i] != null && walls[i].ptype == (int)type)
                    return walls[i];
            }
            return Add(type);
        }

        /// <summary>
        /// Creates the piece with both flags false, hands it to the shared Add helper on walls,
        /// then returns that same instance.
        /// </summary>
        CWall Add(WallRoundPlaneType type)
        {
            CWall cp = new CWall(type);
            Add(cp, ref this.walls);
            return cp;
        }

        public void Add(CDoorWindow dw)
        {
            Add(dw, ref this.dws);
        }

        public void Add(CWindowPC pc)
        {
            Add(pc, ref this.pcs);
        }

        /// <summary>
        /// Creates dws if it is null, then removes the first occurrence of dw; a dw that is not in
        /// the list is ignored.
        /// </summary>
        public void Remove(CDoorWindow dw)
        {
            List<CDoorWindow> ls = GetCreateDWs();
            if (ls.Contains(dw))
                ls.Remove(dw);
        }
        public void Remove(CWindowPC pc)
        {
            List<CWindowPC> ls = GetCreatePCs();
            if (ls.Contains(pc))
                ls.Remove(pc);
        }

        /// <summary>
        /// Returns whatever the shared Delete helper reports for dws; the CWindowPC overload does
        /// the same for pcs.
        /// </summary>
        public bool Delete(CDoorWindow target)
        {
            return Delete(target, ref this.dws);
        }

        public bool Delete(CWindowPC target)
        {
            return Delete(target, ref this.pcs);
        }

        /// <summary>
        /// Ignores a null line and any line type whose integer value is outside 1..1000; a value
        /// cast from 0 or 2000, for example, leaves the line unchanged. SetWallLineType performs no
        /// such range check.
        /// </summary>
        public void ChangeLineType(EnumLineType t)
        {
            if (line == null)
                return;
            int type = (int)t;
            if (type <= 0 || type > 1000)
                return;
            line.ChangeLineType(t);
        }

        /// <summary>
        /// Passes the parameter string unchanged to DOpenLine.ChangeParString, or does nothing when
        /// line is null.
        /// </summary>
        public void ChangeParString(string par)
        {
            if (line == null)
                return;
            line.ChangeParString(par);
        }

        /// <summary>
        /// ChangeStart and ChangeEnd each move one endpoint of the line and do nothing when line is
        /// null.
        /// </summary>
        public void ChangeStart(Vector2 v)
        {
            if (line == null)
                return;
            line.ChangeStart(v);
        }
        public void ChangeEnd(Vector2 v)
        {
            if (line == null)
                return;
            line.ChangeEnd(v);
        }

        #region 属性

        /// <summary>
        /// Returns true only when the value actually changes: setting 240 to 200 returns true, and
        /// setting 200 again returns false. The other setters in this region follow the same rule.
        /// </summary>
        public bool SetWallThicknessUp(int v)
        {
            if (thickness == v)
                return false;
            thickness = v;
            return true;
        }
        public bool SetWallThicknessDown(int v)
        {
            if (thickness_down == v)
                return false;
            thickness_down = v;
            return true;
        }
        public bool SetWallType(int v)
        {
            if (type == v)
                return false;
            type = v;
            return true;
        }
        /// <summary>
        /// Returns false when line is null, otherwise the line's own result; unlike ChangeLineType
        /// there is no 1..1000 check.
        /// </summary>
        public bool SetWallLineType(EnumLineType v)
        {
            if (line == null)
                return false;
            return this.line.ChangeLineType(v);
        }
        #endregion 属性
    }
}
