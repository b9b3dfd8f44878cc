/*
 * Plain data holders: CabinetAttribute groups model-group lists together with a cupboard flag, and
 * CabProjectData pairs the project information with its list of cabinets.
 */
using System.Collections.Generic;
using BelraDor;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

namespace OfferQuote.Customized
{
    public class CabinetAttribute
    {
        public bool isCupboard;
        public List<List<ModelGroupCtl>> cabinets = new List<List<ModelGroupCtl>>();
    }

    public class CabProjectData 
    {
        public ProjectInformation ProjectInfo { get; set; } = new ProjectInformation("未定义","","","","","",true);
        
        public List<CabinetInfo> CabinetsList { get; set; } = new List<CabinetInfo>();

        public CabProjectData()
        {

        }

        /// <summary>
        /// 拷贝类
        /// </summary>
        /// <param name="data"></param>
        public CabProjectData(object data)
        {
            // The cast throws if the argument is not a CabProjectData. The cabinet list object is
            // shared with the source, not copied.
            CabProjectData data1 = (CabProjectData)data;
            this.ProjectInfo = data1.ProjectInfo;
            this.CabinetsList = data1.CabinetsList;
        }

        public CabProjectData(ProjectInformation projectInfo, List<CabinetInfo> cabinetsList)
        {
            this.ProjectInfo = projectInfo;
            this.CabinetsList = cabinetsList;
        }
    }
}
