/*
 * Builds the TJX profile mesh along a room's path at its layer's start height. Init reserves one
 * product and hands the build to a callback given to NewCustomMesh.FindMaterailDefault. The
 * callback finds the room path between the start height and 100 above it, then builds the mesh
 * from that path and from the open and closed outlines of the profile chosen by the data's type
 * and parameter string. It clears the mesh when a piece is missing.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewTJXMesh : NewJXMeshBase
{
    /// <summary>
    /// Set on each completed build and null before one, which makes the getter and both setters
    /// return false.
    /// </summary>
    private TJXProfileBase profile;

    public override void Init()
    {
        CheckCreateProducts(1);
        NewCustomMesh.FindMaterailDefault(this,
        () =>
        {
            NewHouseOneLayerMng house = FindMngByParents<NewHouseOneLayerMng>();
            NewRoomMng plane = FindMngByParents<NewRoomMng>();
            Data.House.Client.CTJX data = GetDataRef<Data.House.Client.CTJX>();
            if (house == null || plane == null || data == null)
            {
                ClearMesh();
                return;
            }

            // InitData runs before the profile is chosen, so a type of -1 is already replaced when
            // TJXProfileBase.Get reads it.
            InitData();
            this.forward = Vector3.up;
            float height = house.GetLayerStartHeight();
            // The path is searched between the layer start and 100 above it, then placed at the
            // start height.
            List<List<Vector2>> key_paths = FindLastPath(height, height + 100, plane, false);
            if (key_paths == null || key_paths.Count == 0)
            {
                ClearMesh();
                return;
            }
            List<List<Vector3>> paths = V32Helper.Vector2ToVector3UpDown(key_paths, height);
            profile = TJXProfileBase.Get(data.type, data.par_string);
            List<List<Vector2>> profile_path = profile.GetPaths();
            List<List<Vector2>> close_pol_path = profile.GetPathsClosePol();

            InitMesh(paths, profile_path, close_pol_path);
        });
    }

    void InitData()
    {
        var cdata = GetDataRef<Data.House.Client.CTJX>();
        if (cdata == null) return;
        // Runs only the first time: an invalid type is set to DEFAULT and the linked wall planes
        // drop their skirting flag.
        if (cdata.type == -1)
        {
            cdata.type = 0;

            NewRoomMng rm = GetBelong<NewRoomMng>();
            if (rm != null)
            {
                List<NewWallPlaneMng> planes = rm.GetRelateWallPlanes();
                if (planes != null)
                {
                    for (int i = 0; i < planes.Count; i++)
                    {
                        if (planes[i] == null) continue;
                        planes[i].SetHaveTJX(false);
                    }
                }
            }
        }
    }

    public bool GetJXWidthHeight(ref int w, ref int h)
    {
        // Rounds the profile's X and Y to whole numbers; w and h stay unchanged when false is
        // returned.
        if (profile == null) return false;
        w = Mathf.RoundToInt(profile.GetX());
        h = Mathf.RoundToInt(profile.GetY());
        return true;
    }

#region 边XY相关

    /// <summary>
    /// 可能受周围的的房间影响边XY
    /// </summary>
    /// <returns></returns>
    public override List<NewCustomMesh> FindBortherMesh()
    {
        // Returns the TJX mesh of every room in the house, with no exclusion of this mesh.
        List<NewCustomMesh> outs = new List<NewCustomMesh>();

        NewHouseOneLayerMng house = FindMngByParents<NewHouseOneLayerMng>();
        if (house == null) return outs;

        List<NewRoomMng> rooms = house.GetRooms();
        if (rooms == null) return outs;
        for (int i = 0; i < rooms.Count; i++)
        {
            NewRoomMng room = rooms[i];
            if (room == null) continue;
            NewTJXMesh rm = room.GetTJXMesh();
            if (rm == null) continue;
            outs.Add(rm);
        }

        return outs;
    }

    public bool SetJXType(long id)
    {
        var cdata = GetDataRef<Data.House.Client.CTJX>();
        if (cdata == null) return false;
        return cdata.SetJXType(id);
    }

    public bool SetJXParString(string str)
    {
        var cdata = GetDataRef<Data.House.Client.CTJX>();
        if (cdata == null) return false;
        return cdata.SetJXParString(str);
    }

    public bool SetJXWidth(int v)
    {
        // The profile returns the new parameter string, which is stored through SetJXParString;
        // the mesh is not rebuilt here.
        if (profile == null) return false;
        string str = profile.SetX(v);
        return SetJXParString(str);
    }

    public bool SetJXHeight(int v)
    {
        if (profile == null) return false;
        string str = profile.SetY(v);
        return SetJXParString(str);
    }
#endregion
}
