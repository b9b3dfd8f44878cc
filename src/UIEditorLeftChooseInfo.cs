/*
 * Picks a property panel for the editor's current selection and shows it through two sub-UI
 * managers. One manager holds the main object-info panel and the other holds shared pop-up windows
 * for light and array (ZhenLie) editing. InitUI is the entry point: it branches on whether the
 * active control is 2D or 3D, lets the first selected object's type choose the panel, gathers
 * matching items from the selection, and calls an Open overload. Each Open shows a view and hands
 * it ActionChangeData, plus callbacks that open the shared windows. Edits flow back out as an
 * EditorActionType with an object list.
 */
using Data.Common;
using GLDraw;
using System;
using System.Collections.Generic;
using UnityEngine;
using uisub;

public class UIEditorLeftChooseInfo : MonoBehaviour
{
    /// <summary>
    /// The single outward channel for edits. Each view receives the value this field holds when its
    /// Show callback runs. A delegate is an immutable reference, so a handler added here later does
    /// not reach a view that was already wired until that view is wired again. The shared-window
    /// lambdas below read this field when they fire, so they do see later changes.
    /// </summary>
    public Action<EditorActionType, List<System.Object>> ActionChangeData;  
    /// <summary>
    /// Hosts the one object-info panel under tran_obj_infos. Every branch that finds nothing to
    /// show closes it together with uimng_common_windows.
    /// </summary>
    private UISubMng uimng_obj_infos;
    /// <summary>
    /// Hosts the secondary windows (light editing, ZhenLie) that panels open on request through the
    /// callbacks wired in the Open overloads.
    /// </summary>
    private UISubMng uimng_common_windows;
    /// <summary>
    /// Parent transform for object-info panels; serialized so it is assigned in the inspector.
    /// </summary>
    [SerializeField] private Transform tran_obj_infos;
    /// <summary>
    /// Parent transform for the shared pop-up windows.
    /// </summary>
    [SerializeField] private Transform tran_common_windows;
    /// <summary>
    /// Both managers are created here, and every other method dereferences them without a null
    /// check. InitUI therefore must not be called before Awake has run.
    /// </summary>
    private void Awake()
    {
        uimng_obj_infos = UISubMng.Create();
        uimng_common_windows = UISubMng.Create();
    }
    /// <summary>
    /// Drops the outward delegate held by this component; views that were already handed it keep
    /// their own reference.
    /// </summary>
    private void OnDestroy()
    {
        ActionChangeData = null;
    }
    /// <summary>
    /// Public entry point, called with the editor controller whenever the selection should be
    /// reflected. A null controller, or a current control that is neither 2D nor 3D, hides both the
    /// panel and any shared window.
    /// </summary>
    public void InitUI(EditorControlMng con)
    {
        if (con == null)
        {
            uimng_obj_infos.CloseAll();
            uimng_common_windows.CloseAll();
            return;
        }
        // The runtime type of curent_control selects the overload; the 2D test comes first. After
        // a successful is check, the as cast cannot yield null.
        if (con.curent_control is EditorControl2D)
        {
            InitUI(con,con.curent_control as EditorControl2D);
        }
        else if (con.curent_control is EditorControl3D)
        {
            InitUI(con, con.curent_control as EditorControl3D); 
        }
        else
        {
            uimng_obj_infos.CloseAll();
            uimng_common_windows.CloseAll();
        }
    }
    /// <summary>
    /// Only curent_choose[0] decides which panel opens, so the order of this else-if chain is
    /// significant. An object matching several tests goes to the first one, for example an object
    /// implementing both IGLDrawObjChooseInfoDW and IGLDrawObjChooseInfoModel opens the DW view.
    /// </summary>
    private void InitUI(EditorControlMng con, EditorControl2D con2)
    {
        // An empty or missing selection hides everything rather than leaving a stale panel
        // visible.
        if (con2 == null || con2.curent_choose == null || con2.curent_choose.Count == 0)
        {
            uimng_obj_infos.CloseAll();
            uimng_common_windows.CloseAll();
            return;
        }
        // A null first entry is treated like an empty selection, even if later entries are set.
        GLDrawObj2D curent = con2.curent_choose[0];
        if (curent == null)
        {
            uimng_obj_infos.CloseAll();
            uimng_common_windows.CloseAll();
            return;
        } 
        // Spell-plate area and line-cut panels edit every selected object of that exact type,
        // gathered by FindChoose. The JGG and point-cut panels below receive only the first
        // object.
        if (curent is GLDrawObj2DSpellPlateAre)
        {
            var all = con2.FindChoose< GLDrawObj2DSpellPlateAre>();
            Open(all);
        }
        else if (curent is GLDrawObj2DSpellPlateLineCut)
        {
            var all = con2.FindChoose<GLDrawObj2DSpellPlateLineCut>();
            Open(all);
        }
        else if (curent is GLDrawObj2DJGG)
        {
            Open(curent as GLDrawObj2DJGG);
        }
        else if (curent is GLDrawObj2DSpellPlatePointCut)
        {
            Open(curent as GLDrawObj2DSpellPlatePointCut);
        }
        else if (curent is GLDrawObj2DPlanePointPX)
        {
            // The point objects open the chamfer panel only if they implement IPointCham and
            // ICheckCanCham returns true. They are wrapped in a one-item list because that panel
            // takes a list. Otherwise both managers are closed.
            var temp = curent as IPointCham;
            if (temp != null && temp.ICheckCanCham())
            {
                var all = new List<IPointCham>() { temp };
                Open(all);
            }
            else
            {
                uimng_obj_infos.CloseAll();
                uimng_common_windows.CloseAll();
            }
        } 
        else if (curent is GLDrawObj2DPlanePointCut)
        {
            // Same chamfer test as the previous branch, for the cut-point type.
            var temp = curent as IPointCham;
            if (temp != null && temp.ICheckCanCham())
            {
                var all = new List<IPointCham>() { temp };
                Open(all);
            }
            else
            {
                uimng_obj_infos.CloseAll();
                uimng_common_windows.CloseAll();
            }
        }
        else if (curent is IGLDrawObjChooseInfoDW)
        {
            Open(curent as IGLDrawObjChooseInfoDW);
        }
        else if (curent is IGLDrawObjChooseInfoModel)
        {
            // The as cast yields null when the controller is not a HouseEditorControlMng, and that
            // null is passed on to the model view.
            Open(curent as IGLDrawObjChooseInfoModel, con as HouseEditorControlMng);
        }
        else if (curent is IGLDrawObjChooseInfoWall)
        {
            // The wall view receives the base controller, not a HouseEditorControlMng.
            Open(con,curent as IGLDrawObjChooseInfoWall);
        }
        else if (curent is IGLDrawObjChooseInfoRoom)
        {
            Open(curent as IGLDrawObjChooseInfoRoom);
        }
        else if (curent is IGLDrawObjChooseInfoPC)
        {
            Open(curent as IGLDrawObjChooseInfoPC);
        }
        else if (curent is IGLDrawObjChooseInfoStraightPrism)
        {
            Open(curent as IGLDrawObjChooseInfoStraightPrism);
        }
        else if (curent is IGLDrawObjChooseInfoLine)
        {
            Open(curent as IGLDrawObjChooseInfoLine);
        }
        else if (curent is IGLDrawObjPlaneAre)
        {
            // Builds two filtered lists from the whole selection, not just the first item. For a
            // selection [A, B] where A is a plane area that also implements IPointCham and B is
            // neither, changes is [A] and changes2 is [A]. Non-matching items are silently
            // dropped, and changes2 can be empty.
            var changes = Cast<GLDrawObj2D, IGLDrawObjPlaneAre>(con2.curent_choose);
            var changes2 = Cast<GLDrawObj2D, IPointCham>(con2.curent_choose);
            Open(changes, changes2);
        }
        else if (curent is GLDrawObj2DPlaneLieLineBetween)
        { 
            // The remaining list panels share this pattern: Cast keeps only selected items of the
            // first item's type, so a mixed selection shows just the matching subset.
            var changes = Cast<GLDrawObj2D, GLDrawObj2DPlaneLieLineBetween>(con2.curent_choose);
            Open(changes);
        }
        else if (curent is GLDrawObj2DPlaneHangLineBetween)
        {
            var changes = Cast<GLDrawObj2D, GLDrawObj2DPlaneHangLineBetween>(con2.curent_choose);
            Open(changes);
        }
        else if (curent is GLDrawObj2DPlaneLineCut)
        {
            var changes = Cast<GLDrawObj2D, GLDrawObj2DPlaneLineCut>(con2.curent_choose);
            Open(changes);
        }
        else if (curent is IGLDrawObj2DZhenLieItem)
        {
            var changes = Cast<GLDrawObj2D, IGLDrawObj2DZhenLieItem>(con2.curent_choose);
            Open(changes);
        }
        else if (curent is IGLDrawObjPlaneOpenLinePX)
        {
            // Open polyline objects also pass the chamfer-capable subset, like the plane-area
            // branch.
            var changes = Cast<GLDrawObj2D, IGLDrawObjPlaneOpenLinePX>(con2.curent_choose);
            var changes2 = Cast<GLDrawObj2D, IPointCham>(con2.curent_choose);
            Open(changes, changes2);
        }
        else if (curent is IGLDrawObjPlaneCloseLinePX)
        {
            var changes = Cast<GLDrawObj2D, IGLDrawObjPlaneCloseLinePX>(con2.curent_choose);
            Open(changes);
        }
        else if (curent is IGLDrawObjBoardAre)
        {
            var changes = Cast<GLDrawObj2D, IGLDrawObjBoardAre>(con2.curent_choose);
            Open(changes);
        }
        else if (curent is IGLDrawObjBoardPoint)
        {
            var changes = Cast<GLDrawObj2D, IGLDrawObjBoardPoint>(con2.curent_choose);
            Open(changes);
        }
        else if (curent is IGLDrawObjBoardLineOpen)
        {
            var changes = Cast<GLDrawObj2D, IGLDrawObjBoardLineOpen>(con2.curent_choose);
            Open(changes);
        }
        else
        {
            uimng_obj_infos.CloseAll();
            uimng_common_windows.CloseAll();
        }
    }
    /// <summary>
    /// 3D counterpart with a shorter chain. Plane and spell-plate tests come after the house-object
    /// interfaces, so those interfaces take precedence.
    /// </summary>
    private void InitUI(EditorControlMng con, EditorControl3D con3)
    {
        if (con3 == null)
        {
            return;
        }
        // The type decision uses GetLastCurentChoose()[0], while the plane branch below scans
        // con3.curent_choose.
        var con3_choose = con3.GetLastCurentChoose();
        if (con3_choose == null || con3_choose.Count == 0)
        {
            uimng_obj_infos.CloseAll();
            uimng_common_windows.CloseAll();
            return;
        }
        GLDrawObj3D curent = con3_choose[0];
        if (curent == null)
        {
            uimng_obj_infos.CloseAll();
            uimng_common_windows.CloseAll();
            return;
        }
        else if (curent is IGLDrawObjChooseInfoDW)
        {
            Open(curent as IGLDrawObjChooseInfoDW);
        }
        else if (curent is IGLDrawObjChooseInfoModel)
        {
            Open(curent as IGLDrawObjChooseInfoModel, con as HouseEditorControlMng);
        }
        else if (curent is IGLDrawObjChooseInfoWall)
        {
            Open(con,curent as IGLDrawObjChooseInfoWall);
        }
        else if (curent is IGLDrawObjChooseInfoRoom)
        {
            Open(curent as IGLDrawObjChooseInfoRoom);
        }
        else if (curent is IGLDrawObjChooseInfoPC)
        {
            Open(curent as IGLDrawObjChooseInfoPC);
        }
        else if (curent is IGLDrawObjChooseInfoStraightPrism)
        {
            Open(curent as IGLDrawObjChooseInfoStraightPrism);
        }
        else if (curent is IGLDrawObjChooseInfoPlane)
        {
            // Each selected plane is sorted by which of GetHaveYJX / GetHaveTJX returns non-null,
            // and a plane having both lands in both lists. Example: P1 with only YJX and P2 with
            // both give changes [P1, P2] and changes2 [P2]. A plane with neither is left out.
            var changes = new List<IGLDrawObjChooseInfoPlane>();
            var changes2 = new List<IGLDrawObjChooseInfoPlane>();
            for (int i = 0; i < con3.curent_choose.Count; i++)
            {
                var temp = con3.curent_choose[i] as IGLDrawObjChooseInfoPlane;
                if (temp != null)
                {
                    var temp_yjx = temp.GetHaveYJX();
                    var temp_tjx = temp.GetHaveTJX();
                    if (temp_yjx != null)
                    {
                        changes.Add(temp);
                    }
                    if (temp_tjx != null)
                    {
                        changes2.Add(temp);
                    }
                }
            }
            // The panel opens if either list has an entry. If no selected plane has either part,
            // both managers are closed.
            if (changes.Count != 0 || changes2.Count!=0)
            {
                Open( changes,  changes2);
            }
            else
            {
                uimng_obj_infos.CloseAll();
                uimng_common_windows.CloseAll();
            }
        }
        else if (curent is GLDrawObj3DSpellPlateAre)
        {
            // FindChoose gathers every selected 3D spell-plate area for the shared generic
            // spell-plate panel.
            var all = con3.FindChoose<GLDrawObj3DSpellPlateAre>();
            Open(all);
        }
        else
        {
            uimng_obj_infos.CloseAll();
            uimng_common_windows.CloseAll();
        }
    }
    /// <summary>
    /// Filters a list by reference conversion, keeping order. A null list returns null, an empty
    /// list returns an empty list, and null or non-convertible items are skipped. Example: [plane,
    /// line, plane] cast to a plane interface gives a two-item list.
    /// </summary>
    private List<T2> Cast<T1, T2>(List<T1> list) where T1 : class where T2 : class
    {
        if (list == null)
        {
            return null;
        }
        var changes = new List<T2>();
        for (int i = 0; i < list.Count; i++)
        {
            var temp = list[i] as T2;
            if (temp != null)
            {
                changes.Add(temp);
            }
        }
        return changes;
    }
    #region 功能UI
    /// <summary>
    /// Generic so both the 2D and 3D spell-plate lists can be passed. The items are copied into a
    /// list of the interface type because List&lt;T&gt; cannot be passed where
    /// List&lt;IGLDrawObjChooseInfoSpellPlateAre&gt; is expected.
    /// </summary>
    private void Open<T>(List<T> data) where T: IGLDrawObjChooseInfoSpellPlateAre  
    {
        // The view is wired with the area-light and gt-light openers, so it can open the shared
        // light window in either mode.
        uimng_obj_infos.Show<ObjInfoSpellPlateAreaView>(tran_obj_infos, SubUIName.ObjInfoSpellPlateAreaView, (t) =>
        {
            var temp = t as ObjInfoSpellPlateAreaView;
            if (temp != null)
            {
                temp.CallOpenLightSubWindowMeshPlane = OpenLightEditWindowMesh_Common_area;
                temp.CallOpenLightSubWindowMeshGT = OpenLightEditWindowMesh_Common_gt;
                temp.ActionChangeData = ActionChangeData;
                List<IGLDrawObjChooseInfoSpellPlateAre> changes = new List<IGLDrawObjChooseInfoSpellPlateAre>();
                for (int i = 0; i < data.Count; i++)
                {
                    changes.Add(data[i] as IGLDrawObjChooseInfoSpellPlateAre);
                }
                temp.Show(changes);
            }
        });
    }
    /// <summary>
    /// Line cuts only get the gt-light opener.
    /// </summary>
    private void Open(List<GLDrawObj2DSpellPlateLineCut> data)
    {
        uimng_obj_infos.Show<ObjInfoSpellPlateLineCutView>(tran_obj_infos, SubUIName.ObjInfoSpellPlateLineCutView, (t) =>
        {
            var temp = t as ObjInfoSpellPlateLineCutView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.CallOpenLightSubWindowMesh = OpenLightEditWindowMesh_Common_gt;
                temp.Show(data);
            }
        });
    }
    /// <summary>
    /// The JGG panel works on a single object, not a list.
    /// </summary>
    private void Open(GLDrawObj2DJGG data)
    {
        uimng_obj_infos.Show<ObjInfoJGGView>(tran_obj_infos, SubUIName.ObjInfoJGGView, (t) =>
        {
            var temp = t as ObjInfoJGGView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data);
            }
        });
    }
    /// <summary>
    /// Single point-cut object, shown in the spell-plate chamfer view.
    /// </summary>
    private void Open(GLDrawObj2DSpellPlatePointCut data)
    {
        uimng_obj_infos.Show<ObjInfoSpellPlateChamView>(tran_obj_infos, SubUIName.ObjInfoSpellPlateChamView, (t) =>
        {
            var temp = t as ObjInfoSpellPlateChamView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data);
            }
        });
    }
    /// <summary>
    /// The list always comes from the single-item wrapping done in the point branches of the 2D
    /// InitUI.
    /// </summary>
    private void Open(List<IPointCham> data)
    {
        uimng_obj_infos.Show<ObjInfoPlaneChamView>(tran_obj_infos, SubUIName.ObjInfoPlaneChamView, (t) =>
        {
            var temp = t as ObjInfoPlaneChamView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data);
            }
        });
    }
    /// <summary>
    /// The remaining single-object overloads all follow one shape: show the view, then pass the
    /// delegate and the data once the callback delivers it.
    /// </summary>
    private void Open(IGLDrawObjChooseInfoDW data)
    {
        uimng_obj_infos.Show<ObjInfoHouseDWView>(tran_obj_infos, SubUIName.ObjInfoHouseDWView, (t) =>
        {
            var temp = t as ObjInfoHouseDWView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data);
            }
        });
    }
    /// <summary>
    /// con may be null here, as noted where this overload is called.
    /// </summary>
    private void Open(IGLDrawObjChooseInfoModel data, HouseEditorControlMng con)
    {
        uimng_obj_infos.Show<ObjInfoHouseModelView>(tran_obj_infos, SubUIName.ObjInfoHouseModelView, (t) =>
        {
            var temp = t as ObjInfoHouseModelView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data, con);
            }
        });
    }
    /// <summary>
    /// Argument order is controller first, matching the wall view's Show signature.
    /// </summary>
    private void Open(EditorControlMng con, IGLDrawObjChooseInfoWall data)
    {
        uimng_obj_infos.Show<ObjInfoHouseWallView>(tran_obj_infos, SubUIName.ObjInfoHouseWallView, (t) =>
        {
            var temp = t as ObjInfoHouseWallView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(con,data);
            }
        });
    }
    private void Open(IGLDrawObjChooseInfoRoom data)
    {
        uimng_obj_infos.Show<ObjInfoHouseRoomView>(tran_obj_infos, SubUIName.ObjInfoHouseRoomView, (t) =>
        {
            var temp = t as ObjInfoHouseRoomView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data);
            }
        });
    }  
    private void Open(IGLDrawObjChooseInfoPC data)
    {
        uimng_obj_infos.Show<ObjInfoHousePCView>(tran_obj_infos, SubUIName.ObjInfoHousePCView, (t) =>
        {
            var temp = t as ObjInfoHousePCView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data);
            }
        });
    }  
    private void Open(IGLDrawObjChooseInfoStraightPrism data)
    {
        uimng_obj_infos.Show<ObjInfoHouseStraightPrismView>(tran_obj_infos, SubUIName.ObjInfoHouseStraightPrismView, (t) =>
        {
            var temp = t as ObjInfoHouseStraightPrismView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data);
            }
        });
    }
    /// <summary>
    /// The two lists keep their meaning from the 3D plane branch: planes with YJX first, planes
    /// with TJX second.
    /// </summary>
    private void Open(List< IGLDrawObjChooseInfoPlane> data_yjx, List<IGLDrawObjChooseInfoPlane> data_tjx)
    {
        uimng_obj_infos.Show<ObjInfoHousePlaneView>(tran_obj_infos, SubUIName.ObjInfoHousePlaneView, (t) =>
        {
            var temp = t as ObjInfoHousePlaneView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data_yjx, data_tjx);
            }
        });
    }
    private void Open(IGLDrawObjChooseInfoLine data)
    {
        uimng_obj_infos.Show<ObjInfoHouseStraightPrismLineView>(tran_obj_infos, SubUIName.ObjInfoHouseStraightPrismLineView, (t) =>
        {
            var temp = t as ObjInfoHouseStraightPrismLineView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data);
            }
        });
    }
    /// <summary>
    /// The most fully wired panel: area, gt and LDD light openers plus the ZhenLie opener, all set
    /// before Show so they are available as soon as the panel displays.
    /// </summary>
    private void Open(List<IGLDrawObjPlaneAre> data, List<IPointCham> data_cham)
    {
        uimng_obj_infos.Show<ObjInfoPlaneAreaView>(tran_obj_infos, SubUIName.ObjInfoPlaneAreaView, (t) =>
        {
            var temp = t as ObjInfoPlaneAreaView;
            if (temp != null)
            {
                temp.CallOpenLightSubWindowMeshPlane = OpenLightEditWindowMesh_Common_area;
                temp.CallOpenLightSubWindowMeshGT = OpenLightEditWindowMesh_Common_gt;
                temp.CallOpenLightSubWindowMeshLDD = OpenLightEditWindowMesh_Common_LDD;
                temp.CallOpenZhenLieSubWindow = OpenZhenLieWindow;
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data, data_cham);
            }
        });
    }
    /// <summary>
    /// Row- and column-between-line panels take the filtered list as is; they get no shared-window
    /// callbacks.
    /// </summary>
    private void Open(List<GLDrawObj2DPlaneLieLineBetween> data)
    {
        uimng_obj_infos.Show<ObjInfoPlaneLieLineBetweenView>(tran_obj_infos, SubUIName.ObjInfoPlaneLieLineBetweenView, (t) =>
        {
            var temp = t as ObjInfoPlaneLieLineBetweenView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data);
            }
        });
    }
    private void Open(List<GLDrawObj2DPlaneHangLineBetween> data)
    {
        uimng_obj_infos.Show<ObjInfoPlaneHangLineBetweenView>(tran_obj_infos, SubUIName.ObjInfoPlaneHangLineBetweenView, (t) =>
        {
            var temp = t as ObjInfoPlaneHangLineBetweenView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data);
            }
        });
    }
    /// <summary>
    /// Cut lines can open the gt and LDD light windows, but not the area one.
    /// </summary>
    private void Open(List<GLDrawObj2DPlaneLineCut> data)
    {
        uimng_obj_infos.Show<ObjInfoPlaneCutLineView>(tran_obj_infos, SubUIName.ObjInfoPlaneCutLineView, (t) =>
        {
            var temp = t as ObjInfoPlaneCutLineView;
            if (temp != null)
            {
                temp.CallOpenLightSubWindowMeshGT = OpenLightEditWindowMesh_Common_gt;
                temp.CallOpenLightSubWindowMeshLDD = OpenLightEditWindowMesh_Common_LDD;
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data);
            }
        });
    }
    /// <summary>
    /// Array items get only the outward delegate; the array window itself is reached from the area
    /// and polyline panels.
    /// </summary>
    private void Open(List<IGLDrawObj2DZhenLieItem> data)
    {
        uimng_obj_infos.Show<ObjInfoPlaneZhenLieItemView>(tran_obj_infos, SubUIName.ObjInfoPlaneZhenLieItemView, (t) =>
        {
            var temp = t as ObjInfoPlaneZhenLieItemView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data);
            }
        });
    }
    /// <summary>
    /// Open polylines can launch the ZhenLie window and also receive the chamfer-capable subset.
    /// </summary>
    private void Open(List<IGLDrawObjPlaneOpenLinePX> data,List<IPointCham> data_cham)
    {
        uimng_obj_infos.Show<ObjInfoPlanePXOpenLineView>(tran_obj_infos, SubUIName.ObjInfoPlanePXOpenLineView, (t) =>
        {
            var temp = t as ObjInfoPlanePXOpenLineView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.CallOpenZhenLieSubWindow = OpenZhenLieWindow;
                temp.Show(data, data_cham);
            }
        });
    }
    /// <summary>
    /// Closed polylines get the ZhenLie opener but no chamfer list.
    /// </summary>
    private void Open(List<IGLDrawObjPlaneCloseLinePX> data)
    {
        uimng_obj_infos.Show<ObjInfoPlanePXCloseLineView>(tran_obj_infos, SubUIName.ObjInfoPlanePXCloseLineView, (t) =>
        {
            var temp = t as ObjInfoPlanePXCloseLineView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.CallOpenZhenLieSubWindow = OpenZhenLieWindow;
                temp.Show(data);
            }
        });
    }
    /// <summary>
    /// The three board overloads differ only in the view and list type.
    /// </summary>
    private void Open(List<IGLDrawObjBoardAre> data)
    {
        uimng_obj_infos.Show<ObjInfoBoardAreaView>(tran_obj_infos, SubUIName.ObjInfoBoardAreaView, (t) =>
        {
            var temp = t as ObjInfoBoardAreaView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data);
            }
        });
    }
    private void Open(List<IGLDrawObjBoardPoint> data)
    {
        uimng_obj_infos.Show<ObjInfoBoardPointView>(tran_obj_infos, SubUIName.ObjInfoBoardPointView, (t) =>
        {
            var temp = t as ObjInfoBoardPointView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data);
            }
        });
    }
    private void Open(List<IGLDrawObjBoardLineOpen> data)
    {
        uimng_obj_infos.Show<ObjInfoBoardLineOpenView>(tran_obj_infos, SubUIName.ObjInfoBoardLineOpenView, (t) =>
        {
            var temp = t as ObjInfoBoardLineOpenView;
            if (temp != null)
            {
                temp.ActionChangeData = ActionChangeData;
                temp.Show(data);
            }
        });
    }
    #endregion 
    #region 公共子窗口
    /// <summary>
    /// Opens the shared light window for area lights. Interim colour, intensity and range changes
    /// are reported with a trailing false, for example {c, false}. The final apply sends {colour,
    /// intensity, range, true}. Receivers rely on this payload order and on the flag.
    /// </summary>
    private void OpenLightEditWindowMesh_Common_area(Color color, int intensity, int range, Action<Color> ActionOnChangeColorTemp, Action ActionOnClose)
    {
        uimng_common_windows.Show<ObjInfo_LightEditWindowMesh>(tran_common_windows, SubUIName.ObjInfo_LightEditWindowMesh, (t) =>
        {
            var temp = t as ObjInfo_LightEditWindowMesh;
            if (temp != null)
            {
                temp.ActionMeshChangeLightColorTemp = (c) =>
                {
                    // The caller's preview callback runs before the change is reported outward, so
                    // the panel sees the colour first.
                    ActionOnChangeColorTemp?.Invoke(c);
                    ActionChangeData?.Invoke(EditorActionType.e_common_customlight_area_change_color_color_bool, new List<System.Object>() { c, false });
                };
                temp.ActionMeshChangeLightIntensityTemp = (a) =>
                {
                    ActionChangeData?.Invoke(EditorActionType.e_common_customlight_area_change_intensity_int_bool, new List<System.Object>() { a, false });
                };
                temp.ActionMeshChangeLightRangeTemp = (a) =>
                {
                    ActionChangeData?.Invoke(EditorActionType.e_common_customlight_area_change_range_int_bool, new List<System.Object>() { a, false });
                };
                temp.ActionMeshChangeLight = (a,b,c) =>
                {
                    ActionChangeData?.Invoke(EditorActionType.e_common_customlight_area_change_color_int_int_bool, new List<System.Object>() { a, b, c, true });
                };
                // The close callback is passed through untouched; closing reports nothing through
                // ActionChangeData here.
                temp.ActionOnClose = ActionOnClose;
                temp.Show(color, intensity, range);
            }
        });
    }  
    /// <summary>
    /// Identical to the area version except that every report uses the gt action types.
    /// </summary>
    private void OpenLightEditWindowMesh_Common_gt(Color color, int intensity, int range, Action<Color> ActionOnChangeColorTemp, Action ActionOnClose)
    {
        uimng_common_windows.Show<ObjInfo_LightEditWindowMesh>(tran_common_windows, SubUIName.ObjInfo_LightEditWindowMesh, (t) =>
        {
            var temp = t as ObjInfo_LightEditWindowMesh;
            if (temp != null)
            {
                temp.ActionMeshChangeLightColorTemp = (c) =>
                {
                    ActionOnChangeColorTemp?.Invoke(c);
                    ActionChangeData?.Invoke(EditorActionType.e_common_customlight_gt_change_color_color_bool, new List<System.Object>() { c, false });
                };
                temp.ActionMeshChangeLightIntensityTemp = (a) =>
                {
                    ActionChangeData?.Invoke(EditorActionType.e_common_customlight_gt_change_intensity_int_bool, new List<System.Object>() { a, false });
                };
                temp.ActionMeshChangeLightRangeTemp = (a) =>
                {
                    ActionChangeData?.Invoke(EditorActionType.e_common_customlight_gt_change_range_int_bool, new List<System.Object>() { a, false });
                };
                temp.ActionMeshChangeLight = (a, b, c) =>
                {
                    ActionChangeData?.Invoke(EditorActionType.e_common_customlight_gt_change_color_int_int_bool, new List<System.Object>() { a, b, c, true });
                };
                temp.ActionOnClose = ActionOnClose;
                temp.Show(color, intensity, range);
            }
        });
    } 
    /// <summary>
    /// Identical again, using the LDD action types. All three variants show the same
    /// ObjInfo_LightEditWindowMesh under the same SubUIName.
    /// </summary>
    private void OpenLightEditWindowMesh_Common_LDD(Color color, int intensity, int range, Action<Color> ActionOnChangeColorTemp, Action ActionOnClose)
    {
        uimng_common_windows.Show<ObjInfo_LightEditWindowMesh>(tran_common_windows, SubUIName.ObjInfo_LightEditWindowMesh, (t) =>
        {
            var temp = t as ObjInfo_LightEditWindowMesh;
            if (temp != null)
            {
                temp.ActionMeshChangeLightColorTemp = (c) =>
                {
                    ActionOnChangeColorTemp?.Invoke(c);
                    ActionChangeData?.Invoke(EditorActionType.e_common_customlight_ldd_change_color_color_bool, new List<System.Object>() { c, false });
                };
                temp.ActionMeshChangeLightIntensityTemp = (a) =>
                {
                    ActionChangeData?.Invoke(EditorActionType.e_common_customlight_ldd_change_intensity_int_bool, new List<System.Object>() { a, false });
                };
                temp.ActionMeshChangeLightRangeTemp = (a) =>
                {
                    ActionChangeData?.Invoke(EditorActionType.e_common_customlight_ldd_change_range_int_bool, new List<System.Object>() { a, false });
                };
                temp.ActionMeshChangeLight = (a, b, c) =>
                {
                    ActionChangeData?.Invoke(EditorActionType.e_common_customlight_ldd_change_color_int_int_bool, new List<System.Object>() { a, b, c, true });
                };
                temp.ActionOnClose = ActionOnClose;
                temp.Show(color, intensity, range);
            }
        });
    }
    /// <summary>
    /// Opens the shared array window with a type and a parameter string.
    /// </summary>
    private void OpenZhenLieWindow(ZhenLieType type, string par, Action ActionOnClose)
    {
        uimng_common_windows.Show<ObjInfo_ZhenLieWindow>(tran_common_windows, SubUIName.ObjInfo_ZhenLieWindow, (t) =>
        {
            var temp = t as ObjInfo_ZhenLieWindow;
            if (temp != null)
            {
                // On close, the caller's callback runs first. Then a cancel-or-close action goes
                // out with a null payload, so receivers of that action type must not index the
                // list.
                temp.ActionOnClose = () =>
                {
                    ActionOnClose?.Invoke();
                    ActionChangeData?.Invoke(EditorActionType.e_common_zhenlie_change_cancel_or_close, null);
                };
                // Array changes are forwarded as a three-item list in the window's argument order
                // a, b, c.
                temp.ActionChangeArray = (a,b,c) =>
                {
                    ActionChangeData?.Invoke(EditorActionType.e_common_zhenlie_change_int_string_bool, new List<System.Object>() { a, b, c });
                };
                temp.Show(type, par);
            }
        }); 
    }
    #endregion
}
