/*
 * Builds per-item polygons from one Data.Common.DZhenLie record, using the outline, center and x/y
 * lengths given at construction. Init runs only from the constructor. It casts the record's t to a
 * ZhenLieType and gets a layout from ZhenLieBase.Get using t and the parameter string s. A
 * ZhenLieRect or ZhenLieRing then produces the ZhenLieItemInfo list. Each ZhenLieItemInfo edits
 * its own DZhenLieItem, creating it and adding it to the record's ims list on first change, and
 * reads its hidden state from the record's his index list. The setters write t and s back to the
 * record but do not rerun Init, so zhenlie and items keep the layout built at construction.
 */
using System.Collections.Generic;
using System.Linq;
using ShareObj.ZhenLie;
using UnityEngine;

namespace Data.Info
{
    public class ZhenLieInfo
    {
        /// <summary>
        /// Owner object. Only CheckZhenLieData reads it, using its runtime type to decide where a
        /// newly created record gets attached.
        /// </summary>
        private object belong { get; set; }
        public Data.Common.DZhenLie zl { get; protected set; }
        public List<List<Vector2>> polygon { get; protected set; }
        public Vector2 center { get; protected set; }
        public int x_length { get; protected set; }
        public int y_length { get; protected set; }
        /// <summary>
        /// Built once by Init. It is null when there is no record or when the layout is neither a
        /// ZhenLieRect nor a ZhenLieRing.
        /// </summary>
        public List<ZhenLieItemInfo> items { get; protected set; }

        public ZhenLieBase zhenlie { get; protected set; }

        public ZhenLieInfo(object belong, Data.Common.DZhenLie zl,List<List<Vector2>> polygon, Vector2 center, int x_length, int y_length)
        {
            this.belong = belong;
            this.zl = zl;
            this.polygon = polygon;
            this.center = center;
            this.x_length = x_length;
            this.y_length = y_length;
            Init();
        }

        void Init()
        {
            // Both results are cleared first, so a missing record or an unknown layout type leaves
            // them null. A layout of another type can leave zhenlie set while items stays null.
            zhenlie = null;
            items = null;
            if (zl == null) return;
            Data.Common.ZhenLieType t = (Data.Common.ZhenLieType)zl.t;
            zhenlie = ZhenLieBase.Get(t, zl.s);
            // Only the rect layout receives x_length and y_length. The ring layout gets just the
            // center, the outline and the stored item list.
            if (zhenlie is ZhenLieRect)
            {
                var rect = zhenlie as ZhenLieRect;
                if (rect != null) items = rect.GetZhenLieItems(this,center, polygon, zl.ims, x_length, y_length);
            } else if (zhenlie is ZhenLieRing)
            {
                var rect = zhenlie as ZhenLieRing;
                if (rect != null) items = rect.GetZhenLieItems(this, center, polygon, zl.ims);
            }
        }

        /// <summary>
        /// Updates the stored item whose i equals index, or creates a new one and appends it, then
        /// overwrites all four values. When there is no record, Add stores nothing, so the values
        /// land on an item that is not attached anywhere.
        /// </summary>
        public void SetCZhenLieItem(long index,int x,int y,int a,int z)
        {
            Data.Common.DZhenLieItem im = FindCZhenLieItem(index);
            if(im == null)
            {
                im = CreateCZhenLieItem(index);
                Add(im);
            }
            im.x = x;
            im.y = y;
            im.a = a;
            im.z = z;
        }

        /// <summary>
        /// True only when index is in the record's his list. A missing record or a missing list
        /// means the item is not hidden.
        /// </summary>
        public bool CheckIsHide(long index)
        {
            if (zl == null) return false;
            if (zl.his != null)
            {
                if (zl.his.Contains(index)) return true;
            }
            return false;
        }
        

