using ModelClass;
using UnityEngine;

namespace GLDraw
{
    public partial class GLDrawObj3DHouseModel
    {
        /// <summary>
        /// The cabinet (DZG) data for its editor, which shows the cabinet at the origin and
        /// unturned. The camera is reset into the cabinet's own frame to match: its position
        /// taken from the group's centre and turned back by the group's rotation, as is its
        /// forward vector in rot, so the editor opens on the same view of the cabinet.
        /// </summary>
        public FCL GetFCLOnEditorDZGAndReset(CameraData camera_data)
        {
            FCL f = GetFCLOnEditorDZG();
            if (camera_data != null && model.bounds != null)
            {
                Quaternion back = Quaternion.Inverse(Quaternion.Euler(eulerAngles));
                Vector3 center = (model.bounds.p1_ + model.bounds.p3_) / 1000.0f * 0.5f;
                camera_data.pos.Set(back * (camera_data.pos.Get() - center));
                camera_data.rot.Set(back * camera_data.rot.Get());
            }
            return f;
        }
    }
}
