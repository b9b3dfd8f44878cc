/*
 * Displays a texture above a grid holding one pooled item cell per entry of the given info, with
 * buttons to save a screenshot, close the view, or run ActionSaveCAD. The flow matches
 * DrawCADCustomPlaneView, but with no cropping and no limit on cells. Init sets the aspect ratio
 * and texture, CreateItems scales the grid through GetBL and GetUseNum, and the last cell load
 * callback runs the caller's callback and sets b_isok, which gates Save and Close. The export
 * button is not gated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class DrawCADSpellPlateView : UIBase
{
    /// <summary>
    /// Both delegates come from Init and are cleared in OnDestroy.
    /// </summary>
    public System.Action ActionClose;
    public System.Action ActionSaveCAD;
    public AspectRatioFitter arf;
    public RectTransform rectBar;
    public Button btnClose;
    public Button btnSave;
    public Button btnDCCAD;
    private RectTransform rectScroll;
    public ScrollRect scrollRect;
    public RawImage image;
    public GridLayoutGroup grid;

    public UIBrickInfoItem item_prf;
    private List<UIBrickInfoItem> items;
    private List<UIBrickInfoItem> items_pool;

    public Text text_miaoshu;

    bool b_isok = false;

    public void Start()
    {
        items = new List<UIBrickInfoItem>();
        items_pool = new List<UIBrickInfoItem>();
        rectScroll = scrollRect.GetComponent<RectTransform>();

        InitEvent();
    }

    /// <summary>
    /// Destroys the displayed texture, which the view takes over from Init's caller, and drops both
    /// delegates.
    /// </summary>
    private void OnDestroy()
    {
        if (image != null && image.texture != null)
            Destroy(image.texture);

        ActionClose = null;
        ActionSaveCAD = null;
    }

    /// <summary>
    /// A null texture is allowed: the fitter falls back to 16:9 and the image shows nothing. A null
    /// info gives an empty grid, an immediate callback and a total area of 0.00.
    /// </summary>
    public void Init(Texture2D t, CustomPlaneDrawInfo info, System.Action callback, System.Action ActionClose, System.Action ActionSaveCAD)
    {
        this.ActionClose = ActionClose;
        this.ActionSaveCAD = ActionSaveCAD;
        b_isok = false;
        if (t != null)
        {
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

        text_miaoshu.text = "总面积:" + (info != null ? info.all_area : 0).ToString("0.00") + "㎡";
    }

    void InitUI(Texture2D t)
    {
        image.texture = t;
    }

    /// <summary>
    /// Base cell size and gaps at scale 1; GetBL and CreateItems multiply all four by the same
    /// factor.
    /// </summary>
    const float cellsize_x = 200;
    const float cellsize_y = 200;
    const float spacing_x = 80;
    const float spacing_y = 150;

    /// <summary>
    /// Finds the largest count of cells with the given gap that fits in w by trying 1, 2, 3 and so
    /// on; the result is never below 1. For example, with w 600, cell 200 and gap 150, two cells
    /// take 550 and three take 900, so the result is 2.
    /// </summary>
    int GetUseNum(float w, float cur_cellsize_x, float cur_spacing_y, int trynum)
    {
        if (cur_cellsize_x * trynum + cur_spacing_y * (trynum - 1) > w)
        {
            if(trynum <= 1)
                return trynum;
            return trynum - 1;
        }
        trynum++;

        return GetUseNum(w, cur_cellsize_x, cur_spacing_y, trynum);
    }

    /// <summary>
    /// Shrinks the scale by a factor of 0.8 per step until columns times rows holds num. For
    /// example, a 1000x600 grid with 20 cells fits 6, 8 and 15 cells at 1, 0.8 and 0.64, and 7x3 =
    /// 21 at 0.512, so 0.512 is used.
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
            return GetBL(w, h, num, bl * 0.8f);
    }

    /// <summary>
    /// 方案构件配置
    /// </summary>
    /// <param name="info"></param>
    void CreateItems(CustomPlaneDrawInfo info, System.Action callback)
    {
        ClearItems();

        if (info == null)
        {
            callback?.Invoke();
            return;
        }

        // Every entry gets a cell, so num is the full total here, and a large info leads to small
        // cells.
        int num = info.dic_brick_use_num.Count + info.dic_hqb_model_area.Count + info.texs.Count;
        if (num == 0)
        {
            callback?.Invoke();
            return;
        }

        float w = grid.GetComponent<RectTransform>().rect.width;
        float h = grid.GetComponent<RectTransform>().rect.height;

        float bl = GetBL(w, h, num, 1);

        float cur_cellsize_x = cellsize_x * bl;
        float cur_cellsize_y = cellsize_y * bl;
        float cur_spacing_x = spacing_x * bl;
        float cur_spacing_y = spacing_y * bl;

        grid.cellSize = new Vector2(cur_cellsize_x, cur_cellsize_y);
        grid.spacing = new Vector2(cur_spacing_x, cur_spacing_y);

        // Counts finished image loads; callback fires when the count equals num, the number of
        // cells created below.
        int game_num = 0;

        foreach (var item in info.dic_brick_use_num)
        {
            long id = item.Key;
            CustomPlaneDrawBrickInfo data = item.Value;

            UIBrickInfoItem go = GetItem();
            go.transform.SetParent(grid.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;

            items.Add(go);

            go.Init(cur_cellsize_x, id, data, () => {
                game_num++;
                if (game_num == num)
                    callback?.Invoke();
            });
        }

        foreach (var item in info.dic_hqb_model_area)
        {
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

        // Extra ids get a cell that shows only a name and a thumbnail.
        foreach (var id in info.texs)
        {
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
    /// Returns tracked cells to the pool as hidden objects; the i-- after RemoveAt keeps the index
    /// on the element that slid into place.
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
    /// Takes a cell from the front of the pool, or instantiates item_prf when the pool is empty.
    /// </summary>
    UIBrickInfoItem GetItem()
    {
        if (items_pool == null)
            items_pool = new List<UIBrickInfoItem>();

        if(items_pool.Count > 0)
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
        btnDCCAD.onClick.AddListener(DCCAD);
    }

    /// <summary>
    /// Runs regardless of b_isok, so the export can start while cells are still loading.
    /// </summary>
    void DCCAD()
    {
        ActionSaveCAD?.Invoke();
    }

    /// <summary>
    /// Gated by b_isok and by a non-empty save path. The bar is hidden and the scroll area
    /// stretched for the capture, and both are restored in the capture callback, with the bar's
    /// height as the top offset.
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
    /// Ignored until loading finishes; ActionClose runs before UIMgr closes the view.
    /// </summary>
    void Close()
    {
        if (!b_isok)
            return;
        ActionClose?.Invoke();
        UIMgr.Instance.Close(nameof(DrawCADSpellPlateView));
    }
}
