/*
 * Defines album request and response shapes plus two stateful helpers. AlbumImage keeps its labels
 * as a JSON string that GetLabels and SetLabels convert to and from LabelData lists, and its
 * associated materials feed ReqAlbumImage, which builds an update request from an image.
 * AlbumShoppingList holds a three-level selection (album id, image id, label id) of copied labels;
 * Add raises a label's count, and Sub lowers it and prunes empty levels. LayoutSetting keeps
 * pinned component ids, per-component positions and gallery data, and Correction drops entries
 * whose components ConfigDataManger no longer returns.
 */
using CommFun;
using ZalreRen;
using BelraDor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
namespace BelraDor
{
    /// <summary>
    /// 相册请求类
    /// </summary>
    public class ReqAlbum
    {
        /// <summary>
        /// 相册ID
        /// </summary>
        public int albumId;
        /// <summary>
        /// 分页开始
        /// </summary>
        public int start;
        /// <summary>
        /// 分页大小
        /// </summary>
        public int pagesize = 1000;
        /// <summary>
        /// 关键词搜索
        /// </summary>
        public string keywords = "";
    }
    /// <summary>
    /// 相册接收的数据
    /// </summary>
    public class AlbumData
    {
        /// <summary>
        /// 相册ID
        /// </summary>
        public int id;
        /// <summary>
        /// 相册名字
        /// </summary>
        public string name;
        /// <summary>
        /// 相册封面
        /// </summary>
        public string thumbnail;
        /// <summary>
        /// 该相册的图片总数量
        /// </summary>
        public int album_count;
        /// <summary>
        /// 是否是默认相册 不能删除相册 应该可以更改
        /// </summary>
        public bool dashboard;
        /// <summary>
        /// 是否是默认创建的相册
        /// </summary>
        public bool removable;
        /// <summary>
        /// 排序 最大排在最前面
        /// </summary>
        public int sort_id;
    }
    /// <summary>
    /// 相册删除返回数据
    /// </summary>
    public class RemoveRetData
    {

        /// <summary>
        /// 删除的相册包含的图片数量
        /// </summary>
        public int detail_removed_count;
    }
    /// <summary>
    /// 相册图片
    /// </summary>
    public class ReqAlbumImage
    {
        /// <summary>
        /// 相册ID
        /// </summary>
        public int albumId;

        /// <summary>
        /// 图片ID
        /// </summary>
        public int id;
        /// <summary>
        /// 图片名字
        /// </summary>
        public string title;
        /// <summary>
        /// 图片封面
        /// </summary>
        public string thumbnail;
        /// <summary>
        /// 图片地址
        /// </summary>
        public string url;
        /// <summary>
        /// 备注
        /// </summary>
        public string remark;
        /// <summary>
        /// 排序
        /// </summary>
        public int sort_id;
        /// <summary>
        /// 标签Json
        /// </summary>
        public string labels;
        /// <summary>
        /// 相册图片里面的素材ID
        /// </summary>
        public List<long> materialId = new List<long>();
        /// <summary>
        /// Declaring the copying constructor removes the implicit parameterless one, so this empty
        /// constructor keeps new ReqAlbumImage() possible.
        /// </summary>
        public ReqAlbumImage() { }
        /// <summary>
        /// Copies an AlbumImage field by field, with album_id becoming albumId. Thumbnail and url
        /// are replaced by what GetFileNameForUrl(true) returns for them, and materialId is rebuilt
        /// from associated; removable and album_name are not carried over.
        /// </summary>
        public ReqAlbumImage(AlbumImage data)
        {
            this.id = data.id;
            this.albumId = data.album_id;
            this.title = data.title;
            this.remark = data.remark;
            this.thumbnail = data.thumbnail.GetFileNameForUrl(true);
            this.url = data.url.GetFileNameForUrl(true);
            this.sort_id = data.sort_id;
            this.materialId = data.GetMaterial();
            this.labels = data.labels;
        }
    }

