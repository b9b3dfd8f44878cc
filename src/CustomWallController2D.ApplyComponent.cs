/*
 * Applies a catalogue component to 2D wall surfaces, either by dropping it at a screen point
 * (drag) or by applying it to the current selection (click). ApplyComponentDrag switches on the
 * classification to a drag handler. Each drag handler finds the target with RayMesh, which also
 * hands back a ModelAttrModifier that may sit on a single brick, and then calls a shared Apply*
 * worker. The click handlers instead collect distinct meshes from curent_choose, mapping each
 * PlateHoleZhenLieItem2D to the zdy_areas entry whose closed-line data has the same zl, and call
 * the same workers with a null modifier. After the touched meshes are re-initialized, parent is
 * notified once through OnChange, OnChangeTexture or OnChangeMaterial.
 */
using Config;
using ZalreRen;
using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static ConfigDataManger;

public partial class CustomWallController2D : CustomWallControllerBase
{
    /// <summary>
    /// (拖拽)按分类应用组件属性
    /// </summary>
    public override void ApplyComponentDrag(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? size)
    {
        // The classification picks the handler. 纹理 and 拼砖 share the texture path, and the flag is
        // true only for 拼砖, which lets a brick take the component's width and height.
        // Classifications not listed match no case, so nothing happens.
        ModelClass.ClassifyType code = arg2;
        switch (code)
        {
            case ModelClass.ClassifyType.纹理:
            case ModelClass.ClassifyType.拼砖:
                ApplyComponentDrag_Texture(arg1, arg3, code == ModelClass.ClassifyType.拼砖);
                break;
            case ModelClass.ClassifyType.模型:
                ApplyComponentDrag_Model(arg1, arg3);
                break;
            case ModelClass.ClassifyType.材质:
                ApplyComponentDrag_Material(arg1, arg3);
                break;
            case ModelClass.ClassifyType.造型:
                ApplyComponentDrag_ZaoXing(arg1, arg3);
                break;
            case ModelClass.ClassifyType.线条_平线:
                ApplyComponentDrag_Profile_PX(arg1, arg3);
                break;
            case ModelClass.ClassifyType.拼砖模板:
                ApplyComponentDrag_JigsawModel(arg1, arg3);
                break;
        }
    }
    /// <summary>
    /// (单击)设置平铺线条属性
    /// </summary>
    void ApplyComponentClick_Profile_PX(BasicComponent arg1)
    {
        // Click counterpart of the profile-line drag. The type of the first selected item decides
        // which line type is gathered. Later items of another type fail the as-cast and are
        // skipped, so in a mixed selection only items matching the first one are changed.
        if (parent == null)
            return;

        if (curent_choose == null || curent_choose.Count == 0)
            return;
        // ms holds distinct meshes. Several selected line objects can point at the same mesh, and
        // the Contains check makes sure each mesh is updated only once.
        List<PlaneCustomPXMesh> ms = new List<PlaneCustomPXMesh>();
        if (curent_choose[0] is DrawObjs.CustomPXLineClose2D)
        {
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null)
                {
                    DrawObjs.CustomPXLineClose2D data = curent_choose[i] as DrawObjs.CustomPXLineClose2D;
                    if (data != null && data.mesh != null && !ms.Contains(data.mesh))
                    {
                        ms.Add(data.mesh);
                    }
                }
            }
        }
        else if (curent_choose[0] is DrawObjs.CustomPXLineOpen2D)
        {
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null)
                {
                    DrawObjs.CustomPXLineOpen2D data = curent_choose[i] as DrawObjs.CustomPXLineOpen2D;
                    if (data != null && data.mesh != null && !ms.Contains(data.mesh))
                    {
                        ms.Add(data.mesh);
                    }
                }
            }
        }
        if (ms.Count == 0)
            return;

        // bo records whether any mesh accepted the component. This way parent.OnChange fires at
        // most once per click, and only if at least one mesh was updated.
        bool bo = false;
        for (int i = 0; i < ms.Count; i++)
        {
            if (ms[i] == null)
                continue;
            if (ApplyComponentProfile_PX(ms[i], arg1))
                bo = true;
        }
        if (bo) 
        parent.OnChange();
    }
    /// <summary>
    /// (拖拽)设置平铺线条属性
    /// </summary>
    void ApplyComponentDrag_Profile_PX(BasicComponent arg1, Vector2 v)
    {
        // Drag variant. RayMesh resolves the mesh under screen point v. fier is passed by ref
        // because RayMesh takes it, but profile lines never read it afterwards.
        if (parent == null)
            return;
        ModelAttrModifier fier = null;
        CustomMesh m = RayMesh(v, ref fier);
        if (m == null)
            return;
        // If the mesh under the cursor is not a PlaneCustomPXMesh, the as-cast yields null and
        // ApplyComponentProfile_PX returns false, so no change event is raised.
        if (ApplyComponentProfile_PX(m as PlaneCustomPXMesh, arg1))
            parent.OnChange();
    }
    /// <summary>
    /// 设置平铺线条属性
    /// </summary>
    bool ApplyComponentProfile_PX(PlaneCustomPXMesh m, BasicComponent arg1)
    {
        // Returns true whenever both arguments are non-null. The result does not report whether
        // the profile type really differed, so callers treat any valid pair as a change.
        if (m == null)
            return false;
        if (arg1 == null)
            return false;
        long id = arg1.id;
        // Order: the profile type is set from the component id first, then info is re-initialized
        // when present, and the mesh's own Init runs last. The rebuild therefore happens after
        // both the type and the info have been updated.
        m.SetPXType(id);
        if (m.info != null)
            m.info.Init();
        m.Init();
        return true;
    }
    /// <summary>
    /// (单击)设置模型属性
    /// </summary>
    void ApplyComponentClick_Model(BasicComponent arg1)
    {
        if (parent == null)
            return;
        if (arg1 == null)
            return;
        // The catalogue is looked up by the component's cid, and the component is accepted only
        // when that catalogue's identity equals the string form of 137. Any other catalogue, or a
        // missing one, makes the click do nothing.
        Config.Catalogue cg = ConfigDataManger.Instance.GetCatalogueForID(arg1.cid);
        if (cg == null)
            return;
        if (cg.identity != 137.ToString())
            return;
        if (curent_choose == null)
            return;
        // cas collects distinct areas. Directly selected CustomArea2D items are added as they are,
        // and PlateHoleZhenLieItem2D items are mapped to their owning area. Unlike the texture and
        // material click handlers, every selected item is checked here, so a mixed selection of
        // areas and items all gets through.
        List<DrawObjs.CustomArea2D> cas = new List<DrawObjs.CustomArea2D>();
        for (int i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] == null)
                continue;
            if (curent_choose[i] is DrawObjs.CustomArea2D)
            {
                DrawObjs.CustomArea2D ca = curent_choose[i] as DrawObjs.CustomArea2D;
                if (ca != null && !cas.Contains(ca))
                {
                    cas.Add(ca);
                }
            }
            else if (curent_choose[i] is DrawObjs.PlateHoleZhenLieItem2D)
            {
                DrawObjs.PlateHoleZhenLieItem2D data = curent_choose[i] as DrawObjs.PlateHoleZhenLieItem2D;
                if (data != null)
                {
                    DrawObjs.CustomArea2D ca = null;
                    // Linear search of zdy_areas for the first area whose mng is a
                    // CustomCloseLineAreaMesh and whose info.data.zl equals the item's zl. If no
                    // area matches, ca stays null and the item adds nothing. The cost grows as
                    // selected items times area count.
                    for (int j = 0; j < zdy_areas.Count; j++)
                    {
                        DrawObjs.CustomArea2D tmp = zdy_areas[j];
                        if (tmp == null || tmp.mng == null)
                            continue;
                        CustomCloseLineAreaMesh m = tmp.mng as CustomCloseLineAreaMesh;
                        if (m == null)
                            continue;
                        if (m.info == null)
                            continue;
                        if (m.info.data == null)
                            continue;
                        if (m.info.data.zl == null)
                            continue;
                        if (data.zl != m.info.data.zl)
                            continue;
                        ca = tmp;
                        break;
                    }
                    if (ca != null && !cas.Contains(ca))
                    {
                        cas.Add(ca);
                    }
                }
            }
        }
        if (cas.Count == 0)
            return;

        // ApplyComponentModel's result gates Init, so only meshes whose model actually changed are
        // rebuilt. OnChangeTexture fires once if any of them did.
        bool bo = false;
        for (int i = 0; i < cas.Count; i++)
        {
            if (cas[i] == null)
                continue;
            DrawObjs.CustomArea2D ob = cas[i];
            CustomPlaneMesh m = ob.mng;
            if (ApplyComponentModel(m, arg1))
            {
                m.Init();
                bo = true;
            }
        }
        if (bo) 
        parent.OnChangeTexture();
    }
    /// <summary>
    /// (拖拽)设置模型属性
    /// </summary>
    void ApplyComponentDrag_Model(BasicComponent arg1, Vector2 v)
    {
        // The drag version repeats the same catalogue identity check before hitting the mesh under
        // v, so a non-matching component is dropped without a raycast.
        if (parent == null)
            return;
        if (arg1 == null)
            return;
        Config.Catalogue cg = ConfigDataManger.Instance.GetCatalogueForID(arg1.cid);
        if (cg == null)
            return;
        if (cg.identity != 137.ToString())
            return;
        ModelAttrModifier fier = null;
        CustomMesh m = RayMesh(v, ref fier);
        if (m == null)
            return;
        // Init and notification happen only when ChangeMeshModel reports a change. A drop that
        // hits a mesh but changes nothing leaves the scene as it was.
        if (ApplyComponentModel(m, arg1))
        {
            m.Init();
            parent.OnChangeTexture();
        }
    }
    /// <summary>
    /// 设置模型属性
    /// </summary>
    bool ApplyComponentModel(CustomMesh mesh, BasicComponent arg1)
    {
        // Only a CustomPlaneMesh can carry a model, so any other mesh type returns false.
        // Precondition: arg1 must be non-null, which both callers check before calling.
        if (mesh == null)
            return false;
        CustomPlaneMesh m = mesh as CustomPlaneMesh;
        if (m == null)
            return false;
        bool b = m.ChangeMeshModel(arg1.id);
        return b;
    }
    /// <summary>
    /// (单击)设置纹理属性
    /// </summary>
    void ApplyComponentClick_Texture(BasicComponent arg1, bool shiying_size)
    {
        // The first selected item's type picks one of four branches, and each branch gathers only
        // items of that same type. Areas go through ApplyComponentTexture with a null modifier, so
        // the single-brick route is never taken on click. Profile lines get the texture id set
        // directly.
        if (parent == null)
            return;
        if (curent_choose == null || curent_choose.Count == 0)
            return;
        // Example: a selection of [CustomArea2D A, CustomPXLineClose2D L] enters this branch. L
        // fails the CustomArea2D cast, so only A's mesh receives the texture.
        if (curent_choose[0] is DrawObjs.CustomArea2D)
        {
            List<DrawObjs.CustomArea2D> cas = new List<DrawObjs.CustomArea2D>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null)
                {
                    DrawObjs.CustomArea2D ca = curent_choose[i] as DrawObjs.CustomArea2D;
                    if (ca != null && !cas.Contains(ca))
                    {
                        cas.Add(ca);
                    }
                }
            }
            if (cas.Count == 0)
                return;

            for (int i = 0; i < cas.Count; i++)
            {
                if (cas[i] != null && cas[i].mng != null)
                {
                    CustomPlaneMesh m = cas[i].mng;
                    // A null fier makes ApplyComponentTexture treat the whole surface as the
                    // target rather than one brick. For the same reason shiying_size has no effect
                    // here, because it is read only on the brick route.
                    ApplyComponentTexture(m, arg1, null, shiying_size);
                }
            }
            // ApplyComponentTexture returns nothing, so OnChangeTexture is raised once after the
            // loop even when every mesh returned early without a change.
            parent.OnChangeTexture();
        }
        else if (curent_choose[0] is DrawObjs.PlateHoleZhenLieItem2D)
        {
            List<DrawObjs.CustomArea2D> cas = new List<DrawObjs.CustomArea2D>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null)
                {
                    DrawObjs.PlateHoleZhenLieItem2D data = curent_choose[i] as DrawObjs.PlateHoleZhenLieItem2D;
                    if (data != null)
                    {
                        DrawObjs.CustomArea2D ca = null;
                        // Same zl lookup as in ApplyComponentClick_Model: the first closed-line
                        // area whose info.data.zl matches the selected item's zl becomes that
                        // item's target.
                        for (int j = 0; j < zdy_areas.Count; j++)
                        {
                            DrawObjs.CustomArea2D tmp = zdy_areas[j];
                            if (tmp == null || tmp.mng == null)
                                continue;
                            CustomCloseLineAreaMesh m = tmp.mng as CustomCloseLineAreaMesh;
                            if (m == null)
                                continue;
                            if (m.info == null)
                                continue;
                            if (m.info.data == null)
                                continue;
                            if (m.info.data.zl == null)
                                continue;
                            if (data.zl != m.info.data.zl)
                                continue;
                            ca = tmp;
                            break;
                        }
                        if (ca != null && !cas.Contains(ca))
                        {
                            cas.Add(ca);
                        }
                    }
                }
            }
            if (cas.Count == 0)
                return;

            for (int i = 0; i < cas.Count; i++)
            {
                if (cas[i] != null && cas[i].mng != null)
                {
                    CustomPlaneMesh m = cas[i].mng;
                    ApplyComponentTexture(m, arg1, null, shiying_size);
                }
            }
            parent.OnChangeTexture();
        }
        else if (curent_choose[0] is DrawObjs.CustomPXLineClose2D)
        {
            // Profile lines bypass ApplyComponentTexture. The component id goes straight into
            // SetTextureID, and Init must follow so the mesh is rebuilt with the new texture.
            List<PlaneCustomPXMesh> ms = new List<PlaneCustomPXMesh>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null)
                {
                    DrawObjs.CustomPXLineClose2D data = curent_choose[i] as DrawObjs.CustomPXLineClose2D;
                    if (data != null && data.mesh != null && !ms.Contains(data.mesh))
                    {
                        ms.Add(data.mesh);
                    }
                }
            }
            if (ms.Count == 0)
                return;

            for (int i = 0; i < ms.Count; i++)
            {
                if (ms[i] == null)
                    continue;
                ms[i].SetTextureID(arg1.id);
                ms[i].Init();
            }
            parent.OnChangeTexture();
        }
        else if (curent_choose[0] is DrawObjs.CustomPXLineOpen2D)
        {
            // Same as the closed-line branch but for open lines. Both kinds reach a
            // PlaneCustomPXMesh through data.mesh, so the update steps are identical.
            List<PlaneCustomPXMesh> ms = new List<PlaneCustomPXMesh>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null)
                {
                    DrawObjs.CustomPXLineOpen2D data = curent_choose[i] as DrawObjs.CustomPXLineOpen2D;
                    if (data != null && data.mesh != null && !ms.Contains(data.mesh))
                    {
                        ms.Add(data.mesh);
                    }
                }
            }
            if (ms.Count == 0)
                return;

            for (int i = 0; i < ms.Count; i++)
            {
                if (ms[i] == null)
                    continue;
                ms[i].SetTextureID(arg1.id);
                ms[i].Init();
            }
            parent.OnChangeTexture();
        }
    }
    /// <summary>
    /// (拖拽)设置纹理属性
    /// </summary>
    void ApplyComponentDrag_Texture(BasicComponent arg1, Vector2 v, bool shiying_size)
    {
        // The ModelAttrModifier returned by RayMesh is forwarded, so a drop on a single brick can
        // change just that brick. OnChangeTexture fires whenever some mesh was hit, whether or not
        // anything changed.
        if (parent == null)
            return;
        ModelAttrModifier fier = null;
        CustomMesh m = RayMesh(v, ref fier);
        if (m == null)
            return;
        ApplyComponentTexture(m, arg1, fier, shiying_size);
        parent.OnChangeTexture();
    }
    /// <summary>
    /// 设置纹理属性
    /// </summary>
    void ApplyComponentTexture(CustomMesh m, BasicComponent arg1, ModelAttrModifier fier, bool shiying_size)
    {
        // There are three routes. If fier sits on a CustomPlaneBrickMesh, that brick's owning
        // texture is set, optionally resizing the jigsaw first. Otherwise a CustomPlaneMesh either
        // passes the texture to its model components or sets its gap or main texture. A
        // PlanePathMesh just takes the texture id.
        if (m == null)
            return;
        if (arg1 == null)
            return;
        long id = arg1.id;
        CustomPlaneBrickMesh cpbm = null;
        // On clicks fier is null, so cpbm stays null and the brick route is skipped.
        if (fier != null)
        {
            cpbm = fier.gameObject.GetComponent<CustomPlaneBrickMesh>();
        }
        if (cpbm == null)
        {
            if (m is CustomPlaneMesh)
            {
                CustomPlaneMesh mm = m as CustomPlaneMesh;
                // A plane mesh without infobase or database is left unchanged.
                if (mm == null || mm.infobase == null || mm.infobase.database == null)
                    return;
                if (mm != null)
                {
                    // When the surface's database holds model components (mb.coms non-empty) and
                    // CheckCanCreateModel passes, the texture goes to the model through
                    // ChangeMeshModelTexture and the method returns early. This happens unless
                    // fier is on the surface's own transform; a drop directly on the surface falls
                    // through to the gap or main texture logic below.
                    if (mm.infobase.database != null && mm.infobase.database.mb != null
                    && mm.infobase.database.mb.coms != null && mm.infobase.database.mb.coms.Count > 0
                    && mm.infobase.CheckCanCreateModel())
                    {
                        if (fier == null || (fier != null && fier.transform != mm.transform))
                        {
                            mm.ChangeMeshModelTexture(arg1, fier, null);
                            mm.Init();
                            return;
                        }
                    }
                    // On a jigsaw surface hit by a drag (fier set but not on a brick), the id
                    // becomes the gap texture. Clicks, where fier is null, and non-jigsaw surfaces
                    // set the main texture instead.
                    if (mm.CheckIsJigsaw() && fier != null)
                    {
                        mm.SetGapTextureID(id);
                        mm.Init();
                    }
                    else
                    {
                        mm.SetTextureID(id);
                        mm.Init();
                    }
                }
            }
            else if (m is PlanePathMesh)
            {
                if ((m as PlanePathMesh) == null)
                    return;
                m.SetTextureID(id);
                m.Init();
            }
        }
        else
        {
            // Brick route. Example: with shiying_size true and a component of height 600 and width
            // 300, the jigsaw entry at the brick's product index gets length 600 and width 300.
            // The updated par is then pushed back through SetJigsawPar. If either size is zero,
            // resizing is skipped and the existing brick size stays.
            int h = arg1.height;
            int w = arg1.width;
            if (shiying_size && h != 0 && w != 0)
            {
                var planemesh = m as CustomPlaneMesh;
                if (planemesh != null && planemesh.jigsaw != null)
                {
                    planemesh.jigsaw.SetJigsawLength(cpbm.GetProductIndex(), h);
                    planemesh.jigsaw.SetJigsawWidth(cpbm.GetProductIndex(), w);
                    planemesh.SetJigsawPar(planemesh.jigsaw.par);
                }
            }
            // The texture id is stored on the brick's owning surface through SetBelongTextureID.
            // Then m, the mesh RayMesh returned, is re-initialized.
            cpbm.SetBelongTextureID(id);
            m.Init();
        }
    }
    /// <summary>
    /// (单击)设置拼砖模板属性
    /// </summary>
    void ApplyComponentClick_JigsawModel(BasicComponent arg1)
    {
        // Only area and PlateHoleZhenLieItem2D selections are handled here. If the first selected
        // item is a profile line, neither branch matches and nothing happens.
        if (parent == null)
            return;

        if (curent_choose == null || curent_choose.Count == 0)
            return;
        if (curent_choose[0] is DrawObjs.CustomArea2D)
        {
            List<DrawObjs.CustomArea2D> cas = new List<DrawObjs.CustomArea2D>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null)
                {
                    DrawObjs.CustomArea2D ca = curent_choose[i] as DrawObjs.CustomArea2D;
                    if (ca != null && !cas.Contains(ca))
                    {
                        cas.Add(ca);
                    }
                }
            }
            if (cas.Count == 0)
                return;

            for (int i = 0; i < cas.Count; i++)
            {
                if (cas[i] != null && cas[i].mng != null)
                {
                    CustomPlaneMesh m = cas[i].mng;
                    // A null modifier means the template is applied to the area's own plane mesh
                    // and never to a single brick's owning surface.
                    ApplyComponentJigsawModel(m, arg1, null);
                }
            }
            parent.OnChangeTexture();
        }
        else if (curent_choose[0] is DrawObjs.PlateHoleZhenLieItem2D)
        {
            // PlateHoleZhenLieItem2D items are mapped to their area by matching zl, the same way
            // as in the model and texture click handlers.
            List<DrawObjs.CustomArea2D> cas = new List<DrawObjs.CustomArea2D>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null)
                {
                    DrawObjs.PlateHoleZhenLieItem2D data = curent_choose[i] as DrawObjs.PlateHoleZhenLieItem2D;
                    if (data != null)
                    {
                        DrawObjs.CustomArea2D ca = null;
                        for (int j = 0; j < zdy_areas.Count; j++)
                        {
                            DrawObjs.CustomArea2D tmp = zdy_areas[j];
                            if (tmp == null || tmp.mng == null)
                                continue;
                            CustomCloseLineAreaMesh m = tmp.mng as CustomCloseLineAreaMesh;
                            if (m == null)
                                continue;
                            if (m.info == null)
                                continue;
                            if (m.info.data == null)
                                continue;
                            if (m.info.data.zl == null)
                                continue;
                            if (data.zl != m.info.data.zl)
                                continue;
                            ca = tmp;
                            break;
                        }
                        if (ca != null && !cas.Contains(ca))
                        {
                            cas.Add(ca);
                        }
                    }
                }
            }
            if (cas.Count == 0)
                return;

            for (int i = 0; i < cas.Count; i++)
            {
                if (cas[i] != null && cas[i].mng != null)
                {
                    CustomPlaneMesh m = cas[i].mng;
                    ApplyComponentJigsawModel(m, arg1, null);
                }
            }
            parent.OnChangeTexture();
        }
    }
    /// <summary>
    /// (拖拽)设置拼砖模板属性
    /// </summary>
    void ApplyComponentDrag_JigsawModel(BasicComponent arg1, Vector2 v)
    {
        // The modifier is forwarded so that a drop on a brick resolves to that brick's owning
        // surface inside ApplyComponentJigsawModel.
        if (parent == null)
            return;
        ModelAttrModifier fier = null;
        CustomMesh m = RayMesh(v, ref fier);
        if (m == null)
            return;
        ApplyComponentJigsawModel(m, arg1, fier);
        parent.OnChangeTexture();
    }
    /// <summary>
    /// 设置拼砖模板属性
    /// </summary>
    void ApplyComponentJigsawModel(CustomMesh m, BasicComponent arg1, ModelAttrModifier fier)
    {
        if (m == null)
            return;
        if (arg1 == null)
            return;
        // The template comes from disk. The component's path is resolved, turned into its load-out
        // path, read as JSON and converted to JigsawModelClass. A null result leaves everything
        // unchanged, and exceptions from these helpers are not caught here.
        JigsawModelClass data = JsonHelper.ConvertClass<JigsawModelClass>(CommFun.CommFuns.ReadJson(
            CommFun.CommFuns.GetFileLoadOutPath(
                CommFun.CommFuns.GetComponentPath(arg1, true))));
        if (data == null)
            return;
        CustomPlaneBrickMesh cpbm = null;
        if (fier != null)
        {
            cpbm = fier.gameObject.GetComponent<CustomPlaneBrickMesh>();
        }
        CustomPlaneMesh planemesh = null;
        // When the drop hits a brick, the template goes to the brick's belong_ surface. Otherwise
        // m itself must be a CustomPlaneMesh, or the method returns.
        if (cpbm != null)
        {
            planemesh = cpbm.belong_;
        }
        else
        {
            planemesh = m as CustomPlaneMesh;
        }
        if (planemesh == null || planemesh.infobase == null || planemesh.infobase.database == null)
            return;

        // Surfaces for which CheckHaveBusinessModel is true are left untouched, so a template
        // never replaces their layout.
        if (planemesh.infobase.CheckHaveBusinessModel())
            return;
        bool changed = false;
        // A template without mb resets the jigsaw type to 0. Otherwise both type and par are set,
        // and both calls run before their results are combined, so neither is skipped. changed is
        // true if either call reports a change.
        if (data.mb == null)
        {
            if (planemesh.SetJigsawType(0))
            {
                changed = true;
            }
        }
        else
        {
            bool changed1 = planemesh.SetJigsawType(data.mb.GetJigsawType());
            bool changed2 = planemesh.SetJigsawPar(data.mb.GetJigsawPar());
            if (changed1)
            {
                changed = true;
            }
            if (changed2)
            {
                changed = true;
            }
        }
        // Init runs on m, the mesh RayMesh returned or the selected area mesh, and only when the
        // type or parameters actually changed.
        if (changed)
            m.Init();
    }
    /// <summary>
    /// (点击)设置材质属性
    /// </summary>
    void ApplyComponentClick_Material(BasicComponent arg1)
    {
        // Mirrors ApplyComponentClick_Texture, but applies the component's name as a material
        // instead of its id as a texture.
        if (parent == null)
            return;

        if (curent_choose == null || curent_choose.Count == 0)
            return;
        if (curent_choose[0] is DrawObjs.CustomArea2D)
        {
            List<DrawObjs.CustomArea2D> cas = new List<DrawObjs.CustomArea2D>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null)
                {
                    DrawObjs.CustomArea2D ca = curent_choose[i] as DrawObjs.CustomArea2D;
                    if (ca != null && !cas.Contains(ca))
                    {
                        cas.Add(ca);
                    }
                }
            }
            if (cas.Count == 0)
                return;

            for (int i = 0; i < cas.Count; i++)
            {
                if (cas[i] != null && cas[i].mng != null)
                {
                    CustomPlaneMesh m = cas[i].mng;
                    // A null modifier sends ApplyComponentMaterial down the whole-surface route,
                    // never the single-brick one.
                    ApplyComponentMaterial(m, arg1, null);
                }
            }
            parent.OnChangeTexture();
        }
        else if (curent_choose[0] is DrawObjs.PlateHoleZhenLieItem2D)
        {
            // Items are mapped to their area by matching zl, the same way as in the other click
            // handlers.
            List<DrawObjs.CustomArea2D> cas = new List<DrawObjs.CustomArea2D>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null)
                {
                    DrawObjs.PlateHoleZhenLieItem2D data = curent_choose[i] as DrawObjs.PlateHoleZhenLieItem2D;
                    if (data != null)
                    {
                        DrawObjs.CustomArea2D ca = null;
                        for (int j = 0; j < zdy_areas.Count; j++)
                        {
                            DrawObjs.CustomArea2D tmp = zdy_areas[j];
                            if (tmp == null || tmp.mng == null)
                                continue;
                            CustomCloseLineAreaMesh m = tmp.mng as CustomCloseLineAreaMesh;
                            if (m == null)
                                continue;
                            if (m.info == null)
                                continue;
                            if (m.info.data == null)
                                continue;
                            if (m.info.data.zl == null)
                                continue;
                            if (data.zl != m.info.data.zl)
                                continue;
                            ca = tmp;
                            break;
                        }
                        if (ca != null && !cas.Contains(ca))
                        {
                            cas.Add(ca);
                        }
                    }
                }
            }
            if (cas.Count == 0)
                return;

            for (int i = 0; i < cas.Count; i++)
            {
                if (cas[i] != null && cas[i].mng != null)
                {
                    CustomPlaneMesh m = cas[i].mng;
                    ApplyComponentMaterial(m, arg1, null);
                }
            }
            parent.OnChangeMaterial();
        }
        else if (curent_choose[0] is DrawObjs.CustomPXLineClose2D)
        {
            List<PlaneCustomPXMesh> ms = new List<PlaneCustomPXMesh>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null)
                {
                    DrawObjs.CustomPXLineClose2D data = curent_choose[i] as DrawObjs.CustomPXLineClose2D;
                    if (data != null && data.mesh != null && !ms.Contains(data.mesh))
                    {
                        ms.Add(data.mesh);
                    }
                }
            }
            if (ms.Count == 0)
                return;

            for (int i = 0; i < ms.Count; i++)
            {
                if (ms[i] == null)
                    continue;
                // Profile lines identify the material by the component's name, not its id, and are
                // rebuilt right after it is set.
                ms[i].SetMaterialName(arg1.name);
                ms[i].Init();
            }
            parent.OnChangeMaterial();
        }
        else if (curent_choose[0] is DrawObjs.CustomPXLineOpen2D)
        {
            List<PlaneCustomPXMesh> ms = new List<PlaneCustomPXMesh>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null)
                {
                    DrawObjs.CustomPXLineOpen2D data = curent_choose[i] as DrawObjs.CustomPXLineOpen2D;
                    if (data != null && data.mesh != null && !ms.Contains(data.mesh))
                    {
                        ms.Add(data.mesh);
                    }
                }
            }
            if (ms.Count == 0)
                return;

            for (int i = 0; i < ms.Count; i++)
            {
                if (ms[i] == null)
                    continue;
                ms[i].SetMaterialName(arg1.name);
                ms[i].Init();
            }
            parent.OnChangeMaterial();
        }
    }
    /// <summary>
    /// (拖拽)设置材质属性
    /// </summary>
    void ApplyComponentDrag_Material(BasicComponent arg1, Vector2 v)
    {
        // The modifier from RayMesh is forwarded so a drop on a brick changes only that brick's
        // owning material. OnChangeMaterial fires whenever some mesh was hit.
        if (parent == null)
            return;
        ModelAttrModifier fier = null;
        CustomMesh m = RayMesh(v, ref fier);
        if (m == null)
            return;
        ApplyComponentMaterial(m, arg1, fier);
        parent.OnChangeMaterial();
    }
    /// <summary>
    /// 设置材质属性
    /// </summary>
    void ApplyComponentMaterial(CustomMesh m, BasicComponent arg1, ModelAttrModifier fier)
    {
        // Same routing as ApplyComponentTexture, with the component name in place of the id. The
        // brick route here has no resizing step.
        if (m == null)
            return;
        if (arg1 == null)
            return;
        string name = arg1.name;
        CustomPlaneBrickMesh cpbm = null;
        if (fier != null)
        {
            cpbm = fier.gameObject.GetComponent<CustomPlaneBrickMesh>();
        }
        if (cpbm == null)
        {
            if (m is CustomPlaneMesh)
            {
                CustomPlaneMesh mm = m as CustomPlaneMesh;
                if (mm == null || mm.infobase == null || mm.infobase.database == null)
                    return;
                if (mm != null)
                {
                    // As for textures: surfaces with model components that pass
                    // CheckCanCreateModel pass the material on through ChangeMeshModelMaterial and
                    // return early, unless fier is on the surface itself.
                    if (mm.infobase.database != null && mm.infobase.database.mb != null
                    && mm.infobase.database.mb.coms != null && mm.infobase.database.mb.coms.Count > 0
                    && mm.infobase.CheckCanCreateModel())
                    {
                        if (fier == null || (fier != null && fier.transform != mm.transform))
                        {
                            mm.ChangeMeshModelMaterial(arg1, fier, null);
                            mm.Init();
                            return;
                        }
                    }
                    // A drag onto a jigsaw surface sets the gap material. Clicks and non-jigsaw
                    // surfaces set the main material.
                    if (mm.CheckIsJigsaw() && fier != null)
                    {
                        mm.SetGapMaterialName(name);
                        mm.Init();
                    }
                    else
                    {
                        mm.SetMaterialName(name);
                        mm.Init();
                    }
                }
            }
            else if (m is PlanePathMesh)
            {
                if ((m as PlanePathMesh) == null)
                    return;
                m.SetMaterialName(name);
                m.Init();
            }
        }
        else
        {
            // Brick route: the name is stored through SetBelongMaterialName, and m is then
            // rebuilt.
            cpbm.SetBelongMaterialName(name);
            m.Init();
        }
    }
    /// <summary>
    /// (单击)设置造型属性
    /// </summary>
    void ApplyComponentClick_ZaoXing(BasicComponent arg1)
    {
        // Every selected item is checked regardless of the first one's type. Areas are taken
        // directly, and PlateHoleZhenLieItem2D items are mapped to areas by matching zl.
        List<DrawObjs.CustomArea2D> wms = new List<DrawObjs.CustomArea2D>();
        for (int i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] == null)
                continue;
            if (curent_choose[i] is DrawObjs.CustomArea2D)
            {
                DrawObjs.CustomArea2D ca = curent_choose[i] as DrawObjs.CustomArea2D;
                if (ca != null && !wms.Contains(ca))
                {
                    wms.Add(ca);
                }
            }
            else if (curent_choose[i] is DrawObjs.PlateHoleZhenLieItem2D)
            {
                DrawObjs.PlateHoleZhenLieItem2D data = curent_choose[i] as DrawObjs.PlateHoleZhenLieItem2D;
                if (data != null)
                {
                    DrawObjs.CustomArea2D ca = null;
                    for (int j = 0; j < zdy_areas.Count; j++)
                    {
                        DrawObjs.CustomArea2D tmp = zdy_areas[j];
                        if (tmp == null || tmp.mng == null)
                            continue;
                        CustomCloseLineAreaMesh m = tmp.mng as CustomCloseLineAreaMesh;
                        if (m == null)
                            continue;
                        if (m.info == null)
                            continue;
                        if (m.info.data == null)
                            continue;
                        if (m.info.data.zl == null)
                            continue;
                        if (data.zl != m.info.data.zl)
                            continue;
                        ca = tmp;
                        break;
                    }
                    if (ca != null && !wms.Contains(ca))
                    {
                        wms.Add(ca);
                    }
                }
            }
        }
        if (wms.Count == 0)
            return;
        // ls holds distinct plane meshes. Areas for which CheckIsCloseArea is true, and areas
        // without a mesh, are dropped; if none remain, nothing is applied.
        List<CustomPlaneMesh> ls = new List<CustomPlaneMesh>();
        for (int i = 0; i < wms.Count; i++)
        {
            if (wms[i] == null)
                continue;
            DrawObjs.CustomArea2D ca = wms[i];
            if (ca.CheckIsCloseArea())
                continue;
            CustomPlaneMesh m = ca.mng;
            if (m == null)
                continue;
            if (ls.Contains(m))
                continue;
            ls.Add(m);
        }
        if (ls.Count == 0)
            return;
        // All gathered meshes go to parent.ApplyComponentZaoXing_old in a single call, and
        // SetShowPoint(false) follows.
        parent.ApplyComponentZaoXing_old(ls, arg1);
        SetShowPoint(false);
    }
    /// <summary>
    /// (拖拽)设置造型属性
    /// </summary>
    void ApplyComponentDrag_ZaoXing(BasicComponent arg1, Vector2 v)
    {
        if (parent == null)
            return;
        ModelAttrModifier fier = null;
        CustomMesh m = RayMesh(v, ref fier);
        // Closed-line area meshes are rejected by type before the cast, and any hit that is not a
        // CustomPlaneMesh is ignored too.
        if (m == null || m is CustomCloseLineAreaMesh)
            return;
        CustomPlaneMesh mm = m as CustomPlaneMesh;
        if (mm == null)
            return;
        // The single hit mesh is wrapped in a one-element list so the same list-based parent
        // method as the click path can be reused.
        List<CustomPlaneMesh> ms = new List<CustomPlaneMesh>();
        ms.Add(mm);
        parent.ApplyComponentZaoXing_old(ms, arg1);
        SetShowPoint(false);
    }
}
