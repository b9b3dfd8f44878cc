using System;

namespace BelraDor
{
    /// <summary>
    /// Messages between the save flow and the open scenes. A plain object, so its listeners
    /// outlive scene changes; a scene removes its handler before adding it again.
    /// </summary>
    public class MsgManger
    {
        private static MsgManger instance;
        public static MsgManger Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MsgManger();
                }
                return instance;
            }
        }

        /// <summary>
        /// A scheme was saved and became the current one.
        /// </summary>
        public event Action SaveOKAndChangeSchemeEvt;
    }
}
