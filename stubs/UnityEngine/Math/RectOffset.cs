// Stand-in for UnityEngine.RectOffset: the left, right, top and bottom insets of a layout, in pixels.
using System;

namespace UnityEngine
{
    [Serializable]
    public partial class RectOffset
    {
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }
}
