using UnityEngine;

/// <summary>
/// 加载模型提示; the one in the scene is Instance.
/// </summary>
public class LoadModelTip : MonoBehaviour
{
    public static LoadModelTip Instance;

    private void Awake()
    {
        Instance = this;
    }
}
