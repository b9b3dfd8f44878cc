/*
 * Builds the front face mesh of one board area and sends its material edits to the board's
 * forward-side settings. InitMng clears the mesh when the area is missing, is a hole, has no board
 * ancestor, or when the back and front cuts leave no material. Otherwise it sets the face at the
 * front cut depth. After FindMaterail finds the material, it fills rotate, offset_pos_mm and
 * forward and passes the area's triangle points and indices to MngBoardPlane.InitMesh. The getters
 * and Ctrl setters call the MngBoard ancestor's Forward variants, which keeps them separate from
 * the back face's settings.
 */
using Custom.Data.Board;
using System.Collections.Generic;
using Custom.Helper;
using UnityEngine;

namespace Custom.Mng.Board
{
    public class MngBoardAreaForwardPlane : MngBoardPlane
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


            //不绘制孔区域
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




            ////0-板材厚度一半
            float half = mngBoard.GetThicknessMM() / 2f;

            // Depths are measured from the board centre: -half is the back surface and +half the
            // front. Example: thickness 20 gives half 10; cuts of 4 at the back and 5 at the front
            // give -6 and 5.
            float offset_back_mm = -half + areaSingle.GetOffsetCutBackMM();

            float offset_forward_mm = half - areaSingle.GetOffsetCutForwardMM();


            // The face is skipped when the cut depths meet or overlap. Example: half 10 with cuts
            // of 12 and 8 gives 2 >= 2.
            if (offset_back_mm >= offset_forward_mm)
            {
                ClearMesh();
                return;
            }

            //距离前面距离
            float forward_y_unit = half - areaSingle.GetOffsetCutForwardMM();


            // The mesh is built only inside the material callback, so it appears after
            // FindMaterail finds the material.
            MngMeshBase.FindMaterail(GetTextureID(), GetMaterialName(), this, () =>
            {

                rotate = GetRoatate();

                offset_pos_mm = forward_y_unit;

                // The board's forward is used unchanged here, the opposite of the back plane's
                // negated normal.
                forward = mngBoard.GetForward();




                List<Vector2> vector2s_mm = new List<Vector2>();
                List<int> triangles = new List<int>();
                vector2s_mm.AddRange(areaSingle.GetTrianglesPointsMM());
                triangles.AddRange(areaSingle.GetTrianglesIndexs());





                // UVs use the untransformed data points, the plane's tiling fields and the
                // forward-side rotation.
                List<Vector2> uvs = HelperP2T.GetUV(vector2s_mm, length, width, u_zoom, v_zoom, rotate, u_start, v_start);
                InitMesh(vector2s_mm, triangles, uvs);
            });


        }
        #endregion




        /// <summary>
        /// Returns false without a board ancestor; otherwise returns the board's forward-side
        /// result.
        /// </summary>
        public override bool CtrlSetMat(long tid, string mat_name)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return false;
            }

            return mng.CtrlSetMatForward(tid, mat_name);
        }

        public override bool CtrlSetTextureID(long tid)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return false;
            }

            return mng.CtrlSetTextureIDForward(tid);
        }

        public override bool CtrlSetMaterialName(string mat_name)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return false;
            }

            return mng.CtrlSetMaterialNameForward(mat_name);
        }

        public override bool CtrlSetUVRotate(int v)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return false;
            }

            return mng.CtrlSetUVRotateForward(v);
        }

        public override void CtrlAddUVRotate90()
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return;
            }

            mng.CtrlAddUVRotate90Forward();
        }

        /// <summary>
        /// Returns -1, null or 0 without a board, matching the MngMeshDataBoard defaults.
        /// </summary>
        public override long GetTextureID()
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return -1;
            }
            return mng.GetTextureIDForward();
        }

        public override string GetMaterialName()
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return null;
            }

            return mng.GetMaterialNameForward();
        }

        public override int GetRoatate()
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null)
            {
                return 0;
            }

            return mng.GetRoatateForward();
        }
    }
}
