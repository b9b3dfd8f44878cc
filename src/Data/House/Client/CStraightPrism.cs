/*
 * Defines an edge line type (CStraightPrismLine) built from a DOpenLine and a surface plane, plus
 * two CStraightPrism subclasses whose constructors only forward start height, height and outline
 * lines to InitDefault. Geometry edits on the edge line go straight to the DOpenLine and are
 * skipped when it is null. ID gathering and replacement go to the base and then to the plane.
 */
using Data.Common;
using ModelClass;
using System.Collections.Generic;
using UnityEngine;

namespace Data.House.Client
{
    public class CStraightPrismLine : DBase
    {
        /// <summary>
        /// Every geometry method below returns early when this is null, returning false where it
        /// returns bool.
        /// </summary>
        public DOpenLine line;
        public CPlane plane;
        /// <summary>
        /// Both flags default to true here, whereas CWall pieces created from a WallRoundPlaneType
        /// alone start with them false.
        /// </summary>
        public bool b_yjx = true;
        public bool b_tjx = true;
        public CStraightPrismLine() { }

        public void Move(int dx, int dy)
        {
            if (this.line == null)
                return;
            this.line.Move(dx, dy);
        }

        /// <summary>
        /// Forwards the x and y scale factors, the anchor point and the axis directions unchanged
        /// to DOpenLine.ZoomPolygon.
        /// </summary>
        public void ZoomPolygon(float blx, float bly, Vector2 anchor, Vector2 dirx, Vector2 diry)
        {
            if (this.line == null)
                return;
            this.line.ZoomPolygon( blx, bly, anchor, dirx, diry);
        }

        /// <summary>
        /// Passes d_a together with the integer center (cx, cy) to DOpenLine.Rotate.
        /// </summary>
        public void Rotate(float d_a, int cx, int cy)
        {
            if (this.line == null)
                return;

            this.line.Rotate( d_a, cx, cy);
        }

        /// <summary>
        /// Adds base IDs first and then the plane's to the caller's list; a null plane adds
        /// nothing.
        /// </summary>
        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
            if (plane != null)
                plane.GetTextureIDs(ref ids);
        }
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
            if (plane != null)
                plane.GetComponentIDs(ref ids);
        }
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
            if (plane != null)
                plane.ReplaceID(oldid, newid);
        }

        /// <summary>
        /// Reports straight when there is no line, so a missing line looks the same as a straight
        /// one.
        /// </summary>
        public EnumLineType GetLineType()
        {
            if (this.line == null)
                return EnumLineType.straight;
            return (EnumLineType)this.line.GetLineType();
        }

        /// <summary>
        /// Rejects type values outside 1..1000 with false before the line is touched.
        /// </summary>
        public bool ChangeLineType(EnumLineType t)
        {
            if (this.line == null)
                return false;
            int type = (int)t;
            if (type <= 0 || type > 1000)
                return false;
            return this.line.ChangeLineType(t);
        }

        public bool ChangeParString(string par)
        {
            if (this.line == null)
                return false;
            return this.line.ChangeParString(par);
        }

        public void ChangeStart(Vector2 v)
        {
            if (this.line == null)
                return;
            this.line.ChangeStart(v);
        }

        public void ChangeEnd(Vector2 v)
        {
            if (this.line == null)
                return;
            this.line.ChangeEnd(v);
        }

        /// <summary>
        /// Returns true only when the flag flips; CtrlHaveTJX below follows the same rule.
        /// </summary>
        public bool CtrlHaveYJX(bool b)
        {
            if (this.b_yjx == b)
                return false;
            this.b_yjx = b;
            return true;
        }

        public bool CtrlHaveTJX(bool b)
        {
            if (this.b_tjx == b)
                return false;
            this.b_tjx = b;
            return true;
        }

        /// <summary>
        /// Returns false when there is no line, otherwise the result of DOpenLine.SetStart; SetEnd
        /// mirrors it.
        /// </summary>
        public bool SetStart(int x, int y)
        {
            if (this.line == null)
                return false;
            return this.line.SetStart(x, y);
        }

        public bool SetEnd(int x, int y)
        {
            if (this.line == null)
                return false;
            return this.line.SetEnd(x, y);
        }
    }

    public class CYanDao : CStraightPrism
    {
        public CYanDao() { }
        /// <summary>
        /// Passes null as the last InitDefault argument; the parameterless constructor calls
        /// nothing.
        /// </summary>
        public CYanDao(int start_high,int high,List<DOpenLine> ls)
        {
            InitDefault(start_high, high, ls, null);
        }
    }

    //柱子
    public class CZhuZi : CStraightPrism
    {
        public CZhuZi() { }
        /// <summary>
        /// Like CYanDao, forwards start height, height and the outline lines, with null as the last
        /// argument.
        /// </summary>
        public CZhuZi(int start_high, int high, List<DOpenLine> ls)
        {
            InitDefault(start_high, high, ls, null);
        }
    }
}
