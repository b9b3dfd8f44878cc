using System.Collections.Generic;

namespace GLDraw
{
    /// <summary>
    /// A parent draw object that shows its child plane meshes as one group.
    /// </summary>
    public class PShowGLChild
    {
        public List<NewCustomPlaneMesh> childs { get; } = new List<NewCustomPlaneMesh>();

        /// <summary>
        /// Calls action on every child mesh of the group, in order.
        /// </summary>
        public void CallInStatisic(System.Action<NewCustomPlaneMesh> action)
        {
            if (action == null) return;
            for (int i = 0; i < childs.Count; i++)
            {
                if (childs[i] != null) action(childs[i]);
            }
        }
    }
}
