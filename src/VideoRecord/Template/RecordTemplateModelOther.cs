/*
 * Chooses a template class from RecordTemplateType: e_model_1 gives RecordTemplateModelOther1,
 * e_model_2 gives RecordTemplateModelOther2, and any other type gives the base class. The type and
 * model groups are then stored. The two subclasses add no members here.
 */
using System.Collections.Generic;
using UnityEngine;
using Model;

namespace VideoRecord.Template
{
    public class RecordTemplateModelOther : RecordTemplateBase
    {
        public List<ModelGroup> target { get; private set; }

        /// <summary>
        /// Never returns null; target is stored as given, even when it is null or empty.
        /// </summary>
        public static RecordTemplateModelOther Get(RecordTemplateType type, List<ModelGroup> target)
        {
            RecordTemplateModelOther temp = null;
            switch (type)
            {
                case RecordTemplateType.e_model_1:
                    temp = new RecordTemplateModelOther1();
                    break;
                case RecordTemplateType.e_model_2:
                    temp = new RecordTemplateModelOther2();
                    break;
            }
            if (temp == null)
            {
                temp = new RecordTemplateModelOther();
            }
            temp.SetData(type, target);
            return temp;
        }

        /// <summary>
        /// Private, so type and target can be set only through Get.
        /// </summary>
        private void SetData(RecordTemplateType type, List<ModelGroup> target)
        {
            this.type = type;
            this.target = target;
        }
    }
    public class RecordTemplateModelOther1 : RecordTemplateModelOther
    {
    }
    public class RecordTemplateModelOther2 : RecordTemplateModelOther
    {
    }
}