    /// <summary>
    /// 相册中的选择好的素材
    /// </summary>
    public class AlbumMaterial
    {
        /// <summary>
        /// 相册ID
        /// 选择的相册 绑定关联的ID
        /// 和素材绑定 暂时只是和相册图片绑定
        /// </summary>
        public int id;
        /// <summary>
        /// 相册图片ID
        /// </summary>
        public int image_id;
        /// <summary>
        /// 素材ID
        /// </summary>
        public long material_id;
        /// <summary>
        /// 素材封面
        /// </summary>
        public string thumbnail;
        /// <summary>
        /// 素材名字
        /// </summary>
        public string alias;
    }
    /// <summary>
    /// 相册详情数据
    /// </summary>
    public class AlbumImage
    {
        /// <summary>
        /// 图片ID
        /// </summary>
        public int id;
        /// <summary>
        /// 相册ID
        /// </summary>
        public int album_id;
        /// <summary>
        /// 相册名字
        /// </summary>
        public string album_name;
        //相册图片名字
        public string title;
        /// <summary>
        /// 图片封面
        /// </summary>
        public string thumbnail;
        /// <summary>
        /// 图片地址
        /// </summary>
        public string url;
        /// <summary>
        /// 备注信息
        /// </summary>
        public string remark;
        /// <summary>
        /// 是否可以删除
        /// </summary>
        public bool removable;
        /// <summary>
        /// 排序
        /// </summary>
        public int sort_id;

        /// <summary>
        /// 标签Json
        /// </summary>
        public string labels;
        /// <summary>
        /// 获取标签
        /// </summary>
        public List<LabelData> GetLabels()
        {
            // The list created first is overwritten at once. If ConvertClass yields null, an empty
            // list is returned instead, so callers can iterate without a null check. Edits to the
            // returned list do not reach labels until SetLabels is called.
            List<LabelData> datas = new List<LabelData>();
            datas = JsonHelper.ConvertClass<List<LabelData>>(labels);
            if (datas == null)
            {
                datas = new List<LabelData>();
            }
            return datas;
        }
        /// <summary>
        /// 设置标签数据
        /// </summary>
        /// <param name="datas"></param>
        public void SetLabels(List<LabelData> datas)
        {
            // Replaces labels with the serialized list; GetLabels later reads it back from this
            // string.
            labels = JsonHelper.ConvertJson(datas);
        }
        /// <summary>
        /// 影响的素材ID
        /// </summary>
        public List<AlbumMaterial> associated = new List<AlbumMaterial>();

        /// <summary>
        /// Collects material_id values from associated, keeps first-seen order and drops repeats.
        /// Example: ids 3, 5, 3 give [3, 5]; an empty associated list gives an empty list.
        /// </summary>
        public List<long> GetMaterial()
        {
            List<long> ids = new List<long>();
            foreach (var item in associated)
            {
                if (!ids.Contains(item.material_id))
                {
                    ids.Add(item.material_id);
                }
            }
            return ids;
        }
    }
    /// <summary>
    /// 成品柜标签数据
    /// </summary>
    public class LabelData
    {
        /// <summary>
        ///  调整标签的类名
        /// </summary>
        public long id;
        /// <summary>
        /// 标签报价
        /// </summary>
        public float price;

        /// <summary>
        /// 标签数量
        /// </summary>
        public float count;

        /// <summary>
        /// x轴
        /// </summary>
        public float x = 0.5f;
        /// <summary>
        /// y轴
        /// </summary>
        public float y = 0.5f;
        /// <summary>
        /// 名字
        /// </summary>
        public string name = "";
        /// <summary>
        /// 尺寸
        /// </summary>
        public string size = "";
        /// <summary>
        /// 备注
        /// </summary>
        public string mark = "";

        public LabelData()
        {
            // The id is the long parsed from CommFuns.GetStringForTimeForMS, and long.Parse throws
            // if that string is not numeric. This id later serves as the key in
            // AlbumShopData.shopData.
            id = long.Parse(CommFun.CommFuns.GetStringForTimeForMS());
        }
        /// <summary>
        /// Position is kept as two plain float fields, each 0.5 by default, and GetPoint rebuilds
        /// them into a Vector2.
        /// </summary>
        public void SetPoint(Vector2 pos)
        {
            x = pos.x;
            y = pos.y;
        }
        public Vector2 GetPoint()
        {
            return new Vector2(x, y);
        }
    }
    /// <summary>
    /// 成品柜报价列表信息
    /// </summary>
    public class AlbumListData
    {
        /// <summary>
        /// 报价单ID
        /// </summary>
        public long id;
        /// <summary>
        /// 报价单名字
        /// </summary>
        public string name;
        /// <summary>
        /// 客户名
        /// </summary>
        public string customerName;
        /// <summary>
        /// 客户电话
        /// </summary>
        public string phone;
        /// <summary>
        /// 添加时间
        /// </summary>
        public long add_time;
        /// <summary>
        /// 地址
        /// </summary>
        public string Address;
        /// <summary>
        /// 备注
        /// </summary>
        public string mark;
        /// <summary>
        /// 像纸类名
        /// </summary>
        public List<LabelData> data = new List<LabelData>();
    }
    /// <summary>
    /// 详细选择的采购单
    /// </summary>
    public class AlbumShoppingList
    {
        /// <summary>
        /// 收集的数据
        /// </summary>
        public Dictionary<int, Dictionary<int, AlbumShopData>> dicAlbumShop = new Dictionary<int, Dictionary<int, AlbumShopData>>();

