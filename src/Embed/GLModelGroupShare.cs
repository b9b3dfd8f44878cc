/*
 * Wraps a group of ModelGroupCtl objects as one selectable 3D overlay. InitInfo measures the group
 * with a ModelCube and draws yellow corner stubs and a filled box around it. Move, RotateByY and
 * SetForward/SetRight/SetUp change the items' transforms and then call InitInfo again, so the
 * outline follows the items. The orientation setters briefly put every item under a shared helper
 * object at the cube's centre, rotate that object, and then give the items back to the first
 * item's old parent. Paired methods save and restore collider flags, highlight effects and shadow
 * casting modes, and two optional thumbnail textures are kept, with the screenshot preferred.
 */
using HighlightPlus;
using System.Collections.Generic;
using UnityEngine;

namespace Embed
{
    public class GLModelGroupShare : GLBase
    {
        /// <summary>
        /// Items are held by reference and methods skip null entries. The first entry identifies
        /// the group in GetPrt and supplies the parent that OutParent restores.
        /// </summary>
        private List<ModelGroupCtl> list;
        public float size { get; private set; } = 1000;
        public Texture2D thumbnail_shot;
        public string thumbnail_url;
        public Texture2D thumbnail_url_tex;
        /// <summary>
        /// Box fitted to the items and rebuilt by each InitInfo, so it describes the layout as of
        /// the last rebuild. Its _mm values are 1000 times transform units, as the *1000 and /1000
        /// conversions below show.
        /// </summary>
        public ModelCube m { get; protected set; }
        /// <summary>
        /// Original enabled flag of each collider that SetColliderEnableFalse turned off.
        /// </summary>
        private Dictionary<Collider, bool> dic = new Dictionary<Collider, bool>();
        /// <summary>
        /// Shadow casting mode each renderer had before Hide switched it to ShadowsOnly.
        /// </summary>
        private Dictionary<MeshRenderer, UnityEngine.Rendering.ShadowCastingMode> dic_mesh_old = new Dictionary<MeshRenderer, UnityEngine.Rendering.ShadowCastingMode>();
        /// <summary>
        /// Enabled flag of each highlight effect before Hide turned it off.
        /// </summary>
        private Dictionary<HighlightEffect, bool> dic_high = new Dictionary<HighlightEffect, bool>();
        public GLModelGroupShare(List<ModelGroupCtl> list)
        {
            this.list = list;
            InitInfo();
        }

        public List<ModelGroupCtl> GetList()
        {
            return list;
        }
        /// <summary>
        /// Identifies the group by the first item's hash code, and returns null when there is no
        /// usable first item.
        /// </summary>
        public override object GetPrt()
        {
            if (list == null || list.Count == 0 || list[0] == null)
            {
                return null;
            }
            return list[0].GetHashCode();
        }

