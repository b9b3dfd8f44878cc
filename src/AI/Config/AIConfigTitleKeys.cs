/*
 * Holds the Chinese column titles that an AI config table is read under: editor, view, check
 * order, whether matching goes on stacking once a rule is met, and state. It also covers the
 * target type with the target product's id, catalogue id and label, and the recommended id,
 * catalogue id, label, other and search entries.
 */
namespace AI.Config
{
    public static class AIConfigTitleKeys
    {
        public const string Key_Title_Con = "编辑器";

        public const string Key_Title_View = "视角";
        public const string Key_Title_Sort = "判断顺序";

        public const string Key_Title_Superposition = "满足后是否继续叠加";

        public const string Key_Title_State = "状态";

        public const string Key_Title_TargetKey = "目标类型";

        public const string Key_Title_TargetChengPinID = "目标成品id";

        public const string Key_Title_TargetChengPinCID = "目标成品目录id";

        public const string Key_Title_TargetChengPinLable = "目标成品标签";

        public const string Key_Title_RecommendedID = "推荐id";

        public const string Key_Title_RecommendedCID = "推荐目录id";

        public const string Key_Title_RecommendedLable = "推荐标签";
        public const string Key_Title_RecommendedOther = "推荐其他";

        public const string Key_Title_RecommendedSearchKey = "推荐搜索";
    }
}
