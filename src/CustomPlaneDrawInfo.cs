/*
 * Plain data for the two drawing views: areas keyed by id, brick entries keyed by id, extra ids
 * and a total area. The constructor creates every collection empty, so callers can add to them
 * straight away.
 */
using System.Collections.Generic;

public class CustomPlaneDrawInfo
{
    public Dictionary<long, float> dic_hqb_model_area;
    public Dictionary<long, CustomPlaneDrawBrickInfo> dic_brick_use_num;
    public List<long> texs;
    public float all_area;

    public CustomPlaneDrawInfo()
    {
        dic_hqb_model_area = new Dictionary<long, float>();
        dic_brick_use_num = new Dictionary<long, CustomPlaneDrawBrickInfo>();
        texs = new List<long>();
    }
}

/// <summary>
/// One brick entry: the views print length*width, round num up for display and add unity_num into a
/// unit total.
/// </summary>
public class CustomPlaneDrawBrickInfo
{
    public int length;
    public int width;
    public float num;
    public int unity_num;

    public CustomPlaneDrawBrickInfo(int length, int width, float num,int unity_num)
    {
        this.length = length;
        this.width = width;
        this.num = num;
        this.unity_num = unity_num;
    }
}
