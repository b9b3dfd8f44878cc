/*
 * MonoBehaviour marked to run in edit mode as well as play mode, exposing a waitTime of three
 * seconds in the Inspector.
 */
using UnityEngine;
using ZalreRen;
using UnityEngine.Networking;
/// <summary>
/// dng渲染中的启动
/// </summary>
[ExecuteInEditMode]
public class LaunchRenderCtl : MonoBehaviour
{
    //外部参数
    public float waitTime = 3;
    private int? startTime;


    public void Awake()
    {
    }

    public void OnDestroy()
    {
    }

    public void Init()
    {

    }

}
