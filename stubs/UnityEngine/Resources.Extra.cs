// Stand-in for UnityEngine.Resources: a prefab with no component of its own name, built from its shipped layout alone.
namespace UnityEngine
{
    public static partial class Resources
    {
        // A prefab such as Prefab/ShotCamera: an object holding only the components its layout names.
        static GameObject LaidOut(string name, string path)
        {
            var go = new GameObject(name, typeof(RectTransform)) { m_IsAsset = true };
            GameObject.s_Roots.Remove(go);
            Lay(go, path);
            return go;
        }
    }
}