        /// <summary>
        /// Linear scan that skips null entries and returns the first item whose i equals index, so
        /// with duplicate indexes the earliest entry wins. Returns null when the record or its list
        /// is missing.
        /// </summary>
        public Data.Common.DZhenLieItem FindCZhenLieItem(long index)
        {
            if (zl == null) return null;
            if (zl.ims == null) return null;
            int max = zl.ims.Count;
            for (int i = 0; i < max; ++i)
            {
                if (zl.ims[i] == null) continue;
                if (zl.ims[i].i == index) return zl.ims[i];
            }
            return null;
        }

        /// <summary>
        /// Creates an item with the given index followed by 0, 0, 0 and 100; the 100 is the same
        /// value GetZoom reports for an item without data. The item is not stored here, so callers
        /// pair this with Add.
        /// </summary>
        public Data.Common.DZhenLieItem CreateCZhenLieItem(long index)
        {
            return new Data.Common.DZhenLieItem( index, 0, 0, 0, 100);
        }

        /// <summary>
        /// Appends without checking for an existing entry with the same index, which is why callers
        /// look up with FindCZhenLieItem first. Creates the list on demand and drops the item
        /// silently when there is no record.
        /// </summary>
        public void Add(Data.Common.DZhenLieItem item)
        {
            if (zl == null) return;
            if (zl.ims == null) zl.ims = new List<Data.Common.DZhenLieItem>();
            zl.ims.Add(item);
        }

        /// <summary>
        /// Flattened form: every ring of every kept item goes into one list. With two visible items
        /// of two rings each, this returns four rings, while GetPolygons2 returns two groups of
        /// two.
        /// </summary>
        public List<List<Vector2>> GetPolygons(bool contains_hide = true)
        {
            return ToList(items, contains_hide);
        }
        
        public List<List<List<Vector2>>> GetPolygons2(bool contains_hide = true)
        {
            return ToList2(items, contains_hide);
        }

        /// <summary>
        /// When contains_hide is true, items whose GetHide is true are skipped. Null items and
        /// items without a polygon are always skipped. A null source gives an empty list, never
        /// null.
        /// </summary>
        List<List<Vector2>> ToList(List<ZhenLieItemInfo> temps, bool contains_hide = true)
        {
            List<List<Vector2>> v = new List<List<Vector2>>();
            if (temps == null) return v;
            int max = temps.Count;
            for (int i = 0; i < max; ++i)
            {
                if (temps[i] == null) continue;
                if (temps[i].polygon == null) continue;
                if (contains_hide) if (temps[i].GetHide()) continue;
                v.AddRange(temps[i].polygon);
            }
            return v;
        }
        /// <summary>
        /// Same filtering as ToList, but each item's rings stay together as one entry.
        /// </summary>
        List<List<List<Vector2>>> ToList2(List<ZhenLieItemInfo> temps, bool contains_hide = true)
        {
            List<List<List<Vector2>>> v = new List<List<List<Vector2>>>();
            if (temps == null) return v;
            int max = temps.Count;
            for (int i = 0; i < max; ++i)
            {
                if (temps[i] == null) continue;
                if (temps[i].polygon == null) continue;
                if (contains_hide) if (temps[i].GetHide()) continue;
                v.Add(temps[i].polygon);
            }
            return v;
        }

        /// <summary>
        /// Reruns the current layout against another outline without changing items. Returns an
        /// empty list when there is no layout, no target, or a layout that is neither rect nor
        /// ring.
        /// </summary>
        public List<List<Vector2>> GetZhenLie(List<List<Vector2>> target,bool contains_hide = true)
        {
            List<List<Vector2>> v = new List<List<Vector2>>();
            if (zhenlie == null) return v;
            if (target == null) return v;
            if (zhenlie is ZhenLieRect)
            {
                var rect = zhenlie as ZhenLieRect;
                if (rect != null)
                {
                    List<ZhenLieItemInfo> items = rect.GetZhenLieItems(this, center, target, zl.ims, x_length, y_length, contains_hide);
                    return ToList(items);
                }
                    
            }
            else if (zhenlie is ZhenLieRing)
            {
                var rect = zhenlie as ZhenLieRing;
                if (rect != null)
                {
                    List<ZhenLieItemInfo> items = rect.GetZhenLieItems(this, center, target, zl.ims, contains_hide);
                    return ToList(items);
                }
            }

            return v;
        }
        
