/*
 * Builds one straight wall kit per plane in data and sets the 2D camera's up direction; the wall
 * manager derives from this class.
 */
using Data.Common;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlaneEditorControlStraightMng : PlaneEditorControlMng
{
    /// <summary>
    /// Clears the previous kits and makes a NewPlaneMeshKitStraight for each plane that has data
    /// and a polygon, skipping the rest. It then shows or hides the kits according to b_show.
    /// </summary>
    protected override void RefreshMeshObjs(bool b_show)
    {
        DestroyCustomMeshMng();

        if (data == null)
            return;

        for (int i = 0; i < data.planes.Count; i++)
        {
            PlaneDataSinge plane = data.planes[i];

            if (plane == null)
                continue;

            if (plane.data == null)
                continue;

            if (plane.pol == null)
                continue;

            List<Vector2> list = FPoint2.Conversion(plane.pol);

            GameObject obj = new GameObject("kit"); 
            NewPlaneMeshKitStraight mng = obj.AddComponent<NewPlaneMeshKitStraight>();

            mng.SetDataRef(plane.data);
            mng.SetPlaneType(PlaneType.wall);

            float min_x = list.Min(v => v.x);
            float max_x = list.Max(v => v.x);

            float min_y = list.Min(v => v.y);
            float max_y = list.Max(v => v.y);

            Vector3 up = Vector3.up;
            Vector3 point1 = Vector3.zero;
            // The base runs from the origin along +x for the polygon's width; for corners (2,1)
            // and (7,4), that is a base 5 long with height 3.
            Vector3 point2 = point1 + Vector3.right * (max_x - min_x);
            float height = (max_y - min_y);

            mng.SetDataBase(up, point1, point2, height, null);

            mng.Init();

            mngs.Add(mng);
        }

        if (b_show)
            ShowTargetMng();
        else
            HideTargetMng();
    }

    protected override void RefreshMeshTargetBounds()
    {
        base.RefreshMeshTargetBounds();

        this.camera_2d_up = Vector3.up;
    }
}
