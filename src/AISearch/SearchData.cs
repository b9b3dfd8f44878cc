/*
 * Keeps the search history and current query for each search type, persisted as one JSON file.
 * SearchData holds one type's current query and a history ordered most recent first and capped at
 * MaxHistoryNum. SearchDataManage keeps all SearchData objects in a static dictionary keyed by
 * type.GetHashCode(). It loads that dictionary lazily from the configured path when Instance is
 * read, and rewrites the whole file after each change. Only Instance and GetSearchData load the
 * dictionary; the other methods expect it to be loaded already.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommFun;
using Config;
using ZalreRen;

namespace AISearch
{
    public class SearchData
    {
        [Newtonsoft.Json.JsonIgnore]
        public const int MaxHistoryNum = 10;

        /// <summary>
        /// 当前搜索的内容
        /// </summary>
        public string currSearch = "";
        /// <summary>
        /// 历史记录
        /// </summary>
        public List<string> history = new List<string>() ;

        /// <summary>
        /// Moves value to the front. An existing copy is removed first, then the value is inserted
        /// at index 0, and anything past MaxHistoryNum is dropped. For example, with 10 entries and
        /// a new value, Count becomes 11 and RemoveAt(10) drops the oldest; re-adding a value
        /// already present keeps Count at 10. Null or empty values are ignored.
        /// </summary>
        public void AddHistory(string value)
        {
            if(string.IsNullOrEmpty(value))
            {
                return;
            }
            if(history.Contains(value))
            {
                history.Remove(value);
            }
            history.Insert(0, value);
            // One insert adds one entry, so one removal at index MaxHistoryNum brings a list that
            // stood at the cap back to it.
            if(history.Count>MaxHistoryNum)
            {
                history.RemoveAt(MaxHistoryNum);
            }
            
        }
        /// <summary>
        /// 主动删除历史记录
        /// </summary>
        /// <param name="value"></param>
        public void DeleteHistory(string value)
        {
            // List.Remove drops only the first match; a value that is not in the list leaves it
            // unchanged.
            if (history.Contains(value))
            {
                history.Remove(value);
            }
        }
        /// <summary>
        /// 清除所有
        /// </summary>
        public void Clear()
        {
            // Replaces the list instead of clearing it, so a list obtained earlier from
            // GetSearchData keeps its old entries. currSearch is left as it is.
            history = new List<string>();
        }
    }

    public class SearchDataManage
    {
        /// <summary>
        /// Keyed by the int from type.GetHashCode(). It stays null until Init runs.
        /// </summary>
        private static Dictionary<int, SearchData> allData = null;
        private static SearchDataManage _Instance = null;
        /// <summary>
        /// The first read creates the singleton and loads allData; later reads return the same
        /// instance.
        /// </summary>
        public static SearchDataManage Instance
        {
            get
            {
                if(_Instance==null)
                {
                    _Instance = new SearchDataManage();
                }
                if (allData==null)
                {
                    Init();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Deserializes the whole dictionary if the file exists, otherwise starts with an empty
        /// one.
        /// </summary>
        private static void Init()
        {
            if(System.IO.File.Exists(CommFuns.GetFileLoadOutPath(ConfigInfo.SearchConfigPath)))
            {
                allData = JsonHelper.ConvertClass<Dictionary<int, SearchData>>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.SearchConfigPath)));
            }
            else
            {
                allData = new Dictionary<int, SearchData>();
            }
        }

        /// <summary>
        /// Serializes and writes the entire dictionary each time, not just the type that changed.
        /// </summary>
        private void Save()
        {
            var json = JsonHelper.ConvertJson(allData);
            CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(ConfigInfo.SearchConfigPath), json);
        }

        /// <summary>
        /// 获取搜索数据,历史记录
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<string> GetSearchData(SearchType type)
        {
            // Unlike the other members, this method loads the dictionary itself when needed.
            if (allData == null)
            {
                Init();
            }
            // Returns the live history list, so later Add and Delete calls show up in it. Returns
            // null if this type has no entry yet.
            if (allData.ContainsKey(type.GetHashCode()))
            {
                return allData[type.GetHashCode()].history;
            }
            return null;
        }

        /// <summary>
        /// 增加搜索记录
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        public void Add(SearchType type, string value)
        {
            // The current search is set before the empty check, so even an empty value becomes the
            // current query and is saved. Only non-empty values reach the history.
            SetCurrSearch(type, value);
            if (string.IsNullOrEmpty(value))
            {
                Save();
                return;
            }
            if (allData.ContainsKey(type.GetHashCode()))
            {
                allData[type.GetHashCode()].AddHistory(value);
            }
            else
            {
                SearchData temp = new SearchData();
                temp.AddHistory(value);
                allData.Add(type.GetHashCode(), temp);
            }
            Save();
        }

        /// <summary>
        /// Saves only when the type has an entry. SearchData.Clear empties the history but keeps
        /// currSearch.
        /// </summary>
        public void Clear(SearchType type)
        {
            if (allData.ContainsKey(type.GetHashCode()))
            {
                allData[type.GetHashCode()].Clear();
                Save();
            }
        }
        /// <summary>
        /// Empty values and unknown types return without saving.
        /// </summary>
        public void Delete(SearchType type, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            if (allData.ContainsKey(type.GetHashCode()))
            {
                allData[type.GetHashCode()].DeleteHistory(value);
                Save();
            }
        }

        /// <summary>
        /// Creates an entry for a new type, so the current query can be stored before any history
        /// exists.
        /// </summary>
        private void SetCurrSearch(SearchType type, string value)
        {
            if (allData.ContainsKey(type.GetHashCode()))
            {
                allData[type.GetHashCode()].currSearch = value;
            }
            else
            {
                allData.Add(type.GetHashCode(), new SearchData());
                allData[type.GetHashCode()].currSearch = value;
            }
        }
        /// <summary>
        /// Returns null when no entry has ever been created for this type.
        /// </summary>
        public string GetCurrSearch(SearchType type)
        {
            if (allData.ContainsKey(type.GetHashCode()))
            {
                return allData[type.GetHashCode()].currSearch;
            }
            return null;
        }
    }
}