        /// <summary>
        /// Grouped counterpart of GetZhenLie, returning one entry per item instead of a flat ring
        /// list.
        /// </summary>
        public List<List<List<Vector2>>> GetZhenLie2(List<List<Vector2>> target,bool contains_hide = true)
        {
            List<List<List<Vector2>>> v = new List<List<List<Vector2>>>();
            if (zhenlie == null) return v;
            if (target == null) return v;
            if (zhenlie is ZhenLieRect)
            {
                var rect = zhenlie as ZhenLieRect;
                if (rect != null)
                {
                    List<ZhenLieItemInfo> items = rect.GetZhenLieItems(this, center, target, zl.ims, x_length, y_length, contains_hide);
                    return ToList2(items);
                }
                    
            }
            else if (zhenlie is ZhenLieRing)
            {
                var rect = zhenlie as ZhenLieRing;
                if (rect != null)
                {
                    List<ZhenLieItemInfo> items = rect.GetZhenLieItems(this, center, target, zl.ims, contains_hide);
                    return ToList2(items);
                }
            }

            return v;
        }

        /// <summary>
        /// Previews a rect layout built from explicit parameters. ZhenLieBase.Get builds it from
        /// the string made by ZhenLieRect.ToParameterString; it is used once and not stored, and
        /// the record keeps its own t and s. Stored items are passed in when a record exists.
        /// Returns null, not an empty list, when Get does not yield a ZhenLieRect.
        /// </summary>
        public List<List<Vector2>> GetZhenLieRect(int mirror, int lie, int hang, int lie_magin, int hang_magin,
            List<List<Vector2>> target, bool contains_hide = true)
        {
            ZhenLieRect rect = ZhenLieBase.Get(Data.Common.ZhenLieType.rect,
                ZhenLieRect.ToParameterString(mirror, lie, hang, lie_magin, hang_magin)) as ZhenLieRect;
            if(rect == null) return null;
            List<Data.Common.DZhenLieItem> items = null;
            if (zl != null)
            {
                items = zl.ims;
            }
            List<ZhenLieItemInfo> items2 = rect.GetZhenLieItems(this, center, target, items, x_length, y_length, contains_hide);
            return ToList(items2);
        }
        
        /// <summary>
        /// Ring version of the preview above, with the same null return when Get does not yield a
        /// ZhenLieRing.
        /// </summary>
        public List<List<Vector2>> GetZhenLieRing(int mirror, int r, int n,List<List<Vector2>> target, bool contains_hide = true)
        {
            ZhenLieRing rect = ZhenLieBase.Get(Data.Common.ZhenLieType.ring, ZhenLieRing.ToParameterString(mirror, r,n)) as ZhenLieRing;
            if(rect == null) return null;
            List<Data.Common.DZhenLieItem> items = null;
            if (zl != null)
            {
                items = zl.ims;
            }

            List<ZhenLieItemInfo> items2 = rect.GetZhenLieItems(this, center, target, items, contains_hide);
            return ToList(items2);
        }
        
        /// <summary>
        /// Preview against this object's own outline.
        /// </summary>
        public List<List<Vector2>> GetZhenLieRect(int mirror, int lie, int hang, int lie_magin, int hang_magin,
             bool contains_hide = true)
        {
            return GetZhenLieRect(mirror, lie, hang, lie_magin, hang_magin, polygon, contains_hide);
        }
        
        public List<List<Vector2>> GetZhenLieRing(int mirror, int r, int n, bool contains_hide = true)
        {
            return GetZhenLieRing(mirror, r, n, polygon, contains_hide);
        }
        
