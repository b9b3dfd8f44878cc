/*
 * Builds a lookup tree from loaded configuration lines and answers queries against it. AIClassData
 * groups lines by con_key, AIClassDataCon groups them again by view_key, and AIClassDataView keeps
 * them as AIClassDataLine objects in insertion order. Each AIClassDataLine parses its raw strings
 * once, in its constructor, into numbers, lists and weighted dictionaries. A query walks the same
 * chain, con key then view key, and returns the first line whose state and target type match,
 * optionally also requiring an id, category id or label hit.
 */
using System.Collections.Generic;

#region AIClass -- AIClassData
namespace AI.Config
{
    /// <summary>
    /// Root of the lookup tree; the dictionary stays empty when config is null or when no line has
    /// a con_key.
    /// </summary>
    public class AIClassData
    {
        // 编辑器 key / 视角 key
        public Dictionary<string, AIClassDataCon> dic { get; private set; }
        public AIClassData(AIClassConfig config)
        {
            dic = new Dictionary<string, AIClassDataCon>();
            if (config == null) {
                return;
            }
            for (int i = 0; i < config.lines.Count; i++) {
                AIClassConfigLine _line = config.lines[i];
                if (_line == null) {
                    continue;
                }
                // Lines with a null or empty con_key are dropped here, and lines with an empty
                // view_key are dropped in AIClassDataCon.Add, so a query can never find them.
                string _key = _line.con_key;
                if (string.IsNullOrEmpty(_key)) {
                    continue;
                }
                // The first line for a key creates its group; later lines with the same key join
                // it in row order.
                if (!dic.ContainsKey(_key)) {
                    dic.Add(_key, new AIClassDataCon());
                }
                dic[_key].Add(_line);
            }
        }