        /// <summary>
        /// Flattens all three levels into one list of the stored label copies, whose count holds
        /// the selected quantity; order follows dictionary enumeration.
        /// </summary>
        public List<LabelData> GetLabelData()
        {
            List<LabelData> labels = new List<LabelData>();
            foreach (var item in dicAlbumShop)
            {
                foreach (var item2 in item.Value)
                {
                    foreach (var item3 in item2.Value.shopData)
                    {
                        labels.Add(item3.Value);
                    }
                }
            }
            return labels;
        }
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="_albumImage"></param>
        /// <param name="_label"></param>
        public void Add(AlbumImage _albumImage, LabelData _label)
        {
            // Upserts at three levels: album_id, then image id, then label id. An existing label
            // only has its count raised by 1. Otherwise the result of DeepCopyJson is stored with
            // count 1, so the caller's LabelData is left unchanged. The image copy is taken only
            // when its image entry is first created, so later Add calls do not refresh albumData.
            // Example: adding label 77 of image 9 in album 2 twice gives
            // dicAlbumShop[2][9].shopData[77].count == 2.
            if (dicAlbumShop.ContainsKey(_albumImage.album_id))
            {
                if (dicAlbumShop[_albumImage.album_id].ContainsKey(_albumImage.id))
                {
                    if (dicAlbumShop[_albumImage.album_id][_albumImage.id].shopData.ContainsKey(_label.id))
                    {
                        dicAlbumShop[_albumImage.album_id][_albumImage.id].shopData[_label.id].count += 1;
                    }
                    else
                    {
                        var shopLabel = _label.DeepCopyJson();
                        shopLabel.count = 1;
                        dicAlbumShop[_albumImage.album_id][_albumImage.id].shopData.Add(shopLabel.id, shopLabel);
                    }
                }
                else
                {
                    AlbumShopData _shop = new AlbumShopData();
                    var shopLabel = _label.DeepCopyJson();
                    shopLabel.count = 1;
                    _shop.shopData.Add(shopLabel.id, shopLabel);
                    _shop.albumData = _albumImage.DeepCopyJson();
                    dicAlbumShop[_albumImage.album_id].Add(_albumImage.id, _shop);
                }
            }
            else
            {
                Dictionary<int, AlbumShopData> _newAlbum = new Dictionary<int, AlbumShopData>();
                AlbumShopData _ShopData = new AlbumShopData();
                var shopLabel = _label.DeepCopyJson();
                shopLabel.count = 1;
                _ShopData.albumData = _albumImage.DeepCopyJson();
                _ShopData.shopData.Add(shopLabel.id, shopLabel);
                _newAlbum.Add(_albumImage.id, _ShopData);
                dicAlbumShop.Add(_albumImage.album_id, _newAlbum);
            }
        }
        /// <summary>
        /// 移除数据
        /// </summary>
        /// <param name="_albumImage"></param>
        /// <param name="_label"></param>
        public void Sub(AlbumImage _albumImage, LabelData _label)
        {
            // Acts only when the album, image and label entries all exist; otherwise it does
            // nothing. After decrementing, it prunes from the bottom up: a label at count 0, then
            // an image with no labels, then an album with no images. Continuing the Add example,
            // two Sub calls take count 2 to 1 to 0 and remove key 77, then 9, then 2 if album 2
            // has no other images.
            if (dicAlbumShop.ContainsKey(_albumImage.album_id) && dicAlbumShop[_albumImage.album_id].ContainsKey(_albumImage.id) && dicAlbumShop[_albumImage.album_id][_albumImage.id].shopData.ContainsKey(_label.id))
            {
                dicAlbumShop[_albumImage.album_id][_albumImage.id].shopData[_label.id].count -= 1;
                // count is a float compared with 0 exactly; steps of whole units from 1 keep it an
                // exact integer, so it does reach 0.
                if (dicAlbumShop[_albumImage.album_id][_albumImage.id].shopData[_label.id].count == 0)
                {
                    dicAlbumShop[_albumImage.album_id][_albumImage.id].shopData.Remove(_label.id);
                }
                if (dicAlbumShop[_albumImage.album_id][_albumImage.id].shopData.Count == 0)
                {
                    dicAlbumShop[_albumImage.album_id].Remove(_albumImage.id);
                }

                // Checked after the image removal, so an album emptied by this call is dropped in
                // the same call.
                if (dicAlbumShop[_albumImage.album_id].Count == 0)
                {
                    dicAlbumShop.Remove(_albumImage.album_id);
                }
            }
        }
    }

