/*
 * Draws and edits a straight bay window that has exactly one length and one width. CheckData runs
 * in the constructor and in each setter, so data holds one-entry lens and ws before InitInfo reads
 * them. InitInfo rebuilds the polygon from the owning wall and floor when there is one, and from
 * the mouse position otherwise. SetBelong sets forward_type, and ChangeStart and ChangeEnd use
 * forward_type and b_s_to_e to choose which edge group of the polygon a drag moves and whether it
 * moves the start or the end.
 */
using Data.House;
using Data.House.Client;
using HelperClass;

namespace GLDraw
{
    /// <summary>
    /// 飘窗绘制,一字型
    /// </summary>
    public class GLDrawObj2DHousePC_YZ : GLDrawObj2DHousePC
    {
        /// <summary>
        /// 墙方向长度
        /// </summary>
        private const int ys_len = 600;
        /// <summary>
        /// The width that CheckData puts into ws when data lacks a single width; ys_len seeds lens
        /// the same way.
        /// </summary>
        private const int p_w = 500;//定值

        public GLDrawObj2DHousePC_YZ(CWindowPC data, NewWallMng belong)
        {
            this.data = data;
            // This must run before InitInfo, because it creates or repairs the one-entry lens and
            // ws that InitInfo needs to build info.
            CheckData();

            type = DWGJType.e_win_pc_yz;
            old_belong = belong;
            cur_belong = belong;
            InitInfo();
        }
        public override void InitInfo()
        {
            if (data == null)
            {
                return;
            }

            var lens = data.lens;
            var ws = data.ws;
            // Any list count other than one leaves info as it was; CheckData normally keeps both
            // lists at one entry.
            if (lens == null || lens.Count != 1)
            {
                return;
            }
            if (ws == null || ws.Count != 1)
            {
                return;
            }

            if (cur_belong != null)
            {
                // On a wall, the polygon is built from the floor and wall found among the owner's
                // parents.
                info = new PCPolygon(cur_belong.FindMngByParents<NewHouseOneLayerMng>(), cur_belong.FindMngByParents<NewWallMng>(), data);
            }
            else
            {
                // Without a wall, the polygon is placed at mouse_wpos using the same single length
                // and width.
                info = new PCPolygonNotBelong(DWGJType.e_win_pc_yz, data.coat, mouse_wpos, lens, ws);
            }
        }
        public override void SetBelong(NewWallMng belong, bool b_initinfo = true, bool b_auto_change_forward = true)
        {
            CheckData();

            cur_belong = belong;
            bool b_s_to_e = data.b_s_to_e;
            bool check_forward_pc = CheckForwardPC();
            // The facing changes only when a wall is given and b_auto_change_forward is set: 1
            // when CheckForwardPC holds, 2 otherwise.
            if (cur_belong != null && b_auto_change_forward)
            {
                if (check_forward_pc)
                {
                    data.forward_type = 1;
                }
                else
                {
                    data.forward_type = 2;
                }
            }
            if (b_initinfo)
                InitInfo();
        }
        public override void SetLens(int length, int index, bool b_initinfo = true, bool b_checklegal = true)
        {
            CheckData();
            // A straight window has only one length, so any index other than 0 changes nothing;
            // InitInfo still runs when asked.
            if (index == 0)
            {
                data.lens[0] = length;
            }
            if (b_initinfo)
                InitInfo();
        }
        public override void SetBoolS2E(bool b, bool b_initinfo = true)
        {
            CheckData();
            data.b_s_to_e = b;
            if (b_initinfo)
                InitInfo();
        }
        protected override void CheckData()
        {
            if (data == null)
            {
                CreateData((int)DWGJType.e_win_pc_yz, 1, false, new System.Collections.Generic.List<int>() { ys_len }, new System.Collections.Generic.List<int>() { p_w }, ys_high, ys_start_high);
            }

            if (data.lens == null || data.lens.Count != 1)
            {
                data.lens = new System.Collections.Generic.List<int>() { ys_len };
            }
            if (data.ws == null || data.ws.Count != 1)
            {
                data.ws = new System.Collections.Generic.List<int>() { p_w };
            }
        }
        public override void ChangeStart(UnityEngine.Vector2 cur_wp, ref bool b_change)
        {
            if (data == null)
            {
                return;
            }

            // Without a manager there is no polygon to drag along, so nothing moves and b_change
            // is left as passed.
            if (mng == null)
            {
                return;
            }

            HelperClass.PCPolygon polygon = mng.GetPCPolygon();
            if (polygon == null)
            {
                return;
            }

            // With forward_type 1, a start drag moves along the lower group when b_s_to_e is set
            // and the upper group otherwise. With any other type the window is reversed, so the
            // drag becomes an end drag on the opposite group; for example, forward_type 2 with
            // b_s_to_e true calls ChangeEnd on the upper group.
            if (data.forward_type == 1)
            {
                if (data.b_s_to_e)
                {
                    ChangeStart(cur_wp, ref b_change, polygon.FindDownLineGroup());
                }
                else
                {
                    ChangeStart(cur_wp, ref b_change, polygon.FindUpLineGroup());
                }
            }
            else
            {
                if (data.b_s_to_e)
                {
                    ChangeEnd(cur_wp, ref b_change, polygon.FindUpLineGroup());
                }
                else
                {
                    ChangeEnd(cur_wp, ref b_change, polygon.FindDownLineGroup());
                }
            }
        }
        public override void ChangeEnd(UnityEngine.Vector2 cur_wp, ref bool b_change)
        {
            if (data == null)
            {
                return;
            }

            if (mng == null)
            {
                return;
            }

            HelperClass.PCPolygon polygon = mng.GetPCPolygon();
            if (polygon == null)
            {
                return;
            }

            // This mirrors ChangeStart: under forward_type 2 an end drag moves the start, so
            // b_s_to_e false gives ChangeStart on the lower group.
            if (data.forward_type == 1)
            {
                if (data.b_s_to_e)
                {
                    ChangeEnd(cur_wp, ref b_change, polygon.FindDownLineGroup());
                }
                else
                {
                    ChangeEnd(cur_wp, ref b_change, polygon.FindUpLineGroup());
                }
            }
            else
            {
                if (data.b_s_to_e)
                {
                    ChangeStart(cur_wp, ref b_change, polygon.FindUpLineGroup());
                }
                else
                {
                    ChangeStart(cur_wp, ref b_change, polygon.FindDownLineGroup());
                }
            }
        }
    }
}
