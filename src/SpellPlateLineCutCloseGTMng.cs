/*
 * Builds the centre paths for the edge bar that runs round a closed area. GetGTPath, called from
 * the base InitMesh, takes the owning area's outline and closes it, transforms it through the
 * plate info into 3D and lifts it along the plate's forward direction. It then records each path's
 * neighbour points before and after its start for the mesh builder.
 */
using System.Collections.Generic;
using Data.SpellPlate;
using UnityEngine;

public class SpellPlateLineCutCloseGTMng : SpellPlateLineCutGTMng
{
    public SpellPlateAreaCloseMng belong { get; protected set; }
    public void SetData(CSpellPlateGT data, SpellPlateAreaCloseMng belong)
    {
        this.data = data;
        this.belong = belong;
        // Also links the owner in the base chain, because GetMngByParent reads that link and not
        // this property.
        this.SetBelong(this.belong);
    }


    protected override void GetGTPath()
    {
        // The lists are reset first, so an early return leaves empty paths rather than ones from a
        // previous build.
        this.singe_paths = new List<List<Vector3>>();
        this.prve = new List<Vector3>();
        this.next = new List<Vector3>();
        SpellPlateMng screenPlateMng = this.GetMngByParent<SpellPlateMng>();
        if (screenPlateMng == null)
        {
            return;
        }
        this.forward = screenPlateMng.GetForward();
        if (this.belong == null)
        {
            return;
        }
        List<SpellPlateAreaMng> areas = new List<SpellPlateAreaMng>() { this.belong, this.belong.FindBelongArea() };

        if (areas == null)
        {
            return;
        }

        bool have = false;
        float maxoffset = 0f;
        for (int i = 0; i < areas.Count; i++)
        {
            if (areas[i] == null)
            {
                continue;
            }
            float t = areas[i].GetMaxOffset();
            // Keeps the smallest offset among the non-null areas.
            if (!have || maxoffset > t)
            {
                have = true;
                maxoffset = t;
            }
        }



        List<Vector2> pol = this.belong.GetPaths();

        if (pol == null || pol.Count < 3)
        {
            return;
        }

        List<Vector2> pol2 = new List<Vector2>();
        pol2.AddRange(pol);

        if (pol.Count >= 3)
        {
            pol2.Add(pol[0]);
        }

        List<List<Vector2>> pols = new List<List<Vector2>>() { pol2 };

        pols = screenPlateMng.info.DoTransform(pols);

        this.singe_paths = screenPlateMng.Vector2ToVector3(pols);
        if (have)
        {
            GeometryHelper.Move(screenPlateMng.GetForward() * maxoffset, this.singe_paths);
        }

        for (int i = 0; i < singe_paths.Count; i++)
        {
            List<Vector3> singe = singe_paths[i];
            if (singe == null || singe.Count < 3)
            {
                singe_paths.RemoveAt(i);
                i--;
                continue;
            }
            // The ring ends on its start point, so Count-2 is the point before the start and index
            // 1 the point after; for [P0,P1,P2,P3,P0] these are P3 and P1.
            Vector3 a = singe[singe.Count - 2];
            Vector3 b = singe[1];
            this.prve.Add(a);
            this.next.Add(b);
        }
    }
}
