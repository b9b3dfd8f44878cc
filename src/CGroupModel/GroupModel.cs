/*
 * Collects IDs from the component models a group holds: each non-null entry in componentModels
 * passes its textureIDs or componentIDs to DBase.AddIDs together with the caller's list by ref,
 * and null entries are skipped.
 */
using System.Data.Common;

using ServerData;
using Data.Common;

namespace CGroupModel
{
    public class GroupModel : DProjectBase
    {
        public System.Collections.Generic.List<ModelClass.ComponentModel> componentModels = new System.Collections.Generic.List<ModelClass.ComponentModel>();
        public GroupModel()
        {
            // Sets the inherited type code to 3 for every group instance.
            this.type = 3;
        }
        public override void GetTextureIDs(ref System.Collections.Generic.List<long> ids)
        {
            for (int i = 0; i < componentModels.Count; i++)
            {
                if (componentModels[i] != null)
                {
                    DBase.AddIDs(componentModels[i].textureIDs, ref ids);
                }
            }
        }
        public override void GetComponentIDs(ref System.Collections.Generic.List<long> ids)
        {
            for (int i = 0; i < componentModels.Count; i++)
            {
                if (componentModels[i] != null)
                {
                    DBase.AddIDs(componentModels[i].componentIDs, ref ids);
                }
            }
        }
    }
}
