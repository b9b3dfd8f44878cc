// Stand-in for UnityEngine.SceneManagement: the one scene, holding the root objects (src/ only names the namespace).
namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        public string name => "Main";
        public GameObject[] GetRootGameObjects() => GameObject.s_Roots.ToArray();
    }

    public static partial class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}
