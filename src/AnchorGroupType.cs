/// <summary>
/// The first nine values after none match AnchorPointGroupType by name and order.
/// </summary>
public enum AnchorGroupType
{
    none,
    leftup,//左上
    upcenter,//上中
    rightup,//右上
    rightcenter,//右中
    rightdown,//右下
    downcenter,//中下
    leftdown,//左下
    leftcenter,//左中
    center,//中中

    stretch_h_up, //水平横向拉伸 点为左上部
    stretch_h_center, //水平横向拉伸 点为左中部
    stretch_h_down, //水平横向拉伸 点为左下部

    /// <summary>
    /// These comments read "horizontal" for the vertical stretch values as well; go by the member
    /// names.
    /// </summary>
    stretch_v_left, //水平纵向拉伸 点为左上部
    stretch_v_center, //水平纵向拉伸 点为左中部
    stretch_v_right, //水平纵向拉伸 点为左下部

    stretch, //拉伸
}
