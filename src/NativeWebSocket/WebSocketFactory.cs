/*
 * Creates a WebSocket for a given URL and passes a null header dictionary to the constructor.
 */
using System.Collections.Generic;
using UnityEngine.Scripting;

namespace NativeWebSocket
{

    [Preserve]
    public static class WebSocketFactory
    {

        public static WebSocket CreateInstance(string url)
        {
            return new WebSocket(url, (Dictionary<string, string>)null);
        }

    }
}
