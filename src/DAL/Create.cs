/*
 * Static factory methods that build house model objects with preset defaults. Some methods only
 * forward to the type's own Create method. Others fill fields through object initializers and
 * attach a fixed set of child parts: six walls on a center line, and four side meshes on a door or
 * window. The side objects come from CreateCWall and CreateCDWMesh, and the enum values are stored
 * as ints.
 */
using Data;
using Data.Common;
using Data.House.Client;
using System.Collections.Generic;

namespace DAL
{
    public class Create
    {
        public static CPlaneCustomCutArea CreateSCustomAre(List<int> ids, int type = 0, int offset = 0)
        {
            return CPlaneCustomCutArea.Create(ids, type, offset);
        }
        public static CPlaneCustomCutLine CreateSCutLine(CPlane belong, int type, DPoint2 start, DPoint2 end, string par_string)
        {
            return CPlaneCustomCutLine.Create(belong, type, start, end, par_string);
        }
        public static CRoundData CreateSRoundData()
        {
            return CRoundData.Create();
        }
        public static DOpenLine CreateSLine(int type, DPoint2 start, DPoint2 end, string par_string)
        {
            return DOpenLine.Create(type, start, end, par_string);
        }
        public static CHornyLine CreateSHornyLine(byte pos = 0, long type = 0, string par_string = "")
        {
            return new CHornyLine()
            {
                pos = pos,
                type = type,
                par_string = par_string
            };
        }
        /// <summary>
        /// Unlike CreateSLine, CreateCLine below sets the DOpenLine fields directly instead of
        /// calling DOpenLine.Create.
        /// </summary>
        public static CCustomLine CreateSCustomLine(int lid)
        {
            return CCustomLine.Create(lid);
        }
        /// <summary>
        /// Each new wall starts with both b_tjx and b_yjx false. Only its plane type varies.
        /// </summary>
        public static CWall CreateCWall(WallRoundPlaneType ptype)
        {
            return new CWall() { ptype = (int)ptype, b_tjx = false, b_yjx = false };
        }
        public static CDWMesh CreateCDWMesh(DoorWindowRoundPlaneType ptype)
        {
            return new CDWMesh() { ptype = (int)ptype };
        }
        public static DOpenLine CreateCLine(int type, DPoint2 start, DPoint2 end, string par_string)
        {
            return new DOpenLine()
            {
                type = type,
                start = start,
                end = end,
                par_string = par_string
            };
        }
        /// <summary>
        /// The type is fixed at 1, and thickness_down copies thickness. Six walls are attached, one
        /// for each plane type listed. The walls initializer is a collection initializer, so it
        /// calls Add on the walls collection the CCenterLine constructor already made rather than
        /// assigning a new one.
        /// </summary>
        public static CCenterLine CreateCCenterLine(int thickness, int ltype, DPoint2 start, DPoint2 end, string par_string = "")
        {
            return new CCenterLine()
            {
                type = 1,
                line = CreateCLine(ltype, start, end, par_string),
                thickness = thickness,
                thickness_down = thickness,
                walls =
                { 
                    CreateCWall(WallRoundPlaneType.down), 
                    CreateCWall(WallRoundPlaneType.leftdown), 
                    CreateCWall(WallRoundPlaneType.leftup), 
                    CreateCWall(WallRoundPlaneType.rightdown), 
                    CreateCWall(WallRoundPlaneType.rightup), 
                    CreateCWall(WallRoundPlaneType.up)
                }
            };
        }

        /// <summary>
        /// The four meshes are added in the order down, left, up, right. forward_type defaults to
        /// leftup when no value is passed.
        /// </summary>
        public static CDoorWindow CreateSDoorWindow(DWGJType type, int dis, int len, int high, int start_high, bool b_open, DWForwardType forward_type = DWForwardType.leftup)
        {
            CDoorWindow door = new CDoorWindow()
            {
                type = (int)type,
                forward_type = (int)forward_type,
                dis = dis,
                length = len,
                high = high,
                start_high = start_high,
                meshs =
                {
                    CreateCDWMesh(DoorWindowRoundPlaneType.down),
                    CreateCDWMesh(DoorWindowRoundPlaneType.left),
                    CreateCDWMesh(DoorWindowRoundPlaneType.up),
                    CreateCDWMesh(DoorWindowRoundPlaneType.right),
                },
            };
            // The open state is set through SetIsOpen after the initializer has run, not as an
            // initializer field.
            door.SetIsOpen(b_open);
            return door;
        }

        /// <summary>
        /// Unlike CreateSDoorWindow, forward_type arrives as a raw byte instead of a DWForwardType.
        /// The caller's lens and ws lists are handed straight to the new object.
        /// </summary>
        public static CWindowPC CreateSWindowPC(DWGJType type, byte forward_type, bool b_s_to_e, List<int> lens, List<int> ws, int high, int start_high)
        {
            return new CWindowPC()
            {
                type = (int)type,
                forward_type = forward_type,
                b_s_to_e = b_s_to_e,
                lens = lens,
                ws = ws,
                high = high,
                start_high = start_high,
                meshs =
                {
                    CreateCDWMesh(DoorWindowRoundPlaneType.down),
                    CreateCDWMesh(DoorWindowRoundPlaneType.left),
                    CreateCDWMesh(DoorWindowRoundPlaneType.up),
                    CreateCDWMesh(DoorWindowRoundPlaneType.right),
                },
            };
        }

        public static CMeshBusiness CreateCMeshBusiness()
        {
            CMeshBusiness cMeshBusiness = new CMeshBusiness()
            {
                way = new CWay(),
            };

            return cMeshBusiness;
        }

        /// <summary>
        /// This overload builds on the parameterless one, so the way field is already set before
        /// SetProduct runs.
        /// </summary>
        public static CMeshBusiness CreateCMeshBusiness(long tid, string mat_name, byte index = 0)
        {
            CMeshBusiness cMeshBusiness = CreateCMeshBusiness();
            cMeshBusiness.SetProduct(tid, mat_name, index);

            return cMeshBusiness;
        }
    }
}
