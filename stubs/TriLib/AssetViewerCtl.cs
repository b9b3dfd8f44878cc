// Stand-in for TriLib (TriLibCore): the model loader hands back a GameObject named after the file it was asked to load; the model itself is not read.
using System;
using System.IO;
using UnityEngine;

namespace TriLibCore.Samples
{
    public partial class AssetViewerCtl
    {
        /// <summary>Calls back with the loaded model's root object, or null when the file is not there.</summary>
        public void LoadModelFromFile(string path, Action<GameObject> onLoad)
        {
            if (!File.Exists(path))
            {
                onLoad(null);
                return;
            }
            string name = Path.GetFileNameWithoutExtension(path);
            GameObject root = new GameObject(name);
            GameObject model = new GameObject(name);
            model.transform.SetParent(root.transform, false);
            onLoad(root);
        }
    }
}
