/*
 * Describes one shop by code, numeric id and display name, as held in the entries of
 * Login.shop_list.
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
    public class Shop
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        public string shopCode;
        /// <summary>
        /// 门店id s
        /// </summary>
        public long shopId;
        /// <summary>
        /// 门店名称
        /// </summary>
        public string shopName;

    }
}
