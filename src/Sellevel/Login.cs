/*
 * Holds what a login returns: the session token, a share URL, the shops on offer and whether the
 * share link may be followed. The shop list starts empty rather than null, and the flag defaults
 * to true.
 */
using System.Collections.Generic;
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
    public class Login
    {
        /// <summary>
        /// token
        /// </summary>
        public string sellevel_token;

        /// <summary>
        /// 分享链接，不为空时分享链接按钮可点击
        /// </summary>
        public string shop_url;
        /// <summary>
        /// 门店列表
        /// </summary>
        public List<Shop> shop_list = new List<Shop>();
        /// <summary>
        /// 是否可以跳转分享的链接，true跳转链接的页面(默认，shop_url不为空时，该字段有值)，false不跳转链接（只跳转门店信息查看页）
        /// </summary>
        public bool open_url_status = true;
    }
}
