/*
 * Displays a texture, cropped to a requested aspect ratio, above a grid of at most 15 pooled item
 * cells, and lets the user save a screenshot of the scroll area or close the view. Init crops and
 * assigns the texture, then CreateItems picks a cell scale through GetBL and GetUseNum, fills
 * cells from bricks, then areas, then extra ids, and counts the cells' load callbacks. When that
 * count reaches the number of cells, the caller's callback runs and b_isok turns true; Save and
 * Close do nothing before then. Start wires the buttons and caches rectScroll, which Save relies
 * on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class DrawCADCustomPlaneView : UIBase
{
    /// <summary>
    /// Invoked by Close just before UIMgr closes the view; set from the optional last argument of
    /// Init.
    /// </summary>
    System.Action ActionClose;
    public AspectRatioFitter arf;
    public RectTransform rectBar;
    public Button btnClose;
    public Button btnSave;
    private RectTransform rectScroll;
    public ScrollRect scrollRect;
    public RawImage image;
    public GridLayoutGroup grid;

    public UIBrickInfoItem item_prf;
    private List<UIBrickInfoItem> items;
    private List<UIBrickInfoItem> items_pool;

    public Text text_miaoshu;

    /// <summary>
    /// Set false at the start of the main Init path and true once every created cell has reported
    /// its image load; Save and Close check it.
    /// </summary>
    bool b_isok = false;

    public void Start()
    {
        items = new List<UIBrickInfoItem>();
        items_pool = new List<UIBrickInfoItem>();
        rectScroll = scrollRect.GetComponent<RectTransform>();

        InitEvent();
    }

    /// <summary>
    /// The view owns whatever texture it displays, including the cropped copy made in Init, so the
    /// texture is destroyed along with the view.
    /// </summary>
    private void OnDestroy()
    {
        if (image != null && image.texture != null)
            Destroy(image.texture);
    }

    public void Init(Texture2D t, Vector2? size, CustomPlaneDrawInfo info, System.Action callback, System.Action ActionClose = null)
    {
        this.ActionClose = ActionClose;
        // With no texture, the caller's callback runs at once and nothing else is set up; b_isok
        // is left as it was.
        if (t == null)
        {
            callback?.Invoke();
            return;
        }

        #region 判断是否需要裁剪

        // Cropping happens only when size is given and both of its components are non-zero; a
        // texture whose aspect ratio already equals the target is kept as is.
        if (size != null && size.Value.x != 0f && size.Value.y != 0f)
        {
            float wh_t = t.width * 1f / t.height;
            float wh_s = size.Value.x / size.Value.y;

            bool b_clip = false;
            int cut_width = 0;
            int cut_height = 0;

            // Wider than the target: keep the full height and cut the width to height times the
            // target ratio. For example, 1920x1080 with a square size gives 1080x1080 starting at
            // x = (1920-1080)/2 = 420.
            if (wh_t > wh_s)
            {
                b_clip = true;
                cut_width = (int)(t.height * wh_s);
                cut_height = t.height;
            }
            else if (wh_t < wh_s)
            {
                // Taller than the target: keep the full width and cut the height to width divided
                // by the target ratio. With y fixed at 0 the kept rows are the bottom ones, since
                // Unity pixel rows start at the bottom; for example, 1000x2000 with a 16:9 size
                // keeps 1000x562.
                b_clip = true;
                cut_width = t.width;
                cut_height = (int)(t.width / wh_s);
            }

            if (b_clip)
            {
                var tex = new Texture2D(cut_width, cut_height, TextureFormat.ARGB32, false);

                int x = (t.width - cut_width) / 2;
                int y = 0;

                x = Mathf.Min(x, t.width);
                // Copies the cut_width x cut_height block at (x, 0) into the new texture; Apply
                // uploads the pixels so the copy can be displayed.
                tex.SetPixels(t.GetPixels(x, y, Mathf.Min(cut_width, t.width - x), Mathf.Min(cut_height, t.height - y)));
                tex.Apply();

                // The caller's texture is destroyed once it has been copied, so the caller must
                // not use it after Init.
                Destroy(t);

                t = tex;
            }
        }


        #endregion

        b_isok = false;
        if (t != null)
        {
            // The aspect fitter follows the final texture, so after a crop it matches the
            // requested size ratio.
            arf.aspectRatio = (float)t.width / (float)t.height;
        }
        else
        {
            arf.aspectRatio = 16f / 9f;
        }
        InitUI(t);
        CreateItems(info, () => {
            callback?.Invoke();
            b_isok = true;
        });

        // Only brick entries add to the unit total; areas and extra ids contribute nothing, and
        // null entries are skipped.
        int miaoshu_all_nums = 0;
        foreach (var item in info.dic_brick_use_num)
        {

            if (item.Value != null)
            {
                miaoshu_all_nums += item.Value.unity_num;
            }
        }

        text_miaoshu.text = "总面积:" + info.all_area.ToString("0.00") + "㎡      总单元数:" + miaoshu_all_nums.ToString()+"块";
    }

    void InitUI(Texture2D t)
    {
        image.texture = t;
    }

    const float cellsize_x = 200;
    const float cellsize_y = 200;
    const float spacing_x = 80;
    const float spacing_y = 100;

    /// <summary>
    /// Counts how many cells of the given size, separated by the given gap, fit in w. It tries 1,
    /// 2, 3 and so on, and steps back one once the total overflows; it returns 1 even when a single
    /// cell does not fit. For example, with w 1000, cell 200 and gap 80, three cells take 760 and
    /// four take 1040, so the result is 3.
    /// </summary>
    int GetUseNum(float w, float cur_cellsize_x, float cur_spacing_y, int trynum)
    {
        if (cur_cellsize_x * trynum + cur_spacing_y * (trynum - 1) > w)
        {
            if (trynum <= 1)
                return trynum;
            return trynum - 1;
        }
        trynum++;

        return GetUseNum(w, cur_cellsize_x, cur_spacing_y, trynum);
    }

    /// <summary>
    /// Returns the first scale in the series 1, 0.9, 0.81 and so on at which columns times rows
    /// reaches num. For example, a 1000x600 grid with 15 cells fits 6, 8 and 8 cells at 1, 0.9 and
    /// 0.81, and 5x3 = 15 at 0.729, so 0.729 is used.
    /// </summary>
    float GetBL(float w, float h, int num, float bl)
    {
        float cur_cellsize_x = cellsize_x * bl;
        float cur_cellsize_y = cellsize_y * bl;
        float cur_spacing_x = spacing_x * bl;
        float cur_spacing_y = spacing_y * bl;

        int x_num = GetUseNum(w, cur_cellsize_x, cur_spacing_x, 1);
        int y_num = GetUseNum(h, cur_cellsize_y, cur_spacing_y, 1);

        if (x_num * y_num >= num)
            return bl;
        else
            return GetBL(w, h, num, bl * 0.9f);
    }

    /// <summary>
    /// 方案构件配置
    /// </summary>
    /// <param name="info"></param>
    void CreateItems(CustomPlaneDrawInfo info, System.Action callback)
    {
        // Earlier cells go back to the pool first, so a null or empty info still leaves the grid
        // cleared.
        ClearItems();

        if (info == null)
        {
            callback?.Invoke();
            return;
        }

        int spellOut_maxnum = 15;
        int num = info.dic_brick_use_num.Count + info.dic_hqb_model_area.Count + info.texs.Count;
        if (num == 0)
        {
            callback?.Invoke();
            return;
        }

        // Only the first 15 entries get cells. num is capped as well, so the completion count
        // compares against the cells actually created.
        if (num > spellOut_maxnum)
            num = spellOut_maxnum;

        // The scale is computed from the grid's rect as it is laid out at this moment.
        float w = grid.GetComponent<RectTransform>().rect.width;
        float h = grid.GetComponent<RectTransform>().rect.height;

        float bl = GetBL(w, h, num, 1);

        float cur_cellsize_x = cellsize_x * bl;
        float cur_cellsize_y = cellsize_y * bl;
        float cur_spacing_x = spacing_x * bl;
        float cur_spacing_y = spacing_y * bl;

        grid.cellSize = new Vector2(cur_cellsize_x, cur_cellsize_y);
        grid.spacing = new Vector2(cur_spacing_x, cur_spacing_y);

        // game_num counts cells whose image load has finished; cur_num counts cells created across
        // all three loops and enforces the limit of 15.
        int game_num = 0;
        int cur_num = 0;

        foreach (var item in info.dic_brick_use_num)
        {
            if (cur_num >= spellOut_maxnum)
            {
                break;
            }
            cur_num++;
            long id = item.Key;
            CustomPlaneDrawBrickInfo data = item.Value;

            UIBrickInfoItem go = GetItem();
            go.transform.SetParent(grid.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;

            items.Add(go);

            // Each cell reports once its thumbnail has loaded; the report that makes game_num
            // equal num fires callback, which sets b_isok.
            go.Init(cur_cellsize_x, id, data, () => {
                game_num++;
                if (game_num == num)
                    callback?.Invoke();
            });
        }

        foreach (var item in info.dic_hqb_model_area)
        {

            if (cur_num >= spellOut_maxnum)
            {
                break;
            }
            cur_num++;

            long id = item.Key;
            float data = item.Value;

            UIBrickInfoItem go = GetItem();
            go.transform.SetParent(grid.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;

            items.Add(go);

            go.InitHQB(cur_cellsize_x, id, data, () => {
                game_num++;
                if (game_num == num)
                    callback?.Invoke();
            });
        }

        for (int m = 0; m < info.texs.Count; m++)
        {
            if (cur_num >= spellOut_maxnum)
            {
                break;
            }
            cur_num++;
            long id = info.texs[m];
            UIBrickInfoItem go = GetItem();
            go.transform.SetParent(grid.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;

            items.Add(go);

            go.InitOther(cur_cellsize_x, id, () => {
                game_num++;
                if (game_num == num)
                    callback?.Invoke();
            });
        }
    }

    /// <summary>
    /// Hides each tracked cell and moves it to the pool. The i-- after RemoveAt keeps the index on
    /// the element that slid into place. Null entries, such as destroyed cells, stay in items.
    /// </summary>
    void ClearItems()
    {
        if (items == null)
            items = new List<UIBrickInfoItem>();

        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                items[i].gameObject.SetActive(false);
                items_pool.Add(items[i]);
                items.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Reuses the oldest pooled cell when one exists, otherwise instantiates item_prf. Either way
    /// the cell is returned active, and the caller parents it to the grid.
    /// </summary>
    UIBrickInfoItem GetItem()
    {
        if (items_pool == null)
            items_pool = new List<UIBrickInfoItem>();

        if (items_pool.Count > 0)
        {
            var obj = items_pool[0];
            obj.gameObject.SetActive(true);
            items_pool.RemoveAt(0);
            return obj;
        }
        else
        {
            UIBrickInfoItem go = Instantiate(item_prf);
            go.gameObject.SetActive(true);
            return go;
        }
    }

    void InitEvent()
    {
        btnClose.onClick.AddListener(Close);
        btnSave.onClick.AddListener(Save);
    }

    /// <summary>
    /// Asks for a save path first; an empty path returns before any layout changes. The bar is
    /// hidden and the scroll area stretched to the top so the capture covers it, and both are
    /// restored only inside the capture callback.
    /// </summary>
    void Save()
    {
        if (!b_isok)
            return;

        Debug.Log("editor || windowsPlayer model");
        ClientFrame.NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");
        if (string.IsNullOrEmpty(ClientFrame.NativeManager.windowsSavePath))
            return;

        rectBar.gameObject.SetActive(false);
        rectScroll.offsetMax = new Vector2(0, 0);
        //截图
        CaptureScreenCtl.Instance.CaptureScrollRect(scrollRect, 0, 0, (tex) =>
        {
            // The JPG bytes at quality 100 are handed to SaveDataToGallery; success or failure is
            // only logged.
            if (ClientFrame.NativeManager.instance.SaveDataToGallery(tex.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg"))
            {
                Debug.Log("￥￥￥￥￥出图成功");
            }
            else
            {
                Debug.Log("￥￥￥￥￥出图失败");
            }
            rectBar.gameObject.SetActive(true);
            rectScroll.offsetMax = new Vector2(0, -rectBar.rect.height);
        });
    }

    /// <summary>
    /// Ignored until loading finishes; ActionClose runs before UIMgr closes this view.
    /// </summary>
    void Close()
    {
        if (!b_isok)
            return;
        ActionClose?.Invoke();
        UIMgr.Instance.Close(nameof(DrawCADCustomPlaneView));
    }

}
