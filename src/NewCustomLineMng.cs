/*
 * Builds and holds the meshes for the CPlaneCustomRound data attached to this manager, and
 * forwards edits of that data to it. InitLineMesh reads the data, rebuilds profile from its
 * profile type, d_offset and parameter string, then runs InitRound, InitHornyLine and InitEdgeBar
 * in that order. The last two read paths, which this class only reads and never fills; because
 * InitRound runs first, an override of it can fill paths in time. Most public methods fetch the
 * same data and forward to it, returning false, null, 0, an empty string or the caller's default
 * when no data is attached.
 */
using Data.Common;
using Data.House.Client;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public class NewCustomLineMng : NewDataMng
{
    /// <summary>
    /// Nothing in this class assigns round. It is read by GetRound and by GetProductSurfaceArea,
    /// which skips it while it is null.
    /// </summary>
    protected NewRoundMesh round;
    protected NewRoundLightMesh roundlight;

    /// <summary>
    /// Holds one mesh for each CHornyLine in line.round.hornys. InitCreateDeleteDataMeshMngByData
    /// keeps the two lists in step, and InitHornyLine creates the list on its first call.
    /// </summary>
    protected List<NewHornyLineMesh> hornys;

    /// <summary>
    /// There is at most one edge bar mesh. InitEdgeBar destroys it whenever d_offset is not zero.
    /// </summary>
    protected NewEdgeBarMesh ebline;


    protected int start_offset { get; set; }
    /// <summary>
    /// d_offset is passed into the round profile, and an edge bar is built only when it is 0.
    /// GetDOffset returns it widened to float.
    /// </summary>
    protected int d_offset { get; set; }


    /// <summary>
    /// InitHornyLine and InitEdgeBar both require paths[0] to hold at least two points. With fewer,
    /// or with paths null or empty, they destroy their meshes instead of building them.
    /// </summary>
    protected List<List<Vector3>> paths { get; set; }


    /// <summary>
    /// Each prve_/next_ pair is only exposed through the getters below. This class never writes
    /// them, so they stay null unless something else sets them.
    /// </summary>
    protected List<Vector3> prve_round { get; set; }
    protected List<Vector3> next_round { get; set; }

    protected List<Vector3> prve_yinjiao { get; set; }
    protected List<Vector3> next_yinjiao { get; set; }

    protected List<Vector3> prve_yangjiao { get; set; }
    protected List<Vector3> next_yangjiao { get; set; }

    protected List<Vector3> prve_ebline { get; set; }
    protected List<Vector3> next_ebline { get; set; }


    /// <summary>
    /// Replaced on every InitLineMesh call that finds data. If no data is found, the early return
    /// leaves the previous profile in place.
    /// </summary>
    protected RoundMeshProfileBase profile { get; set; }


    /// <summary>
    /// With no data attached, this returns before touching profile or any mesh, so meshes built
    /// earlier stay as they are. Profile is assigned before the three Init steps so it is current
    /// while they run.
    /// </summary>
    public void InitLineMesh()
    {
        var line = GetDataRef<CPlaneCustomRound>();
        if (line == null)
        {
            return;
        }

        profile = RoundMeshProfileBase.Get(line.GetRoundProfileType(), d_offset, line.GetRoundProfileParString());

        //花线
        InitRound();

        //阴阳角 富贵线
        InitHornyLine();

        //封边条
        InitEdgeBar();
    }


    protected virtual void InitRound() 
    {
    }




    /// <summary>
    /// Either rebuilds the horny meshes from the data or tears them all down.
    /// </summary>
    private void InitHornyLine() 
    {



        // Creating the list up front means both DestroyGameObject and the sync call below always
        // receive a non-null reference.
        if (hornys == null)
        {
            hornys = new List<NewHornyLineMesh>();
        }


        var line = GetDataRef<CPlaneCustomRound>();

        bool flag = true;

        // Each check guards a later dereference or a degenerate path. Example: paths holding one
        // path of a single point gives paths[0].Count = 1 < 2, so flag becomes false and every
        // horny mesh is destroyed. An empty hornys list in the data does the same.
        if (line == null ||
            line.round == null ||
            line.round.hornys == null ||
            line.round.hornys.Count == 0 ||
            paths == null ||
            paths.Count < 1 ||
            paths[0].Count < 2)
        {
            flag = false;
        }



        if (!flag)
        {
            // Clearing the meshes here keeps them from outliving data that was removed or a path
            // that became too short.
            DestroyGameObject(ref hornys, true);
            return;
        }

        // Creates or deletes meshes so that hornys matches line.round.hornys entry for entry. Both
        // lists are passed by reference.
        NewMngBase.InitCreateDeleteDataMeshMngByData<NewHornyLineMesh, CHornyLine>(this, ref hornys, ref line.round.hornys);
        for (int i = 0; i < hornys.Count; i++)
        {

            // Entries can be null after syncing; they are skipped rather than initialised.
            if (hornys[i] == null)
            {
                continue;
            }

            hornys[i].Init();
        }

    }

    /// <summary>
    /// Follows the same pattern as InitHornyLine for the single edge bar mesh. It adds one rule:
    /// any nonzero d_offset removes the bar.
    /// </summary>
    private void InitEdgeBar()
    {
        var line = GetDataRef<CPlaneCustomRound>();


        bool flag = true;

        if (line == null ||
            line.round == null ||
            line.round.ebline == null ||
            d_offset != 0 ||
            paths == null ||
            paths.Count < 1 ||
            paths[0].Count < 2)
        {
            flag = false;
        }

        if (!flag)
        {
            DestroyGameObject(ref ebline);
            return;
        }

        // Creates, keeps or deletes ebline according to line.round.ebline, so ebline may still be
        // null afterwards. That is why it is checked before Init.
        NewMngBase.InitCreateDeleteDataMeshMngByData<NewEdgeBarMesh, CEdgeBar>(this, ref ebline, line.round.ebline);

        if (ebline != null)
        {
            ebline.Init();
        }

    }


    /// <summary>
    /// Walks up the parents to the nearest NewPlaneMeshKit. The result is true only for ceiling,
    /// doorwindowtop and straightprism_down planes. It is false when no plane is found or for any
    /// other plane type.
    /// </summary>
    public bool CheckIsReverse()
    {

        var plane = FindMngByParents<NewPlaneMeshKit>();
        if (plane == null)
        {
            return false;
        }

        var type = plane.GetPlaneType();
        switch (type)
        {

            case PlaneType.ceiling:
            case PlaneType.doorwindowtop:
            case PlaneType.straightprism_down:
                {
                    return true;
                }
        }


        return false;
    }

    public bool CheckYinJiao()
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return false;
        }
        return cs.CheckYinJiao();
    }

    public bool CheckYangJiao()
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return false;
        }
        return cs.CheckYangJiao();
    }

    public bool CheckEdgebar()
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return false;
        }

        return cs.CheckEdgebar();
    }

    public bool CheckHaveLightWith()
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return false;
        }

        return cs.CheckHaveLightWith();

    }








    /// <summary>
    /// Returns the data's matching CHornyLine, or null when no data is attached. GetYJXWidth and
    /// GetYJXHeight rely on this null to return 0.
    /// </summary>
    public CHornyLine FindYinJiao()
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return null;
        }

        return cs.FindYinJiao();

    }



    public CHornyLine FindYangJiao()
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return null;
        }

        return cs.FindYangJiao();

    }


    /// <summary>
    /// Holds the profile built by the most recent InitLineMesh that found data, or null before the
    /// first such call.
    /// </summary>
    public RoundMeshProfileBase GetRoundMeshProfileBase()
    {
        return profile;
    }


    public List<List<Vector3>> GetPaths()
    {
        return paths;
    }



    public List<Vector3> GetRoundPrve()
    {
        return prve_round;
    }

    public List<Vector3> GetRoundNext()
    {
        return next_round;
    }



    public List<Vector3> GetYinJiaoPrve()
    {
        return prve_yinjiao;
    }

    public List<Vector3> GetYinJiaoNext()
    {
        return next_yinjiao;
    }



    public List<Vector3> GetYangJiaoPrve()
    {
        return prve_yangjiao;
    }

    public List<Vector3> GetYangJiaoNext()
    {
        return next_yangjiao;
    }


    public List<Vector3> GetEblinePrve()
    {
        return prve_ebline;
    }

    public List<Vector3> GetEblineNext()
    {
        return next_ebline;
    }





    /// <summary>
    /// The stored value is an int, so the returned float is always a whole number.
    /// </summary>
    public float GetDOffset()
    {
        return d_offset;
    }




    public NewRoundMesh GetRound()
    {
        return round;
    }





    public NewEdgeBarMesh GetEdgeBarMesh()
    {
        return ebline;
    }


    public List<NewHornyLineMesh> GetHornyLineMeshs()
    {
        return hornys;
    }






    public EdgeBarProfileType GetEdgeBarProfileType()
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return EdgeBarProfileType.none;
        }

        return cs.GetEdgeBarProfileType();
    }

    public string GetEdgeBarProfileParString()
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return string.Empty;
        }

        return cs.GetEdgeBarProfileParString();
    }


    /// <summary>
    /// Builds a profile from the data's type and parameter string and rounds its X to the nearest
    /// int. Mathf.RoundToInt sends halves to the even neighbour, so an X of 12.5 gives 12 and 13.5
    /// gives 14. With no data it uses EdgeBarProfileType.none and an empty string.
    /// </summary>
    public int GetEdgeBarTypeWidth()
    {
        return Mathf.RoundToInt(EdgeBarProfileBase.Get(GetEdgeBarProfileType(), GetEdgeBarProfileParString()).GetX());
    }

    /// <summary>
    /// Uses the same rounding as GetEdgeBarTypeWidth, applied to the profile's Y.
    /// </summary>
    public int GetEdgeBarTypeHeight()
    {
        return Mathf.RoundToInt(EdgeBarProfileBase.Get(GetEdgeBarProfileType(), GetEdgeBarProfileParString()).GetY());
    }



    /// <summary>
    /// Returns 0 when there is no data or no matching entry. Otherwise it builds a YJXProfileBase
    /// from that entry's type and par_string, then rounds X.
    /// </summary>
    public int GetYJXWidth()
    {
        var cs = FindYinJiao();
        if (cs == null)
        {
            return 0;
        }

        return Mathf.RoundToInt(YJXProfileBase.Get(cs.type, cs.par_string).GetX());
    }

    public int GetYJXHeight()
    {
        var cs = FindYinJiao();
        if (cs == null)
        {
            return 0;
        }

        return Mathf.RoundToInt(YJXProfileBase.Get(cs.type, cs.par_string).GetY());

    }


    /// <summary>
    /// Uses the same YJXProfileBase as the other kind, fed with the entry FindYangJiao returns.
    /// </summary>
    public int GetYangJXWidth()
    {
        var cs = FindYangJiao();
        if (cs == null)
        {
            return 0;
        }

        return Mathf.RoundToInt(YJXProfileBase.Get(cs.type, cs.par_string).GetX());

    }

    public int GetYangJXHeight()
    {
        var cs = FindYangJiao();
        if (cs == null)
        {
            return 0;
        }

        return Mathf.RoundToInt(YJXProfileBase.Get(cs.type, cs.par_string).GetY());
    }





    /// <summary>
    /// This and the Add, Delete and Change methods below only forward to the data and do nothing
    /// without it. The meshes in this class are rebuilt only when InitLineMesh runs.
    /// </summary>
    public void AddYinJiao()
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.AddYinJX();

    }

    public void AddYangJiao()
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.AddYangJX();
    }


    public void DeleteYinJiao()
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.DeleteYinJX();
    }

    public void DeleteYangJiao()
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.DeleteYangJX();
    }


    /// <summary>
    /// The colour arrives as a string while the intensity and range are ints. All three go to the
    /// data unchanged.
    /// </summary>
    public void AddLightWith(string _color, int _intensity, int _range)
    {

        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.AddLightWith(_color, _intensity, _range);
    }





    /// <summary>
    /// The value v goes to the data unchanged, with no range check here. The same holds for the
    /// other Change methods.
    /// </summary>
    public void ChangeYinJiaoWidth(int v)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.ChangeYinJiaoWidth(v);
    }

    public void ChangeYangJiaoWidth(int v)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.ChangeYangJiaoWidth(v);
    }

    public void ChangeYinJiaoHeight(int v)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.ChangeYinJiaoHeight(v);

    }

    public void ChangeYangJiaoHeight(int v)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.ChangeYangJiaoHeight(v);
    }



    public void DeleteLightWith()
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.DeleteLightWith();
    }



    public void ChangeEdgeBarWidth(int v)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.ChangeEdgeBarWidth(v);
    }

    /// <summary>
    /// Hight is spelled as on the data method it forwards to.
    /// </summary>
    public void ChangeEdgeBarHight(int v)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.ChangeEdgeBarHight(v);
    }



    public void ChangeEdgeBarType(EdgeBarProfileType t)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.ChangeEdgeBarType(t);
    }



    public void ChangeLineType(EnumLineType t)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.ChangeLineType(t);
    }


    /// <summary>
    /// Does nothing in this class. All four Stretch methods take the same min, max and d arguments,
    /// and only an override gives them an effect.
    /// </summary>
    public virtual void StretchMaxY(float min,float max,float d) 
    { 
    
    }

    public virtual void StretchMinY(float min, float max, float d)
    {

    }

    public virtual void StretchMinX(float min, float max, float d)
    {

    }

    public virtual void StretchMaxX(float min, float max, float d)
    {

    }



    //自定义光带
    public bool CheckHaveCustomLightLDD() 
    {
        // This answers the same question as CheckHaveLightWith, since both call
        // cs.CheckHaveLightWith.
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return false;
        }
        return cs.CheckHaveLightWith();
    }

    /// <summary>
    /// Takes the colour as a string, whereas SetCustomLightLDDColor takes a Color.
    /// </summary>
    public void SetCustomLightLDD(string _color, int _intensity, int _range)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.SetLightWith(_color, _intensity, _range);
    }

    /// <summary>
    /// The parameterless overload calls the data's SetLightWith() with no arguments.
    /// </summary>
    public void SetCustomLightLDD()
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.SetLightWith();
    }

    public void SetCustomLightLDDColor(Color c) 
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.SetLightWithColor(c);
    }

    public void SetCustomLightLDDIntensity(int i)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.SetLightWithIntensity(i);
    }

    public void SetCustomLightLDDRange(int i)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.SetLightWithRange(i);
    }

    /// <summary>
    /// Returns default_v only when no data is attached. Otherwise the data's GetLightWithColor
    /// decides, receiving default_v as well.
    /// </summary>
    public Color GetCustomLightLDDColor(Color default_v)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return default_v;
        }

        return cs.GetLightWithColor(default_v);
    }

    public int GetCustomLightLDDIntensity(int default_v)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return default_v;
        }

        return cs.GetLightWithIntensity(default_v);
    }

    public int GetCustomLightLDDRange(int default_v)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return default_v;
        }

        return cs.GetLightWithRange(default_v);
    }

    /// <summary>
    /// Returns null when no data is attached.
    /// </summary>
    public ModelClass.LightZALREREN GetCustomLightLDD() 
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return null;
        }

        return cs.GetLightWith();
    }





    //封边光带
    public bool CheckHaveCustomLightEdgeBar()
    {
        // The edge bar light methods below mirror the LDD set: each forwards to the matching
        // CustomLightEdgeBar method on the data, with the same fallbacks.
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return false;
        }
        return cs.CheckHaveCustomLightEdgeBar();
    }

    public void SetCustomLightEdgeBar(string _color, int _intensity, int _range)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.SetCustomLightEdgeBar(_color, _intensity, _range);
    }

    public void SetCustomLightEdgeBar()
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.SetCustomLightEdgeBar();
    }

    public void SetCustomLightEdgeBarColor(Color c)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.SetCustomLightEdgeBarColor(c);
    }

    public void SetCustomLightEdgeBarIntensity(int i)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.SetCustomLightEdgeBarIntensity(i);
    }

    public void SetCustomLightEdgeBarRange(int i)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return;
        }

        cs.SetCustomLightEdgeBarRange(i);
    }

    /// <summary>
    /// Returns default_v when no data is attached, and otherwise passes it on to the data.
    /// </summary>
    public Color GetCustomLightEdgeBarColor(Color default_v)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return default_v;
        }

        return cs.GetCustomLightEdgeBarColor(default_v);
    }

    public int GetCustomLightEdgeBarIntensity(int default_v)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return default_v;
        }

        return cs.GetCustomLightEdgeBarIntensity(default_v);
    }

    public int GetCustomLightEdgeBarRange(int default_v)
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return default_v;
        }

        return cs.GetCustomLightEdgeBarRange(default_v);
    }

    public ModelClass.LightZALREREN GetCustomLightEdgeBar()
    {
        var cs = GetDataRef<CPlaneCustomRound>();
        if (cs == null)
        {
            return null;
        }

        return cs.GetCustomLightEdgeBar();
    }


    /// <summary>
    /// Adds only round's areas to dic, and only when round exists. The dictionary is shared, so an
    /// override can add its own entries to the same dic.
    /// </summary>
    public virtual void GetProductSurfaceArea(ref Dictionary<long, float> dic)
    {
        if (round != null) 
        {
            round.GetProductSurfaceArea(ref dic);
        }
    }

}
