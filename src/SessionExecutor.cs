/*
 * Receives the callbacks SessionClient dispatches from server frames; each one logs or does
 * nothing, except OnSessionKilled.
 */
using NativeWebSocket;
using UnityEngine;

public class SessionExecutor : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnError(Response<object> error)
    {
        Debug.Log(error.message);
    }

    public void OnRegister(Response<object> result)
    {
        Debug.Log("注册成功!");
    }

    public void OnSessionRetrived(Response<UserItem[]> result)
    {
    }

    public void OnSessionKicked(Response<object> result)
    {
    }

    /// <summary>
    /// Invoked with null from the 0x3 frame, so result must not be used; ForceQuit is called only
    /// when App.Instance is not null.
    /// </summary>
    public void OnSessionKilled(Response<object> result)
    {
        Debug.Log("被踢下线，建议退出登录");
        App.Instance?.ForceQuit();
    }

    public void OnConnectionDisconnected()
    {
        Debug.Log("网络中断，建议退出登录");
    }
}
