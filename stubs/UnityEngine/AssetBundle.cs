// Stand-in for UnityEngine.AssetBundle: a bundle written as a prefab layout (the JSON that the Resources stand-in reads) holds that object; Unity's packed format is art, not read: such a bundle holds one blank placeholder object.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
        static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();
        GameObject m_Asset;

        internal static AssetBundle FromBytes(byte[] data, string name)
        {
            if (data == null || data.Length == 0) return null;
            GameObject asset = Resources.Laid(name, data);
            if (asset == null)
            {
                asset = new GameObject(name) { m_IsAsset = true };
                GameObject.s_Roots.Remove(asset);
            }
            var bundle = new AssetBundle { name = name, m_Asset = asset };
            // The same file can be loaded again here, and both bundles stay listed. Unity refuses
            // a second load of a bundle that is already loaded and returns null.
            s_Loaded.Add(bundle);
            return bundle;
        }

        public static AssetBundle LoadFromFile(string path)
            => File.Exists(path) ? FromBytes(File.ReadAllBytes(path), Path.GetFileNameWithoutExtension(path)) : null;
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var request = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
            // Done at once in this stub. Unity finishes the load over later frames.
            request.SetDoneNow();
            return request;
        }
        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (AssetBundle b in s_Loaded.ToArray()) b.Unload(unloadAllObjects);
        }

        public Object[] LoadAllAssets() => m_Asset == null ? new Object[0] : new Object[] { m_Asset };
        public T[] LoadAllAssets<T>() where T : Object => m_Asset is T t ? new[] { t } : new T[0];
        public void Unload(bool unloadAllLoadedObjects)
        {
            s_Loaded.Remove(this);
            if (unloadAllLoadedObjects && m_Asset != null) m_Asset.DestroyNow();
            m_Asset = null;
        }
    }

    public partial class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }
}
