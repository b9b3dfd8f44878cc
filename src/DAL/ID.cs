/*
 * Picks integer ids for center lines and cut lines by scanning ids already in use. The two Create
 * methods gather the ids of non-null entries and pass them to CreateUniqueID, which returns the
 * lowest free id from 0 upward. GetMaxCutLineID instead reports the largest cut line id present.
 */
using Data;
using Data.House.Client;
using System.Collections.Generic;

namespace DAL
{
    public class ID
    {
        /// <summary>
        /// Counts up from id, one recursive call per step, until it finds a value not in ids. For
        /// example, with ids {0, 1, 3} and a start of 0, it checks 0, then 1, and returns 2. Gaps
        /// get reused, so the result can be below the largest id in use.
        /// </summary>
        public static int CreateUniqueID(List<int> ids, int id)
        {
            if (ids.Contains(id))
            {
                id++;
                return CreateUniqueID(ids, id);
            }
            else
            {
                return id;
            }
        }
        /// <summary>
        /// A null house gives 0, the same as a house with no center lines.
        /// </summary>
        public static int CreateCenterLineID(COneLayerHouse data)
        {
            if (data == null)
            {
                return 0;
            }
            List<int> ids = new List<int>();
            int count = data.lines.Count;
            for (int i = 0; i < count; i++)
            {
                CCenterLine line = data.lines[i];
                if (line != null)
                {
                    ids.Add(line.id);
                }
            }
            return CreateUniqueID(ids, 0);
        }
        public static int CreateCutLineID(CPlane plane)
        {
            if (plane == null)
            {
                return 0;
            }
            List<int> ids = new List<int>();
            int count = plane.ls.Count;
            for (int i = 0; i < count; i++)
            {
                CPlaneCustomCutLine cut_line = plane.ls[i];
                if (cut_line != null)
                {
                    ids.Add(cut_line.cut_line_id);
                }
            }
            return CreateUniqueID(ids, 0);
        }
        /// <summary>
        /// The result starts at 0, so a null plane, an empty list or a list whose ids are all 0 or
        /// below gives 0. For example, ids {2, 5} give 5.
        /// </summary>
        public static int GetMaxCutLineID(CPlane plane)
        {
            if (plane == null)
            {
                return 0;
            }
            int id = 0;
            int count = plane.ls.Count;
            for (int i = 0; i < count; i++)
            {
                CPlaneCustomCutLine cut_line = plane.ls[i];
                if (cut_line != null && id < cut_line.cut_line_id)
                {
                    id = cut_line.cut_line_id;
                }
            }
            return id;
        }
    }
}
