// Stand-in for NativeWebSocket: WebSocket over System.Net.WebSockets.ClientWebSocket, events queued until DispatchMessageQueue.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace NativeWebSocket
{
    public delegate void WebSocketOpenEventHandler();
    public delegate void WebSocketMessageEventHandler(byte[] data);
    public delegate void WebSocketErrorEventHandler(string errorMsg);
    public delegate void WebSocketCloseEventHandler(WebSocketCloseCode closeCode);

    public enum WebSocketState { Connecting, Open, Closing, Closed }

    public enum WebSocketCloseCode { Normal = 1000, Abnormal = 1006 }

    public partial class WebSocket
    {
        public event WebSocketOpenEventHandler OnOpen;
        public event WebSocketMessageEventHandler OnMessage;
        public event WebSocketErrorEventHandler OnError;
        public event WebSocketCloseEventHandler OnClose;

        private readonly Uri uri;
        private readonly ClientWebSocket socket = new ClientWebSocket();
        private readonly ConcurrentQueue<Action> events = new ConcurrentQueue<Action>();

        public WebSocket(string url, Dictionary<string, string> headers = null)
        {
            uri = Target(url);
            if (headers != null)
                foreach (var header in headers)
                    socket.Options.SetRequestHeader(header.Key, header.Value);
        }

        /// <summary>Like UnityWebRequest here: DESIGN_SERVICE_URL, when set, takes the host and port.</summary>
        private static Uri Target(string url)
        {
            var uri = new Uri(url);
            var service = Environment.GetEnvironmentVariable("DESIGN_SERVICE_URL");
            if (string.IsNullOrEmpty(service))
                return uri;
            var baseUri = new Uri(service);
            // NativeWebSocket itself reads no environment variable. Here only the scheme, host and
            // port of url are replaced, and its path and query are kept. An https service gives
            // wss, and any other scheme gives ws.
            return new UriBuilder(uri)
            {
                Scheme = baseUri.Scheme == "https" ? "wss" : "ws",
                Host = baseUri.Host,
                Port = baseUri.Port
            }.Uri;
        }

        public WebSocketState State
        {
            get
            {
                switch (socket.State)
                {
                    case System.Net.WebSockets.WebSocketState.None:
                    case System.Net.WebSockets.WebSocketState.Connecting:
                        return WebSocketState.Connecting;
                    case System.Net.WebSockets.WebSocketState.Open:
                        return WebSocketState.Open;
                    case System.Net.WebSockets.WebSocketState.CloseSent:
                    case System.Net.WebSockets.WebSocketState.CloseReceived:
                        return WebSocketState.Closing;
                    default:
                        return WebSocketState.Closed;
                }
            }
        }

        /// <summary>Connects, then receives until the connection ends.</summary>
        public async Task Connect()
        {
            var code = WebSocketCloseCode.Abnormal;
            try
            {
                await socket.ConnectAsync(uri, CancellationToken.None);
                events.Enqueue(() => OnOpen?.Invoke());
                var buffer = new byte[8192];
                while (socket.State == System.Net.WebSockets.WebSocketState.Open)
                {
                    using (var message = new MemoryStream())
                    {
                        WebSocketReceiveResult result;
                        do
                        {
                            result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                            message.Write(buffer, 0, result.Count);
                        } while (!result.EndOfMessage);

                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            code = WebSocketCloseCode.Normal;
                            if (socket.State == System.Net.WebSockets.WebSocketState.CloseReceived)
                                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                            break;
                        }
                        var data = message.ToArray();
                        events.Enqueue(() => OnMessage?.Invoke(data));
                    }
                }
            }
            catch (Exception e)
            {
                events.Enqueue(() => OnError?.Invoke(e.Message));
            }
            events.Enqueue(() => OnClose?.Invoke(code));
        }

        public Task Send(byte[] bytes)
        {
            // NativeWebSocket queues outgoing messages and sends them one after another. This stub
            // has no such queue and hands each call straight to ClientWebSocket.SendAsync.
            return socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Binary, true, CancellationToken.None);
        }

        /// <summary>Closes and runs the queued events, the close among them, right away.</summary>
        public async Task Close()
        {
            if (socket.State == System.Net.WebSockets.WebSocketState.Open)
            {
                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                for (int i = 0; i < 50 && socket.State != System.Net.WebSockets.WebSocketState.Closed; i++)
                    await Task.Delay(20);
            }
            DispatchMessageQueue();
        }

        public void DispatchMessageQueue()
        {
            while (events.TryDequeue(out var e))
                e();
        }
    }
}
