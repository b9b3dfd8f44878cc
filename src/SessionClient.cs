/*
 * Keeps a WebSocket session to a server and turns its binary frames into calls on a
 * SessionExecutor added to the same GameObject. Start wires the socket events and connects, Update
 * pumps queued messages so handlers run on the main thread, and the public methods send packets of
 * a flag byte plus JSON AccountInfo. Incoming frames hold a flag byte, a code byte, a four-byte
 * length and a UTF-8 payload; the flag picks which executor callback gets the parsed Response. The
 * connected field follows open, error and close events for IsConnected.
 */
using NativeWebSocket;
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class AccountInfo
{
    [SerializeField]
    public string token = string.Empty;

    [SerializeField]
    public string phone = string.Empty;
}

public class SessionClient : MonoBehaviour
{
    public string server = "ws://203.0.113.10:8088";
    private WebSocket socket;
    private bool connected = false;

    protected SessionExecutor executor;

    // Start is called before the first frame update
    private async void Start()
    {
        // Handlers are attached before Connect is awaited so they are in place when the first
        // events arrive.
        socket = new WebSocket(server);
        executor = gameObject.AddComponent<SessionExecutor>();
        socket.OnOpen += () =>
        {
            connected = true;
        };

        socket.OnError += (e) =>
        {
            connected = false;
        };

        socket.OnClose += (e) =>
        {
            connected = false;
            if(executor != null)
            {
                executor.OnConnectionDisconnected();
            }
        };

        socket.OnMessage += (bytes) =>
        {
            if (bytes == null || bytes.Length == 0 || executor == null) return;
            // Flags 0x3 (session killed) and 0x7D (ping) are acted on from the first byte alone,
            // before any length check.
            var flag = bytes[0];
            if (flag == 0x3)
            {
                executor?.OnSessionKilled(null);
                return;
            }
            else if (flag == 0x7D)
            {
                Debug.Log("Ping");
                return;
            }
            // Shorter frames cannot hold flag, code and the four-byte length, so they are dropped.
            if (bytes.Length < 6) return;
            var code = bytes[1];
            var datas = new byte[bytes.Length - 2];
            Array.Copy(bytes, 2, datas, 0, bytes.Length - 2);
            uint lenght;
            byte[] body;
            string message;
            int errLength;
            byte[] data;
            Response<object> resultError;

            if (code > 0)
            {
                // A nonzero code marks an error frame: the length is read as an Int32 in the
                // machine's byte order, checked against the remaining bytes, and the text becomes
                // the message of a failure Response.
                errLength = BitConverter.ToInt32(datas, 0);
                if (errLength < 0 || errLength > datas.Length - 4) return;
                data = new byte[errLength];
                Array.Copy(datas, 4, data, 0, errLength);
                resultError = new Response<object>();
                resultError.status = "failure";
                resultError.message = Encoding.UTF8.GetString(data);
                executor.OnError(resultError);
                return;
            }
            else
            {
                lenght = BitConverter.ToUInt32(datas, 0);
                if (lenght > (uint)(datas.Length - 4)) return;
                // The length check above keeps the copy of lenght bytes inside datas.
                body = new byte[datas.Length - 4];
                Array.Copy(datas, 4, body, 0, (int)lenght);
                message = Encoding.UTF8.GetString(body);
            }
            Debug.LogError("json=" + message);
            // Dispatch by the flag byte, matching the flags SendPacket uses: 0 register, 4 session
            // list, 2 kick.
            switch (flag)
            {
                case 0:
                    var ret = new Response<object>();
                    JsonUtility.FromJsonOverwrite(message, ret);
                    executor.OnRegister(ret);
                    break;
                case 4:
                    Response<UserItem[]> list = new Response<UserItem[]>();
                    JsonUtility.FromJsonOverwrite(message, list);
                    executor.OnSessionRetrived(list);
                    break;
                case 2:
                    var kicked = new Response<object>();
                    JsonUtility.FromJsonOverwrite(message, kicked);
                    executor.OnSessionKicked(kicked);
                    break;
                case 3:
                    var dead = new Response<object>();
                    JsonUtility.FromJson(message, dead.GetType());
                    break;
            }

        };
        await socket.Connect();
    }

    #region public function
    public bool IsConnected
    {
        get
        {
            return connected;
        }
    }

    public string token { get; set; }

    public string account { get; set; }

    // Update is called once per frame
    void Update()
    {
        if (socket != null)
        {
            // NativeWebSocket queues received messages; dispatching here fires OnMessage on the
            // main thread once per frame.
            socket.DispatchMessageQueue();
        }
    }

    /// <summary>
    /// 注册
    /// </summary>
    public void RegisterClient()
    {
        // Silently does nothing unless the socket is open and both token and account are set; no
        // error is reported.
        if (socket == null) return;
        if (socket.State != WebSocketState.Open) return;
        if (string.IsNullOrEmpty(token)) return;
        if (string.IsNullOrEmpty(account)) return;
        var accountInfo = new AccountInfo();
        accountInfo.token = token;
        accountInfo.phone = account;
        SendPacket(accountInfo, 0x0);
    }

    /// <summary>
    /// 获取设备列表
    /// </summary>
    public void GetOnlineSessionList()
    {
        if (socket == null) return;
        if (socket.State != WebSocketState.Open) return;
        if (string.IsNullOrEmpty(token)) return;
        if (string.IsNullOrEmpty(account)) return;
        var parameter = new AccountInfo();
        parameter.token = token;
        parameter.phone = account;
        Debug.Log("parameter.phone=" + parameter.phone);
        SendPacket(parameter, 0x4); ;
    }

    /// <summary>
    /// Asks the server to kick the session named by phone and other_token, sending those instead of
    /// this client's own credentials.
    /// </summary>
    public void Kick(string phone , string other_token)
    {
        if (socket == null) return;
        if (socket.State != WebSocketState.Open) return;
        if (string.IsNullOrEmpty(other_token)) return;
        if (string.IsNullOrEmpty(phone)) return;
        var parameter = new AccountInfo();
        parameter.token = other_token;
        parameter.phone = phone;
        SendPacket(parameter, 0x02);
    }
    #endregion

    #region private function

    /// <summary>
    /// A packet is the flag byte followed by UTF-8 JSON from JsonUtility; a null parameter sends
    /// the flag alone. Callers must make sure socket is not null.
    /// </summary>
    protected void SendPacket(object parameter, byte flag = 0x0)
    {
        byte[] data = null;
        byte[] body = null;
        if(parameter != null)
        {
            string json = JsonUtility.ToJson(parameter);
            data = Encoding.UTF8.GetBytes(json);
            body = new byte[data.Length + 1];
            Array.Copy(data, 0, body, 1, data.Length);
        }
        else
        {
            body = new byte[1];
        }
        body[0] = flag;
        socket.Send(body);
    }
    #endregion


    private async void OnApplicationQuit()
    {
        Debug.Log("退出程序！");
        if (socket != null)
        {
            await socket.Close();
        }
    }
}
