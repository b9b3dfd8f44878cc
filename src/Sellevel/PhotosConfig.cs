/*
 * Small data shapes: a photo config identified by id, and a pairing that binds a material id to a
 * photo id.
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
    public class PhotosConfig
    {
        public long id;
    }
    public class BindData
    {
        public long material_id;
        public long photo_id;
    }
}
