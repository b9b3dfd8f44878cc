/*
 * Builds the 2D drawable for one room: the areas of its hole polygons lying outside the room's
 * inner outline are triangulated and drawn with the pulsing white color, and the inner outline
 * plus holes are registered for hit testing. GetPrtObjs exposes the room's data, and title renames
 * go through the room manager.
 */
using ClipperLib;
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{

    public class RoomObj2D : DrawObj2D
    {
        public RoomMng mng { get; private set; }
        public RoomInfo room { get; private set; }
        public RoomObj2D(RoomInfo room, RoomMng mng)
        {
            this.mng = mng;
            this.room = room;
            // Runs after both fields are set, since InitInfo reads room.
            InitInfo();
        }

        public override List<object> GetPrtObjs()
        {
            List<object> list = new List<object>();
            // Returns an empty list when the room or its data is missing.
            if (room == null) return list;
            if (room.data == null) return list;
            list.Add(room.data);
            return list;
        }

        public override void InitInfo()
        {
            // Clears earlier draw data first, so InitInfo can rerun after the room changes;
            // without a room the object stays empty.
            this.Clear();
            if (room == null) return;
            List<Vector2> pol_in = GeometryHelper.ToPolygon(room.pol_in);
            List<List<Vector2>> sourceSubj = new List<List<Vector2>>();
            // Null entries are skipped, and all hole lists are flattened into one subject set.
            foreach (var item in room.holes_pols2)
            {
                if (item.Value != null)
                    sourceSubj.AddRange(item.Value);
            }
            List<List<Vector2>> sourceClip = new List<List<Vector2>> { pol_in };
            // Subject is every hole polygon and clip is the inner outline, so Difference keeps the
            // parts of holes outside pol_in; under even-odd fill, areas covered by two overlapping
            // holes count as outside.
            List<List<Vector2>> solution = ClipperHelper.Difference(sourceSubj, sourceClip, 1f, PolyFillType.pftEvenOdd);
            List<List<Vector2>> out_pols = new List<List<Vector2>>();
            List<List<Vector2>> hole_pols = new List<List<Vector2>>();
            // The result is split into outer rings and holes before triangulation.
            GeometryHelper.GetOutAndHole(solution, ref out_pols, ref hole_pols);

            List<Vector2> points = new List<Vector2>();
            List<int> trangles = new List<int>();
            GeometryHelper.GetPlaneTriangles(out_pols, hole_pols, ref points, ref trangles, 1f);

            List<Vector2> w_points = points;

            AddDrawInfoToChoose(DrawColorType.color_white_change_a, w_points, trangles, 20000f);

            // Hit testing uses the inner outline and the raw hole polygons, not the clipped
            // result.
            AddRayObj(pol_in, sourceSubj);

        }

        public void ChangeRoomTitleName(string s)
        {
            // Without a manager the rename is silently ignored.
            if (mng == null) return;
            mng.ChangeRoomTitleName(s);
        }
    }

}
