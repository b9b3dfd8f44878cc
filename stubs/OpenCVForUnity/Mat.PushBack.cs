// Stand-in for the OpenCV for Unity member that the cubemap-to-panorama converter calls: Mat.push_back over OpenCvSharp.

namespace OpenCVForUnity.CoreModule
{
    public partial class Mat
    {
        /// <summary>Appends the rows of mat below this one's; both need the same columns and type.</summary>
        public void push_back(Mat mat) => m.PushBack(mat.m);
    }
}
