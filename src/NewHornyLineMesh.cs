/*
 * Builds a horny line by sweeping a YJX profile along its line manager's paths, shifted to a
 * position chosen by the data's pos. Init runs after the default material lookup. It reads the
 * profile from the data's type and par_string, gets an offset from the line's
 * RoundMeshProfileBase, moves both profile path sets by that offset, and picks Yin or Yang cap
 * points by pos. The width and height setters go through profile to produce a new par string and
 * store it in the data. FindBortherMesh returns the horny lines on the kit's cut lines that share
 * this one's pos.
 */
using System.Collections.Generic;
using Data.House.Client;
using UnityEngine;

public class NewHornyLineMesh : NewPlanePathMesh,IYJXMesh
{
    /// <summary>
    /// Set inside Init's callback. SetJXWidth and SetJXHeight return false while it is still null.
    /// </summary>
    public YJXProfileBase profile {get;private set;}


    public override void Init()
    {
        
        CheckCreateProducts(1);
        FindMaterailDefault(this, () => {
            CHornyLine data = GetDataRef<CHornyLine>();
            NewPlaneMeshKit kit = FindMngByParents<NewPlaneMeshKit>();
            NewCustomLineMng lineMng = GetBelong<NewCustomLineMng>();
            // If the data, kit, line manager, profile base or paths are missing, the mesh is not
            // built. Depending on where it stops, profile may still hold its earlier value.
            if (data == null || kit == null || lineMng == null)
                return;
        
            RoundMeshProfileBase profile_base = lineMng.GetRoundMeshProfileBase();
            if (profile_base == null)
                return;
        
            List<List<Vector3>> paths = lineMng.GetPaths();
            if (paths == null)
                return;

            forward = kit.GetForward();
            // These starting values are always replaced further down by the choice based on pos.
            List<Vector3> round_Mesh_prevs = lineMng.GetYinJiaoNext();
            List<Vector3> round_Mesh_Endxs = lineMng.GetYinJiaoNext();
        
            profile = YJXProfileBase.Get(data.type, data.par_string);
            List<List<Vector2>> paths_0 = profile.GetPaths();
            List<List<Vector2>> _paths_0 = profile.GetPathsClosePol();

            float xxx = profile.GetX();
            float yyy = profile.GetY();
        
            // The profile's X and Y are rounded to integers before the offset lookup; for example,
            // X 12.6 and Y 40.2 are passed as 13 and 40.
            Vector2 offs = profile_base.GetHornyLineDPos(data.pos, Mathf.RoundToInt(xxx), Mathf.RoundToInt(yyy));
        
            // Every point of both profile path sets is moved by offs into new lists, so the
            // profile's own lists stay unchanged; for example, (10, 5) with offset (100, -20)
            // becomes (110, -15).
            List<List<Vector2>> path_1 = new List<List<Vector2>>();
            for (int i = 0; i < paths_0.Count; i++)
            {
                List<Vector2> lst = new List<Vector2>();
                for (int j = 0; j < paths_0[i].Count; j++)
                {
                    lst.Add(paths_0[i][j] + offs);
                }
                path_1.Add(lst);
            }

            paths_0 = path_1;

            List<List<Vector2>> path_2 = new List<List<Vector2>>();
            for (int i = 0; i < _paths_0.Count; i++)
            {
                List<Vector2> lst = new List<Vector2>();
                for (int j = 0; j < _paths_0[i].Count; j++)
                {
                    lst.Add(_paths_0[i][j] + offs);
                }
                path_2.Add(lst);
            }

            _paths_0 = path_2;
        
        
            // A pos of 0 uses the Yin cap points, and any other value uses the Yang ones.
            if (data.pos == 0)
            {
                round_Mesh_prevs = lineMng.GetYinJiaoPrve();
                round_Mesh_Endxs = lineMng.GetYinJiaoNext();
            }
            else
            {
                round_Mesh_prevs = lineMng.GetYangJiaoPrve();
                round_Mesh_Endxs = lineMng.GetYangJiaoNext();
            }
            
            // When the line manager is not reversed, each path copy is reversed and the cap lists
            // are swapped, as in the edge bar, so each list stays on its own end.
            if (!lineMng.CheckIsReverse())
            {
                List<List<Vector3>> temp = new List<List<Vector3>>();
                for (int i = 0; i < paths.Count; i++)
                {
                    List<Vector3> lst = new List<Vector3>();
                    lst.AddRange(paths[i]);
                    lst.Reverse();
                    temp.Add(lst);
                }
                paths = temp;
                List<Vector3> temp1 = round_Mesh_prevs;
                round_Mesh_prevs = round_Mesh_Endxs;
                round_Mesh_Endxs = temp1;
            }
            
            InitMesh(paths, paths_0, _paths_0, round_Mesh_prevs, round_Mesh_Endxs);
        });
        
    }

    /// <summary>
    /// Returns false when there is no data, and otherwise the data's own result. The mesh is not
    /// rebuilt here.
    /// </summary>
    public bool SetJXType(long id)
    {
        CHornyLine data = GetDataRef<CHornyLine>();
        if (data == null)
            return false;
        return data.SetJXType(id);
    }
    
    public bool SetJXParString(string str)
    {
        CHornyLine data = GetDataRef<CHornyLine>();
        if (data == null)
            return false;
        return data.SetJXParString(str);
    }

    /// <summary>
    /// profile.SetX returns the par string for the new width, which is then written to the data.
    /// This only works after Init has set profile.
    /// </summary>
    public bool SetJXWidth(int v)
    {
        if (profile == null)
            return false;
        string str = profile.SetX(v);
        return SetJXParString(str);
    }
    
    /// <summary>
    /// Height works like width, using profile.SetY.
    /// </summary>
    public bool SetJXHeight(int v)
    {
        if (profile == null)
            return false;
        string str= profile.SetY(v);
        return SetJXParString(str);
    }
    
    /// <summary>
    /// Only horny lines whose pos equals this one's are collected from the kit's cut lines. A
    /// missing cut line list returns null, while missing data or kit gives an empty list.
    /// </summary>
    public override List<NewCustomMesh> FindBortherMesh()
    {
        List<NewCustomMesh> result = new List<NewCustomMesh>();
        CHornyLine data = GetDataRef<CHornyLine>();
        if (data == null)
            return result;
        NewPlaneMeshKit kit = FindMngByParents<NewPlaneMeshKit>();
        if (kit == null)
            return result;

        List<NewCustomCutLineMng> cutlMngs = kit.GetCutLines();
        if (cutlMngs == null)
            return null;
        
        for (int i = 0; i < cutlMngs.Count; i++)
        {
            NewCustomCutLineMng cutl = cutlMngs[i];
            if (cutl == null)
                continue;

            List<NewHornyLineMesh> meshs = cutl.GetHornyLineMeshs();
            if (meshs != null)
            {
                for (int j = 0; j < meshs.Count; j++)
                {
                    if (meshs[j] == null)
                        continue;
                    CHornyLine dt = meshs[j].GetDataRef<CHornyLine>();
            
                    if (data.pos == dt.pos)
                    {
                        result.Add(meshs[j]);
                    }
                }
            }
        }
        return result;
    }

    public Transform GetTransform()
    {
        return transform;
    }
}