        /// <summary>
        /// Looks up by con key and then by view key, and returns the first line in that view whose
        /// state_key and target_type_key both equal the arguments, or null when any step finds
        /// nothing. The con key and view key must not be null, because Dictionary.ContainsKey
        /// throws on a null key.
        /// </summary>
        public AIClassDataLine GetAIConfigLine(
            string AIConfigEditorConKeys, 
            string AIConfigEditorViewKeys, 
            string AIConfigTargetStateKeys, 
            string AIConfigTargetTypeKeys)
        {
            if (dic == null) {
                return null;
            }
            if (!dic.ContainsKey(AIConfigEditorConKeys)) {
                return null;
            }
            AIClassDataCon _con = dic[AIConfigEditorConKeys];
            if (_con == null) {
                return null;
            }
            return _con.GetAIConfigLine(AIConfigEditorViewKeys, AIConfigTargetStateKeys, AIConfigTargetTypeKeys);
        }
        /// <summary>
        /// Same walk as the overload above, but the chosen line must also match comid, caid or one
        /// of lables, as tested in AIClassDataLine.CheckIsTarget.
        /// </summary>
        public AIClassDataLine GetAIConfigLine(
            string AIConfigEditorConKeys, 
            string AIConfigEditorViewKeys, 
            string AIConfigTargetStateKeys, 
            string AIConfigTargetTypeKeys, 
            long comid, long caid, List<string> lables)
        {
            if (dic == null) {
                return null;
            }
            if (!dic.ContainsKey(AIConfigEditorConKeys)) {
                return null;
            }
            AIClassDataCon _con = dic[AIConfigEditorConKeys];
            if (_con == null) {
                return null;
            }
            return _con.GetAIConfigLine(AIConfigEditorViewKeys, AIConfigTargetStateKeys, AIConfigTargetTypeKeys, comid, caid, lables);
        }
    }
    public class AIClassDataCon
    {
        // AIConfigEditorViewKeys
        public Dictionary<string, AIClassDataView> dic;
        public AIClassDataCon()
        {
            dic = new Dictionary<string, AIClassDataView>();
        }
        public void Add(AIClassConfigLine l)
        {
            if (l == null) {
                return;
            }
            string key = l.view_key;
            if (string.IsNullOrEmpty(key)) {
                return;
            }
            if (!dic.ContainsKey(key)) {
                dic.Add(key, new AIClassDataView());
            }
            dic[key].Add(l);
        }
        public AIClassDataLine GetAIConfigLine(string AIConfigEditorViewKeys, string AIConfigTargetStateKeys, string AIConfigTargetTypeKeys)
        {
            if (dic == null) {
                return null;
            }
            if (!dic.ContainsKey(AIConfigEditorViewKeys)) {
                return null;
            }
            AIClassDataView _view = dic[AIConfigEditorViewKeys];
            if (_view == null) {
                return null;
            }
            return _view.GetAIConfigLine(AIConfigTargetStateKeys, AIConfigTargetTypeKeys);
        }
        public AIClassDataLine GetAIConfigLine(string AIConfigEditorViewKeys, string AIConfigTargetStateKeys, string AIConfigTargetTypeKeys, long comid, long caid, List<string> lables)
        {
            if (dic == null) {
                return null;
            }
            if (!dic.ContainsKey(AIConfigEditorViewKeys)) {
                return null;
            }
            AIClassDataView _view = dic[AIConfigEditorViewKeys];
            if (_view == null) {
                return null;
            }
            return _view.GetAIConfigLine(AIConfigTargetStateKeys, AIConfigTargetTypeKeys, comid, caid, lables);
        }
    }
    /// <summary>
    /// Leaf of the tree: every line with one con_key and view_key, kept in the order it was added.
    /// </summary>
    public class AIClassDataView
    {
        public List<AIClassDataLine> list { get; private set; }
        public AIClassDataView()
        {
            list = new List<AIClassDataLine>();
        }
        public void Add(AIClassConfigLine l)
        {
            if (l == null) {
                return;
            }
            // Parsing happens once here, so a malformed field costs nothing at query time and just
            // yields 0, false or an empty collection.
            AIClassDataLine newl = new AIClassDataLine(l);
            list.Add(newl);
        }
        public AIClassDataLine GetAIConfigLine(string AIConfigTargetStateKeys, string AIConfigTargetTypeKeys)
        {
            if (list == null) {
                return null;
            }
            // A linear scan that stops at the first match, so when several lines match, the one
            // added earliest wins.
            for (int i = 0; i < list.Count; i++) {
                if (list[i] != null) {
                    if (list[i].CheckIsTarget(AIConfigTargetStateKeys, AIConfigTargetTypeKeys)) {
                        return list[i];
                    }
                }
            }
            return null;
        }
        public AIClassDataLine GetAIConfigLine(string AIConfigTargetStateKeys, string AIConfigTargetTypeKeys, long comid, long caid, List<string> lables)
        {
            if (list == null) {
                return null;
            }
            for (int i = 0; i < list.Count; i++) {
                if (list[i] != null) {
                    if (list[i].CheckIsTarget(AIConfigTargetStateKeys, AIConfigTargetTypeKeys, comid, caid, lables)) {
                        return list[i];
                    }
                }
            }
            return null;
        }
    }
    /// <summary>
    /// One parsed configuration row. The target lists decide whether the row applies to a query.
    /// Each recommended dictionary maps a key to the int taken from 'key=number', or to
    /// int.MaxValue when the entry has no '='.
    /// </summary>
    public class AIClassDataLine
    {
        // 判断顺序
        public int sort;
        /// <summary>
        /// Parsed from superposition_key: true only for the exact text "是", false for anything
        /// else, including empty or unexpected text.
        /// </summary>
        public bool b_superposition;
        // 状态
        public string state_key = "";
        // 目标类型
        public string target_type_key = "";
        // 目标成品id
        public List<long> target_ids;
        // 目标成品目录id
        public List<long> target_ca_ids;
        // 目标标签
        public List<string> target_lables;
        // 推荐id
        public Dictionary<long,int> recommended_ids;
        // 推荐目录id
        public Dictionary<long, int> recommended_ca_ids;
        // 推荐标签
        public Dictionary<string, int> recommended_lables;
        // 推荐其他
        public string recommended_other;
        // 推荐搜索
        public Dictionary<string, int> recommended_search_keys;

