/*
 * Request and response shapes for switching shops: the shop id with a token, and the shop URL that
 * comes back.
 */
using UnityEngine;
using Sellevel;
using Newtonsoft.Json;
using UnityEngine.Networking;
using UnityEngine.Events;
using RenderHeads.Media.AVProVideo;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using DG.Tweening;

namespace Sellevel
{
    public class ChangeShop
    {
        public long shopId;
        public string token;
    }
    public class ReqChangeShop
    {
        public string shop_url;
    }
}
