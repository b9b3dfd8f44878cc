/*
 * Keeps one lazily built model root: the first GetModelRoot call builds it at the origin through
 * JsonConvertModel, and later calls return the cached root until ClearModelRoot drops the
 * reference.
 */
using ModelClass;
using UnityEngine;

internal class ModelRootManager
{
    private static ModelRootManager _instance;

    public static ModelRootManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ModelRootManager();
            }

            return _instance;
        }
    }

    private ModelGroupCtl root = null;

    public ModelGroupCtl GetModelRoot()
    {
        if (root == null)
        {
            if (JsonConvertModel.Instance != null)
            {
                root = JsonConvertModel.Instance.InitRoot(Vector3.zero, null, null, null);
            }
        }

        return root;
    }

    public void ClearModelRoot()
    {
        root = null;
    }
}
