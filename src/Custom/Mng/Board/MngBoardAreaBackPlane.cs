/*
 * Builds the back face mesh of one board area and sends its material edits to the board's
 * back-side settings. InitMng checks that the area exists, is not a hole and has a board ancestor,
 * and clears the mesh if any check fails. It then places the face at the back cut depth and waits
 * for FindMaterail to find the material. Once it does, the callback fills the shared MngBoardPlane
 * fields and passes the area's triangulated outline to InitMesh. The material getters and Ctrl
 * setters look up the MngBoard ancestor and call its Back variants, so the board keeps the
 * back-face material state.
 */
using Custom.Data.Board;
using System.Collections.Generic;
using Custom.Helper;
using UnityEngine;

namespace Custom.Mng.Board
{
    public class MngBoardAreaBackPlane : MngBoardPlane
    {

        #region 初始化创建管理类
        protected override void RecursionCreateMng()
        {
            base.RecursionCreateMng();
        }
        #endregion

        #region 初始化基础数据
        public override void InitDataSelf()
        {
            base.InitDataSelf();
        }
        #endregion

        #region 初始化完毕
        public override void InitMng()
        {
            base.InitMng();


            //获取所属区间
            MngBoardAreaSingle areaSingle = GetBelong<MngBoardAreaSingle>();
            if (areaSingle == null)
            {
                ClearMesh();
                return;
            }


            //是孔区域
            if (areaSingle.CheckIsHole())
            {
                ClearMesh();
                return;
            }



            //获取板材
            MngBoard mngBoard = FindMngByParents<MngBoard>();
            if (mngBoard == null)
            {
                ClearMesh();
                return;
            }




            //0-板材厚度一半
            float half = mngBoard.GetThicknessMM() / 2f;


            // The depth axis runs from -half at the back surface to +half at the front, and each
            // cut moves its face inward. Example: thickness 18 gives half 9; a back cut of 2 and a
            // front cut of 3 put the faces at -7 and 6.
            float offset_back_mm = -half + areaSingle.GetOffsetCutBackMM();

            float offset_forward_mm = half - areaSingle.GetOffsetCutForwardMM();


            // When the two cuts meet or cross, no board material is left in this area, so no back
            // face is drawn. Example: half 9 with a back cut of 10 and a front cut of 8 gives 1 >=
            // 1.
            if (offset_back_mm >= offset_forward_mm)
            {
                ClearMesh();
                return;
            }

            //距离后面距离
            float back_y_unit = -half + areaSingle.GetOffsetCutBackMM();







            // Mesh building waits for the material lookup; the lambda captures areaSingle,
            // mngBoard and back_y_unit from this call.
            MngMeshBase.FindMaterail(GetTextureID(), GetMaterialName(), this, () =>
            {

                //获取纹理缩放等信息
                rotate = GetRoatate();
                // offset_pos_mm and forward must be set before InitMesh, because
                // MngBoardPlane.InitMesh lifts the points to 3D at offset_pos_mm and orders the
                // triangles by forward.
                offset_pos_mm = back_y_unit;
                // The board's forward is negated so the back face points away from the front face.
                forward = -mngBoard.GetForward();

                List<Vector2> vector2s_mm = new List<Vector2>();
                List<int> triangles = new List<int>();
                vector2s_mm.AddRange(areaSingle.GetTrianglesPointsMM());
                triangles.AddRange(areaSingle.GetTrianglesIndexs());







                // UVs are computed from the data-space points before InitMesh transforms them,
                // using the tiling fields and the rotation read above.
                List<Vector2> uvs = HelperP2T.GetUV(vector2s_mm, length, width, u_zoom, v_zoom, rotate, u_start, v_start);
                InitMesh(vector2s_mm, triangles, uvs);
            });


        }
        #endregion





        /// <summary>
        /// Returns false without a board ancestor; otherwise returns the board's back-side result.
        /// </summary>
        public override bool CtrlSetMat(long tid, string mat_name)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return false;
            }

            return mng.CtrlSetMatBack(tid, mat_name);
        }

        public override bool CtrlSetTextureID(long tid)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return false;
            }

            return mng.CtrlSetTextureIDBack(tid);
        }

        public override bool CtrlSetMaterialName(string mat_name)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return false;
            }

            return mng.CtrlSetMaterialNameBack(mat_name);
        }

        public override bool CtrlSetUVRotate(int v)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return false;
            }

            return mng.CtrlSetUVRotateBack(v);
        }

        public override void CtrlAddUVRotate90()
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return;
            }
            mng.CtrlAddUVRotate90Back();
        }

        /// <summary>
        /// The fallbacks -1, null and 0 here and below match the MngMeshDataBoard defaults for a
        /// plane with no board.
        /// </summary>
        public override long GetTextureID()
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return -1;
            }
            return mng.GetTextureIDBack();
        }

        public override string GetMaterialName()
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return null;
            }

            return mng.GetMaterialNameBack();
        }

        public override int GetRoatate()
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return 0;
            }

            return mng.GetRoatateBack();
        }

    }
}
