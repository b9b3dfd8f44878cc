/*
 * Shows one task's result image, or its progress while it is generated. While a task is pending,
 * it polls the server for the result every 10 seconds through a DOTween delayed call. Polling
 * stops when the object is disabled and restarts when it is enabled again. Update animates the
 * progress: a scan phase for the first 10 seconds after created_at, then a breathing glow. On
 * success the result image is loaded once, shrunk into a small cached texture, and reused while
 * the image key is unchanged. The getters expose the result image key, or the source keys when
 * there is no result.
 */
using DG.Tweening;
using ZalreRen;
using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAIImageResultSubmit : MonoBehaviour
{
    public Action<List<string>> ActionNewBy;
    public Action<TempResultAIImageResultC> ActionFinish;
    public Action<object> ActionClickTexture;

    [SerializeField]
    private RectTransform rect;
    [SerializeField]
    private RawImage image;
    [SerializeField]
    private Button btn_me;
    [SerializeField]
    private GameObject obj_huxi;
    [SerializeField]
    private RectTransform rect_huxi_glod;
    [SerializeField]
    private GameObject obj_saomiao;
    [SerializeField]
    private RectTransform rect_saomiao_move;
    [SerializeField]
    private Text text_jindu;
    [SerializeField]
    private Text text_Failed;
    [SerializeField]
    private GameObject obj_new_by;
    [SerializeField]
    private UICheckBoxNew box_new_by;

    private TempResultAIImageResultC data;
    /// <summary>
    /// Records which result_image tex_small was made from. InitUITex compares against it to skip
    /// reloading.
    /// </summary>
    private string tex_key;
    private Texture2D tex_small;

    /// <summary>
    /// The pending delayed poll. StopLoop kills it so no more than one retry is scheduled at a
    /// time.
    /// </summary>
    private Tween tween;

    #region monobehaviour
    void Awake()
    {
        InitEvent();
    }

    void OnDestroy()
    {
        ActionNewBy = null;
        ActionClickTexture = null;
        ActionFinish = null;
        DestroyTexture();
    }

    void OnEnable()
    {
        // Restarts polling for a task that is still pending. Callbacks that arrive while the
        // object is disabled are dropped, so this is the only way the task resumes.
        if (data != null && data.GetEState() != ResultAIImageResultC.EState.Success && data.GetEState() != ResultAIImageResultC.EState.Failed)
        {
            RequestTask();
        }
    }

    void OnDisable()
    {
        StopLoop();
    }

    void Update()
    {
        if (data == null)
        {
            return;
        }

        ResultAIImageResultC.EState status = data.GetEState();
        if (status == ResultAIImageResultC.EState.Failed || status == ResultAIImageResultC.EState.Success)
        {
            obj_huxi.gameObject.SetActive(false);
            obj_saomiao.gameObject.SetActive(false);
        }
        else
        {
            //AI解析中)->(AI绘制中)->(AI生成中的呼吸光效
            //获取当前真实时间
            DateTime target_date = DateTime.Parse(data.created_at);
            DateTime now = System.DateTime.Now;
            float cha = (float)now.Subtract(target_date).TotalSeconds;
            if (cha < 10)//10秒
            {
                obj_huxi.gameObject.SetActive(false);
                obj_saomiao.gameObject.SetActive(true);
                // In the scan phase, bl rises from 0 to 1 every 1.5 seconds. For example, cha =
                // 2.0 gives bl = 0.5/1.5 ≈ 0.33, so the text shows one dot and the scan bar sits
                // at y ≈ -35.3.
                float bl = (cha % 1.5f) / 1.5f;

                text_jindu.text = "AI解析中" + GetPoints(bl);
                rect_saomiao_move.anchoredPosition = new Vector2(0, -106 * bl);
            }
            else
            {
                obj_huxi.gameObject.SetActive(true);
                obj_saomiao.gameObject.SetActive(false);
                // In the glow phase, bl cycles every 2 seconds. The alpha rises in even cycles and
                // falls in odd ones. For example, cha = 11.2 gives bl = 0.6 and cycle 5, which is
                // odd, so alpha = 0.4 and two dots show.
                float bl = (cha % 2.0f) / 2.0f;

                text_jindu.text = "AI生成中" + GetPoints(bl);

                CanvasGroup cv = rect_huxi_glod.AddMissingComponent<CanvasGroup>();
                if (cv != null)
                {
                    bool f = Mathf.FloorToInt(cha / 2.0f) % 2 == 0;
                    if (f)
                    {
                        cv.alpha = bl;
                    }
                    else
                    {
                        cv.alpha = 1 - bl;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Splits the 0–1 cycle into quarters and returns zero to three dots. Every string is padded to
    /// three characters so the text width stays steady.
    /// </summary>
    private string GetPoints(float bl)
    {
        if (bl < 0.25f)
        {
            return "   ";
        }
        else if (bl < 0.5f)
        {
            return ".  ";
        }
        else if (bl < 0.75f)
        {
            return ".. ";
        }
        return "...";
    }

    public void Init(TempResultAIImageResultC data)
    {
        this.data = data;
        InitUI();
    }
    #endregion

    #region ui
    private void InitUI()
    {
        // A null task hides the whole view. While it is inactive, OnEnable and Update do nothing
        // for it either.
        if (data == null)
        {
            gameObject.SetActive(false);
            return;
        }
        // Any poll left over from an earlier task is cancelled before this task is rendered.
        StopLoop();

        image.gameObject.SetActive(false);
        text_jindu.gameObject.SetActive(false);
        text_Failed.gameObject.SetActive(false);
        obj_new_by.SetActive(false);
        ResultAIImageResultC.EState e = data.GetEState();

        if (e == ResultAIImageResultC.EState.Success)
        {
            //进度 成功
            image.gameObject.SetActive(true);
            obj_new_by.SetActive(true);
            InitUITex();
        }
        else if (e == ResultAIImageResultC.EState.Failed)
        {
            //进度 失败
            text_Failed.gameObject.SetActive(true);
        }
        else
        {
            //进度 创建中
            text_jindu.gameObject.SetActive(true);
            // A pending task starts polling right away, so Init alone is enough to begin tracking
            // it.
            RequestTask();
        }

        box_new_by.Init(false);
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
    }

    private void DestroyTexture()
    {
        // Releases the cached small texture and whatever the RawImage currently shows, then clears
        // the key so the next InitUITex loads again.
        if (tex_small != null)
        {
            GameObject.Destroy(tex_small);
            tex_small = null;
        }
        tex_key = null;
        if (image?.texture != null)
        {
            GameObject.Destroy(image.texture);
            image.texture = null;
        }
    }

    private void InitUITex()
    {
        // The same result key reuses the cached small texture and skips a download.
        if(data.result_image == tex_key)
        {
            image.texture = tex_small;
        }
        else
        {
            DestroyTexture();
            //图片加载
            image.gameObject.AddMissingComponent<ImageLoadVisible>().
                Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(data.result_image)),
                CommFun.CommFuns.GetUrlForFileName(data.result_image),
                (tex) =>
                {
                    if (tex != null)
                    {
                        // The texture the loader passed in is scaled to the size GetSizeForRatio
                        // returns for 128 and then destroyed. Only scaled is kept, as tex_small.
                        Texture2D scaled = tex;
                        var r= CommFun.CommFuns.GetSizeForRatio(new Vector2(scaled.width, scaled.height), 128);
                        TextureScale.BilinearScaleTexture(ref scaled, Mathf.RoundToInt(r.x), Mathf.RoundToInt(r.y));
                        GameObject.Destroy(tex);
                        tex = null;

                        tex_key = data.result_image;
                        tex_small = scaled;
                        image.texture = tex_small;
                        AspectRatioFitter apr = image.gameObject.AddMissingComponent<AspectRatioFitter>();
                        apr.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
                        // The aspect fitter keeps the small image's proportions inside its parent.
                        apr.aspectRatio = scaled.width * 1.0f / scaled.height;
                    }
                });
        }
    }
    #endregion

    #region loop 一次循环，t秒后在发起请求
    private void StopLoop()
    {
        if (tween != null)
        {
            tween.Kill();
        }
    }

    private void RequestTask() 
    {
        if (data == null)
        {
            return;
        }
        StopLoop();
        
        RequestAIImageResultC re = new RequestAIImageResultC();
        re.task_no = data.task_no;

        APIRequestNew.Get().RequestAIImageResult(re, (result, b) =>
        {
            // Drops the response if the component was destroyed or disabled while the request was
            // in flight. The this == null check covers destroyed Unity objects.
            if (this == null || !isActiveAndEnabled)
            {
                return;
            }
            if (b && result != null)
            {
                ResultAIImageResultC.EState e = result.GetEState();
                if (e == ResultAIImageResultC.EState.Success)
                {
                    StopLoop();
                    // On success the server result is copied into the shared task object and the
                    // owner is told. This branch does not re-render; the view changes only when
                    // Init is called again.
                    data.Copy(result);
                    ActionFinish?.Invoke(data);
                }
                else if (e == ResultAIImageResultC.EState.Failed)
                {
                    StopLoop();
                    // A failed state from the server sets status to 3 and re-renders this view,
                    // then reports the finished task.
                    data.status = 3;
                    InitUI();
                    ActionFinish?.Invoke(data);
                }
                else
                {
                    StopLoop();
                    // A still-pending result schedules another request after 10 seconds. The true
                    // argument makes the delay ignore Time.timeScale.
                    tween = DOVirtual.DelayedCall(10f, 
                        () => 
                        {
                            RequestTask(); 
                        }, true);
                }
            }
            else
            {
                StopLoop();
                // When the request itself fails, status is set to 3 and the view re-renders, but
                // ActionFinish is not raised.
                data.status = 3;
                InitUI();
            }
        });
    }
    #endregion

    #region event
    private void InitEvent()
    {
        btn_me.onClick.AddListener(FunClickMe);
        box_new_by.ActionClick = FunActionClickNewBy;
    }

    private void FunClickMe()
    {
        // Clicks do nothing until the task has succeeded. The preview key is then the result_image
        // string.
        if (data == null || data.GetEState()!= ResultAIImageResultC.EState.Success)
        {
            return;
        }
        ActionClickTexture?.Invoke(data.result_image);
    }

    /// <summary>
    /// A reused buffer: the list handed to ActionNewBy is cleared on the next click.
    /// </summary>
    private List<string> ps = new List<string>();
    private void FunActionClickNewBy()
    {
        ps.Clear();
        if (data != null)
        {
            if (!string.IsNullOrEmpty(data.result_image))
            {
                ps.Add(data.result_image);
            }
        }
        ActionNewBy?.Invoke(ps);
    }
    #endregion

    public void GetSendTexture(ref List<object> texs)
    {
        if (data == null)
        {
            return;
        }
        if (texs == null)
        {
            texs = new List<object>();
        }

        // A succeeded task with a result image contributes only that image. In every other case,
        // the non-empty source images are used instead, in order 1 to 3.
        if (data.GetEState() == ResultAIImageResultC.EState.Success)
        {
            if (!string.IsNullOrEmpty(data.result_image))
            {
                texs.Add(data.result_image);
                return;
            }
        }

        if (!string.IsNullOrEmpty(data.source_image1))//成失败返回原图
        {
            texs.Add(data.source_image1);
        }
        if (!string.IsNullOrEmpty(data.source_image2))
        {
            texs.Add(data.source_image2);
        }
        if (!string.IsNullOrEmpty(data.source_image3))
        {
            texs.Add(data.source_image3);
        }
    }

    public void GetAllBigTexture(ref Dictionary<object, Texture2D> dic_texs, ref Dictionary<object, string> dic_des, ref List<object> keys_order)
    {
        if (data == null)
        {
            return;
        }

        if (data.GetEState() != ResultAIImageResultC.EState.Success)
        {
            return;
        }
        if (string.IsNullOrEmpty(data.result_image))
        {
            return;
        }

        if (dic_texs == null)
        {
            dic_texs = new Dictionary<object, Texture2D>();
        }
        if (dic_des == null)
        {
            dic_des = new Dictionary<object, string>();
        }
        if (keys_order == null)
        {
            keys_order = new List<object>();
        }

        // Each result key is added at most once, so calling this repeatedly or from several owners
        // does not duplicate entries. tex_small may still be null if loading has not finished.
        if (dic_texs.ContainsKey(data.result_image))
        {
            return;
        }

        dic_texs.Add(data.result_image, tex_small);
        keys_order.Add(data.result_image);
        dic_des.Add(data.result_image, data.prompt_title);
    }
}
