/*
 * Holds the server-side data for a window: its dimension parameters, coat and meshes, and four
 * groups of SPCModel entries, which are start_com, end_com and the nested lists man_com and
 * repair_com. The public GetTextureIDs, GetComponentIDs and ReplaceID each fan out over those four
 * groups through static overloads. The nested-list overload flattens each inner list by calling
 * the flat one. Null lists and null entries are skipped at every level. SPCModel ties one
 * ComponentModel to a start and end value and answers these queries for that single model.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ServerData;
using Data.Common;
using ModelClass;

namespace ServerData
{
    public class SWindowPC
    {
        public int type = 1;
        /// <summary>
        /// 这个属性已过时，具体细节请参考 b_s_to_e
        ///  forward_type:          
        ///  1: 面向内部
        ///  2: 面向外部
        /// </summary>
        public byte forward_type = 1;

        /// <summary>
        /// window由start指向end
        /// </summary>
        public bool b_s_to_e = true;

        /// <summary>
        /// 长度参数
        /// </summary>
        public List<int> lens;
        /// <summary>
        /// 宽度参数
        /// </summary>
        public List<int> ws;
        /// <summary>
        /// 高度参数
        /// </summary>
        public int high;
        /// <summary>
        /// 离地高度参数
        /// </summary>
        public int start_high;
        public SWindowCoat coat;

        public List<SDWMesh> meshs;
        public List<SPCModel> start_com;
        public List<SPCModel> end_com;
        public List<List<SPCModel>> man_com;
        public List<List<SPCModel>> repair_com;

        /// <summary>
        /// lens and coat stay null, while meshs, ws and the four SPCModel collections start empty.
        /// </summary>
        public SWindowPC()
        {
            meshs = new List<SDWMesh>();

            ws = new List<int>();
            start_com = new List<SPCModel>();
            end_com = new List<SPCModel>();
            man_com = new List<List<SPCModel>>();
            repair_com = new List<List<SPCModel>>();
        }
        /// <summary>
        /// Concatenates texture IDs in the order start_com, end_com, man_com, repair_com.
        /// Duplicates are kept, and meshs contributes nothing to this result.
        /// </summary>
        public List<long> GetTextureIDs()
        {
            List<long> res = new List<long>();
            res.AddRange(GetTextureIDs(start_com));
            res.AddRange(GetTextureIDs(end_com));
            res.AddRange(GetTextureIDs(man_com));
            res.AddRange(GetTextureIDs(repair_com));
            return res;
        }

        /// <summary>
        /// Uses the same order as GetTextureIDs. After the four model groups, each non-null mesh is
        /// handed the same list by ref.
        /// </summary>
        public List<long> GetComponentIDs()
        {
            List<long> res = new List<long>();
            res.AddRange(GetComponentIDs(start_com));
            res.AddRange(GetComponentIDs(end_com));
            res.AddRange(GetComponentIDs(man_com));
            res.AddRange(GetComponentIDs(repair_com));
            if (meshs != null)
            {
                for (int i = 0; i < meshs.Count; i++)
                {
                    if (meshs[i] != null)
                    {
                        meshs[i].GetComponentIDs(ref res);
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Takes every texture ID of each non-null model in list order, without removing duplicates
        /// between models.
        /// </summary>
        static private List<long> GetTextureIDs(List<SPCModel> list)
        {
            List<long> res = new List<long>();
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        res.AddRange(list[i].GetTextureIDs());
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Flattens row by row: for man_com holding [[a,b],[c]], the result is a's IDs, then b's,
        /// then c's.
        /// </summary>
        static private List<long> GetTextureIDs(List<List<SPCModel>> list)
        {
            List<long> res = new List<long>();
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        res.AddRange(GetTextureIDs(list[i]));
                    }
                }
            }
            return res;
        }
        static private List<long> GetComponentIDs(List<SPCModel> list)
        {
            List<long> res = new List<long>();
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        res.AddRange(list[i].GetComponentIDs());
                    }
                }
            }
            return res;
        }
        static private List<long> GetComponentIDs(List<List<SPCModel>> list)
        {
            List<long> res = new List<long>();
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        res.AddRange(GetComponentIDs(list[i]));
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Applies the same ID substitution to every model in all four groups; meshs is not
        /// visited.
        /// </summary>
        public void ReplaceID(long oldid, long newid)
        {
            ReplaceID(start_com, oldid, newid);
            ReplaceID(end_com, oldid, newid);
            ReplaceID(man_com, oldid, newid);
            ReplaceID(repair_com, oldid, newid);
        }
        static private void ReplaceID(List<SPCModel> list, long oldid, long newid)
        {
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        list[i].ReplaceID(oldid, newid);
                    }
                }
            }
        }
        static private void ReplaceID(List<List<SPCModel>> list, long oldid, long newid)
        {
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        ReplaceID(list[i], oldid, newid);
                    }
                }
            }
        }
    }



    /// <summary>
    /// Binds one ComponentModel to a pair of float values; sbl defaults to 0 and ebl to 1.
    /// </summary>
    public class SPCModel
    {
        public ComponentModel com;
        public float sbl;
        public float ebl = 1;
        public SPCModel() { }
        public SPCModel(float sbl, float ebl, ComponentModel com)
        {
            this.sbl = sbl;
            this.ebl = ebl;
            this.com = com;
        }

        /// <summary>
        /// Returns a new list on each call, so callers can extend it without touching
        /// com.textureIDs.
        /// </summary>
        public List<long> GetTextureIDs()
        {
            List<long> res = new List<long>();
            if (com != null)
            {
                res.AddRange(com.textureIDs);
            }
            return res;
        }
        /// <summary>
        /// Yields at most one ID, parsed from componentID as a long. A null com or text that does
        /// not parse gives an empty list; for componentID "1024" the result is [1024].
        /// </summary>
        public List<long> GetComponentIDs()
        {
            List<long> res = new List<long>();
            if (com != null)
            {
                long comid = 0;
                if (long.TryParse(com.componentID, out comid))
                {
                    if (res.Contains(comid) == false)
                    {
                        res.Add(comid);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// A null com makes this a no-op; otherwise the replacement is delegated to
        /// com.ChangeTextureID.
        /// </summary>
        public void ReplaceID(long oldid, long newid)
        {
            if (com == null)
            {
                return;
            }
            com.ChangeTextureID(newid, oldid);
        }
    }
}
