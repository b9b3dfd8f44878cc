/*
 * Holds configuration rows as raw strings, one AIClassConfigLine per row, before any parsing;
 * AIClassData later turns these into typed lookup data. Add ignores null lines and any line object
 * already in the list.
 */
using System.Collections.Generic;

namespace AI.Config
{
    public class AIClassConfig
    {
        public List<AIClassConfigLine> lines { get; private set; }
        public AIClassConfig() {
            lines = new List<AIClassConfigLine>();
        }
        public void Add(AIClassConfigLine l)
        {
            if (l == null) {
                return;
            }
            // Contains compares by reference here, because AIClassConfigLine does not override
            // Equals, so two separate lines with equal field values are both kept.
            if (lines.Contains(l)) {
                return;
            }
            lines.Add(l);
        }
    }
    public class AIClassConfigLine
    {
        // 编辑器
        public string con_key = "";
        // 视角
        public string view_key = "";
        // 判断顺序
        public string sort = "";
        public string superposition_key = "";
        // 状态
        public string state_key = "";
        // 目标类型
        public string target_type_key = "";
        // 目标成品id
        public string target_ids;
        // 目标成品目录id
        public string target_ca_ids;
        // 目标标签
        public string target_lables;
        // 推荐id
        public string recommended_ids;
        // 推荐目录id
        public string recommended_ca_ids;
        // 推荐标签
        public string recommended_lables;
        // 推荐其他
        public string recommended_other;
        // 推荐搜索
        public string recommended_search_keys;
    }
}