    /// <summary>
    /// 当前下标数据
    /// </summary>
    public class AlbumShopData
    {
        /// <summary>
        /// 图片数据
        /// </summary>
        public AlbumImage albumData;
        /// <summary>
        /// 下标数据
        /// </summary>
        public Dictionary<long, LabelData> shopData = new Dictionary<long, LabelData>();
    }
    /// <summary>
    /// 成品柜
    /// </summary>
    public class LayoutSetting
    {
        /// <summary>
        /// 有没有添加完成的排序数据
        /// </summary>
        /// <param name="bcs"></param>
        /// <returns></returns>
        public bool HaveOrder(List<BasicComponent> bcs)
        {
            // A null list gives false. Otherwise it returns true as soon as any non-null component
            // already has an order entry.
            if (bcs == null) return false;
            foreach (var bc in bcs)
            {
                if (bc != null && order.ContainsKey(bc.id))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 设置排序
        /// </summary>
        /// <param name="id"></param>
        /// <param name="_order"></param>
        public void SetOrder(long id, long _order)
        {
            // Insert or overwrite, so there is one position per component id.
            if (order.ContainsKey(id))
            {
                order[id] = _order;
            }
            else
            {
                order.Add(id, _order);
            }
        }
        /// <summary>
        /// 设置排序  bcs默认是排序好的
        /// </summary>
        /// <param name="bcs"></param>
        public void SetOrder(List<BasicComponent> bcs)
        {
            // Assigns 1-based positions in list order and skips null entries without using up a
            // number: [a, null, b] gives a=1, b=2. Unlike HaveOrder, a null list is not checked,
            // and the foreach throws on it.
            int count = 1;
            foreach (var bc in bcs)
            {
                if (bc != null)
                {
                    SetOrder(bc.id, count);
                    count++;
                }
            }
        }

        /// <summary>
        /// 置顶
        /// </summary>
        /// <param name="id"></param>
        public void SetTop(long id)
        {
            // Acts as a toggle: an unpinned id is inserted at index 0, so the newest pin comes
            // first, and a second call with the same id unpins it.
            if (!tops.Contains(id))
            {
                tops.Insert(0, id);
            }
            else
            {
                tops.Remove(id);
            }
        }
        /// <summary>
        /// 修正数据（避免数据出错）
        /// </summary>
        public void Correction()
        {
            //数据修正
            for (int i = tops.Count - 1; i >= 0; i--)
            {
                // Removes pinned ids whose component GetLocalComponentDicForID no longer returns;
                // the backward loop keeps a removal from skipping the next item.
                if (ConfigDataManger.Instance.GetLocalComponentDicForID(tops[i]) == null)
                {
                    tops.Remove(tops[i]);
                }
            }
            // Stale keys are gathered first and removed afterwards, because a Dictionary cannot be
            // modified while it is being enumerated.
            List<long> keys = new List<long>();
            foreach (var item in order)
            {
                if (ConfigDataManger.Instance.GetLocalComponentDicForID(item.Key) == null)
                {
                    keys.Add(item.Key);
                }
            }
            foreach (var item in keys)
            {
                if (order.ContainsKey(item))
                {
                    order.Remove(item);
                }
            }
            // galleryData runs its own Correction; the check tolerates galleryData having been set
            // to null.
            if (galleryData != null)
            {
                galleryData.Correction();
            }
        }
        /// <summary>
        /// Pinned component ids, newest first in the order SetTop inserts them.
        /// </summary>
        public List<long> tops = new List<long>();

        /// <summary>
        /// Maps each component id to its position; SetOrder(list) numbers from 1.
        /// </summary>
        public Dictionary<long, long> order = new Dictionary<long, long>();
        /// <summary>
        /// 画廊数据
        /// </summary>
        public GalleryData galleryData = new GalleryData();

    }

}
