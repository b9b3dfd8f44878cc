/*
 * Groups string constants into five static classes, one for each kind of key: editor context,
 * view, superposition, recommended items and target state. Because they are const, the strings are
 * copied into every caller at compile time, so code that reads them must be rebuilt when a value
 * changes.
 */
namespace AI.Config
{
    public static class AIConfigEditorConKeys
    {
        public const string Key_House = "户型";
        public const string Key_SpellPlate = "拼板";
    }

    public static class AIConfigEditorViewKeys
    {
        public const string Key_2D = "2d";
        public const string Key_3D = "3d";
    }

    public static class AIConfigIsSuperpositionKeys
    {
        public const string Key_Yes = "是";
        public const string Key_No = "否";
    }

    public static class AIConfigRecommendedOtherKeys
    {
        public const string Key_Recommended_Model_CY = "常用模型";
        public const string Key_Recommended_Model_Put_On = "上面放得下的模型";
        public const string Key_Recommended_Model_Put_Around = "旁边放得下的模型";
        public const string Key_Recommended_Model_GL = "关联模型";
    }

    public static class AIConfigTargetStateKeys
    {
        public const string Key_Choose = "选中";
        public const string Key_Check_Is_Not = "检测没有";
        public const string Key_HouseIsClear = "场景为空";
        public const string Key_Other = "其他";
    }
}
