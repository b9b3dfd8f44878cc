// Stand-in for the UnityEngine members that the store packages' stand-ins need: Pose (an AR hit's position and rotation).
namespace UnityEngine
{
    public partial struct Pose
    {
        public Vector3 position;
        public Quaternion rotation;
    }
}