        /// <summary>
        /// Writes the rect type and its parameter string into the record, creating the record if
        /// needed. The built zhenlie and items are not refreshed here.
        /// </summary>
        public void SetRectArray(int mirror, int lie, int hang, int lie_magin, int hang_magin)
        {
            SetZhenLie(Data.Common.ZhenLieType.rect, GetZhenLieRectString(mirror, lie, hang, lie_magin, hang_magin));
        }
        public void SetRingArray(int mirror, int r,int n)
        {
            SetZhenLie(Data.Common.ZhenLieType.ring, GetZhenLieRingString(mirror, r, n));
        }

        public void SetZhenLieAndParString(Data.Common.ZhenLieType t, string s)
        {
            SetZhenLie(t, s);
        }

        /// <summary>
        /// Stores whatever the current layout's Rotate returns. Does nothing when no layout was
        /// built.
        /// </summary>
        public void Rotate()
        {
            if (zhenlie != null) SetZhenLie(zhenlie.Rotate());
        }
        /// <summary>
        /// Mirrors the layout setting, then flips each built item's own angle so per-item rotations
        /// follow the mirror. The item pass runs even when no layout exists.
        /// </summary>
        public void MirrorX()
        {
            if (zhenlie != null) SetZhenLie(zhenlie.MirrorX());
            MirrorXItems();
        }
        public void MirrorY()
        {
            if (zhenlie != null) SetZhenLie(zhenlie.MirrorY());
            MirrorYItems();
        }

        /// <summary>
        /// Keeps his free of duplicates: hiding an index already present or showing one that is
        /// absent changes nothing. Hiding creates the list on demand; showing never does.
        /// </summary>
        public void SetHide(long index, bool b_hide)
        {
            if (zl == null) return;
            if (b_hide)
            {
                if (zl.his == null) zl.his = new List<long>();
                if (!zl.his.Contains(index)) zl.his.Add(index);
            }
            else
            {
                if (zl.his == null) return;
                if (zl.his.Contains(index)) zl.his.Remove(index);
            }
        }

        public bool GetHide(long index)
        {
            if (zl == null) return false;
            if (zl.his == null) return false;
            return zl.his.Contains(index);
        }

        /// <summary>
        /// Items without stored data keep their angle, because ZhenLieItemInfo.MirrorX only acts
        /// when data exists.
        /// </summary>
        void MirrorXItems()
        {
            if (items != null)
            {
                int max = items.Count;
                for(int i = 0 ; i < max; ++i)
                {
                    if (items[i] != null) items[i].MirrorX();
                }
            }
        }
        void MirrorYItems()
        {
            if (items != null)
            {
                int max = items.Count;
                for(int i = 0 ; i < max; ++i)
                {
                    if (items[i] != null) items[i].MirrorY();
                }
            }
        }