        /// <summary>
        /// The screenshot takes priority over the downloaded texture; returns null when neither is
        /// set.
        /// </summary>
        public Texture2D GetThumbnail()
        {
            if (thumbnail_shot != null)
            {
                return thumbnail_shot;
            }
            if (thumbnail_url_tex != null)
            {
                return thumbnail_url_tex;
            }
            return null;
        }
        /// <summary>
        /// When a different texture replaces the old screenshot, the old one is destroyed, so this
        /// object owns the texture it holds. Passing the same texture keeps it, and passing null
        /// destroys the old one.
        /// </summary>
        public void SetThumbnailShot(Texture2D t)
        {
            if (thumbnail_shot != null && t != thumbnail_shot)
            {
                UnityEngine.Object.Destroy(thumbnail_shot);
                thumbnail_shot = null;
            }
            thumbnail_shot = t;
        }
        public void SetThumbnailURL(string thumbnail_url)
        {
            this.thumbnail_url = thumbnail_url;
        }
        /// <summary>
        /// Applies the same ownership rule as SetThumbnailShot to the texture loaded for
        /// thumbnail_url.
        /// </summary>
        public void SetThumbnailURL(Texture2D t)
        {
            if (thumbnail_url_tex != null && t != thumbnail_url_tex)
            {
                UnityEngine.Object.Destroy(thumbnail_url_tex);
                thumbnail_url_tex = null;
            }
            thumbnail_url_tex = t;
        }
        /// <summary>
        /// Draws only the first sixth of the segment from p1 toward p2, because normalized
        /// direction times distance/6 equals (p2 - p1)/6. For example, p1 (0,0,0) and p2 (600,0,0)
        /// give a stub ending at (100,0,0).
        /// </summary>
        private void AddLine(Vector3 p1, Vector3 p2, GLColor? default_color, GLColor? choose_color, int line_width_sp)
        {
            List<Vector3> pol_mm = new List<Vector3>() {
                p1,
                p1 + (p2 - p1).normalized * Vector3.Distance(p2, p1) / 6
            };
            AddPath3D(pol_mm, line_width_sp, default_color, choose_color, false);
        }
        /// <summary>
        /// Draws three stubs from corner p toward its three neighbours, marking the corner without
        /// drawing full edges.
        /// </summary>
        private void AddLine(Vector3 p, Vector3 p1, Vector3 p2, Vector3 p3, GLColor? default_color, GLColor? choose_color, int line_width_sp)
        {
            AddLine(p, p1, default_color, choose_color, line_width_sp);
            AddLine(p, p2, default_color, choose_color, line_width_sp);
            AddLine(p, p3, default_color, choose_color, line_width_sp);
        }
        public override void InitInfo()
        {
            base.InitInfo();
            m = new ModelCube(list);
            if (m == null)
            {
                return;
            }
            var default_color = (GLColor?)null;
            var choose_color = GLColor.e_color_yellow_255;
            // p1..p4 form one face and p1_..p4_ the opposite face. Each corner gets stubs to its
            // two neighbours on its own face and to its partner on the other face, 24 stubs in
            // all, with no default colour and yellow when chosen.
            AddLine(m.p1_mm, m.p2_mm, m.p4_mm, m.p1_mm_, default_color, choose_color, 2);
            AddLine(m.p2_mm, m.p1_mm, m.p3_mm, m.p2_mm_, default_color, choose_color, 2);
            AddLine(m.p3_mm, m.p2_mm, m.p4_mm, m.p3_mm_, default_color, choose_color, 2);
            AddLine(m.p4_mm, m.p1_mm, m.p3_mm, m.p4_mm_, default_color, choose_color, 2);
            AddLine(m.p1_mm_, m.p2_mm_, m.p4_mm_, m.p1_mm, default_color, choose_color, 2);
            AddLine(m.p2_mm_, m.p1_mm_, m.p3_mm_, m.p2_mm, default_color, choose_color, 2);
            AddLine(m.p3_mm_, m.p2_mm_, m.p4_mm_, m.p3_mm, default_color, choose_color, 2);
            AddLine(m.p4_mm_, m.p1_mm_, m.p3_mm_, m.p4_mm, default_color, choose_color, 2);
            // The midpoint of p1_mm and p3_mm_, corners that share no face, is the centre. Halved
            // zoomThick, zoomHigh and zoomWidth go along forward, up and right.
            AddFillCube3D((m.p1_mm + m.p3_mm_) * 0.5f, m.forward, m.up, m.right, m.zoomThick * 0.5f, m.zoomHigh * 0.5f, m.zoomWidth * 0.5f, null, null, true);
        }
        /// <summary>
        /// Returns true when any non-null item has componentType 外框; a null or empty list gives
        /// false.
        /// </summary>
        public bool CheckIsDZG()
        {
            if (list == null || list.Count == 0)
            {
                return false;
            }
            for (int i = 0, end_i = list.Count; i < end_i; i++)
            {
                var o = list[i]?.GetComponent<ModelGroupCtl>();
                if (o == null || o.transform == null)
                {
                    continue;
                }
                if (o.componentType == ModelClass.ComponentType.外框)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// dpos_mm is in the cube's mm scale: position*1000 plus the offset, divided back by 1000.
        /// An offset of (500,0,0) moves each item by 0.5 transform units.
        /// </summary>
        public void Move(Vector3 dpos_mm)
        {
            if (list == null || list.Count == 0)
            {
                return;
            }
            for (int i = 0, end_i = list.Count; i < end_i; i++)
            {
                var o = list[i];
                if (o == null)
                {
                    continue;
                }
                var pos = (o.transform.position * 1000) + dpos_mm;
                o.transform.position = pos / 1000;
            }
            InitInfo();
        }
        public void RotateByY(float angle)
        {
            if (list == null || list.Count == 0)
            {
                return;
            }
            for (int i = 0, end_i = list.Count; i < end_i; i++)
            {
                var item = list[i];
                if (item == null)
                {
                    continue;
                }
                // Every item uses the same m.center_mm and m.up, because InitInfo runs only after
                // the loop. Each item turns in place and its position swings around the centre by
                // the same angle, so the group rotates as one body.
                item.transform.Rotate(m.up, angle, Space.World);
                var pos = GeometryHelper.RotateAngleAxis(item.transform.position * 1000 - m.center_mm, angle, m.up);
                item.transform.position = (m.center_mm + pos) / 1000; 
            }
            InitInfo();
        }
        public void CallSetPosition()
        {
            if (list == null || list.Count == 0)
            {
                return;
            }
            for (int i = 0, end_i = list.Count; i < end_i; i++)
            {
                var item = list[i];
                if (item == null)
                {
                    continue;
                }
                // Passes each item's current world position to that item's own SetPosition.
                item.SetPosition(item.transform.position);
            }
        }
        /// <summary>
        /// Holds the first item's parent from before AddParent. OutParent gives every item this
        /// parent, whatever parent each item had before.
        /// </summary>
        Transform old_parent;
        /// <summary>
        /// Finds or creates the shared helper object by name and places it at anchor_mm/1000 with
        /// the cube's current orientation and unit scale. It then parents every item to it, keeping
        /// world poses, so rotating the helper turns the group about the anchor. OutParent must
        /// follow.
        /// </summary>
        Transform AddParent(Vector3 anchor_mm)
        {
            if (list != null && list.Count > 0 && list[0] != null)
            {
                this.old_parent = list[0].transform.parent;
            }
            var item_parent = GameObject.Find("model_ctrl_temp_parent");
            if (item_parent == null)
            {
                item_parent = new GameObject("model_ctrl_temp_parent");
            }
            var o_item_parent = item_parent.transform;
            o_item_parent.position = anchor_mm / 1000;
            o_item_parent.rotation = Quaternion.LookRotation(m.forward, m.up);
            o_item_parent.localScale = Vector3.one;
            for (int i = 0, end_i = list.Count; i < end_i; i++)
            {
                var item = list[i];
                if (item == null)
                {
                    continue;
                }
                item.transform.SetParent(o_item_parent, true);
            }
            return o_item_parent;
        }
        /// <summary>
        /// Reparents the items while keeping their world poses. The helper object stays in the
        /// scene and is found again by name next time.
        /// </summary>
        void OutParent()
        {
            for (int i = 0, end_i = list.Count; i < end_i; i++)
            {
                var item = list[i];
                if (item == null)
                {
                    continue;
                }
                item.transform.SetParent(old_parent, true);
            }
        }

        public void SetForward(Vector3 dir)
        {
            var o_item_parent = AddParent(m.center_mm);
            // The helper starts in the cube's current frame, so setting its rotation applies the
            // turn from the old forward to dir while m.up is kept.
            o_item_parent.transform.rotation = Quaternion.LookRotation(dir, m.up);
            OutParent();
            InitInfo();
        }
        public void SetRight(Vector3 dir)
        {
            var o_item_parent = AddParent(m.center_mm);
            // This is a signed angle about up. With right (1,0,0), dir (0,0,-1) and up (0,1,0) it
            // is +90, so the group turns 90 degrees about up.
            var angle = Vector3.SignedAngle(m.right, dir, m.up);
            o_item_parent.Rotate(m.up, angle, Space.World);
            OutParent();
            InitInfo();
        }
        public void SetUp(Vector3 dir)
        {
            var o_item_parent = AddParent(m.center_mm);
            // Keeps the current forward and tilts the group to the new up.
            o_item_parent.transform.rotation = Quaternion.LookRotation(m.forward, dir);
            OutParent();
            InitInfo();
        }
        public void SetColliderEnableFalse()
        {
            // The saved flags are cleared first. A second call before SetColliderEnableBack
            // therefore records the already-disabled state, and restoring then leaves colliders
            // off. A collider found under several items is recorded once.
            dic.Clear();
            if (list == null)
            {
                return;
            }
            for (int i = 0, end_i = list.Count; i < end_i; i++)
            {
                var item = list[i];
                if (item == null)
                {
                    continue;
                }
                var item_collider = item.GetComponentsInChildren<Collider>();
                for (int j = 0, end_j = item_collider.Length; j < end_j; j++)
                {
                    var item2 = item_collider[j];
                    if (item2 == null)
                    {
                        continue;
                    }
                    if (!dic.ContainsKey(item2))
                    {
                        dic.Add(item2, item2.enabled);
                    }
                    item_collider[j].enabled = false;
                }
            }
        }
        public void SetColliderEnableBack()
        {
            // The saved flags are not cleared, so calling this again repeats the same restore.
            // Destroyed colliders are skipped.
            foreach (var item in dic)
            {
                if (item.Key == null)
                {
                    continue;
                }
                item.Key.enabled = item.Value;
            }
        }
        public void DestroyThumbnail()
        {
            // Destroys both textures; thumbnail_url is kept.
            DestroyThumbnail1();
            DestroyThumbnail2();
        }
        private void DestroyThumbnail1()
        {
            if (thumbnail_shot == null)
            {
                return;
            }
            UnityEngine.Object.Destroy(thumbnail_shot);
            thumbnail_shot = null;
        }
        private void DestroyThumbnail2()
        {
            if (thumbnail_url_tex == null)
            {
                return;
            }
            UnityEngine.Object.Destroy(thumbnail_url_tex);
            thumbnail_url_tex = null;
        }
        public void ReBackShowHide()
        {
            Show();
        }
        /// <summary>
        /// Guards Hide and Show. A repeated Hide cannot overwrite the saved modes with ShadowsOnly,
        /// and Show without a prior Hide does nothing.
        /// </summary>
        bool b_hide = false;
        /// <summary>
        /// Hides the items while they still cast shadows. It switches every child MeshRenderer to
        /// ShadowsOnly and turns highlight effects off, saving each renderer's first mode.
        /// </summary>
        public void Hide()
        {
            if (b_hide)
            {
                return;
            }
            ShowHideHighlightEffect(false);
            if (list == null || list.Count == 0)
            {
                return;
            }
            for (int i = 0, end_i = list.Count; i < end_i; i++)
            {
                var _list = list[i]?.transform.GetComponentsInChildren<MeshRenderer>();
                if (_list == null)
                {
                    continue;
                }
                for (int j = 0, end_j = _list.Length; j < end_j; j++)
                {
                    var item = _list[j];
                    if (item == null)
                    {
                        continue;
                    }
                    if (dic_mesh_old.ContainsKey(item))
                    {
                        continue;
                    }
                    dic_mesh_old.Add(item, item.shadowCastingMode);
                    item.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;
                }
            }
            b_hide = true;
        }
        public void Show()
        {
            if (!b_hide)
            {
                return;
            }
            // Restores the highlight effects and the saved shadow modes, then clears the saved
            // modes so the next Hide records fresh ones.
            ShowHideHighlightEffect(true);
            if (dic_mesh_old == null)
            {
                return;
            }
            foreach (var item in dic_mesh_old)
            {
                var mesh = item.Key;
                if (mesh == null)
                {
                    continue;
                }
                mesh.shadowCastingMode = item.Value;
            }
            dic_mesh_old.Clear();
            b_hide = false;
        }
        /// <summary>
        /// With false, records each child HighlightEffect's enabled flag and disables it. With
        /// true, restores only the effects recorded by the last false call and then forgets them,
        /// leaving effects added meanwhile untouched.
        /// </summary>
        private void ShowHideHighlightEffect(bool b)
        {
            if (list == null || list.Count == 0)
            {
                return;
            }
            if (b)
            {
                for (int i = 0, end_i = list.Count; i < end_i; i++)
                {
                    var _list = list[i]?.transform.GetComponentsInChildren<HighlightEffect>();
                    if (_list == null)
                    {
                        continue;
                    }
                    for (int j = 0, end_j = _list.Length; j < end_j; j++)
                    {
                        var item = _list[j];
                        if (item == null)
                        {
                            continue;
                        }
                        if (!dic_high.ContainsKey(item))
                        {
                            continue;
                        }
                        item.enabled = dic_high[item];
                    }
                }
                dic_high.Clear();
            }
            else
            {
                dic_high.Clear();
                for (int i = 0, end_i = list.Count; i < end_i; i++)
                {
                    var _list = list[i]?.transform.GetComponentsInChildren<HighlightEffect>();
                    if (_list == null)
                    {
                        continue;
                    }
                    for (int j = 0, end_j = _list.Length; j < end_j; j++)
                    {
                        var item = _list[j];
                        if (item == null)
                        {
                            continue;
                        }
                        if (dic_high.ContainsKey(item))
                        {
                            continue;
                        }
                        dic_high.Add(item, item.enabled);
                        item.enabled = false;
                    }
                }
            }
        }
    }
}
