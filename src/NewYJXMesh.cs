/*
 * Builds a profile mesh swept around a room's outline just below the ceiling. Init finds the
 * layer, the room and the CYJX data, resets them once through InitData, and takes the outline from
 * FindLastPath in a band from 80 below to 30 above the ceiling line. That ceiling line is the
 * layer start height plus the layer height, minus the room's FindXiaDiao value. The cross-section
 * comes from a YJXProfileBase chosen by the data's type and par_string. The width and height
 * accessors and setters work through that profile, so they return false until Init's callback has
 * run. FindBortherMesh lists the same kind of mesh in every room of the layer.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewYJXMesh : NewJXMeshBase, IYJXMesh
{
    /// <summary>
    /// Built in each Init from the current CYJX type and par_string; it is null before the first
    /// build.
    /// </summary>
    YJXProfileBase profile;

    public override void Init()
    {
        this.CheckCreateProducts(1);
        NewCustomMesh.FindMaterailDefault(this, () => {

            NewHouseOneLayerMng be_one = this.FindMngByParents<NewHouseOneLayerMng>();
            if( be_one == null)
            {
                // The mesh is cleared whenever the layer, room or data is missing, so no outdated
                // geometry is left.
                this.ClearMesh();
                return;
            }
            NewRoomMng be_room = this.FindMngByParents<NewRoomMng>();
            if( be_room == null)
            {
                this.ClearMesh();
                return;
            }

            Data.House.Client.CYJX d_my = this.GetDataRef<Data.House.Client.CYJX>();
            if( d_my == null)
            {
                this.ClearMesh();
                return;
            }
            // Runs before the path is built; on first use it resets its CYJX data and the
            // room's wall planes.
            this.InitData();

            forward = Vector3.down;

            float belongHeight = be_one.GetLayerStartHeight();
            float layerHeight = be_one.GetLayerHeight();
            float xiaDiao = be_room.FindXiaDiao();
            // For example, a layer start of 0, a layer height of 2800 and a FindXiaDiao value of
            // 200 give a search band from 2520 to 2630, and the mesh is placed at 2600.
            List<List<Vector2>> paths = this.FindLastPath(belongHeight+layerHeight-xiaDiao-80f, belongHeight + layerHeight - xiaDiao + 30f, be_room, true);
            if(paths == null || paths.Count == 0)
            {
                this.ClearMesh();
                return;
            }
            List<List<Vector3>> paths_pian3 = V32Helper.Vector2ToVector3UpDown(paths, belongHeight + layerHeight - xiaDiao);

            profile = YJXProfileBase.Get(d_my.type, d_my.par_string);
            List<List<Vector2>> profiles = profile.GetPaths();
            List<List<Vector2>> groupsClosePol = profile.GetPathsClosePol();
            this.InitMesh(paths_pian3, profiles, groupsClosePol);
        });
    }

    private void InitData()
    {
        Data.House.Client.CYJX cYJX = this.GetDataRef<Data.House.Client.CYJX>();
        if (cYJX == null)
        {
            // A type other than -1 means it is already set up, so this runs once per CYJX.
            return;
        }
        if (cYJX.type != -1)
        {
            return;
        }
        // The type is set to 0 before the room lookup, so the reset is not retried even when no
        // room is found.
        cYJX.type = 0;

        NewRoomMng be_room = this.GetBelong<NewRoomMng>();
        if (be_room == null)
        {
            return;
        }
        List<NewWallPlaneMng> relate_wallplanes = be_room.GetRelateWallPlanes();
        if (relate_wallplanes == null)
        {
            return;
        }
        for (int i = 0; i < relate_wallplanes.Count; i++)
        {
            if (relate_wallplanes[i] == null)
            {
                continue;
            }
            // Every related wall plane of the room is told it has no such line.
            relate_wallplanes[i].SetHaveYJX(false);
        }
    }

    public bool GetJXWidthHeight(ref int w, ref int h)
    {
        if (this.profile == null)
        {
            return false;
        }
        // Profile sizes are rounded to whole numbers, so 120.5 becomes 120 under Unity's
        // round-half-to-even.
        w = Mathf.RoundToInt(this.profile.GetX());
        h = Mathf.RoundToInt(this.profile.GetY());
        return true;
    }
    public Transform GetTransform()
    {
        return this.transform;
    }

    /// <summary>
    /// 查找邻居mesh
    /// </summary>
    /// <returns></returns>
    public override List<NewCustomMesh> FindBortherMesh()
    {
        List<NewCustomMesh> result = new List<NewCustomMesh>();
        NewHouseOneLayerMng be_one = FindMngByParents<NewHouseOneLayerMng>();
        if (be_one == null)
        {
            return result;
        }
        List<NewRoomMng> rooms = be_one.GetRooms();
        // Returns an empty list rather than null when the layer or its room list is missing.
        if (rooms == null)
        {
            return result;
        }
        for (int i = 0; i < rooms.Count; i++)
        {
            NewRoomMng room = rooms[i];
            if (room == null)
            {
                continue;
            }
            NewYJXMesh yjx = room.GetYJXMesh();
            if (yjx == null)
            {
                continue;
            }
            result.Add(yjx);
        }
        return result;
    }

    #region 数据操作
    public bool SetJXType(long id)
    {
        Data.House.Client.CYJX dataref = this.GetDataRef<Data.House.Client.CYJX>();
        if (dataref == null)
        {
            return false;
        }
        return dataref.SetJXType(id);
    }

    public bool SetJXParString(string str)
    {
        Data.House.Client.CYJX dataref = this.GetDataRef<Data.House.Client.CYJX>();
        if (dataref == null)
        {
            return false;
        }
        return dataref.SetJXParString(str);
    }

    public bool SetJXWidth(int v)
    {
        if( this.profile == null)
        {
            return false;
        }
        // SetX returns the updated parameter string, which is written into CYJX; the mesh is not
        // rebuilt here. SetJXHeight works the same way through SetY.
        string par_str = this.profile.SetX(v);
        return this.SetJXParString(par_str);
    }
    public bool SetJXHeight(int v)
    {
        if (this.profile == null)
        {
            return false;
        }
        string par_str = this.profile.SetY(v);
        return this.SetJXParString(par_str);
    }
    #endregion
}