        /// <summary>
        /// When no record exists, creates one and writes it into the owner's data so that later
        /// edits persist there. The owner's runtime type is tested in this order: PlateHolePolygon,
        /// CustomCloseLineAreaInfo, PlaneCustomPXInfo, NewCustomCloseLineMng (through its
        /// NewCustomCloseLineAreaMesh and CPlaneCustomCloseLineArea), then NewPlaneCustomPXMesh.
        /// For any other owner, or when the owner's data is null, the new record lives only in this
        /// object.
        /// </summary>
        private bool CheckZhenLieData()
        {
            if (zl == null)
            {
                zl = new Data.Common.DZhenLie();
                if (belong != null)
                {
                    if (belong is global::Plate.PlateHolePolygon)
                    {
                        global::Plate.PlateHolePolygon hole = belong as global::Plate.PlateHolePolygon;
                        if (hole != null)
                        {
                            if (hole.database != null) hole.database.zl = zl;
                        }
                    }
                    else if (belong is CustomCloseLineAreaInfo)
                    {
                        CustomCloseLineAreaInfo hole = belong as CustomCloseLineAreaInfo;
                        if (hole != null)
                        {
                            if (hole.data != null) hole.data.zl = zl;
                        }
                    }
                    else if (belong is PlaneCustomPXInfo)
                    {
                        PlaneCustomPXInfo hole = belong as PlaneCustomPXInfo;
                        if (hole != null)
                        {
                            if (hole.data != null) hole.data.zl = zl;
                        }
                    }
                    else if (belong is NewCustomCloseLineMng)
                    {
                        NewCustomCloseLineMng mng = belong as NewCustomCloseLineMng;
                        if (mng != null)
                        {
                            NewCustomCloseLineAreaMesh area = mng.GetBelong<NewCustomCloseLineAreaMesh>();
                            if(area != null)
                            {
                                Data.House.Client.CPlaneCustomCloseLineArea data = area.GetDataRef<Data.House.Client.CPlaneCustomCloseLineArea>();
                                if (data != null)
                                {
                                    data.zl = zl;
                                }
                            }
                        }
                    }
                    else if (belong is NewPlaneCustomPXMesh)
                    {
                        NewPlaneCustomPXMesh mng = belong as NewPlaneCustomPXMesh;
                        if (mng != null)
                        {
                            Data.House.Client.CPlaneCustomPX data = mng.GetDataRef<Data.House.Client.CPlaneCustomPX>();
                            if (data != null)
                            {
                                data.zl = zl;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Each record setter goes through CheckZhenLieData first, so zl is non-null before t or s
        /// is assigned.
        /// </summary>
        void SetZhenLie(Data.Common.ZhenLieType t)
        {
            if (!CheckZhenLieData()) return;
            zl.t = (int)t;
        }
        
        void SetZhenLie(string  s)
        {
            if (!CheckZhenLieData()) return;
            zl.s = s;
        }
        
        void SetZhenLie(Data.Common.ZhenLieType t, string s)
        {
            if (!CheckZhenLieData()) return;
            zl.t = (int)t;
            zl.s = s;
        }
        
        static string GetZhenLieRectString(int mirror,int lie, int hang,int lie_magin,int hang_magin)
        {
            return ZhenLieRect.ToParameterString(mirror, lie, hang, lie_magin, hang_magin);
        }

        static string GetZhenLieRingString(int mirror, int r, int n)
        {
            return ZhenLieRing.ToParameterString(mirror, r, n);
        }
    }


    /// <summary>
    /// One placed item of a layout, holding its outline and per-axis direction signs. Edits go to
    /// data, a DZhenLieItem created on the first edit and registered with the owning ZhenLieInfo.
    /// While data is null, reads return fixed defaults and the owner's ims list is untouched.
    /// </summary>
    public class ZhenLieItemInfo
    {
        public long index;

        public Data.Common.DZhenLieItem data { get; protected set; } = null;

        public ZhenLieInfo belong { get; protected set; }
        public Vector2 center { get; protected set; }
        public List<List<Vector2>> polygon { get; protected set; }
        /// <summary>
        /// Multipliers that Move applies to the x and y deltas before storing them.
        /// </summary>
        public int dirx { get; protected set; }
        public int diry { get; protected set; }

        public ZhenLieItemInfo(ZhenLieInfo belong, long index, Data.Common.DZhenLieItem data, Vector2 center,
            List<List<Vector2>> polygon, int dirx, int diry)
        {
            this.index = index;
            this.data = data;
            this.belong = belong;
            this.center = center;
            this.polygon = polygon;
            this.dirx = dirx;
            this.diry = diry;
        }
        

        /// <summary>
        /// Adds the delta scaled by dirx or diry and rounded to a whole number. For example, dpos.x
        /// 2.4 with dirx -1 adds -2 to x. Every edit method does nothing when belong is null.
        /// </summary>
        public void Move(Vector2 dpos)
        {
            if (belong == null) return;
            if (data == null)
            {
                data = belong.CreateCZhenLieItem(index);
                belong.Add(data);
            }
            data.x += Mathf.RoundToInt(dpos.x*dirx);
            data.y += Mathf.RoundToInt(dpos.y*diry);
        }
        
        public void SetHide(bool b_hide)
        {
            if (belong == null) return;
            belong.SetHide(index, b_hide);
        }

        /// <summary>
        /// Adds 45 to the stored angle, then normalizes it with GeometryHelper.TakeAngle and rounds
        /// the result.
        /// </summary>
        public void Rotate()
        {
            if (belong == null) return;
            if (data == null)
            {
                data = belong.CreateCZhenLieItem(index);
                belong.Add(data);
            }
            data.a = Mathf.RoundToInt(GeometryHelper.TakeAngle(data.a+45));
        }


        /// <summary>
        /// Sets an absolute x with no direction sign, unlike Move, which adds a scaled delta.
        /// </summary>
        public void SetDposX(int a)
        {
            if (belong == null) return;
            if (data == null)
            {
                data = belong.CreateCZhenLieItem(index);
                belong.Add(data);
            }
            data.x = a;
        }
        
        public void SetDposY(int a)
        {
            if (belong == null) return;
            if (data == null)
            {
                data = belong.CreateCZhenLieItem(index);
                belong.Add(data);
            }
            data.y = a;
        }

        /// <summary>
        /// Stores the angle after normalizing it with GeometryHelper.TakeAngle and rounding.
        /// MirrorX and MirrorY both go through here.
        /// </summary>
        public void Angel(int a)
        {
            if (belong == null) return;
            if (data == null)
            {
                data = belong.CreateCZhenLieItem(index);
                belong.Add(data);
            }
            data.a = Mathf.RoundToInt(GeometryHelper.TakeAngle(a));
        }
        
        /// <summary>
        /// Stored as given, with no range check.
        /// </summary>
        public void Zoom(int z)
        {
            if (belong == null) return;
            if (data == null)
            {
                data = belong.CreateCZhenLieItem(index);
                belong.Add(data);
            }
            data.z = z;
        }

        /// <summary>
        /// Mirrors the angle across the vertical axis. It rotates the up vector by the stored
        /// angle, negates the result's x, and stores the angle from up to that flipped vector. An
        /// item without data is left unchanged and no data is created.
        /// </summary>
        public void MirrorX()
        {
            if (data != null)
            {
                var up = Vector2.up;
                Vector2 r = GeometryHelper.Rotate(up, data.a);
                r = new Vector2(-r.x, r.y);
                float na = GeometryHelper.AngleFromTo(up, r);
                Angel(Mathf.RoundToInt(na));
            }
        }
        
        /// <summary>
        /// Mirrors across the horizontal axis the same way, but measures from the right vector and
        /// negates y.
        /// </summary>
        public void MirrorY()
        {
            if (data != null)
            {
                var up = Vector2.right;
                Vector2 r = GeometryHelper.Rotate(up, data.a);
                r = new Vector2(r.x, -r.y);
                float na = GeometryHelper.AngleFromTo(up,r);
                Angel(Mathf.RoundToInt(na));
            }
        }

        /// <summary>
        /// Hidden state is kept in the owner's his list by index, not in data.
        /// </summary>
        public bool GetHide()
        {
            if (belong == null) return false;
            return belong.GetHide(index);
        }

        public int GetDposX()
        {
            if (data == null) return 0;
            return data.x;
        }
        public int GetDposY()
        {
            if (data == null) return 0;
            return data.y;
        }

        public int GetAngel()
        {
            if (data == null) return 0;
            return data.a;
        }
        
        /// <summary>
        /// Returns 100 rather than 0 when there is no data; the other getters default to 0.
        /// </summary>
        public int GetZoom()
        {
            if (data == null) return 100;
            return data.z;
        }
    }
}
