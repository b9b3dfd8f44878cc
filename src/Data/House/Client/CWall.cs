/*
 * Holds the data attached to walls: surface pieces of a wall (CWall) and of openings (CDWMesh),
 * doors and windows placed along a wall (CDoorWindow), and bay windows (CWindowPC) with their
 * curtain-box offsets (CWindowCoat) and slotted component models (CPCModel). Classes that hold
 * children forward texture and component ID gathering and ID replacement to them, skipping null
 * lists and entries, so one call at the top covers the whole subtree. Geometry edits go through
 * Set* methods that return whether anything changed. The bay window keeps its component slots in
 * lists that are grown on demand with placeholder models.
 */
using Data.Common;
using ModelClass;
using System.Collections.Generic;
using UnityEngine;

namespace Data.House.Client
{

    //门窗2d外墙的片
    public class CDWMesh : CPlane
    {
        /// <summary>
        /// Stores a DoorWindowRoundPlaneType as int; FindCreateCDWMesh on doors and bay windows
        /// compares against it.
        /// </summary>
        public int ptype;// DoorWindowRoundPlaneType

        public CDWMesh() { }
        public CDWMesh(DoorWindowRoundPlaneType ptype)
        {
            this.ptype = (int)ptype;
        }

        /// <summary>
        /// These three overrides add nothing beyond the CPlane behavior.
        /// </summary>
        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
        }
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
        }
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
        }
    }

    //墙的片
    public class CWall : CPlane
    {
        /// <summary>
        /// Stores a WallRoundPlaneType as int; CCenterLine.FindCreateCWall matches on it.
        /// </summary>
        public int ptype;//WallRoundPlaneType
        public bool b_yjx = true;//产生圆角线
        public bool b_tjx = true;//产生图角线


        /// <summary>
        /// The parameterless constructor keeps both flags at their true defaults, the type-only
        /// constructor below clears them, and the three-argument constructor sets them explicitly.
        /// </summary>
        public CWall() { }
        public CWall(WallRoundPlaneType ptype)
        {
            this.ptype = (int)ptype;
            this.b_tjx = false;
            this.b_yjx = false;
        }

        public CWall(WallRoundPlaneType ptype,bool b_yjx,bool b_tjx)
        {
            this.ptype = (int)ptype;
            this.b_yjx = b_yjx;
            this.b_tjx = b_tjx;
        }
        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
        }
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
        }
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
        }

        #region 属性
        /// <summary>
        /// Returns true only when the flag changes; CtrlHaveTJX below behaves the same way.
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
        #endregion 属性
    }

    //窗帘盒
    public class CWindowCoat : DBase
    {
        /// <summary>
        /// The defaults 100, 30 and 30 are the same values CWindowPC falls back to when it has no
        /// coat.
        /// </summary>
        public bool show = true;
        public int offset_len = 100;//窗帘盒长度差
        public int offset_width = 30;//窗帘盒宽度差
        public int offset_hd = 30;// 窗帘盒高度差
        public CWindowCoat() { }

        public CWindowCoat(bool show,int offset_len, int offset_width, int offset_hd)
        {
            this.show = show;
            this.offset_len = offset_len;
            this.offset_width = offset_width;
            this.offset_hd = offset_hd;
        }

        public int GetCoctOffsetLen()
        {
            return this.offset_len;
        }

        public int GetCoctOffsetWidth()
        {
            return this.offset_width;
        }

        public int GetCoctOffsetHD()
        {
            return this.offset_hd;
        }
    }

    //墙上的门窗
    public class CDoorWindow : DBase
    {
        /// <summary>
        /// DWGJType code stored as int; CheckIsDoor decides door versus window from it.
        /// </summary>
        public int type = 1;
        /// <summary>
        /// SetWidth with lock mode 1 or 2 shifts this value by half the width change.
        /// </summary>
        public int dis;//右到左
        public int length;
        /// <summary>
        /// ChangeForward cycles this value through 1, 2, 3 and 4.
        /// </summary>
        public int forward_type = 1;//forward_type EnumDoorWindowForwardType
        public int high;
        /// <summary>
        /// start_high is the bottom edge and start_high + high is the top; SetHeight with a lock
        /// mode adjusts the two together.
        /// </summary>
        public int start_high;
        public ComponentModel coms;
        public List<CDWMesh> meshs; //包裹整体墙的片
        public bool b_open;
        public string par_str = "";
        /// <summary>
        /// Only meshs is created; coms stays null until it is assigned.
        /// </summary>
        public CDoorWindow()
        {
            meshs = new List<CDWMesh>();
        }

        /// <summary>
        /// Seven door and door-hole type codes count as doors.
        /// </summary>
        public bool CheckIsDoor()
        {
            switch ((DWGJType)this.type)
            {
                case DWGJType.e_door_dk:
                case DWGJType.e_door_sk:
                case DWGJType.e_door_zm:
                case DWGJType.e_door_tl:
                case DWGJType.e_door_yk:
                case DWGJType.e_door_hole_fx:
                case DWGJType.e_door_hole_gx:
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Any other code, including values DWGJType does not name, counts as a window.
        /// </summary>
        public bool CheckIsWindow()
        {
            return !this.CheckIsDoor();
        }

        /// <summary>
        /// Order is base, then the component model through the overload that takes a
        /// ComponentModel, then each non-null surface piece.
        /// </summary>
        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
            this.GetTextureIDs(coms, ref ids);
            if (meshs != null)
            {
                for (int i = 0; i < meshs.Count; i++)
                {
                    if (meshs[i] != null)
                        meshs[i].GetTextureIDs(ref ids);
                }
            }
        }
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
            this.GetComponentIDs(coms, ref ids);
            if (meshs != null)
            {
                for (int i = 0; i < meshs.Count; i++)
                {
                    if (meshs[i] != null)
                        meshs[i].GetComponentIDs(ref ids);
                }
            }
        }
        /// <summary>
        /// The component model is touched only when it is non-null; the surface pieces then receive
        /// the same oldid/newid pair.
        /// </summary>
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
            if (coms != null)
                coms.ChangeTextureID(newid, oldid);
            if (meshs != null)
            {
                for (int i = 0; i < meshs.Count; i++)
                {
                    if (meshs[i] != null)
                        meshs[i].ReplaceID(oldid, newid);
                }
            }
        }

        public bool GetIsOpen()
        {
            return this.b_open;
        }

        //离墙起始y
        public int GetStartHight()
        {
            return start_high;
        }

        //高度
        public int GetHight()
        {
            return high;
        }

        //宽度
        public int GetLength()
        {
            return length;
        }

        public int GetDis()
        {
            return dis;
        }

        #region 属性

        /// <summary>
        /// SetIsOpen and SetDis return true only when the value changes.
        /// </summary>
        public bool SetIsOpen(bool b)
        {
            if (this.b_open == b)
                return false;
            this.b_open = b;
            return true;
        }

        public bool SetDis(int dis)
        {
            if (this.dis == dis)
                return false;
            this.dis = dis;
            return true;
        }

        #endregion

        /// <summary>
        /// Returns the first mesh whose ptype matches, otherwise creates and appends one. Every
        /// entry must be non-null, because its ptype is read directly.
        /// </summary>
        public CDWMesh FindCreateCDWMesh(DoorWindowRoundPlaneType type)
        {
            if (this.meshs == null)
                this.meshs = new List<CDWMesh>();
            for (int i = 0; i < this.meshs.Count; i++)
            {
                if (this.meshs[i].ptype == (int)type)
                    return this.meshs[i];
            }
            return this.Add(type);
        }
        /// <summary>
        /// Requires meshs to exist; the constructor and FindCreateCDWMesh both make sure it does.
        /// </summary>
        public CDWMesh Add(DoorWindowRoundPlaneType type)
        {
            CDWMesh pm = new CDWMesh(type);
            this.meshs.Add(pm);
            return pm;
        }

        /// <summary>
        /// Out-of-range values are first reset to 1 and then advanced, so 0 becomes 2. Otherwise 1
        /// goes to 2, 2 to 3, 3 to 4, and 4 wraps to 1.
        /// </summary>
        public void ChangeForward()
        {
            if (this.forward_type < 1 || this.forward_type > 4)
                this.forward_type = 1;
            if (forward_type < 4)
                forward_type++;
            else
                forward_type = 1;
        }

        //高度
        public bool SetHeight(int l)
        {
            // Sets only high and leaves start_high alone; returns false when the height is
            // unchanged.
            if (this.high == l)
                return false;

            this.high = l;

            return true;
        }

        //高度
        public bool SetHeight(int l, int b_lock_up_down)
        {
            if (this.high == l)
                return false;

            // Mode 0 splits the change between bottom and top. Mode 1 keeps the top (start_high +
            // high) fixed and moves the bottom. Mode 2 changes only high. Any other mode changes
            // nothing but still returns true.
            if (b_lock_up_down == 0)
            {
                //一半一半
                int up = this.high;
                int dowm = this.start_high;

                if (l > this.high)
                {
                    // The growth is split, but the bottom can drop at most start_high and the top
                    // rises by the rest. Example: high 1000 → 1400, start_high 100: dis 200, far
                    // 100, so start_high becomes 0 and high becomes 1400.
                    int dis = ((l - this.high) / 2);
                    int far = Mathf.Min(this.start_high, dis);
                    this.start_high -= far;
                    this.high = l;
                }
                else
                {
                    // Shrinking raises the bottom by half the loss and takes twice that from high,
                    // so the middle stays put. With an odd difference the result is one above l:
                    // high 1000 and l 997 give dis 1 and high 998.
                    int dis = (int)((this.high - l) / 2);
                    this.start_high += dis;
                    this.high -= dis * 2;
                }
            }
            else if (b_lock_up_down == 1)
            {
                //下锁
                if (l >= this.high)
                {
                    // Growth comes only from lowering the bottom, which stops at 0. With high
                    // 1000, start_high 100 and l 1400, far is 100, giving start_high 0 and high
                    // 1100, short of the requested 1400.
                    int dis = l - this.high;
                    int far = Mathf.Min(this.start_high, dis);
                    this.start_high -= far;
                    this.high = this.high + far;
                }
                else
                {
                    // Shrinking raises the bottom by the full difference, so the top stays at the
                    // same height.
                    int dis = (int)(this.high - l);
                    this.start_high += dis;
                    this.high -= dis;
                }
            }
            else if (b_lock_up_down == 2)
            {
                // Only the top moves; start_high is left unchanged.
                this.high = l;
            }


            return true;
        }

        //宽度
        public bool SetWidth(int l)
        {
            // Changes length only; dis is left as it is.
            if (this.length == l)
                return false;

            this.length = l;

            return true;
        }


        //宽度
        public bool SetWidth(int l, int b_lock_start_end)
        {
            if (this.length == l)
                return false;

            int start = this.length;
            // Mode 0 keeps dis. Mode 1 adds half the growth to dis and mode 2 subtracts it. Each
            // half is taken by integer division on the old and the new length separately.
            if (b_lock_start_end == 0)
            {

            }
            else if (b_lock_start_end == 1)
            {
                // Example: dis 1000, length 800 and l 1000 give 1000 - 400 + 500 = 1100; mode 2
                // gives 1000 + 400 - 500 = 900.
                this.dis = this.dis - this.length / 2 + l / 2;            
            }
            else if (b_lock_start_end == 2)
            {
                this.dis = this.dis + this.length / 2 - l / 2;
            }
            this.length = l;

            return true;
        }
    }

    //窗台板
    public class CPCModel : DBase
    {
        /// <summary>
        /// May be null, as in the placeholders CWindowPC.CheckData creates; ReplaceID skips it when
        /// null.
        /// </summary>
        public ModelClass.ComponentModel com;//组件
        /// <summary>
        /// sbl and ebl default to 0 and 1, the same pair used for CheckData placeholders.
        /// </summary>
        public float sbl = 0;
        public float ebl = 1;

        public CPCModel() { }
        public CPCModel(float sbl, float ebl, ModelClass.ComponentModel com)
        {
            this.sbl = sbl;
            this.ebl = ebl; this.com = com;
        }

        /// <summary>
        /// Adds base IDs first, then those of com through the ComponentModel overload.
        /// </summary>
        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
            this.GetTextureIDs(this.com, ref ids);
        }
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
            this.GetComponentIDs(this.com, ref ids);
        }
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
            if (com != null)
                com.ChangeTextureID(newid, oldid);
        }
    }

    //飘窗
    public class CWindowPC : DBase
    {

        #region 数据
        /// <summary>
        /// DWGJType code; GetPCType casts it, and CheckData uses it to choose how many component
        /// slots to guarantee.
        /// </summary>
        public int type = 1;
        /// <summary>
        /// The constructor does not create this list, so GetLens returns null until something
        /// assigns it.
        /// </summary>
        public List<int> lens;
        public List<int> ws;
        /// <summary>
        /// ChangeForward toggles this value between 1 and 2.
        /// </summary>
        public byte forward_type = 1; //1向左 2向右
        public int high;
        public int start_high;
        /// <summary>
        /// When this is null, the GetCoctOffset* getters fall back to 100, 30 and 30.
        /// </summary>
        public CWindowCoat coat;

        public List<CDWMesh> meshs; //包裹整体墙的片
        public bool b_s_to_e = true;//绘制方向优先级，true左>前  false 前>左

        //1窗台板  2 窗帘盒 3 栏杆
        public List<CPCModel> start_com;//左/上 
        //点 相同组件  1(左) 2（上）
        public List<CPCModel> end_com;//右/下
        //点 相同组件  1(右) 2(下)

        //中间的结构 and 片
        //一般是每个（id,片）一一对应
        public List<List<CPCModel>> man_com;//中 根据类型数据定制

        //第一点到第二个点的修改区域
        public List<List<CPCModel>> repair_com;
        #endregion

        #region 数据访问方法
        /// <summary>
        /// Creates every list except lens, and leaves coat null.
        /// </summary>
        public CWindowPC()
        {
            this.meshs = new List<CDWMesh>();

            ws = new List<int>();

            start_com = new List<CPCModel>();
            end_com = new List<CPCModel>();
            man_com = new List<List<CPCModel>>();
            repair_com = new List<List<CPCModel>>();
        }

        /// <summary>
        /// These three getters return fixed values and ignore coat; the GetCoctOffset* getters
        /// further down read the coat instead.
        /// </summary>
        public int GetCoatLen()
        {
            return 100;
        }
        public int GetCoatWidth()
        {
            return 30;
        }
        public int GetCoatHD()
        {
            return 30;
        }
        public DWGJType GetPCType()
        {
            return (DWGJType)type;
        }

        //长度数据
        public List<int> GetLens()
        {
            return lens;
        }

        //宽度数据
        public List<int> GetWidths()
        {
            return this.ws;
        }

        //开口朝向
        public byte GetForwardType()
        {
            return this.forward_type;
        }

        //开口是不是左向右
        public bool GetIsStartToEnd()
        {
            return b_s_to_e;
        }

        //离墙起始高度
        public int GetStartHight()
        {
            return start_high;
        }

        //总的高度
        public int GetHight()
        {
            return high;
        }

        /// <summary>
        /// Falls back to the CWindowCoat default of 100 when there is no coat; the width and height
        /// getters below fall back to 30 the same way.
        /// </summary>
        public int GetCoctOffsetLen()
        {
            if (coat == null)
                return 100;
            return coat.GetCoctOffsetLen();
        }

        public int GetCoctOffsetWidth()
        {
            if (coat == null)
                return 30;
            return coat.GetCoctOffsetWidth();
        }

        public int GetCoctOffsetHD()
        {
            if (coat == null)
                return 30;
            return coat.GetCoctOffsetHD();
        }


        /// <summary>
        /// Maps index_bian to a slot list: -1 is start_com, -2 is end_com, 0..2 is a row of
        /// man_com, and 3..4 is row index_bian - 3 of repair_com. The list is padded with
        /// placeholders first, so any index of 0 or more returns an object. A negative index throws
        /// from the List indexer, and any other index_bian returns null. Example: (4, 2) pads
        /// repair_com to two rows and row 1 to three entries, then returns repair_com[1][2].
        /// </summary>
        public CPCModel GetSPCModel(int index_bian, int index)
        {
            //-1  开头结构
            //-2  结尾结构
            // 0 中间结构 左
            // 1 中间结构 中
            // 2 中间结构 右
            // 3 中间结构 修复 左
            // 4 中间结构 修复 右

            if (index_bian == -1)
            {
                this.CheckData(ref start_com, index + 1);
                return start_com[index];

            }
            if (index_bian == -2)
            {
                this.CheckData(ref end_com, index + 1);
                return end_com[index];

            }
            if (index_bian >= 0 && index_bian <= 2)
            {
                this.CheckData(ref man_com, index_bian + 1);
                // The row is copied to a local so CheckData can replace a null row with a new
                // list; writing it back stores that new list in man_com.
                List<CPCModel> c = man_com[index_bian];
                this.CheckData(ref c, index+1);
                man_com[index_bian] = c;
                return c[index];
            }

            if (index_bian >= 3 && index_bian <= 4)
            {
                // index_bian + 1 - 3 guarantees one row when index_bian is 3 and two rows when it
                // is 4.
                this.CheckData(ref repair_com, index_bian + 1-3);
                List<CPCModel> c = repair_com[index_bian - 3];
                this.CheckData(ref c, index + 1);
                repair_com[index_bian - 3] = c;
                return c[index];
            }
            return null;
        }

        /// <summary>
        /// Unlike the two-argument version, this pads nothing for -1 and -2 and only adds missing
        /// rows for 0..4. It can therefore return null for a null start_com or end_com or for a row
        /// that already exists as null. Any other index_bian also gives null.
        /// </summary>
        public List<CPCModel> GetSPCModel(int index_bian)
        {
            if (index_bian == -1)
                return start_com;
            if (index_bian == -2)
                return end_com;
            if (index_bian >= 0 && index_bian <= 2)
            {
                this.CheckData(ref man_com, index_bian + 1);
                return man_com[index_bian];
            }
            if (index_bian >= 3 && index_bian <= 4)
            {
                this.CheckData(ref repair_com, index_bian + 1 - 3);
                return repair_com[index_bian - 3];
            }
            return null;
        }

        /// <summary>
        /// Uses the same index_bian mapping as GetSPCModel. The target list is padded with
        /// placeholders before spm replaces the slot, so writing to index 5 of a one-entry list
        /// leaves placeholders at 1..4.
        /// </summary>
        public void SetSPCModel(CPCModel spm, int index_bian, int index)
        {
            //-1  开头结构
            //-2  结尾结构
            // 0 中间结构 左
            // 1 中间结构 中
            // 2 中间结构 右
            // 3 中间结构 修复 左
            // 4 中间结构 修复 右
            if (index_bian == -1)
            {
                this.CheckData(ref start_com, index + 1);
                start_com[index] = spm;
                return;
            }
            if (index_bian == -2)
            {
                this.CheckData(ref end_com, index + 1);
                end_com[index] = spm;
                return;
            }
            if (index_bian >= 0 && index_bian <= 2)
            {
                this.CheckData(ref man_com, index_bian + 1);
                // The write-back is needed for the same reason as in GetSPCModel: CheckData may
                // have replaced a null row.
                List<CPCModel> c = man_com[index_bian];
                this.CheckData(ref c, index + 1);
                man_com[index_bian] = c;
                man_com[index_bian][index] = spm;
                return;
            }

            if (index_bian >= 3 && index_bian <= 4)
            {
                this.CheckData(ref repair_com, index_bian + 1-3);
                List<CPCModel> c = repair_com[index_bian - 3];
                this.CheckData(ref c, index + 1);
                repair_com[index_bian - 3] = c;
                repair_com[index_bian - 3][index] = spm;
                return;
            }
        }

        /// <summary>
        /// Replaces a whole list. For -1 and -2, spm is stored as given, even when it is null; for
        /// middle and repair rows, missing rows are created first so the row index exists.
        /// </summary>
        public void SetSPCModel(List<CPCModel> spm, int index_bian)
        {
            //-1  开头结构
            //-2  结尾结构
            // 0 中间结构 左
            // 1 中间结构 中
            // 2 中间结构 右
            // 3 中间结构 修复 左
            // 4 中间结构 修复 右
            if (index_bian == -1)
            {
                start_com = spm;
                return;
            }
            if (index_bian == -2)
            {
                end_com = spm;
                return;
            }
            if (index_bian >= 0 && index_bian <= 2)
            {
                this.CheckData(ref man_com, index_bian + 1);
                man_com[index_bian] = spm;
                return;
            }

            if (index_bian >= 3 && index_bian <= 4)
            {
                this.CheckData(ref repair_com, index_bian + 1-3);
                repair_com[index_bian - 3] = spm;
                return;
            }
        }

        /// <summary>
        /// Guarantees the minimum slot layout for the bay window type: yz gets 1 start, 1 end, 1
        /// middle row and no repair rows; L gets 1, 1, 2 and 1; U gets 1, 1, 3 and 2. Other type
        /// codes change nothing, and extra slots are never removed.
        /// </summary>
        public void CheckData()
        {
            switch ((DWGJType)this.type)
            {
                case DWGJType.e_win_pc_yz://无结构组件
                    {
                        this.CheckData(ref  start_com, 1);
                        this.CheckData(ref  end_com, 1);
                        this.CheckData(ref  man_com, 1);
                        // A count of 0 still creates repair_com when it is null, leaving it empty.
                        this.CheckData(ref  repair_com, 0);
                        break;
                    }
                case DWGJType.e_win_pc_L://一般结构组件
                    {
                        this.CheckData(ref  start_com, 1);
                        this.CheckData(ref  end_com, 1);
                        this.CheckData(ref  man_com, 2);
                        this.CheckData(ref  repair_com, 1);
                        break;
                    }
                case DWGJType.e_win_pc_U://U型结构组件
                    {
                        this.CheckData(ref  start_com, 1);
                        this.CheckData(ref  end_com, 1);
                        this.CheckData(ref  man_com, 3);
                        this.CheckData(ref  repair_com, 2);
                        break;
                    }
            }

        }
        /// <summary>
        /// Creates the list if it is null and appends CPCModel(0, 1, null) placeholders until it
        /// has at least num entries; existing entries, null ones included, stay. Example: 1 entry
        /// with num 3 gains two placeholders, and num 0 or less only makes sure the list exists.
        /// </summary>
        public void CheckData(ref List<CPCModel> com, int num)
        {
            if (com == null)
                com = new List<CPCModel>();

            for (int i = 0; i < num; i++)
            {
                if (i >= com.Count)
                    com.Add(new CPCModel(0, 1, null));
            }
        }
        /// <summary>
        /// Row version: each missing row is added holding one placeholder, and existing rows, even
        /// null ones, are left unchanged.
        /// </summary>
        public void CheckData(ref List<List<CPCModel>> com, int num)
        {
            if (com == null)
                com = new List<List<CPCModel>>();

            for (int i = 0; i < num; i++)
            {
                if (i >= com.Count)
                {
                    List<CPCModel> scpm = null;
                    CheckData(ref scpm, 1);
                    com.Add(scpm);
                }
            }
        }

        #endregion


        /// <summary>
        /// Same lookup as CDoorWindow.FindCreateCDWMesh: returns the first matching ptype or a
        /// newly appended mesh, and every entry must be non-null.
        /// </summary>
        public CDWMesh FindCreateCDWMesh(DoorWindowRoundPlaneType type)
        {
            if (this.meshs == null)
                this.meshs = new List<CDWMesh>();
            for (int i = 0; i < this.meshs.Count; i++)
            {
                if (this.meshs[i].ptype == (int)type)
                    return this.meshs[i];
            }
            return this.Add(type);
        }
        public CDWMesh Add(DoorWindowRoundPlaneType type)
        {
            CDWMesh pm = new CDWMesh(type);
            this.meshs.Add(pm);
            return pm;
        }

        /// <summary>
        /// Toggles between 1 and 2; any other value becomes 1.
        /// </summary>
        public void ChangeForward()
        {
            if (this.forward_type == 1)
                this.forward_type = 2;
            else if (this.forward_type == 2)
                this.forward_type = 1;
            else
                this.forward_type = 1;
        }

        //高度
        public bool SetHeight(int l)
        {
            // Sets only high; returns false when the value is unchanged.
            if (this.high == l)
                return false;

            this.high = l;

            return true;
        }

        //高度
        public bool SetHeight(int l, int b_lock_up_down)
        {
            // Same three lock modes and the same integer arithmetic as CDoorWindow.SetHeight with
            // a lock mode; the worked examples there apply here too.
            if (this.high == l)
                return false;

            if (b_lock_up_down == 0)
            {
                //一半一半
                int up = this.high;
                int dowm = this.start_high;

                if (l > this.high)
                {
                    int dis = ((l - this.high) / 2);
                    int far = Mathf.Min(this.start_high, dis);
                    this.start_high -= far;
                    this.high = l;
                }
                else
                {
                    int dis = (int)((this.high - l) / 2);
                    this.start_high += dis;
                    this.high -= dis * 2;
                }
            }
            else if (b_lock_up_down == 1)
            {
                //下锁
                if (l >= this.high)
                {
                    int dis = l - this.high;
                    int far = Mathf.Min(this.start_high, dis);
                    this.start_high -= far;
                    this.high = this.high + far;
                }
                else
                {
                    int dis = (int)(this.high - l);
                    this.start_high += dis;
                    this.high -= dis;
                }
            }
            else if (b_lock_up_down == 2)
            {
                this.high = l;
            }
            return true;
        }

        /// <summary>
        /// Collects IDs from start_com, end_com, every middle row, every repair row and then each
        /// non-null mesh, in that order.
        /// </summary>
        public override void GetTextureIDs(ref List<long> ids)
        {
            this.GetTextureIDs(start_com, ref ids);
            this.GetTextureIDs(end_com, ref ids);
            this.GetTextureIDs(man_com, ref ids);
            this.GetTextureIDs(repair_com, ref ids);
            if (meshs != null)
            {
                for (int i = 0; i < meshs.Count; i++)
                {
                    if (meshs[i] != null)
                        meshs[i].GetTextureIDs(ref ids);
                }
            }
        }
        public override void GetComponentIDs(ref List<long> ids)
        {
            this.GetComponentIDs(start_com, ref ids);
            this.GetComponentIDs(end_com, ref ids);
            this.GetComponentIDs(man_com, ref ids);
            this.GetComponentIDs(repair_com, ref ids);
            if (meshs != null)
            {
                for (int i = 0; i < meshs.Count; i++)
                {
                    if (meshs[i] != null)
                        meshs[i].GetComponentIDs(ref ids);
                }
            }
        }

        /// <summary>
        /// These helpers skip a null list and null entries; the nested overloads run the flat one
        /// on each non-null row.
        /// </summary>
        private void GetTextureIDs(List<CPCModel> list, ref List<long> ids)
        {
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                        list[i].GetTextureIDs(ref ids);
                }
            }
        }
        private void GetTextureIDs(List<List<CPCModel>> list, ref List<long> ids)
        {
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                        this.GetTextureIDs(list[i], ref ids);
                }
            }
        }
        private void GetComponentIDs(List<CPCModel> list, ref List<long> ids)
        {
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                        list[i].GetComponentIDs(ref ids);
                }
            }
        }
        private void GetComponentIDs(List<List<CPCModel>> list, ref List<long> ids)
        {
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                        this.GetComponentIDs(list[i], ref ids);
                }
            }
        }
        /// <summary>
        /// The base comes first; then every slot list and every non-null mesh receives the same
        /// oldid/newid pair.
        /// </summary>
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
            ReplaceID(start_com, oldid, newid);
            ReplaceID(end_com, oldid, newid);
            ReplaceID(man_com, oldid, newid);
            ReplaceID(repair_com, oldid, newid);

            if (meshs != null)
            {
                for (int i = 0; i < meshs.Count; i++)
                {
                    if (meshs[i] != null)
                        meshs[i].ReplaceID(oldid, newid);
                }
            }
        }

        /// <summary>
        /// Static helpers with the same null skipping as the ID collectors above.
        /// </summary>
        private static void ReplaceID(List<CPCModel> list, long oldid, long newid)
        {
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                        list[i].ReplaceID(oldid, newid);
                }
            }
        }
        private static void ReplaceID(List<List<CPCModel>> list, long oldid, long newid)
        {
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                        ReplaceID(list[i], oldid, newid);
                }
            }
        }
    }
}