        /// <summary>
        /// Expects a non-null l, because every field is read from it without a check;
        /// AIClassDataView.Add filters out nulls before calling this.
        /// </summary>
        public AIClassDataLine(AIClassConfigLine l)
        {
            sort = ParsingSort(l.sort);
            b_superposition = ParsingSuperposition(l.superposition_key);
            state_key = l.state_key;
            target_type_key = l.target_type_key;
            target_ids = ToListLong(l.target_ids);
            target_ca_ids = ToListLong(l.target_ca_ids);
            target_lables = ToListString(l.target_lables);
            recommended_ids = ToDicLong(l.recommended_ids);
            recommended_ca_ids = ToDicLong(l.recommended_ca_ids);
            recommended_lables = ToDicString(l.recommended_lables);
            recommended_other = l.recommended_other;
            recommended_search_keys = ToDicString(l.recommended_search_keys);
        }
        /// <summary>
        /// Uses ordinal, case-sensitive string equality on both keys.
        /// </summary>
        public bool CheckIsTarget(string AIConfigTargetStateKeys, string AIConfigTargetTypeKeys) {
            if (state_key == AIConfigTargetStateKeys && target_type_key == AIConfigTargetTypeKeys) {
                //满足状态和目标类型就填true
                return true;
            }
            return false;
        }
        /// <summary>
        /// After state and type match, the line applies if comid is in target_ids, or caid is in
        /// target_ca_ids, or any non-null entry of lables is in target_lables. The checks are ORed,
        /// so with target_ids [101] a comid of 101 matches whatever caid and lables are. When all
        /// three target lists are empty, the line never matches this overload.
        /// </summary>
        public bool CheckIsTarget(string AIConfigTargetStateKeys, string AIConfigTargetTypeKeys, long comid, long caid, List<string> lables)
        {
            if (state_key == AIConfigTargetStateKeys && target_type_key == AIConfigTargetTypeKeys) {
                //满足状态和目标类型才进行下面的判断
                if (target_ids != null) {
                    if (target_ids.Contains(comid)) {
                        return true;
                    }
                }
                if (target_ca_ids != null) {
                    if (target_ca_ids.Contains(caid)) {
                        return true;
                    }
                }
                if (lables != null) {
                    for (int i = 0; i < lables.Count; i++) {
                        if (lables[i] != null) {
                            if (target_lables != null) {
                                if (target_lables.Contains(lables[i])) {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Returns 0 for null, empty or non-numeric text: "3" gives 3 and "abc" gives 0, because
        /// TryParse writes 0 on failure.
        /// </summary>
        private static int ParsingSort(string s) {
            int i = 0;
            if (!string.IsNullOrEmpty(s)) {
                int.TryParse(s, out i);
            }
            return i;
        }
        private static bool ParsingSuperposition(string s)
        {
            bool b = false;
            if (!string.IsNullOrEmpty(s)) {
                // 解析 s
                if (s == "是") {
                    b = true;
                }
                else if (s == "否") {
                    b = false;
                }
            }
            return b;
        }
        /// <summary>
        /// Splits on commas and keeps only the parts that parse as long, in order and with
        /// duplicates, so "1,,x,3,1" gives [1, 3, 1]. Null input gives an empty list, never null.
        /// </summary>
        private static List<long> ToListLong(string s)
        {
            List<long> l = new List<long>();
            if (s == null) {
                return l;
            }
            string[] arrs = s.Split(',');
            if (arrs == null) {
                return l;
            }
            for (int i = 0; i < arrs.Length; i++) {
                if (string.IsNullOrEmpty(arrs[i])) {
                    continue;
                }
                long _l = 0;
                if (long.TryParse(arrs[i], out _l)) {
                    l.Add(_l);
                }
            }
            return l;
        }
        /// <summary>
        /// Keeps every non-empty comma part as it is, without trimming, so "a, b" gives "a" and "
        /// b", and " b" will not match a label "b".
        /// </summary>
        private static List<string> ToListString(string s)
        {
            List<string> l = new List<string>();
            if (s == null) {
                return l;
            }
            string[] arrs = s.Split(',');
            if (arrs == null) {
                return l;
            }
            for (int i = 0; i < arrs.Length; i++) {
                if (string.IsNullOrEmpty(arrs[i])) {
                    continue;
                }
                l.Add(arrs[i]);
            }
            return l;
        }
        /// <summary>
        /// Each comma part is either "id=weight" or a bare id. For example, "5=3,7,5=9,8=x" gives
        /// {5:3, 7:int.MaxValue}: the second 5 is ignored because the first entry for a key wins,
        /// and 8=x is dropped because its weight is not an int.
        /// </summary>
        private static Dictionary<long,int> ToDicLong(string s)
        {
            Dictionary<long, int> l = new Dictionary<long, int>();
            if (s == null) {
                return l;
            }
            string[] arrs = s.Split(',');
            if (arrs == null) {
                return l;
            }
            for (int i = 0; i < arrs.Length; i++) {
                if (string.IsNullOrEmpty(arrs[i])) {
                    continue;
                }
                string[] arrs2 = arrs[i].Split('=');
                if (arrs2 == null) {
                    continue;
                }
                // Exactly one '=' takes the weighted branch. No '=', or more than one, falls to
                // the else branch, where a part like "1=2=3" fails long parsing and is dropped.
                if (arrs2.Length == 2) {
                    long _l = 0;
                    if (long.TryParse(arrs2[0], out _l)) {
                        if (!l.ContainsKey(_l)) {
                            int _tall = 0;
                            if (int.TryParse(arrs2[1], out _tall)) {
                                l.Add(_l, _tall);
                            }
                        }
                    }
                }
                else {
                    long _l = 0;
                    if (long.TryParse(arrs[i], out _l)) {
                        if (!l.ContainsKey(_l)) {
                            l.Add(_l, int.MaxValue);
                        }
                    }
                }
            }
            return l;
        }
        /// <summary>
        /// Same format as ToDicLong, but the keys stay as text. For example, "a=2,b,a=5,c=x" gives
        /// {a:2, b:int.MaxValue}, and c=x is dropped because x is not an int.
        /// </summary>
        private static Dictionary<string, int> ToDicString(string s)
        {
            Dictionary<string, int> l = new Dictionary<string, int>();
            if (s == null) {
                return l;
            }
            string[] arrs = s.Split(',');
            if (arrs == null) {
                return l;
            }
            for (int i = 0; i < arrs.Length; i++) {
                if (string.IsNullOrEmpty(arrs[i])) {
                    continue;
                }
                string[] arrs2 = arrs[i].Split('=');
                if (arrs2 == null) {
                    continue;
                }
                if (arrs2.Length == 2) {
                    if (!l.ContainsKey(arrs2[0])) {
                        int _tall = 0;
                        if (int.TryParse(arrs2[1], out _tall)) {
                            l.Add(arrs2[0], _tall);
                        }
                    }
                }
                else {
                    // Here the whole part becomes the key, so a part with two '=' such as "d=1=2"
                    // is stored under the key "d=1=2" with int.MaxValue, unlike ToDicLong, which
                    // drops it.
                    if (!l.ContainsKey(arrs[i])) {
                        l.Add(arrs[i], int.MaxValue);
                    }
                }
            }
            return l;
        }
    }
}
#endregion
