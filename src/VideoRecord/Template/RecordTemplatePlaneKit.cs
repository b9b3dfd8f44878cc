/*
 * Chooses a template class from RecordTemplateType: e_plane_1 gives RecordTemplatePlaneKit1,
 * e_plane_2 gives RecordTemplatePlaneKit2, and any other type gives the base class. The type and
 * plane kits are then stored. The two subclasses add no members here.
 */
using System.Collections.Generic;
using UnityEngine;
using Model;

namespace VideoRecord.Template
{
    public class RecordTemplatePlaneKit : RecordTemplateBase
    {
        public List<NewPlaneMeshKit> target { get; private set; }

        /// <summary>
        /// Never returns null; target is stored as given, even when it is null or empty.
        /// </summary>
        public static RecordTemplatePlaneKit Get(RecordTemplateType type, List<NewPlaneMeshKit> target)
        {
            RecordTemplatePlaneKit temp = null;
            switch (type)
            {
                case RecordTemplateType.e_plane_1:
                    temp = new RecordTemplatePlaneKit1();
                    break;
                case RecordTemplateType.e_plane_2:
                    temp = new RecordTemplatePlaneKit2();
                    break;
            }
            if (temp == null)
            {
                temp = new RecordTemplatePlaneKit();
            }
            temp.SetData(type, target);
            return temp;
        }

        /// <summary>
        /// Private, so type and target can be set only through Get.
        /// </summary>
        private void SetData(RecordTemplateType type, List<NewPlaneMeshKit> target)
        {
            this.type = type;
            this.target = target;
        }
    }
    public class RecordTemplatePlaneKit1 : RecordTemplatePlaneKit
    {
    }
    public class RecordTemplatePlaneKit2 : RecordTemplatePlaneKit
    {
    }
}
