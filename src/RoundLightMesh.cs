/*
 * Builds a light strip swept along a custom line's paths using the light outlines of a round
 * profile. SetData stores the paths, neighbouring point lists, profile and owner; Init builds the
 * mesh and then signals completion. In render mode the outlines are used as given, and the owner's
 * light colour and intensity go to the render light setup. Otherwise each outline is nudged by the
 * intensity, and the mesh gets a shared light material tinted with the owner's colour.
 */
using Data.House.Client;
using DG.Tweening;
using OfferQuote.Systematic;
using System.Collections.Generic;
using UnityEngine;

public class RoundLightMesh : PlanePathMesh
{
    public CPlaneCustomRound data { get; private set; }
    public CustomLineMng _belong { get; private set; }
    public override int plane_start_offset
    {
        get
        {
            if (_belong == null)
            {
                return 0;
            }
            return _belong.plane_start_offset;
        }
    }
    protected int offset { get; private set; }
    protected List<Vector3> prve { get; private set; }
    protected List<Vector3> next { get; private set; }
    protected List<List<Vector3>> singe_paths { get; private set; }
    public RoundMeshProfileBase profile { get; private set; }
    public void SetData(CPlaneCustomRound data, CustomLineMng _belong,
        List<List<Vector3>> paths, Vector3 belong_forward, int offset,
        List<Vector3> prve, List<Vector3> next, RoundMeshProfileBase profile)
    {
        this.data = data;
        SetBelong(_belong);
        this._belong = _belong;
        this.singe_paths = paths;
        this.forward = belong_forward;
        this.offset = offset;
        this.prve = prve;
        this.next = next;
        this.profile = profile;
        length = 1000;
        width = 1000;
    }
    public override void Init()
    {
        InitMesh();
        OnUpdateFinish();
    }
    public override CSingeMesh GetCSingeMesh()
    {
        return null;
    }
    public override object GetDataPrt()
    {
        return data;
    }
    protected void InitMesh()
    {
        // Any missing input leaves the mesh untouched rather than failing.
        if (data == null)
        {
            return;
        }
        if (belong == null)
        {
            return;
        }
        if (profile == null)
        {
            return;
        }
        if (singe_paths == null)
        {
            return;
        }
        if (CheckIsRenderModel())
        {
            List<List<Vector2>> closed_pl = profile.GetLightPaths();
            List<List<Vector2>> offset_closed = new List<List<Vector2>>();
            InitMesh(singe_paths, closed_pl, offset_closed, prve, next);
            Not_UNITY_WEBGL_InitRenderCustomLight();
        }
        else
        {
            List<List<Vector2>> closed_pl = profile.GetLightPaths();
            List<List<Vector2>> offset_closed = new List<List<Vector2>>();
            Color color = _belong.GetCustomLightLDDColor(ConstCfg.default_color_L);
            int intensity = _belong.GetCustomLightLDDIntensity(ConstCfg.default_intensity_L);
            // Intensity is kept at least 1 so the outline shift below is never zero or negative.
            if (intensity < 1)
            {
                intensity = 1;
            }
            // With no outlines no mesh is built here, but the material and colour are still
            // applied.
            if (closed_pl.Count != 0)
            {
                List<List<Vector2>> offset_src_closed = new List<List<Vector2>>();
                for (int i = 0; i < closed_pl.Count; i++)
                {
                    if (closed_pl[i] != null)
                    {
                        if (closed_pl[i].Count != 0)
                        {
                            // Copies each non-empty outline and moves only its first point along x
                            // by intensity * 10, e.g. intensity 3 shifts it by 30; the profile's
                            // own lists are not changed.
                            List<Vector2> offset_src_closed_tmp = new List<Vector2>();
                            offset_src_closed_tmp.AddRange(closed_pl[i]);
                            offset_src_closed_tmp[0] = offset_src_closed_tmp[0] + new Vector2(intensity * 10, 0);
                            offset_src_closed.Add(offset_src_closed_tmp);
                        }
                    }
                }
                InitMesh(singe_paths, offset_src_closed, offset_closed, prve, next);
            }
            meshr.sharedMaterial = (Material)Resources.Load("Materials/Light");
            // Sets whichever colour property the loaded shader exposes, checking _Color first and
            // then _BaseColor; with neither, the colour is not applied.
            if (meshr.material.HasProperty("_Color"))
            {
                meshr.material.SetColor("_Color", color);
            }
            else if (meshr.material.HasProperty("_BaseColor"))
            {
                meshr.material.SetColor("_BaseColor", color);
            }
        }
    }
    protected override void Not_UNITY_WEBGL_InitRenderCustomLight()
    {
        // Reads colour and intensity with the configured defaults as fallbacks and passes them to
        // the render setup; without an owner nothing happens.
        if (_belong == null)
        {
            return;
        }
        Color color = _belong.GetCustomLightLDDColor(ConstCfg.default_color_L);
        int intensity = _belong.GetCustomLightLDDIntensity(ConstCfg.default_intensity_L);
        Not_UNITY_WEBGL_InitRenderCustomLight(color, intensity);
    }
}
