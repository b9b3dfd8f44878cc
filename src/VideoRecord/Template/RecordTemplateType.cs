/*
 * Templates for one-click recording, two each for house rooms, dzg, model and plane; none is 0.
 */
namespace VideoRecord.Template
{
    /// <summary>
    /// 一键录制模板类型
    /// </summary>
    public enum RecordTemplateType
    {
        none = 0,
        e_house_rooms_1,
        e_house_rooms_2,
        e_dzg_1,
        e_dzg_2,
        e_model_1,
        e_model_2,
        e_plane_1,
        e_plane_2,
    }
}
