using UnityEngine;

public static class ConstCfg
{
    /// <summary>
    /// Tolerance in millimetres for deciding whether a floor edge and an edge line share a
    /// boundary.
    /// </summary>
    public const float precision = 1;//判断地板与棱线边界的范围差 单位1mm
    /// <summary>
    /// Tolerance used when comparing computed angles.
    /// </summary>
    public const float calculate_precision = 0.01f;//角度计算精度
    public const int layer_ground_thickness = 200;//地面厚度
    public const int cuttjx_min_high_dw = 100;//黄水线最小宽度约束
    /// <summary>
    /// Divide a millimetre value by this to get metres, e.g. 2500 / MM_TO_M = 2.5.
    /// </summary>
    public const float MM_TO_M = 1000f;

    /// <summary>
    /// Min and max pairs below are inclusive limits for user-entered sizes; zero minimums allow a
    /// start or arch height of nothing.
    /// </summary>
    public const int DW_Min_Height = 1;//低碑 立面高
    public const int DW_Max_Height = 50000;//低碑 立面高
    public const int DW_Min_Width = 1;//低碑 抽面宽
    public const int DW_Max_Width = 50000;//低碑 抽面宽
    public const int DW_Min_Start_Height = 0;//低碑 起台高
    public const int DW_Max_Start_Height = 50000;//低碑 起台高
    public const int DW_Min_Gong_Height = 0;//低碑 拱高
    public const int DW_Max_Gong_Height = 50000;//低碑 拱高
    public const int DW_MenMei_Min_Height = 1;//低碑 门眉高
    public const int DW_MenMei_Max_Height = 50000;//低碑 门眉高

    /// <summary>
    /// Flat base limits; a layer must be at least 1 high while the bottom height may be 0.
    /// </summary>
    public const int PC_Min_Height = 1;//平础 一层高
    public const int PC_Max_Height = 50000;//平础 一层高
    public const int PC_Min_Start_Height = 0;//平础 底面高
    public const int PC_Max_Start_Height = 50000;//平础 底面高


    /// <summary> 平面颜色 </summary>
    public static Color default_color_plane { get; } = Color.white;
    /// <summary> 平面亮度 </summary>
    public static int default_intensity_plane { get; } = 1;
    /// <summary> 平面范围 </summary>
    public static int default_range_plane { get; } = 1;

    /// <summary> 竖面颜色 </summary>
    public static Color default_color_L { get; } = new Color(1, 205f / 255f, 107f / 255f);
    /// <summary> 竖面亮度 </summary>
    public static int default_intensity_L { get; } = 1;
    /// <summary> 竖面范围 </summary>
    public static int default_range_L { get; } = 1;

    /// <summary> 顶面颜色 </summary>
    public static Color default_color_gt { get; } = Color.white;
    /// <summary> 顶面亮度 </summary>
    public static int default_intensity_gt { get; } = 1;
    /// <summary> 顶面范围 </summary>
    public static int default_range_gt { get; } = 1;
}
