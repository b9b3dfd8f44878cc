/*
 * Loads the AI configuration workbook and keeps the resulting lookup tree for the life of the
 * process. The Instance getter creates the singleton and calls Init whenever data is still null.
 * Init reads SystemConfig/AIConfig.xlsx through AIConfigExcelUtil when the file exists and
 * otherwise builds an empty AIClassData, so GetData returns non-null data once Instance has
 * returned.
 */
using System;
using ExcelDataReader;
using System.Data;

#region AIClass -- AIConfigMng
namespace AI.Config
{
    public class AIConfigMng
    {
        private AIClassData data;
        private static AIConfigMng _Instance = null;
        public static AIConfigMng Instance {
            get {
                if (_Instance == null) {
                    _Instance = new AIConfigMng();
                }
                // Init sets data on both of its branches, so it runs once; if reading the workbook
                // throws, data stays null and the next access to Instance tries again.
                if(_Instance.data == null) {
                    _Instance.Init();
                }
                return _Instance;
            }
        }
        private void Init()
        {
            if (System.IO.File.Exists(CommFun.CommFuns.GetFileLoadOutPath("SystemConfig/AIConfig.xlsx"))) {
                AIClassConfig _Config = AIConfigExcelUtil.GetDataByExcelPath(CommFun.CommFuns.GetFileLoadOutPath("SystemConfig/AIConfig.xlsx"));
                if(_Config == null) {
                    _Config = new AIClassConfig();
                }
                data = new AIClassData(_Config);
            }
            else {
                data = new AIClassData(new AIClassConfig());
            }
        }
        public AIClassData GetData()
        {
            return data;
        }
    }
}
#endregion

#region AI Excel Demo
namespace AI.Config
{
    /// <summary>
    /// Excel读取类
    /// </summary>
    public static class AIConfigExcelUtil
    {
        /// <summary>
        /// Reads only the first sheet. Row 0 is the header: each header cell's text picks which
        /// field of the line its column fills, columns with any other header are ignored, and the
        /// order of the headers does not matter. Every later row becomes one AIClassConfigLine, so
        /// a sheet with only the header yields an empty config.
        /// </summary>
        public static AIClassConfig GetDataByExcelPath(string excelFilePath)
        {
            IExcelDataReader excelReader = ExcelReaderFactory.CreateOpenXmlReader(System.IO.File.Open(excelFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read));
            DataSet result = excelReader.AsDataSet();

            AIClassConfig mList = new AIClassConfig();
            if (result.Tables.Count < 1) {
                return mList;
            }
            DataTable dt = result.Tables[0];
            if (dt.Rows.Count < 1) {
                return mList;
            }
            int rows = dt.Rows.Count;
            int columns = dt.Columns.Count;
            for (int i = 1; i < rows; i++) {
                AIClassConfigLine info = new AIClassConfigLine();
                for (int j = 0; j < columns; j++) {
                    string _cs = dt.Rows[0][j].ToString();
                    // Empty cells come back as DBNull, whose ToString gives an empty string, so a
                    // blank cell sets its field to an empty string rather than null.
                    string _cs_val = dt.Rows[i][j].ToString();
                    switch (_cs) {
                        case "编辑器": { info.con_key = _cs_val; }break;
                        case "视角": { info.view_key = _cs_val; }break;
                        case "判断顺序": { info.sort = _cs_val; } break;
                        case "满足后是否继续叠加": { info.superposition_key = _cs_val; } break;
                        case "状态": { info.state_key = _cs_val; }break;
                        case "目标类型": { info.target_type_key = _cs_val; }break;
                        case "目标成品id": { info.target_ids = _cs_val; }break;
                        case "目标成品目录id": { info.target_ca_ids = _cs_val; }break;
                        case "目标成品标签": { info.target_lables = _cs_val; }break;
                        case "推荐id": { info.recommended_ids = _cs_val; }break;
                        case "推荐目录id": { info.recommended_ca_ids = _cs_val; }break;
                        case "推荐标签": { info.recommended_lables = _cs_val; }break;
                        case "推荐其他": { info.recommended_other = _cs_val; }break;
                        case "推荐搜索": { info.recommended_search_keys = _cs_val; }break;
                    }
                }
                mList.Add(info);
            }
            return mList;
        }
    }
}
#endregion
