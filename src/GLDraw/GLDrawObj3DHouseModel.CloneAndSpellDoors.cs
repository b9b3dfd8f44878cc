using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// The shape's name, its copy for another camera, and the open/close icons of the spell-plate
    /// doors in its models (as GLDrawObjMYHouseModel draws them in the walk-through view).
    /// </summary>
    public partial class GLDrawObj3DHouseModel
    {
        public string name { get; set; }

        private Dictionary<GLRayCtrlObj, SpellPlateAreaMng> dic_door_ctrl = new Dictionary<GLRayCtrlObj, SpellPlateAreaMng>();

        /// <summary>
        /// A new shape over the same models, drawn in cam.
        /// </summary>
        public GLDrawObj3D CloneSelf(EditorControlPerspective cam)
        {
            return new GLDrawObj3DHouseModel(cam, list);
        }

        /// <summary>
        /// One lock icon per door area of the models' first plate editor, closed and open cuts
        /// both; the icon shows the action it offers (!open), a fifth of the area's shorter side.
        /// </summary>
        private void InitDoorCtrls()
        {
            dic_door_ctrl.Clear();
            if (list == null) return;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null) continue;
                List<ModelAttrModifier> canEditor = list[i].GetCanPlateEditor();
                SpellPlateMng sp = canEditor != null && canEditor.Count > 0 && canEditor[0] != null ? canEditor[0].spellPlateMng : null;
                if (sp == null) continue;
                List<SpellPlateAreaMng> area_list = new List<SpellPlateAreaMng>();
                if (sp.as_close_cut != null) area_list.AddRange(sp.as_close_cut);
                if (sp.as_open_cut != null) area_list.AddRange(sp.as_open_cut);
                for (int j = 0; j < area_list.Count; j++)
                {
                    SpellPlateAreaMng area = area_list[j];
                    if (area == null || !area.CheckIsDoorArea()) continue;
                    float minx = area.infobase.template_minx;
                    float miny = area.infobase.template_miny;
                    float w = area.infobase.template_maxx - minx;
                    float h = area.infobase.template_maxy - miny;
                    int r = Mathf.RoundToInt(Mathf.Abs(Mathf.Min(w, h)) * 0.2f);
                    Vector3 pos = area.transform.position * 1000f + area.transform.right * (minx + w * 0.5f) + area.transform.up * (miny + h * 0.5f);
                    var ctrl = AddCtrlFillAndOutLines3DIconLock(GLDrawObjCtrlType.open_close_dw, pos, r, !area.GetSpellDoorOpenState(), area.transform.forward, area.transform.right, GLDrawObjColorType.e_color_white_change, GLDrawObjColorType.e_color_yellow100, true, GLDrawObjColorType.e_color_white200, GLDrawObjColorType.e_color_yellow200, null, 2);
                    if (ctrl != null) dic_door_ctrl.Add(ctrl, area);
                }
            }
        }

        public SpellPlateAreaMng GetAreaByGLRayCtrlObj(GLRayCtrlObj ctlsub)
        {
            if (ctlsub == null || !dic_door_ctrl.ContainsKey(ctlsub)) return null;
            return dic_door_ctrl[ctlsub];
        }
        public override bool CheckCtrlObjIsChoose(GLRayCtrlObj target, GLRayCtrlObj choose)
        {
            if (target == null || choose == null) return false;
            // An icon rebuilt by InitInfo still matches the chosen one when it stands for the same door.
            return target.type == choose.type && GetAreaByGLRayCtrlObj(target) == GetAreaByGLRayCtrlObj(choose);
        }

        /// <summary>
        /// Flips the door and saves the new state into the plate data of the model that holds it.
        /// </summary>
        public void ChangeSpellDoorOpenState(SpellPlateAreaMng area)
        {
            if (area == null) return;
            area.ChangeSpellDoorOpenState();
            if (list == null) return;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null || !CheckSelfOrChild(area.transform, list[i].transform)) continue;
                List<ModelAttrModifier> canEditor = list[i].GetCanPlateEditor();
                ModelAttrModifier ma = canEditor != null && canEditor.Count > 0 ? canEditor[0] : null;
                if (ma == null || area.belong == null || area.belong.info == null || area.belong.info.data == null) return;
                ma.SetCSpellPlate(area.belong.info.data, false);
                return;
            }
        }
    }
}
