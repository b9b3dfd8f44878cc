/*
 * Builds and maintains the dimension and annotation labels for a 2D wall-editing view, using the
 * state exposed by drawController: the room outline, seams, custom areas, holes and products.
 * Check runs a fixed series of passes. Each pass either returns a label group to its type-specific
 * pool or creates and positions that group. The last pass, CheckLines, turns every live label into
 * world-space line segments and dot centres, and Draw paints them with immediate-mode GL each
 * frame. The outline, hole and product labels are rebuilt only when their lists are empty, which
 * happens after a bound-size change or a guard clears them. When the user edits an input-size
 * label, its callback moves or stretches the selected areas and then raises
 * OnActionChangeHouseData. The screenshot hooks recolour labels and later restore their saved
 * colour state, so they must be called as a Before/After pair.
 */
using System;
using System.Collections.Generic;
using BelraDor;
using static Mng.Plane;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Data.House.Client;
using DrawObjs;

/// <summary>
/// The Clear* methods hand each listed label to AddPool and then empty the collection, so a label
/// is not left both displayed and pooled. The Get* methods take labels back out of the pools.
/// </summary>
public class CustomWallLable2D : CustomWallLableBase
{
    /// <summary>
    /// This is the single source of view state: control2d flags, kit geometry, hole data, bound and
    /// ruler origin. InitEvent, Draw, CheckScaleNumber and CheckLeadProduct dereference it without
    /// a null test, so it must be assigned before Init runs.
    /// </summary>
    [SerializeField] private CustomWallController drawController;
    
    /// <summary>
    /// 数据发送改变了时调用
    /// </summary>
    public Action OnActionChangeHouseData;

    #region 生成UI标签

    /// <summary>
    /// Every label cloned from a prefab is parented here. AddScaleNumber briefly detaches its
    /// TextMesh to set the world transform, then re-attaches it.
    /// </summary>
    [SerializeField] private Transform lable_parent;

    /// <summary>
    /// Cloned by GetScaleNumberUIText when scale_number_texts_pool is empty. The clones serve as
    /// the metre, 10 cm and 1 cm ruler numbers.
    /// </summary>
    [SerializeField] private TextMesh item_scale_number_prefab;

    /// <summary>
    /// Cloned by GetRoomInfoUIText when room_info_texts_pool is empty. CheckCustomOffset uses these
    /// Text instances for the per-area offset captions.
    /// </summary>
    [SerializeField] private Text item_custom_text_prefab;

    /// <summary>
    /// Cloned by GetUILableInputSize. The clones are the editable distance boxes built by
    /// AddMaginLable and AddMaginLablePX.
    /// </summary>
    [SerializeField] private UILableInputSize2D item_input_size_prefab;

    /// <summary>
    /// Cloned by GetUILableWallTextSizeOut. The clones become the outline and interior size labels
    /// that _AddWallOutSize places in text_size_outs.
    /// </summary>
    [SerializeField] private UILableWallTextSizeOut D_2D_item_wall_size_out_text_prefab;

    /// <summary>
    /// Cloned by GetUILableLead for the leader-line size labels that _AddWallOutSizeLead places in
    /// text_size_outs_lead.
    /// </summary>
    [SerializeField] private UILableLead item_lead_lable_prefab;

    /// <summary>
    /// Cloned by GetUILableText for the hole and obstacle captions in text_dws.
    /// </summary>
    [SerializeField] private UILableText item_text_lable_prefab;
    
    /// <summary>
    /// Cloned by GetUILableLeadText for the product description labels in text_product_lead.
    /// </summary>
    [SerializeField] private UILableLeadText item_lead_text_prefab;

    #region 出图时

    /// <summary>
    /// 出图时暂存的皮肤颜色组件启用状态
    /// </summary>
    private Dictionary<SkinColor, bool> dic_kin_temp = new Dictionary<SkinColor, bool>();

    /// <summary>
    /// 出图时暂存的文本颜色
    /// </summary>
    private Dictionary<object, Color> dic_text_color = new Dictionary<object, Color>();

    /// <summary>
    /// 出图时的颜色
    /// </summary>
    private static Color color_chutu = new Color(0.99607843f, 0.23137255f, 0f);

    /// <summary>
    /// 在截屏出图之前调用
    /// 暂时隐藏所有容易被出图的UI
    /// </summary>
    public void TakeUIOnCaptureScreenBeforeChuTu()
    {
        // Clearing first means that a second Before call, with no After in between, discards the
        // states saved by the earlier call.
        dic_kin_temp.Clear();
        dic_text_color.Clear();

        // The three loops below work the same way: recolour the Text on each size, leader or
        // product label, then switch off its SkinColor.
        if (text_size_outs != null)
        {
            for (int i = 0; i < text_size_outs.Count; i++)
            {
                if (text_size_outs[i] == null)
                {
                    continue;
                }

                Text text = text_size_outs[i].GetComponent<Text>();
                if (text == null)
                {
                    continue;
                }

                // The colour is assigned before the SkinColor lookup, so a label without a
                // SkinColor is still recoloured; it just has nothing recorded for restoration.
                text.color = color_chutu;
                SkinColor skin_color = text_size_outs[i].GetComponent<SkinColor>();
                if (skin_color == null)
                {
                    continue;
                }

                // Only the first sighting of a SkinColor is recorded, so if one component appears
                // in two lists, the saved value is its original flag and not the false written
                // here.
                if (!dic_kin_temp.ContainsKey(skin_color))
                {
                    dic_kin_temp.Add(skin_color,skin_color.enabled);
                    skin_color.enabled = false;
                }
            }
        }
        
        if (text_size_outs_lead != null)
        {
            for (int i = 0; i < text_size_outs_lead.Count; i++)
            {
                if (text_size_outs_lead[i] == null)
                {
                    continue;
                }

                Text text = text_size_outs_lead[i].GetComponent<Text>();
                if (text == null)
                {
                    continue;
                }

                text.color = color_chutu;
                SkinColor skin_color = text_size_outs_lead[i].GetComponent<SkinColor>();
                if (skin_color == null)
                {
                    continue;
                }

                if (!dic_kin_temp.ContainsKey(skin_color))
                {
                    dic_kin_temp.Add(skin_color,skin_color.enabled);
                    skin_color.enabled = false;
                }
            }
        }
        
        if (text_product_lead != null)
        {
            for (int i = 0; i < text_product_lead.Count; i++)
            {
                if (text_product_lead[i] == null)
                {
                    continue;
                }

                Text text = text_product_lead[i].GetComponent<Text>();
                if (text == null)
                {
                    continue;
                }

                text.color = color_chutu;
                SkinColor skin_color = text_product_lead[i].GetComponent<SkinColor>();
                if (skin_color == null)
                {
                    continue;
                }

                if (!dic_kin_temp.ContainsKey(skin_color))
                {
                    dic_kin_temp.Add(skin_color,skin_color.enabled);
                    skin_color.enabled = false;
                }
            }
        }
        
        // For the offset captions and hole captions, the colour is only recorded here and not
        // changed. The After method writes the recorded value back.
        foreach (var VARIABLE in offset_customs)
        {
            if (VARIABLE.Value == null)
            {
                continue;
            }
            
            // Dictionary.Add is used, so each Text may appear only once across offset_customs. A
            // repeated key would throw before the capture starts.
            dic_text_color.Add(VARIABLE.Value, VARIABLE.Value.color);
        }

        for (int i = 0; i < text_dws.Count; i++)
        {
            if (text_dws[i] == null)
            {
                continue;
            }
            
            dic_text_color.Add(text_dws[i],text_dws[i].GetColor());
        }
    }

    /// <summary>
    /// 在截屏出图之后调用
    /// 恢复隐藏UI
    /// </summary>
    public void TakeUIOnCaptureScreenAfterChuTu()
    {
        // For these three lists the text colour set during Before is not written back directly.
        // Each found SkinColor gets Init and then its saved enabled flag.
        if (text_size_outs != null)
        {
            for (int i = 0; i < text_size_outs.Count; i++)
            {
                if (text_size_outs[i] == null)
                {
                    continue;
                }

                SkinColor skin_color = text_size_outs[i].GetComponent<SkinColor>();
                if (skin_color == null)
                {
                    continue;
                }
                
                // Init runs for every SkinColor found on a listed label, including ones never
                // recorded in dic_kin_temp, such as labels created after Before ran.
                skin_color.Init();
                
                if (!dic_kin_temp.ContainsKey(skin_color))
                {
                    continue;
                }
                
                skin_color.enabled = dic_kin_temp[skin_color];
            }
        }
        
        if (text_size_outs_lead != null)
        {
            for (int i = 0; i < text_size_outs_lead.Count; i++)
            {
                if (text_size_outs_lead[i] == null)
                {
                    continue;
                }

                SkinColor skin_color = text_size_outs_lead[i].GetComponent<SkinColor>();
                if (skin_color == null)
                {
                    continue;
                }
                
                skin_color.Init();
                
                if (!dic_kin_temp.ContainsKey(skin_color))
                {
                    continue;
                }
                
                skin_color.enabled = dic_kin_temp[skin_color];
            }
        }
        
        if (text_product_lead != null)
        {
            for (int i = 0; i < text_product_lead.Count; i++)
            {
                if (text_product_lead[i] == null)
                {
                    continue;
                }

                SkinColor skin_color = text_product_lead[i].GetComponent<SkinColor>();
                if (skin_color == null)
                {
                    continue;
                }
                
                skin_color.Init();
                
                if (!dic_kin_temp.ContainsKey(skin_color))
                {
                    continue;
                }
                
                skin_color.enabled = dic_kin_temp[skin_color];
            }
        }
        
        // Emptied once all three lists are processed, so calling After twice restores nothing the
        // second time.
        dic_kin_temp.Clear();

        // Only captions that were recorded in Before get their colour back. A caption created
        // between Before and After keeps its current colour.
        foreach (var VARIABLE in offset_customs)
        {
            if (VARIABLE.Value == null)
            {
                continue;
            }
            
            if(!dic_text_color.ContainsKey(VARIABLE.Value))
                continue;

            VARIABLE.Value.color = dic_text_color[VARIABLE.Value];
        }
        
        for (int i = 0; i < text_dws.Count; i++)
        {
            if (text_dws[i] == null)
            {
                continue;
            }

            if (!dic_text_color.ContainsKey(text_dws[i]))
            {
                continue;
            }
            
            text_dws[i].SetColor(dic_text_color[text_dws[i]]);
        }
        
        // Clearing here pairs with the Clear at the top of Before, so no colour survives from one
        // capture into the next.
        dic_text_color.Clear();
    }
    #endregion

    #region 对象池
    /// <summary>
    /// 尺寸类的UI（池）
    /// </summary>
    private List<UILableWallTextSizeOut> text_size_pool { get; set; }
    
    /// <summary>
    /// 房间信息UI（池）
    /// </summary>
    private List<Text> room_info_texts_pool { get; set; }
    
    /// <summary>
    /// 标尺数字（池）
    /// </summary>
    private List<TextMesh> scale_number_texts_pool { get; set; }

    /// <summary>
    /// 输入框标签（池）
    /// </summary>
    private List<UILableInputSize2D> input_size_lables_pool { get; set; }

    /// <summary>
    /// Pool of hidden UILableText captions, refilled by AddPool and drained from index 0 by
    /// GetUILableText.
    /// </summary>
    private List<UILableText> text_pool { get; set; }

    /// <summary>
    /// 引导线（池）
    /// </summary>
    private List<UILableLead> lead_pool { get; set; } 
    
    /// <summary>
    /// 引导线+文本（池）
    /// </summary>
    private List<UILableLeadText> lead_text_pool { get; set; } 

    #endregion
    
    /// <summary>
    /// 尺寸标签
    /// </summary>
    public List<UILableBase> text_size_outs { get; set; }

    /// <summary>
    /// 引导线标签
    /// </summary>
    public List<UILableLead> text_size_outs_lead { get; set; }

    /// <summary>
    /// 预估产品标签
    /// </summary>
    public List<UILableLeadText> text_product_lead { get; set; }

    /// <summary>
    /// 洞标签
    /// </summary>
    public List<UILableText> text_dws { get; set; }

    /// <summary>
    /// 最外围标签
    /// </summary>
    public List<UILableBase> text_size_roots { get; set; }

    /// <summary>
    /// 自定义区域标签
    /// </summary>
    public Dictionary<CustomArea2D, List<UILableBase>> text_size_customs { get; private set; }
    
    /// <summary>
    /// 自定义区域的尺寸提示
    /// </summary>
    public Dictionary<CustomArea2D, Text> offset_customs { get; private set; }

    /// <summary>
    /// 自定义区域边距输入框标签
    /// </summary>
    public Dictionary<string, List<UILableBase>> custom_magin_labels_input { get; private set; }
    
    /// <summary>
    /// 自定义像素区域的边距输入框标签
    /// </summary>
    public Dictionary<string,List<UILableBase>> px_magin_labels_input { get; private set; }
    
    #region 标尺UI
    /// <summary>
    /// 1m标尺
    /// </summary>
    public List<TextMesh> scale_number_texts_m { get; private set; }
    
    /// <summary>
    /// 10cm标尺
    /// </summary>
    public List<TextMesh> scale_number_texts_dm { get; private set; }

    /// <summary>
    /// 1cm标尺
    /// </summary>
    public List<TextMesh> scale_number_texts_cm { get; private set; }

    #endregion

    /// <summary>
    /// Each inner list is a two-point segment in plan coordinates. CheckLines rebuilds it on every
    /// Check and DrawLableLines emits one GL line per entry.
    /// </summary>
    public List<List<Vector2>> lable_lines { get; private set; }
    
    /// <summary>
    /// Anchor points of the product leader labels. DrawLableLines fills a small 12-wedge disc
    /// around each one.
    /// </summary>
    public List<Vector2> ps { get; private set; }

    /// <summary>
    /// All pools and display collections are created here. Check, Draw and the Clear* methods
    /// iterate most of them without null tests, so Init must run first.
    /// </summary>
    protected override void Init()
    {
        text_size_pool = new List<UILableWallTextSizeOut>();
        room_info_texts_pool = new List<Text>();
        scale_number_texts_pool = new List<TextMesh>();
        input_size_lables_pool = new List<UILableInputSize2D>();
        text_pool = new List<UILableText>();
        lead_pool = new List<UILableLead>();
        lead_text_pool = new List<UILableLeadText>();
        
        text_size_roots = new List<UILableBase>();
        text_size_outs_lead = new List<UILableLead>();
        text_dws = new List<UILableText>();
        text_product_lead = new List<UILableLeadText>();
        text_size_outs = new List<UILableBase>();
        text_size_customs = new Dictionary<CustomArea2D, List<UILableBase>>();
        offset_customs = new Dictionary<CustomArea2D, Text>();

        custom_magin_labels_input = new Dictionary<string, List<UILableBase>>();
        px_magin_labels_input = new Dictionary<string,List<UILableBase>>();

        scale_number_texts_m = new List<TextMesh>();
        scale_number_texts_dm =new List<TextMesh>();
        scale_number_texts_cm = new List<TextMesh>();
        
        lable_lines = new List<List<Vector2>>();
        
        ps = new List<Vector2>();

        // Registration comes last, because a bound-size callback clears and refills the
        // collections created above.
        InitEvent();
    }

    private void OnDestroy()
    {
        // Drops external subscribers so that a destroyed label manager holds no references to
        // them.
        OnActionChangeHouseData = null;
    }

    //注册事件
    private void InitEvent()
    {
        // Plain assignment replaces whatever handler the controller held, so this instance becomes
        // the only receiver of bound-size changes.
        drawController.OnChangeBoundSize = FunOnChangeBoundSize;
    }

    //每帧调用（绘制标签大小线条）
    public override void Draw()
    {
        // Skips GL work while the 2D view is inactive. CheckLines also empties lable_lines in that
        // state.
        if (!drawController.control2d.b_active)
            return;

        DrawLableLines();
    }

    //Rate每调用一次就会执行（UI标签更新）
    public override void Check()
    {
        // Order matters. The label-building passes run first, and CheckLines runs last so that the
        // segments match the labels just created or repositioned in this same call.
        CheckCustomLines();
        
        CheckCustomOffset();

        CheckDWText();
        
        CheckScaleNumber();

        //新输入标签
        CheckCustomAreaMaginLabelsInput();
        //新输入标签
        CheckCustomPXMaginLabelsInput();
        
        CheckLines();
    }
    
    #region 对象池回收
    //清空所有的显示洞尺寸
    private void ClearDWText()
    {
        // Hands each caption back to the text pool and then empties the list. The next CheckDWText
        // that passes its guards recreates every caption.
        if (text_dws != null)
        {
            for (int i = 0; i < text_dws.Count; i++)
            {
                if (text_dws[i] != null)
                {
                    AddPool(text_dws[i]);
                }
            }

            text_dws.Clear();
        }
    }
    //清空所有的最外围标签与自定义区域标签
    private void ClearCustomLineSize()
    {
        if (text_size_roots != null)
        {
            for (int i = 0; i < text_size_roots.Count; i++)
            {
                if (text_size_roots[i] != null)
                {
                    AddPool(text_size_roots[i]);
                }
            }

            text_size_roots.Clear();
        }

        if (text_size_customs != null)
        {
            // Each area's list is pooled, and then the whole dictionary is cleared instead of
            // removing entries one by one.
            foreach (var VARIABLE in text_size_customs)
            {
                List<UILableBase> vs = VARIABLE.Value;
                for (int i = 0; i < vs.Count; i++)
                {
                    if (vs[i] != null)
                    {
                        AddPool(vs[i]);
                    }
                }
            }

            text_size_customs.Clear();
        }

        if (text_size_outs != null)
        {
            for (int i = 0; i < text_size_outs.Count; i++)
            {
                if (text_size_outs[i] != null)
                {
                    AddPool(text_size_outs[i]);
                }
            }

            text_size_outs.Clear();
        }

        if (text_size_outs_lead != null)
        {
            for (int i = 0; i < text_size_outs_lead.Count; i++)
            {
                if (text_size_outs_lead[i] != null)
                {
                    AddPool(text_size_outs_lead[i]);
                }
            }

            text_size_outs_lead.Clear();
        }
    }
    //清空所有的预估产品
    private void ClearProductLead()
    {
        // Emptying this list together with text_size_outs is what lets CheckOnOutSizeLabelsNew
        // rebuild the product labels rather than only re-stacking them.
        if (text_product_lead != null)
        {
            for (int i = 0; i < text_product_lead.Count; i++)
            {
                if (text_product_lead[i] != null)
                {
                    AddPool(text_product_lead[i]);
                }
            }

            text_product_lead.Clear();
        }
    }
    //清空自定义区域标签
    private void ClearCustomOffsets()
    {
        // No null test on the dictionary itself. Null caption values are tolerated, because
        // AddPool ignores null.
        foreach (var VARIABLE in offset_customs)
        {
            Text ui = VARIABLE.Value;
            AddPool(ui);
        }
        offset_customs.Clear();
    }
    //清空标尺UI
    private void ClearScaleNumber()
    {
        // Null lists are recreated here rather than skipped, so that CreateScaleNuimber, which
        // runs right after this, can always append to them.
        if (scale_number_texts_m == null)
        {
            scale_number_texts_m = new List<TextMesh>();
        }
        if (scale_number_texts_dm == null)
        {
            scale_number_texts_dm = new List<TextMesh>();
        }
        if (scale_number_texts_cm == null)
        {
            scale_number_texts_cm = new List<TextMesh>();
        }

        for (int i = 0; i < scale_number_texts_m.Count; i++)
        {
            TextMesh text = scale_number_texts_m[i];
            
            // Every ruler number goes back into scale_number_texts_pool. Its deactivation is done
            // inside AddPool.
            AddPool(text);
        }

        scale_number_texts_m.Clear();

        for (int i = 0; i < scale_number_texts_dm.Count; i++)
        {
            TextMesh text = scale_number_texts_dm[i];
            
            AddPool(text);
        }

        scale_number_texts_dm.Clear();

        for (int i = 0; i < scale_number_texts_cm.Count; i++)
        {
            TextMesh text = scale_number_texts_cm[i];
            
            AddPool(text);
        }

        scale_number_texts_cm.Clear();
    }
    
    private void ClearCustomAreaMaginLabelsInput()
    {
        if (custom_magin_labels_input == null)
        {
            return;
        }
        
        // Null label lists and null entries are skipped. The pooled labels keep their OnChange
        // closures until the next SetData call on reuse.
        foreach (var VARIABLE in custom_magin_labels_input)
        {
            if(VARIABLE.Value == null)
                continue;

            for (int i = 0; i < VARIABLE.Value.Count; i++)
            {
                if(VARIABLE.Value[i] == null)
                    continue;
                
                AddPool(VARIABLE.Value[i]);
            }
        }
        
        custom_magin_labels_input.Clear();
    }
    
    /// <summary>
    /// 清空自定义像素区域的边距标签
    /// </summary>
    private void ClearCustomPXMaginLabelsInput()
    {
        if (px_magin_labels_input == null)
        {
            return;
        }
        
        // Same procedure as ClearCustomAreaMaginLabelsInput, applied to the pixel-region input
        // labels.
        foreach (var VARIABLE in px_magin_labels_input)
        {
            if(VARIABLE.Value == null)
                continue;

            for (int i = 0; i < VARIABLE.Value.Count; i++)
            {
                if(VARIABLE.Value[i] == null)
                    continue;
                
                AddPool(VARIABLE.Value[i]);
            }
        }
        
        px_magin_labels_input.Clear();
    }

    /// <summary>
    /// Deactivates an object and files it in the pool for its runtime type. The first matching test
    /// in this chain wins, so the order of the is-checks decides the pool. An object of none of
    /// these types is neither deactivated nor pooled.
    /// </summary>
    private void AddPool(System.Object obj)
    {
        if (obj == null)
        {
            return;
        }
        if (obj is UILableWallTextSizeOut)
        {
            UILableWallTextSizeOut temp = obj as UILableWallTextSizeOut;
            temp.gameObject.SetActive(false);
            text_size_pool.Add(temp);
        }
        else if (obj is UILableLead)
        {
            UILableLead temp = obj as UILableLead;
            temp.gameObject.SetActive(false);
            lead_pool.Add(temp);
        }
        else if (obj is UILableLeadText)
        {
            UILableLeadText temp = obj as UILableLeadText;
            temp.gameObject.SetActive(false);
            lead_text_pool.Add(temp);
        }
        else if (obj is UILableText)
        {
            UILableText temp = obj as UILableText;
            temp.gameObject.SetActive(false);
            text_pool.Add(temp);
        }
        else if (obj is Text)
        {
            Text temp = obj as Text;
            temp.gameObject.SetActive(false);
            room_info_texts_pool.Add(temp);
        }
        else if (obj is TextMesh)
        {
            TextMesh temp = obj as TextMesh;
            temp.gameObject.SetActive(false);
            scale_number_texts_pool.Add(temp);
        }
        else if (obj is UILableInputSize2D)
        {
            UILableInputSize2D temp = obj as UILableInputSize2D;
            temp.gameObject.SetActive(false);
            input_size_lables_pool.Add(temp);
        }
    }
    
    /// <summary>
    /// Pools are used first-in first-out from index 0. A reused label comes back still inactive, so
    /// callers must call SetActive(true). A freshly instantiated one is parented under
    /// lable_parent.
    /// </summary>
    private UILableWallTextSizeOut GetUILableWallTextSizeOut()
    {
        if (text_size_pool.Count == 0)
        {
            return Instantiate(D_2D_item_wall_size_out_text_prefab, lable_parent);
        }

        UILableWallTextSizeOut ui = text_size_pool[0];
        text_size_pool.RemoveAt(0);
        return ui;
    }

    private UILableLead GetUILableLead()
    {
        if (lead_pool.Count == 0)
        {
            return Instantiate(item_lead_lable_prefab, lable_parent);
        }

        UILableLead ui = lead_pool[0];
        lead_pool.RemoveAt(0);
        return ui;
    }
    
    private UILableLeadText GetUILableLeadText()
    {
        if (lead_text_pool.Count == 0)
        {
            return Instantiate(item_lead_text_prefab, lable_parent);
        }

        UILableLeadText ui = lead_text_pool[0];
        lead_text_pool.RemoveAt(0);
        return ui;
    }
    
    
    private UILableText GetUILableText()
    {
        if (text_pool.Count == 0)
        {
            return Instantiate(item_text_lable_prefab, lable_parent);
        }

        UILableText ui = text_pool[0];
        text_pool.RemoveAt(0);
        return ui;
    }

    private Text GetRoomInfoUIText()
    {
        if (room_info_texts_pool.Count == 0)
        {
            return Instantiate(item_custom_text_prefab, lable_parent);
        }

        Text ui = room_info_texts_pool[0];
        room_info_texts_pool.RemoveAt(0);
        return ui;
    }

    private TextMesh GetScaleNumberUIText()
    {
        // This is the only getter that tolerates a null pool. It instantiates in that case too.
        if (scale_number_texts_pool == null || scale_number_texts_pool.Count == 0)
        {
            return Instantiate(item_scale_number_prefab, lable_parent);
        }

        TextMesh ui = scale_number_texts_pool[0];
        scale_number_texts_pool.RemoveAt(0);
        return ui;
    }

    private UILableInputSize2D GetUILableInputSize()
    {
        if (input_size_lables_pool.Count == 0)
        {
            return Instantiate(item_input_size_prefab, lable_parent);
        }

        UILableInputSize2D ui = input_size_lables_pool[0];
        input_size_lables_pool.RemoveAt(0);
        return ui;
    }
    #endregion

    /// <summary>
    /// Fired after a geometry edit made through an input label, so that listeners can react to the
    /// changed house data.
    /// </summary>
    private void OnChangeData()
    {
        if (OnActionChangeHouseData != null)
        {
            OnActionChangeHouseData();
        }
    }
    /// <summary>
    /// Runs when the controller reports a new bound size. Clearing these groups forces CheckDWText
    /// and CheckOnOutSizeLabelsNew to rebuild on the next Check. The ruler is rebuilt immediately.
    /// </summary>
    private void FunOnChangeBoundSize()
    {
        ClearDWText();

        ClearCustomLineSize();

        CreateScaleNuimber();
        
        ClearProductLead();
    }
    /// <summary>
    /// 主要是长线条或者宽线条作为计算尺寸线条长短的依据
    /// 返回图形范围
    /// </summary>
    /// <returns></returns>
    private float GetTargetBoundsSize()
    {
        // With any link in the chain missing, 1000 is returned so that the scale and dot-size
        // formulas still get a usable positive size.
        if (drawController == null)
        {
            return 1000f;
        }
        
        if (drawController.kit == null)
        {
            return 1000f;
        }

        if (drawController.kit.info == null)
        {
            return 1000f;
        }

        if (drawController.kit.info.template_list2 == null)
        {
            return 1000f;
        }
        
        List<Vector2> list = new List<Vector2>();
        list.AddRange(drawController.kit.info.template_list2);
        float minx = GeometryHelper.GetMinX(list);
        float maxx = GeometryHelper.GetMaxX(list);
        float miny = GeometryHelper.GetMinY(list);
        float maxy = GeometryHelper.GetMaxY(list);
        
        // The larger of the outline's width and height. For points spanning x 0..3000 and y
        // 0..2600 the result is 3000. The same value drives tick length, label scale and dot
        // radius.
        return Mathf.Max(maxx - minx,maxy - miny);
    }
    
    /// <summary>
    /// Places a product label at pos1 and adds two segments: from the anchor point to pos1, and
    /// from pos1 to pos2 under the text. The anchor goes into ps so that a dot is drawn there.
    /// </summary>
    private void AddSingeLines(UILableLeadText ui, float size)
    {
        if (ui == null)
        {
            return;
        }
        
        Vector2 o = ui.point;
        Vector2 start = ui.pos1;
        Vector2 end = ui.pos2;
        
        ui.SetScreenPos(WorldToScreenPoint_Orthographic(start));
        TakeUIItemScale(ui.transform, size);
        
        lable_lines.Add(new List<Vector2>(){o,start});
        lable_lines.Add(new List<Vector2>(){start,end});
        
        ps.Add(o);
    }

    /// <summary>
    /// Builds the same dimension line as the UILableBase overload, shifted offset_mm to the side.
    /// It then adds a leader from the line's midpoint c to c1 and along c1..c2, where the text is
    /// placed.
    /// </summary>
    private void AddSingeLines(UILableLead ui, float size)
    {
        if (ui == null)
        {
            return;
        }

        Vector2 a = ui.start;
        Vector2 b = ui.end;

        Vector2 s = b - a;
        s.Normalize();
        // A unit perpendicular to the measured span. Both endpoints are pushed along it by
        // offset_mm, so the dimension line sits beside the geometry instead of on it.
        Vector2 nv = GeometryHelper.Rotate(s, -90);
        nv.Normalize();

        a = a + nv.normalized * ui.offset_mm;
        b = b + nv.normalized * ui.offset_mm;

        Vector2 sp1 = a;
        Vector2 ds = b - sp1;
        ds.Normalize();

        Vector2 nv2 = GeometryHelper.Rotate(ds, -90);
        nv2.Normalize();

        Vector2 side = GeometryHelper.Rotate(ds, 45);
        side.Normalize();

        Vector2 side1 = GeometryHelper.Rotate(ds, -45);
        side1.Normalize();

        float len = 0;
        // Tick length scales with the room size. For size 3000 each end tick is 30 units long,
        // extending 15 on each side of the endpoint.
        float endside = size / 100f;
        float sz = size / 100f;

        Vector2 psp1 = sp1 + nv2 * len;
        Vector2 psp2 = b + nv2 * len;
        Vector2 c = (psp1 + psp2) * 0.5f;
        // pos1 and pos2 are the displaced text positions chosen by LabelsList. They get the same
        // offset as the dimension line, so the leader starts level with it.
        Vector2 c1 = ui.pos1 + nv2 * (len + ui.offset_mm);
        Vector2 c2 = ui.pos2 + nv2 * (len + ui.offset_mm);
        
        ui.SetScreenPos(WorldToScreenPoint_Orthographic(c1));
        TakeUIItemScale(ui.transform, size);

        lable_lines.Add(new List<Vector2>(){psp1,psp2});
        
        // Two perpendicular end ticks, followed by two ticks rotated 45 degrees from the line
        // direction, one at each end.
        lable_lines.Add(new List<Vector2>(){psp1+ nv2 * endside * 0.5f ,psp1- nv2 * endside * 0.5f});
        lable_lines.Add(new List<Vector2>(){psp2+ nv2 * endside * 0.5f ,psp2- nv2 * endside * 0.5f});

        lable_lines.Add(new List<Vector2>(){psp1+ side * sz * 0.5f ,psp1- side * sz * 0.5f});
        lable_lines.Add(new List<Vector2>(){psp2+ side * sz * 0.5f ,psp2- side * sz * 0.5f});
        
        lable_lines.Add(new List<Vector2>(){c,c1});
        lable_lines.Add(new List<Vector2>(){c1,c2});
    }

    /// <summary>
    /// Hole captions have no line work. They are only moved to the screen position of their centre
    /// and scaled like the other labels.
    /// </summary>
    private void AddSingeLines(UILableText ui, float size)
    {
        if (ui == null)
        {
            return;
        }
        ui.SetScreenPos(
                        WorldToScreenPoint_Orthographic(ui.pos)
                        );
        TakeUIItemScale(ui.transform, size);
    }

    /// <summary>
    /// CheckLines picks among these overloads by the list's declared element type, not the runtime
    /// type. A label in a List&lt;UILableBase&gt; always takes this path.
    /// </summary>
    private void AddSingeLines(UILableBase ui, float size)
    {
        if (ui == null)
        {
            return;
        }

        Vector2 p1 = ui.start;
        Vector2 p2 = ui.end;

        Vector2 s = p2 - p1;
        s.Normalize();
        Vector2 nv = GeometryHelper.Rotate(s, -90);
        nv.Normalize();

        p1 = p1 + nv.normalized * ui.offset_mm;
        p2 = p2 + nv.normalized * ui.offset_mm;

        Vector2 sp1 = p1;
        Vector2 ds = p2 - sp1;
        ds.Normalize();

        Vector2 nv2 = GeometryHelper.Rotate(ds, -90);
        nv2.Normalize();

        Vector2 side = GeometryHelper.Rotate(ds, 45);
        side.Normalize();

        Vector2 side1 = GeometryHelper.Rotate(ds, -45);
        side1.Normalize();

        float len = 0;
        float endside = size / 100f;
        float sz = size / 100f;

        Vector2 psp1 = sp1 + nv2 * len;
        Vector2 psp2 = p2 + nv2 * len;
        Vector2 c = (psp1 + psp2) * 0.5f;
        // The text sits at the midpoint of the offset line. It is positioned from the same plan
        // coordinates that the GL segments use, so text and line stay aligned.
        ui.SetScreenPos(WorldToScreenPoint_Orthographic(c));
        TakeUIItemScale(ui.transform, size);
        
        lable_lines.Add(new List<Vector2>(){psp1,psp2});
        
        lable_lines.Add(new List<Vector2>(){psp1+ nv2 * endside * 0.5f ,psp1- nv2 * endside * 0.5f});
        lable_lines.Add(new List<Vector2>(){psp2+ nv2 * endside * 0.5f ,psp2- nv2 * endside * 0.5f});

        lable_lines.Add(new List<Vector2>(){psp1+ side * sz * 0.5f ,psp1- side * sz * 0.5f});
        lable_lines.Add(new List<Vector2>(){psp2+ side * sz * 0.5f ,psp2- side * sz * 0.5f});
    }
    
    /// <summary>
    /// Scale is (size / 6500) * (2.3 / orthographicSize). For size 3000 and orthographicSize 2.3
    /// this gives about 0.46. At orthographicSize 0.5 it reaches about 2.12 and is capped at 1,
    /// except during chutu, when it may grow beyond 1.
    /// </summary>
    private void TakeUIItemScale(Transform tui, float size)
    {
        if (tui == null)
        {
            return;
        }

        if (camera23D == null)
        {
            return;
        }

        float camera2D_orthographicSize = camera23D.orthographicSize;

        float tri = size / 6500f;
        float zTri = 2.3f/camera2D_orthographicSize;

        float s = tri * zTri;
         
        if (!CheckIsChuTu() && s > 1)
        {
            s = 1f;
        }
        
        tui.localScale = Vector3.one  * s;
    }

    private void CheckLines()
    {
        // Both collections are emptied before the early return, so an inactive view leaves nothing
        // for DrawLableLines to paint.
        lable_lines.Clear();
        ps.Clear();

        if (!drawController.control2d.b_active)
        {
            return;
        }

        // Computed once and passed to every label, so all labels share the same scale and tick
        // length within one pass.
        float target_bounds_size = GetTargetBoundsSize();
        
        for (int i = 0; i < text_size_roots.Count; i++)
        {
            var context = text_size_roots[i];
            if (context == null)
                continue;

            AddSingeLines(context,target_bounds_size);
        }

        foreach (var VARIABLE in text_size_customs)
        {
            var custom = VARIABLE.Value;
            for (int i = 0; i < custom.Count; i++)
            {
                var context = custom[i];
                if (context == null)
                    continue;
                
                AddSingeLines(context,target_bounds_size);
            }
        }
        
        foreach (var VARIABLE in custom_magin_labels_input)
        {
            var custom = VARIABLE.Value;
            for (int i = 0; i < custom.Count; i++)
            {
                var context = custom[i];
                if (context == null)
                    continue;
                
                AddSingeLines(context,target_bounds_size);
            }
        }
        
        foreach (var VARIABLE in px_magin_labels_input)
        {
            var custom = VARIABLE.Value;
            for (int i = 0; i < custom.Count; i++)
            {
                var context = custom[i];
                if (context == null)
                    continue;
                
                AddSingeLines(context,target_bounds_size);
            }
        }

        for (int i = 0; i < text_size_outs.Count; i++)
        {
            var context = text_size_outs[i];
            if (context == null)
                continue;

            AddSingeLines(context, target_bounds_size);
        }
        for (int i = 0; i < text_dws.Count; i++)
        {
            var context = text_dws[i];
            if (context == null)
                continue;

            AddSingeLines(context,target_bounds_size);
        }
        for (int i = 0; i < text_size_outs_lead.Count; i++)
        {
            var context = text_size_outs_lead[i];
            if (context == null)
                continue;

            AddSingeLines(context,target_bounds_size);
        }
        for (int i = 0; i < text_product_lead.Count; i++)
        {
            var context = text_product_lead[i];
            if (context == null)
                continue;
            
            AddSingeLines(context,target_bounds_size);
        }
    }

    /// <summary>
    /// Runs every frame from Draw. It consumes only the lable_lines and ps lists built by the last
    /// CheckLines, and does no label layout of its own.
    /// </summary>
    private void DrawLableLines()
    {
        // The skin colour at index 3 is the normal line colour. During b_chutuing it is replaced
        // by color_chutu, matching the recoloured texts.
        Color color_2d = SkinManage.Instance.GetSkinColor(3).Value;
        
        if (drawController != null && drawController.control2d.b_chutuing)
        {
            color_2d = color_chutu;
        }
        
        // GL requires the material pass to be set before Begin. PushMatrix and PopMatrix keep this
        // drawing from altering the matrix state for later GL users.
        GL.PushMatrix();
		mat.SetPass(0);
		GL.Begin(GL.LINES);
		GL.Color(color_2d);

		for (int i = 0; i < lable_lines.Count; i++)
        {
            DrawLine_Add_Orthographic(lable_lines[i],false);
        }

		GL.End();
		
		//三角形
		GL.Begin(GL.TRIANGLES);
		GL.Color(color_2d);
        if (ps != null)
        {
            // The dot radius is 0.3% of the bound size, so a 3000-unit room gets a disc of radius
            // 9 around each product anchor.
            float temp = GetTargetBoundsSize() * 0.003f;
            for (int i = 0; i < ps.Count; i++)
            {
                Vector2 context = ps[i];
                Vector2 right = Vector2.right;
                Vector2 p1 = (context + right * temp);
                Vector2 p2 = (context + GeometryHelper.Rotate(right, 30) * temp);
                Vector2 p3 = (context + GeometryHelper.Rotate(right, 60) * temp);
                Vector2 p4 = (context + GeometryHelper.Rotate(right, 90) * temp);
                Vector2 p5 = (context + GeometryHelper.Rotate(right, 120) * temp);
                Vector2 p6 = (context + GeometryHelper.Rotate(right, 150) * temp);
                Vector2 p7 = (context + GeometryHelper.Rotate(right, 180) * temp);
                Vector2 p8 = (context + GeometryHelper.Rotate(right, 210) * temp);
                Vector2 p9 = (context + GeometryHelper.Rotate(right, 240) * temp);
                Vector2 p10 = (context + GeometryHelper.Rotate(right, 270) * temp);
                Vector2 p11 = (context + GeometryHelper.Rotate(right, 300) * temp);
                Vector2 p12 = (context + GeometryHelper.Rotate(right, 330) * temp);
                // Twelve wedges at 30-degree steps, each sharing the anchor as its apex, fill a
                // 12-sided disc.
                DrawTriangle_Add_Orthographic(context,p1,p2);
                DrawTriangle_Add_Orthographic(context,p2,p3);
                DrawTriangle_Add_Orthographic(context,p3,p4);
                DrawTriangle_Add_Orthographic(context,p4,p5);
                DrawTriangle_Add_Orthographic(context,p5,p6);
                DrawTriangle_Add_Orthographic(context,p6,p7);
                DrawTriangle_Add_Orthographic(context,p7,p8);
                DrawTriangle_Add_Orthographic(context,p8,p9);
                DrawTriangle_Add_Orthographic(context,p9,p10);
                DrawTriangle_Add_Orthographic(context,p10,p11);
                DrawTriangle_Add_Orthographic(context,p11,p12);
                DrawTriangle_Add_Orthographic(context,p12,p1);
            }
        }
		GL.End();

		GL.PopMatrix();
    }

    #region 检测流程
    /// <summary>
    /// Both fill-screen states count. CheckCustomOffset, CheckDWText and the input-label passes
    /// hide their labels while either state is active.
    /// </summary>
    private bool CheckIsFillScreen()
    {
        if (drawController == null)
        {
            return false;
        }

        if (drawController.control2d == null)
        {
            return false;
        }

        if (drawController.control2d.drawstate == Custom2DState.fill_screen)
        {
            return true;
        }

        if (drawController.control2d.drawstate == Custom2DState.fill_screen_ui)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// In label mode the outline, offset and hole labels are built, while the ruler numbers are
    /// hidden.
    /// </summary>
    private bool CheckIsLable()
    {
        if (drawController == null)
        {
            return false;
        }

        if (drawController.control2d == null)
        {
            return false;
        }

        return drawController.control2d.b_label;
    }

    private bool CheckIsChuTu()
    {
        if (drawController == null)
        {
            return false;
        }

        if (drawController.control2d == null)
        {
            return false;
        }

        return drawController.control2d.b_chutuing;
    }
    /// <summary>
    /// 是否正在截图
    /// </summary>
    /// <returns></returns>
    private bool CheckIsShoting()
    {
        if (drawController == null)
        {
            return false;
        }

        if (drawController.control2d == null)
        {
            return false;
        }

        return drawController.control2d.b_screenshots_ing;
    }
    /// <summary>
    /// 是否正在截取预览图
    /// </summary>
    /// <returns></returns>
    private bool CheckIsSaveing()
    {
        if (drawController == null)
        {
            return false;
        }

        if (drawController.control2d == null)
        {
            return false;
        }

        return drawController.control2d.b_save_ing;
    }

    private bool CheckIsTiQuing()
    {
        if (drawController == null)
        {
            return false;
        }

        if (drawController.control2d == null)
        {
            return false;
        }

        return drawController.control2d.b_tiqu_ing;
    }
    #endregion
    
    /// <summary>
    /// 自定义截面尺寸标签
    /// </summary>
    private void CheckCustomOffset()
    {
        // Every guard clears the offset captions before returning, so leaving the required state
        // removes them instead of freezing them on screen.
        if (drawController == null)
        {
            ClearCustomOffsets();
            return;
        }

        if (drawController.kit == null)
        {
            ClearCustomOffsets();
            return;
        }

        if (!drawController.control2d.b_active)
        {
            ClearCustomOffsets();
            return;
        }

        // Captions are shown while either label mode or chutu is on. Having neither hides them.
        if ((!CheckIsLable()) && (!CheckIsChuTu()))
        {
            ClearCustomOffsets();
            return;
        }

        if (CheckIsFillScreen())
        {
            ClearCustomOffsets();
            return;
        }

        if (CheckIsShoting())
        {
            ClearCustomOffsets();
            return;
        }

        List<CustomArea2D> areas = drawController.control2d.zdy_areas;
        
        //移除需要隐藏的文本
        List<CustomArea2D> temp = new List<CustomArea2D>();
        // Removal pass: an entry survives only if its area is still in zdy_areas, has a manager
        // with a label centre, and has an area of at least 0.005. All other entries are pooled and
        // removed.
        foreach (var VARIABLE in offset_customs)
        {
            CustomArea2D key = VARIABLE.Key;
            if (areas.Contains(key))
            {
                if (key.mng != null)
                {
                    if (key.mng.lable_center != null 
                        && key.mng.GetArea() >= 0.005f)
                    {
                        continue;
                    }
                }
            }
            
            temp.Add(key);
        }

        // Keys are collected first and removed afterwards, because a dictionary cannot be changed
        // while it is being enumerated.
        for (int i = 0; i < temp.Count; i++)
        {
            Text context = offset_customs[temp[i]];
            AddPool(context);
            offset_customs.Remove(temp[i]);
        }

        // Creation pass: captions are added only for areas without an entry, with area at least
        // 0.005, a label centre and a non-zero offset. An existing entry keeps the text it was
        // created with.
        for (int i = 0; i < areas.Count; i++)
        {
            CustomArea2D context = areas[i];

            if (context == null)
                continue;

            if(context.data == null)
                continue;

            if(context.mng.GetArea() < 0.005f)
                continue;

            if (offset_customs.ContainsKey(context))
            {
                continue;
            }

            CustomPlaneMesh custom = context.mng;

            if (custom == null)
                continue;

            if (custom.lable_center == null)
            {
                continue;
            }
            
            if (custom.offset == 0)
            {
                continue;
            }

            Text new_offset_text = GetRoomInfoUIText();
            // The prefix depends on the sign and the magnitude comes from Mathf.Abs. An offset of
            // -12 produces the second prefix followed by "12mm".
            new_offset_text.text = (custom.offset>=0 ? "凸:" : "凹") + Mathf.Abs(custom.offset)+"mm";
            // Turns a literal backslash-n sequence into a real line break.
            new_offset_text.text = new_offset_text.text.Replace("\\n", "\n");
            new_offset_text.transform.localScale = Vector3.one;
            new_offset_text.gameObject.SetActive(true);
            // Moving to the last sibling index draws the caption after its siblings under the same
            // parent.
            new_offset_text.transform.SetSiblingIndex(new_offset_text.transform.parent.childCount);
            offset_customs.Add(context, new_offset_text);
        }

        float context_tri = GetTargetBoundsSize();
        // The positioning pass runs on every Check, so the captions follow zoom and pan even
        // though their text is fixed.
        foreach (var VARIABLE in offset_customs)
        {
            Text context_offset = VARIABLE.Value;
            if (context_offset == null)
            {
                continue;
            }

            if (VARIABLE.Key == null)
            {
                continue;
            }

            CustomPlaneMesh custom = VARIABLE.Key.mng;
            if (custom == null)
            {
                continue;
            }

            if (custom.lable_center == null)
            {
                continue;
            }
            
            Vector2 r = custom.lable_center.Value;
            Vector2 p = (WorldToScreenPoint_Orthographic(r));
            context_offset.GetComponent<RectTransform>().anchoredPosition = UILableBase.CoverScreenPos(p);
            TakeUIItemScale(context_offset.transform, context_tri);
        }
    }
    //洞的尺寸标签
    private void CheckDWText()
    {
        // Same guard chain as CheckCustomOffset, plus a hole-data check. Failing any of them pools
        // every hole caption.
        if (drawController == null)
        {
            ClearDWText();
            return;
        }
        
        if (drawController.kit == null)
        {
            ClearDWText();
            return;
        }

        if (!drawController.control2d.b_active)
        {
            ClearDWText();
            return;
        }

        if ((!CheckIsLable()) && (!CheckIsChuTu()))
        {
            ClearDWText();
            return;
        }

        if (CheckIsFillScreen())
        {
            ClearDWText();
            return;
        }

        if (CheckIsShoting())
        {
            ClearDWText();
            return;
        }

        if (drawController.data == null || drawController.data.holes == null || drawController.data.holes.Count == 0)
        {
            ClearDWText();
            return;
        }

        // Captions are built only when the list is empty. Changed hole data is not picked up until
        // something clears text_dws, such as a bound change or a failed guard.
        if (text_dws.Count != 0)
            return;
        
        foreach (var VARIABLE in drawController.data.holes)
        {
            if (VARIABLE.Key == null)
            {
                continue;
            }
            if (VARIABLE.Value == null || VARIABLE.Value.Count == 0)
            {
                continue;
            }

            for (int j = 0; j < VARIABLE.Value.Count; j++)
            {
                // Each path under a hole key gets its own caption, placed at the centre point that
                // GeometryHelper.GetCenter computes for the path.
                List<Vector2> paths = VARIABLE.Value[j];
                if (paths == null)
                {
                    continue;
                }

                Vector2 center = GeometryHelper.GetCenter(paths);
                UILableText  new_ui = GetUILableText();
                // The caption text is chosen from the key's runtime type. A string key is used as
                // its own caption, and any other type gets the generic fallback.
                if (VARIABLE.Key is CDoorWindow)
                {
                    CDoorWindow dw = VARIABLE.Key as CDoorWindow;
                    if(dw==null)
                        new_ui.SetData(center, "门窗洞");
                    else
                    {
                        if (dw.CheckIsDoor())
                        {
                            new_ui.SetData(center, "门洞");
                        }
                        else
                        {
                            new_ui.SetData(center, "窗洞");
                        }
                    }
                }
                else if (VARIABLE.Key is CWindowPC)
                {
                    new_ui.SetData(center,"飘窗洞");
                }
                else if (VARIABLE.Key is CZhuZi)
                {
                    new_ui.SetData(center, "柱子");
                }
                else if (VARIABLE.Key is CYanDao)
                {
                    new_ui.SetData(center, "烟道");
                }
                else if (VARIABLE.Key is CBaoGuan)
                {
                    new_ui.SetData(center, "包管");
                }
                else if (VARIABLE.Key is CDiTai)
                {
                    new_ui.SetData(center, "地台");
                }
                else if (VARIABLE.Key is CHengLiang)
                {
                    new_ui.SetData(center, "横梁");
                }
                else if (VARIABLE.Key is CHalfWall)
                {
                    new_ui.SetData(center, "半墙");
                }
                else if (VARIABLE.Key is string)
                {
                    new_ui.SetData(center,VARIABLE.Key as string);
                }
                else
                {
                    new_ui.SetData(center, "洞");
                }
                // The scale is reset to one here, and CheckLines resizes the caption on the next
                // pass.
                new_ui.transform.localScale = Vector3.one;
                new_ui.gameObject.SetActive(true);
                text_dws.Add(new_ui);
            }
        }
    }
    //最外围尺寸
    private void CheckCustomLines()
    {
        // Clears the size groups and the product leads together, so CheckOnOutSizeLabelsNew
        // rebuilds both once the guards pass again.
        if (drawController == null)
        {
            ClearCustomLineSize();

            ClearProductLead();
            
            return;
        }

        if (drawController.kit == null)
        {
            ClearCustomLineSize();

            ClearProductLead();
            
            return;
        }

        if (!drawController.control2d.b_active)
        {
            ClearCustomLineSize();

            ClearProductLead();
            
            return;
        }

        if ((!CheckIsLable()) && (!CheckIsChuTu()))
        {
            ClearCustomLineSize();

            ClearProductLead();
            
            return;
        }

        // Unlike the other label passes, this one hides while saving (b_save_ing), not while
        // screenshotting.
        if (CheckIsSaveing())
        {
            ClearCustomLineSize();

            ClearProductLead();
            
            return;
        }

        CheckOnOutSizeLabelsNew();
    }
    
    #region 边上尺寸新方案

    /// <summary>
    /// 获取所有洞的点集合
    /// </summary>
    /// <returns></returns>
    private List<Vector2> GetHolesPoints()
    {
        // Flattens every vertex of every hole path into one list. The points feed the outline
        // labelling so that hole edges get dimension stops.
        List<Vector2> temp_list = new List<Vector2>();
        
        if (drawController == null)
        {
            return temp_list;
        }
        
        if (drawController.data == null)
        {
            return temp_list;
        }

        if (drawController.data.holes == null)
        {
            return temp_list;
        }

        foreach (var VARIABLE in drawController.data.holes)
        {
            if (VARIABLE.Value == null)
                continue;

            for (int i = 0; i < VARIABLE.Value.Count; i++)
            {
                if (VARIABLE.Value[i] == null)
                    continue;

                temp_list.AddRange(VARIABLE.Value[i]);
            }
        }

        return temp_list;
    }

    /// <summary>
    /// 获取所有像素区域的实际产品位置
    /// </summary>
    /// <returns></returns>
    private List<Vector2> GetPXPoints()
    {
        // Returns the four bounding-box corners of each value in each pixel mesh's offset-polygon
        // dictionary. Meshes without info or lineinfo are skipped.
        List<Vector2> temp_list = new List<Vector2>();
        if (drawController == null)
        {
            return temp_list;
        }
        
        if (drawController.kit == null)
        {
            return temp_list;
        }

        if (drawController.kit.pxs == null)
        {
            return temp_list;
        }

        for (int i = 0; i < drawController.kit.pxs.Count; i++)
        {
            if (drawController.kit.pxs[i] == null)
                continue;

            PlaneCustomPXMesh context = drawController.kit.pxs[i];
            
            if(context==null)
                continue;
            
            if (context.info == null || context.info.lineinfo == null)
            {
                continue;
            }

            if(context.template_dic_paths2_zl_offsetpol==null)
                continue;

            foreach (var VARIABLE in context.template_dic_paths2_zl_offsetpol)
            {
                var target = VARIABLE.Value;
                if(target==null)
                    continue;

                float minx = GeometryHelper.GetMinX(target);
                float maxx = GeometryHelper.GetMaxX(target);
                float miny = GeometryHelper.GetMinY(target);
                float maxy = GeometryHelper.GetMaxY(target);

                Vector2 p1 = new Vector2(minx,miny);
                Vector2 p2 = new Vector2(minx,maxy);
                Vector2 p3 = new Vector2(maxx,maxy);
                Vector2 p4 = new Vector2(maxx,miny);
            
                temp_list.Add(p1);
                temp_list.Add(p2);
                temp_list.Add(p3);
                temp_list.Add(p4);
            }
        }
        
        return temp_list;
    }

    /// <summary>
    /// 获取在空间边界点的多边形折线中的交点
    /// </summary>
    /// <param name="at_root_path_interline"></param>
    /// <returns></returns>
    private List<Vector2> GetAtRootPoints(List<List<Vector2>> at_root_path_interline)
    {
        // Collects endpoints of the cut lines' template lines that CheckIsAtRootOut accepts.
        // Endpoints lying within 1 unit of a seam interval already recorded in
        // at_root_path_interline are left out.
        List<Vector2> temp_list = new List<Vector2>();
        if (drawController == null)
        {
            return temp_list;
        }
        
        PlaneMeshKitUpDown kit = drawController.kit;
        if (kit == null)
        {
            return temp_list;
        }

        PlaneInfo info = kit.info;
        if (info == null)
        {
            return temp_list;
        }

        for (int i = 0; i < info.lines_cut_info.Count; i++)
        {
            if(info.lines_cut_info[i] == null)
                continue;

            if (info.lines_cut_info[i].template_line == null)
                continue;
            
            Vector2 p1 = info.lines_cut_info[i].template_line.start;
            Vector2 p2 = info.lines_cut_info[i].template_line.end;

            bool b_add1 = true;
            bool b_add2 = true;

            if (at_root_path_interline != null)
            {
                for (int j = 0; j < at_root_path_interline.Count; j++)
                {
                    if (at_root_path_interline[j] == null)
                        continue;

                    if (at_root_path_interline[j].Count != 2)
                        continue;
                        
                    Vector2 ipa = at_root_path_interline[j][0];
                    Vector2 ipb = at_root_path_interline[j][1];

                    // Each endpoint is tested only until it is found on a seam interval. The loop
                    // stops as soon as both endpoints are excluded.
                    if (b_add1)
                    {
                        if (GeometryHelper.CheckAtSegment(ipa, ipb, p1, 1f))
                        {
                            b_add1 = false;
                        }
                    }

                    if (b_add2)
                    {
                        if (GeometryHelper.CheckAtSegment(ipa, ipb, p2, 1f))
                        {
                            b_add2 = false;
                        }
                    }
                    if(!b_add1 && !b_add2)
                        break;
                }
            }
            
            if (b_add1)
            {
                if (info.CheckIsAtRootOut(info.lines_cut_info[i].template_line.start))
                {
                    temp_list.Add(info.lines_cut_info[i].template_line.start);
                }
            }

            if (b_add2)
            {
                if (info.CheckIsAtRootOut(info.lines_cut_info[i].template_line.end))
                {
                    temp_list.Add(info.lines_cut_info[i].template_line.end);
                }
            }
        }
        
        return temp_list;
    }

    /// <summary>
    /// 根据相对中心码放返回上下左右集合
    /// </summary>
    /// <param name="points"></param>
    /// <param name="left"></param>
    /// <param name="right"></param>
    /// <param name="up"></param>
    /// <param name="down"></param>
    private void GetUpDownLeftRightList(List<Vector2> points, ref List<Vector2> left, ref List<Vector2> right, ref List<Vector2> up, ref List<Vector2> down)
    {
        // The four lists are replaced, not appended to, so callers always receive fresh lists.
        // Empty or null input leaves all four empty.
        left = new List<Vector2>();
        right = new List<Vector2>();
        up = new List<Vector2>();
        down = new List<Vector2>();
        
        if (points == null || points.Count == 0)
        {
            return;
        }
            
        float minx = GeometryHelper.GetMinX(points);
        float maxx = GeometryHelper.GetMaxX(points);
        float miny = GeometryHelper.GetMinY(points);
        float maxy = GeometryHelper.GetMaxY(points);
        // Points are split against the bounding-box centre. A point with x exactly at the centre
        // goes left, and one with y exactly at the centre goes down.
        Vector2 center = new Vector2((minx + maxx)*0.5f,(miny + maxy)*0.5f);

        for (int i = 0; i < points.Count; i++)
        {
            Vector2 context = points[i];
            if (context.x <= center.x)
            {
                left.Add(context);
            }
        }
        
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 context = points[i];
            if (context.x > center.x)
            {
                right.Add(context);
            }
        }
        
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 context = points[i];
            if (context.y <= center.y)
            {
                down.Add(context);
            }
        }
        
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 context = points[i];
            if (context.y > center.y)
            {
                up.Add(context);
            }
        }
        
        // Each side is ordered to run clockwise: left and up ascending, right and down descending
        // after the reversals. For corners (0,0),(3000,0),(3000,2000),(0,2000), down becomes
        // (3000,0),(0,0).
        left = left.OrderBy(v=>v.y).ToList();
        right= right.OrderBy(v=>v.y).ToList();
        up = up.OrderBy(v=>v.x).ToList();
        down = down.OrderBy(v=>v.x).ToList();

        right.Reverse();
        down.Reverse();
        
        //set pos
        for (int i = 0; i < left.Count; i++)
        {
            Vector2 context = left[i];
            context.x = minx;
            left[i] = context;
        }
        for (int i = 0; i < right.Count; i++)
        {
            Vector2 context = right[i];
            context.x = maxx;
            right[i] = context;
        }
        
        for (int i = 0; i < up.Count; i++)
        {
            Vector2 context = up[i];
            context.y = maxy;
            up[i] = context;
        }
        for (int i = 0; i < down.Count; i++)
        {
            Vector2 context = down[i];
            context.y = miny;
            down[i] = context;
        }
        
        //去重
        QuChong(left, false);
        QuChong(right, false);
        QuChong(up, true);
        QuChong(down, true);
        
    }

    /// <summary>
    /// Removes the earlier of two neighbours whose chosen coordinate rounds to the same integer,
    /// then steps back to compare again. For x values 0,0,1200,3000 the list becomes 0,1200,3000.
    /// Lists of two or fewer points are left untouched.
    /// </summary>
    private void QuChong(List<Vector2> list, bool b_x)
    {
        if (list != null)
        {
            if (list.Count > 2)
            {
                for (int i = 0; i < list.Count - 1; i++)
                {
                    Vector2 context1 = list[i];
                    Vector2 context2 = list[i + 1];
                    if (b_x)
                    {
                        if (Mathf.RoundToInt(context1.x) == Mathf.RoundToInt(context2.x))
                        {
                            list.RemoveAt(i);
                            i--;
                        }
                    }
                    else
                    {
                        if (Mathf.RoundToInt(context1.y) == Mathf.RoundToInt(context2.y))
                        {
                            list.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }
    }
    
    //分组
    private void TakeGroup(List<CustomCutLinePlaneMesh> mesh,ref List<List<CustomCutLinePlaneMesh>> last)
    {
        // Recursive grouping that consumes the mesh list one item per call, so recursion depth
        // equals the number of meshes. A mesh joins the first existing group containing a mesh
        // that shares any entry of info.outlines with it.
        if (last == null)
        {
            last = new List<List<CustomCutLinePlaneMesh>>();
        }
        
        if (mesh == null || mesh.Count == 0)
        {
            return;
        }

        // The first call seeds a group with the head mesh.
        if (last.Count == 0)
        {
            last.Add(new List<CustomCutLinePlaneMesh>() { mesh[0] });
            mesh.RemoveAt(0);
            TakeGroup(mesh, ref last);
            return;
        }

        bool b = false;
        for (int index1 = 0; index1 < mesh.Count; index1++)
        {
            CustomCutLinePlaneMesh context = mesh[index1];

            if (context == null)
                continue;

            if (context.info == null)
                continue;

            if (context.info.outlines == null)
                continue;
            
            for (int index2 = 0; index2 < last.Count; index2++)
            {
                if (last[index2] == null)
                    continue;

                for (int index3 = 0; index3 < last[index2].Count; index3++)
                {
                    CustomCutLinePlaneMesh context2 = last[index2][index3];

                    if (context2 == null)
                        continue;
                    
                    if (context2.info == null)
                        continue;

                    if (context2.info.outlines == null)
                        continue;

                    for (int index4 = 0; index4 < context2.info.outlines.Count; index4++)
                    {
                        if (context2.info.outlines[index4] == null)
                            continue;

                        if (context.info.outlines.Contains(context2.info.outlines[index4]))
                        {
                            b = true;
                            break;
                        }
                    }

                    if (b)
                    {
                        last[index2].Add(context);
                        break;
                    }
                }
            
                if (b)
                    break;
            }

            if (b)
            {
                mesh.RemoveAt(index1);
                break;
            }
        }

        // A mesh was placed, so recursion continues with the shorter list.
        if (b)
        {
            TakeGroup(mesh, ref last);
            return;
        }

        // No remaining mesh touches any group, so the head of the list starts a new group. A later
        // mesh linking two groups joins only the first group found.
        last.Add(new List<CustomCutLinePlaneMesh>() { mesh[0] });
        mesh.RemoveAt(0);
        TakeGroup(mesh, ref last);
    }

    /// <summary>
    /// 通过缝的分割和闭合分组
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    private List<List<CustomPlaneMesh>> GetMeshPlaneChilds(CustomPlaneMesh target)
    {
        // Returns groups of child areas that belong to target.infobase. Cut-line planes are merged
        // by shared outlines through TakeGroup, and each closed area forms a group of its own.
        List<List<CustomPlaneMesh>> list = new List<List<CustomPlaneMesh>>();
        if (target == null || target.infobase == null)
        {
            return list;
        }
        if (drawController == null)
        {
            return list;
        }
        if (drawController.kit == null)
        {
            return list;
        }

        if (drawController.kit.info == null)
        {
            return list;
        }
        
        List<CustomCutLinePlaneMesh> context_cut = new List<CustomCutLinePlaneMesh>();
        for (int i = 0; i < drawController.kit.zdys_cut.Count; i++)
        {
            CustomCutLinePlaneMesh context = drawController.kit.zdys_cut[i];
            if (context == null)
            {
                continue;
            }

            if (context.info == null)
            {
                continue;
            }

            if (context.info.belong_area != target.infobase)
            {
                continue;
            }
            
            context_cut.Add(context);
        }

        List<List<CustomCutLinePlaneMesh>> context_cut2 = new List<List<CustomCutLinePlaneMesh>>();

        // TakeGroup empties context_cut as it runs. The list is local, so nothing outside this
        // method sees the change.
        TakeGroup(context_cut,ref context_cut2);
        
        for (int i = 0; i < context_cut2.Count; i++)
        {
            if(context_cut2[i]==null)
                continue;
            List<CustomPlaneMesh> temp = new List<CustomPlaneMesh>();
            for (int j = 0; j < context_cut2[i].Count; j++)
            {
                if(context_cut2[i][j]==null)
                    continue;

                temp.Add(context_cut2[i][j]);
            }
            list.Add(temp);
        }
        
        for (int i = 0; i < drawController.kit.zdys_close.Count; i++)
        {
            CustomCloseLineAreaMesh context = drawController.kit.zdys_close[i];
            if (context == null)
            {
                continue;
            }

            if (context.info == null)
            {
                continue;
            }

            if (context.info.belong_area != target.infobase)
            {
                continue;
            }
            
            list.Add(new List<CustomPlaneMesh>(){context});
        }

        return list;
    }

    /// <summary>
    /// 尺寸信息：只有形状
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="offset"></param>
    private void _AddWallOutSize(Vector2 p1, Vector2 p2,int offset, bool b_diandao_text = false)
    {
        // The endpoints go to SetData in reverse order (p2, p1). b_diandao_text is passed through
        // unchanged for the alternating text placement chosen by LabelsList.
        UILableWallTextSizeOut ui = GetUILableWallTextSizeOut();
        ui.SetData(p2, p1, offset, b_diandao_text);

        ui.transform.localScale = Vector3.one;
        ui.gameObject.SetActive(true);
        
        text_size_outs.Add(ui);
    }
    
    /// <summary>
    /// 尺寸信息：只有引导
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="offset"></param>
    /// <param name="type">0上边线引导线 1下边线引导线 2左边线引导线 3右边线引导线</param>
    private void _AddWallOutSizeLead(Vector2 p1, Vector2 p2, int offset,int type,Vector2 pos1,Vector2 pos2)
    {
        // Creates a size label whose text sits at the displaced pos1/pos2 instead of on the line.
        // The type value is forwarded to SetData together with those positions.
        UILableLead ui = GetUILableLead();
        ui.SetData(p2, p1, offset, type,pos1,pos2);

        ui.transform.localScale = Vector3.one;
        ui.gameObject.SetActive(true);
        
        text_size_outs_lead.Add(ui);
    }

    /// <summary>
    /// 描述一个折线集合的上下左右边界
    /// </summary>
    /// <param name="arr">折线集合</param>
    /// <param name="type">类型 0上 1下 2左 3右</param>
    /// <param name="magin">边距</param>
    /// <param name="lable_w">文本宽度</param>
    /// <param name="lables_key_list"></param>
    /// <param name="lables_key_singe"></param>
    /// <returns></returns>
    private bool LabelsList(List<Vector2>arr,int type,int magin,int addmagin, float lable_w,ref List<string> lables_key_list,ref List<string> lables_key_singe)
    {
        // The run key is the rounded stop coordinates along the edge, each followed by "_". An up
        // run at x 0,1200,3000 gives "0_1200_3000_". If the key is already known, the whole run is
        // skipped and false tells the caller not to widen that side's margin.
        string key1 = "";
        if (type == 0 || type == 1)
        {
            for (int i = 0; i < arr.Count; i++)
            {
                int context1 = Mathf.RoundToInt(arr[i].x);
                key1 += context1.ToString();
                key1 += "_";
            }
        }
        else
        {
            for (int i = 0; i < arr.Count; i++)
            {
                int context2 = Mathf.RoundToInt(arr[i].y);
                key1 += context2.ToString();
                key1 += "_";
            }
        }

        if (lables_key_list.Contains(key1))
        {
            return false;
        }
        
        // A single stop has nothing to measure. It is recorded and reported as drawn.
        if (arr.Count < 2)
        {
            lables_key_list.Add(key1);
            return true;
        }

        List<int> half_and_small = new List<int>();
        bool b_last_is_half = false;
        bool b_last_isdiandao = false;
        
        for (int i = 0; i < arr.Count - 1; i++)
        {
            Vector2 content1 = arr[i];
            Vector2 content2 = arr[i + 1];

            // Each segment key is registered in the shared interior list, so the interior passes
            // later skip spans that are already dimensioned on the outline. The return value is
            // not used here.
            AddLabelKey(content1, content2, type, ref lables_key_singe);
            
            float len = Vector2.Distance(content1, content2);
            // Coincident stops under 1 unit apart produce no label.
            if (len < 1f)
                continue;

            Vector2 add_start = content1;
            Vector2 add_end = content2;
            
            float last_len = 0;
            float next_len = 0;
            if (i != 0)
            {
                last_len = Vector2.Distance(content1,arr[i-1]);
            }

            if (i < arr.Count - 1)
            {
                next_len = Vector2.Distance(content2, arr[i + 1]);
            }
            
            //一整段尺寸大于或等于文本尺寸
            if (len >= lable_w)
            {
                //上一段不是小于文本尺寸，直接添加
                if (!b_last_is_half)
                {
                    _AddWallOutSize(content1, content2, magin);
                    b_last_isdiandao = false;
                    continue;
                }

                //上一段是小于文本尺寸，这一段去除上一段一半尺寸之后还大于lable_w
                if ((len - (lable_w - last_len)*0.5f) >= lable_w)
                {
                    _AddWallOutSize(content1, content2, magin);
                    b_last_is_half = false;
                    b_last_isdiandao = false;
                    continue;
                }
                
                //交替颠倒文本
                if (b_last_isdiandao)
                {
                    _AddWallOutSize(add_start, add_end, magin);
                    b_last_isdiandao = false;
                }
                else
                {
                    _AddWallOutSize(add_start, add_end, magin,true);
                    b_last_isdiandao = true;
                }
                b_last_is_half = false;
                continue;
            }

            //一整段尺寸小于文本尺寸，加上前后也小于文本尺寸
            if ((len + last_len + next_len) < lable_w)
            {
                if (i == 0)
                {
                    _AddWallOutSize(content1, content2, magin);
                    b_last_is_half = true;
                }
                else
                {
                    //记录下此段，之后用引导线绘制
                    half_and_small.Add(i);
                }
                continue;
            }

            //交替颠倒文本
            if (b_last_isdiandao)
            {
                _AddWallOutSize(add_start, add_end, magin);
                b_last_isdiandao = false;
            }
            else
            {
                _AddWallOutSize(add_start, add_end, magin,true);
                b_last_isdiandao = true;
            }
            b_last_is_half = true;
        }

        #region 清理前面计算标签
        //开始清理前面计算标签
        if (half_and_small.Count != 0)
        {
            // Leader texts are pushed outward by 30% of addmagin and sideways by 10%. With
            // addmagin 135 the offsets are 40.5 outward and 13.5 along the edge.
            float magin_1 = addmagin * .1f;
            float magin_2 = addmagin * 0.3f;

            List<List<Vector2>> temp = new List<List<Vector2>>();
            List<Vector2> vector2List = new List<Vector2>();
            
            for (int i = 0; i < half_and_small.Count; i++)
            {
                Vector2 context1 = arr[half_and_small[i]];
                Vector2 context2 = arr[half_and_small[i]+1];
                Vector2 context3 = (context1 + context2) * 0.5f;
                Vector2 context0 = Vector2.zero;
                // Types 0 to 3 are up, down, left and right. The outward offset sign follows the
                // side, so the text always moves away from the room.
                if (type == 0)
                {
                    context0 = context3 + new Vector2(magin_1, magin_2);
                }
                else if (type == 1)
                {
                    context0 = context3 + new Vector2(magin_1, -magin_2);
                }
                else if (type == 2)
                {
                    context0 = context3 + new Vector2(-magin_2, magin_1);
                }
                else 
                {
                    context0 = context3 + new Vector2(magin_2, magin_1);
                }

                vector2List.Add(context0);
                
                temp.Add(new List<Vector2>() { context1, context2, context0 });
                
            }
            
            // Spreads the leader texts so that consecutive ones are at least lable_w apart along
            // the edge's order. On the up side with lable_w 66, texts at x 1013.5 and 1023.5
            // become 1013.5 and 1079.5.
            float? last_move = null;
            for (int i = 0; i < temp.Count; i++)
            {
                if (temp[i].Count != 3)
                    continue;
                
                Vector2 context1 = temp[i][0];
                Vector2 context2 = temp[i][1];
                Vector2 context3 = temp[i][2];

                if (type == 0)
                {
                    if (last_move == null)
                    {
                        last_move = context3.x;
                    }
                    else
                    {
                        float temp2 = last_move.Value  + lable_w;
                        if (temp2 > context3.x)
                        {
                            context3 = new Vector2(temp2,context3.y);
                            last_move = temp2;
                        }
                        else
                        {
                            last_move = context3.x;
                        }
                    }
                }
                else if (type == 1)
                {
                    if (last_move == null)
                    {
                        last_move = context3.x;
                    }
                    else
                    {
                        // The down and right runs are ordered in descending coordinate, so here
                        // each text is pushed toward smaller values instead.
                        float temp2 = last_move.Value - lable_w;
                        if (temp2 < context3.x)
                        {
                            context3 = new Vector2(temp2,context3.y);
                            last_move = temp2;
                        }
                        else
                        {
                            last_move = context3.x;
                        }
                    }
                }
                else if (type == 2)
                {
                    if (last_move == null)
                    {
                        last_move = context3.y;
                    }
                    else
                    {
                        float temp2 = last_move.Value  + lable_w;
                        if (temp2 > context3.y)
                        {
                            context3 = new Vector2(context3.x,temp2);
                            last_move = temp2;
                        }
                        else
                        {
                            last_move = context3.y;
                        }
                    }
                }
                else 
                {
                    if (last_move == null)
                    {
                        last_move = context3.y;
                    }
                    else
                    {
                        float temp2 = last_move.Value - lable_w;
                        if (temp2 < context3.y)
                        {
                            context3 = new Vector2(context3.x,temp2);
                            last_move = temp2;
                        }
                        else
                        {
                            last_move = context3.y;
                        }
                    }
                }

                _AddWallOutSizeLead(context1, context2, magin, type, context3, context3);
            }
        }
        #endregion
        
        // The run key is recorded only after labels are emitted, so an identical later run returns
        // false at the top.
        lables_key_list.Add(key1);
        return true;
    }

    /// <summary>
    /// 添加的标签说明
    /// 2个以上点 LabelsList
    /// 根据不同情况添加到顶部 LabelsList-> _AddWallOutSize/_AddWallOutSizeLead
    /// 超过2个点，不会在重叠的地方添加顶部标签
    /// 仅有2个点的标签在顶部显示 LableSinge -> _AddWallOutSize
    /// 内部在右边显示的标签 LableIn -> LableSinge -> _AddWallOutSize
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="type"></param>
    /// <param name="lables_key_singe"></param>
    /// <returns></returns>
    
    private bool AddLabelKey(Vector2 p1, Vector2 p2, int type, ref List<string> lables_key_singe)
    {
        // Both orientations of a span are stored, so (0,y)-(1200,y) and (1200,y)-(0,y) count as
        // the same. The key holds only the coordinates along the edge, so equal spans at different
        // heights or offsets also count as duplicates. A null list always accepts the span.
        if (lables_key_singe != null)
        {
            string key1 = "";
            if (type == 0 || type == 1)
            {
                key1 += "x_" + Mathf.RoundToInt(p1.x).ToString() + "_" + Mathf.RoundToInt(p2.x).ToString();
            }
            else
            {
                key1 += "y_" + Mathf.RoundToInt(p1.y).ToString() + "_" + Mathf.RoundToInt(p2.y).ToString();
            }

            string key2 = "";
            if (type == 0 || type == 1)
            {
                key2 += "x_" + Mathf.RoundToInt(p2.x).ToString() + "_" + Mathf.RoundToInt(p1.x).ToString();
            }
            else
            {
                key2 += "y_" + Mathf.RoundToInt(p2.y).ToString() + "_" + Mathf.RoundToInt(p1.y).ToString();
            }

            if(lables_key_singe.Contains(key1) || lables_key_singe.Contains(key2))
                return false;

            if(!lables_key_singe.Contains(key1))       
                lables_key_singe.Add(key1);
            if(!lables_key_singe.Contains(key2))       
                lables_key_singe.Add(key2);
        }

        return true;
    }
    /// <summary>
    /// 根据需要绘制单个尺寸线
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="type">0上边线 1下边线 2左边线 3右边线</param>
    private bool LableSinge(Vector2 p1, Vector2 p2, int type,int magin, ref List<string> lables_key_singe)
    {
        // Deduplicates through AddLabelKey before creating an inline size label. False means an
        // identical span was already labelled.
        if (!AddLabelKey(p1, p2, type, ref lables_key_singe))
        {
            return false;
        }

        _AddWallOutSize(p1, p2, magin, false);

        return true;
    }

    /// <summary>
    /// 第一步操作： 
    /// 绘制上下左右集合
    /// </summary>
    /// <param name="list">外围所有点集合</param>
    /// <param name="magin_up">第一轮上边距</param>
    /// <param name="magin_down">第一轮下边距</param>
    /// <param name="magin_left">第一轮左边距</param>
    /// <param name="magin_right">第一轮右边距</param>
    /// <param name="addmagin">重叠指标1</param>
    /// <param name="lable_w">重叠指标2</param>
    /// <param name="lables_key_up">上边线集合</param>
    /// <param name="lables_key_down">下边线集合</param>
    /// <param name="lables_key_left">左边线集合</param>
    /// <param name="lables_key_right">右边线集合</param>
    /// <param name="bup">上边线是否绘制</param>
    /// <param name="bdown">下边线是否绘制</param>
    /// <param name="bleft">左边线是否绘制</param>
    /// <param name="bright">右边线是否绘制</param>
    /// <param name="Keys_in">绘制线段集合</param>
    private void LablesListUpDownLeftRight(List<Vector2> list
        , int magin_up, int magin_down, int magin_left, int magin_right,int addmagin, float lable_w,
        List<string> lables_key_up,
        List<string>  lables_key_down,
        List<string>  lables_key_left,
        List<string>  lables_key_right,
        ref bool bup, ref bool bdown, ref bool bleft, ref bool bright,ref List<string> Keys_in)
    {
        // The side lists hold the outline label keys across calls, so the second pass in
        // CheckOnOutSizeLabelsNew skips runs the first pass has already drawn.
        if (list == null)
            return;
        
        
        List<Vector2> left = new List<Vector2>();
        List<Vector2> right = new List<Vector2>();
        List<Vector2> up = new List<Vector2>();
        List<Vector2> down = new List<Vector2>();
        
        GetUpDownLeftRightList(list, ref left, ref right, ref up, ref down);

        //绘制左右
        bleft = LabelsList(left, 2, magin_left, addmagin, lable_w, ref lables_key_left, ref Keys_in);
        bright = LabelsList(right, 3, magin_right, addmagin, lable_w, ref lables_key_right, ref Keys_in);
        
        //绘制上下
        bup = LabelsList(up, 0, magin_up, addmagin, lable_w, ref lables_key_up, ref Keys_in);
        bdown = LabelsList(down, 1, magin_down, addmagin, lable_w, ref lables_key_down, ref Keys_in);
    }
    
    /// <summary>
    /// 获取一条射线与折线的最近交点
    /// </summary>
    /// <param name="p">射线起点</param>
    /// <param name="dir">射线方向</param>
    /// <param name="dic">折线集合</param>
    /// <returns></returns>
    private Vector2? GetInter(Vector2 p,Vector2 dir,Dictionary<List<Vector2>,bool> dic)
    {
        // Casts a ray 100000 units long from p and returns the nearest crossing with any polyline
        // in dic. Closed polylines include their closing edge through the modulo. Crossings closer
        // than 1 unit are ignored, so the edge the ray starts on does not count. Null means
        // nothing was hit.
        Vector2 p1 = p;
        Vector2 p2 = p1 + dir.normalized * 100000;
        Vector2? result = null;
        if(dic==null)
            return result;
        float minDis = float.MaxValue;
        foreach (var VARIABLE in dic)
        {
            List<Vector2> key = VARIABLE.Key;
            if(key==null)
                continue;
            
            bool isclose = VARIABLE.Value;
            int add1 = 1;
            if (isclose)
            {
                add1 = 0;
            }

            for (int j = 0; j < key.Count - add1; j++)
            {
                Vector2 p3 = key[j];
                Vector2 p4 = key[(j + 1) % key.Count];
                Vector2 p5 = Vector2.zero;
                if (GeometryHelper.CheckStraightIntersect(p1, p2, p3, p4, ref p5))
                {
                    if (GeometryHelper.CheckAtSegment(p1, p2, p5))
                    {
                        float dis = Vector2.Distance(p1, p5);
                        if(dis<1f)
                            continue;
                        if (dis < minDis)
                        {
                            minDis = dis;
                            result = p5;
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// 绘制内部尺寸集合
    /// </summary>
    /// <param name="ms"></param>
    /// <param name="point_holes"></param>
    /// <param name="point_pxs"></param>
    /// <param name="kit"></param>
    /// <param name="magin"></param>
    /// <param name="lable_w"></param>
    /// <param name="Keys_in"></param>
    private void LableIn(List<List<CustomPlaneMesh>> ms, List<Vector2> point_holes, List<Vector2> point_pxs, PlaneMeshKit kit,
        int magin,float lable_w,ref List<string> Keys_in)
    {
        // Walks each group and labels every child area, which in turn recurses into that child's
        // own subdivisions.
        if(ms==null)
            return;
        
        for (int i = 0; i < ms.Count; i++)
        {
            if(ms[i]==null)
                continue;

            for (int j = 0; j < ms[i].Count; j++)
            {
                LableIn(ms[i][j], point_holes, point_pxs, kit, magin, lable_w, ref Keys_in);
            }
        }
    }

    /// <summary>
    /// 绘制描述单个容器的尺寸
    /// </summary>
    /// <param name="target">目标容器</param>
    /// <param name="point_holes">所有洞的集合</param>
    /// <param name="point_pxs">所有自定义区域</param>
    /// <param name="kit">编辑界面管理脚本</param>
    /// <param name="magin">1/2 Lable偏移大小的偏移量</param>
    /// <param name="lable_w">标签宽度</param>
    /// <param name="Keys_in">已经计算的线段集合</param>
    private void LableIn(CustomPlaneMesh target, List<Vector2> point_holes,List<Vector2> point_pxs,PlaneMeshKit kit,int magin,float lable_w,ref List<string> Keys_in)
    {
        // Dimensions a container's subdivisions. Each child group is reduced to a bounding box,
        // and from the midpoint of each box side a ray is cast outward to the nearest box,
        // container edge or seam line. The gap is then labelled.
        if(target == null || target.template_outs == null)
            return;
        
        //中心线
        float template_minx = GeometryHelper.GetMinX(target.template_outs);
        float template_maxx = GeometryHelper.GetMaxX(target.template_outs);
        float template_miny = GeometryHelper.GetMinY(target.template_outs);
        float template_maxy = GeometryHelper.GetMaxY(target.template_outs);
        int tempmagin1 = 0;
        int tempmagin2 = 0;
        
        //同物体的多个自定义区域分块容器集合
        List<List<CustomPlaneMesh>> childs = GetMeshPlaneChilds(target);
        // With no subdivisions, a non-root container is labelled from its own seam lines alone.
        // The root is skipped here, because CheckOnOutSizeLabelsNew labels it separately.
        if (childs.Count == 0)
        {
            if (target != kit.root)
            {
                //同物体不带有分块的情况，直接计算
                List<List<Vector2>> paths = new List<List<Vector2>>();
                GetLinePathMeshInfo(target, ref paths);
            
                Dictionary<List<Vector2>, bool> dic_in = new Dictionary<List<Vector2>, bool>();
                for (int j = 0; j < paths.Count; j++)
                {
                    if(paths[j] == null)
                        continue;
                        
                    dic_in.Add(paths[j],false);
                }
                
                LableIn(dic_in, magin,ref Keys_in);
            }
            return;
        }

        //保存中心线集合和一个点
        Dictionary<List<Vector2>,bool> dic_in_context = new Dictionary<List<Vector2>, bool>();
        for (int i = 0; i < childs.Count; i++)
        {
            if(childs[i]==null)
                continue;
            
            //获取分块的集合
            {
                // The group's box is built from the line and bar vertices and outs_zl polylines
                // that GetBoundsPoint gathers, and it is stored as a closed rectangle.
                List<Vector2> minmaxcontext1 = GetBoundsPoint(childs[i], kit);
                float tempminx = GeometryHelper.GetMinX(minmaxcontext1);
                float tempmaxx = GeometryHelper.GetMaxX(minmaxcontext1);
                float tempminy = GeometryHelper.GetMinY(minmaxcontext1);
                float tempmaxy = GeometryHelper.GetMaxY(minmaxcontext1);

                Vector2 p1 = new Vector2(tempminx, tempminy);
                Vector2 p2 = new Vector2(tempminx, tempmaxy);
                Vector2 p3 = new Vector2(tempmaxx, tempmaxy);
                Vector2 p4 = new Vector2(tempmaxx, tempminy);
                
                dic_in_context.Add(new List<Vector2>() { p1, p2 ,p3 ,p4},true);
            }
        }

        // The group boxes are captured before the container bounds and seams are added, so the
        // loop below casts rays only from subdivision boxes.
        List<List<Vector2>> boundses = dic_in_context.Keys.ToList();

        //边界矩形
        List<Vector2> template_bounds = new List<Vector2>()
        {
            new Vector2(template_minx,template_miny),
            new Vector2(template_minx,template_maxy),
            new Vector2(template_maxx,template_maxy),
            new Vector2(template_maxx,template_miny),
        };
        
        //保存缝的集合
        dic_in_context.Add(template_bounds,true);
        List<List<Vector2>> paths_in = new List<List<Vector2>>();
        GetLinePathMeshInfo(target, ref paths_in);
        for (int i = 0; i < paths_in.Count; i++)
        {
            if(paths_in[i] == null)
                continue;
            
            dic_in_context.Add(paths_in[i],false);
        }
        
        //绘制每个分块里面的尺寸线
        for (int i = 0; i < boundses.Count; i++)
        {
            if (boundses[i] == null)
                continue;

            if (boundses[i].Count != 4)
                continue;
            
            Vector2  p1 = boundses[i][0];
            Vector2  p2 = boundses[i][1];
            Vector2  p3 = boundses[i][2];
            Vector2  p4 = boundses[i][3];

            // center1 to center4 are the midpoints of the left, top, right and bottom box sides,
            // matched with rays to the left, up, right and down. A ray starts on its own box edge,
            // so that hit is below 1 unit and ignored.
            Vector2 center1 = (p1 + p2) * 0.5f;
            Vector2 center2 = (p2 + p3) * 0.5f;
            Vector2 center3 = (p3 + p4) * 0.5f;
            Vector2 center4 = (p4 + p1) * 0.5f;

            Vector2? inter1 = GetInter( center1, Vector2.left, dic_in_context);
            Vector2? inter2 = GetInter( center2, Vector2.up, dic_in_context);
            Vector2? inter3 = GetInter( center3, Vector2.right, dic_in_context);
            Vector2? inter4 = GetInter( center4, Vector2.down, dic_in_context);

            // Horizontal gaps use type 0 and vertical gaps type 3, both with zero margin, so the
            // labels sit on the measured line itself.
            if (inter1.HasValue)
            {
                LableSinge(inter1.Value, center1, 0, tempmagin2,ref Keys_in);
            }
            
            if (inter3.HasValue)
            {
                LableSinge(center3, inter3.Value, 0, tempmagin2, ref Keys_in);
            }
            
            if (inter2.HasValue)
            {
                LableSinge(inter2.Value, center2, 3, tempmagin1, ref Keys_in);
            }
            
            if (inter4.HasValue)
            {
                LableSinge(inter4.Value, center4, 3, tempmagin1, ref Keys_in);
            }
        }
        
        // Recurses into each child, so nested subdivisions are dimensioned inside their parents.
        LableIn(childs, point_holes, point_pxs, kit, magin, lable_w, ref Keys_in);
    }

    /// <summary>
    /// 判断横竖
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <returns></returns>
    private static bool CheckHV(Vector2 p1, Vector2 p2)
    {
        // True when the endpoints share a rounded x or a rounded y, meaning the segment is treated
        // as vertical or horizontal.
        if (Mathf.RoundToInt(p1.x) == Mathf.RoundToInt(p2.x))
        {
            return true;
        }

        if (Mathf.RoundToInt(p1.y) == Mathf.RoundToInt(p2.y))
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Final 将折线集合拆分成直线，转换成字典保存
    /// </summary>
    /// <param name="path"></param>
    /// <param name="dic"></param>
    private static void PathsToHVPaths(List<Vector2> path, ref Dictionary<List<Vector2>,bool> dic)
    {
        // Splits a polyline into its axis-aligned, non-degenerate segments, each stored as an open
        // two-point entry. A bounding shape of the whole path is then added after them.
        if (path != null)
        {
            if (path.Count >= 2)
            {
                //拆分直线
                for (int i = 0; i < path.Count - 1; i++)
                {
                    Vector2 path1 = path[i];
                    Vector2 path2 = path[i + 1];
                    
                    if(GeometryHelper.CheckEqual(path1, path2))
                        continue;

                    if (CheckHV(path1, path2))
                    {
                        dic.Add(new List<Vector2>() { path1, path2 },false);
                    }
                }
                
                //闭合矩形
                int minx = Mathf.RoundToInt(GeometryHelper.GetMinX(path));
                int maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(path));
                int miny = Mathf.RoundToInt(GeometryHelper.GetMinY(path));
                int maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(path));
                
                // A path whose rounded x extent is zero adds only its vertical side, and one whose
                // y extent is zero adds only its horizontal side. With extent on both axes, all
                // three blocks append, and the final b_close is false.
                bool b_isvline = minx == maxx;
                bool b_ishline = miny == maxy;
                bool b_close = false;
                List<Vector2> path_temp = new List<Vector2>();
                if (!b_isvline && !b_ishline)
                {
                    path_temp.Add(new Vector2(minx,miny));
                    path_temp.Add(new Vector2(minx,maxy));
                    path_temp.Add(new Vector2(maxx,maxy));
                    path_temp.Add(new Vector2(maxx,miny));
                    b_close = true;
                }
                if(!b_isvline)
                {
                    path_temp.Add(new Vector2(minx,miny));
                    path_temp.Add(new Vector2(maxx,miny));
                    b_close = false;
                }
                if(!b_ishline)
                {
                    path_temp.Add(new Vector2(minx,miny));
                    path_temp.Add(new Vector2(minx,maxy));
                    b_close = false;
                }

                if (path_temp.Count >= 2)
                {
                    dic.Add(path_temp,b_close);
                }
            }
        }
    }
    
    /// <summary>
    /// 绘制内部尺寸集合
    /// </summary>
    /// <param name="dic_centerline_outpol"></param>
    /// <param name="root_out"></param>
    /// <param name="magin"></param>
    /// <param name="Keys_in"></param>
    private void LableIn( Dictionary<List<Vector2>,List<List<Vector2>>> dic_centerline_outpol,List<Vector2> root_out ,int magin, ref List<string> Keys_in)
    {
        //缝的集合和边界集合
        Dictionary<List<Vector2>, bool> dic_in_context = new Dictionary<List<Vector2>, bool>();
        // A null value means the seam has no outline polygons, so its centreline stands in for it.
        // Otherwise each outline polygon is split.
        if (dic_centerline_outpol != null)
        {
            foreach (var VARIABLE in dic_centerline_outpol)
            {
                if (VARIABLE.Value == null)
                {
                    PathsToHVPaths(VARIABLE.Key, ref dic_in_context);
                }
                else
                {
                    for (int i = 0; i < VARIABLE.Value.Count; i++)
                    {
                        PathsToHVPaths(VARIABLE.Value[i], ref dic_in_context);
                    }
                }
            }
        }

        // The room outline is added too, so rays from seam segments can stop at the room wall.
        PathsToHVPaths(root_out,ref dic_in_context);
        
        LableIn(dic_in_context, magin,ref Keys_in);
    }

    /// <summary>
    /// 根据字典绘制尺寸
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="magin"></param>
    /// <param name="Keys_in"></param>
    private void LableIn(Dictionary<List<Vector2>, bool> dic, int magin, ref List<string> Keys_in)
    {
        // Every segment of every polyline becomes a source for perpendicular dimension rays. All
        // other polylines in the same dictionary serve as the obstacles.
        if(dic==null)
            return;
        foreach (var VARIABLE in dic)
        {
            List<Vector2> k = VARIABLE.Key;
            bool isclose = VARIABLE.Value;
            if(k==null)
                continue;
            
            if(k.Count < 2)
                continue;

            int add1 = 1;
            if (isclose)
            {
                add1 = 0;
            }

            for (int j = 0; j < k.Count - add1; j++)
            {
                Vector2 v1 = k[j];
                Vector2 v2 = k[(j + 1) % k.Count];
                LableIn(k,v1,v2,dic, magin, ref Keys_in);
            }
        }
    }

    /// <summary>
    /// 根据绘制内部尺寸
    /// </summary>
    /// <param name="belong"></param>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="dic"></param>
    /// <param name="magin"></param>
    /// <param name="Keys_in"></param>
    private void LableIn(List<Vector2>belong, Vector2 p1, Vector2 p2,Dictionary<List<Vector2>, bool> dic, int magin, ref List<string> Keys_in)
    {
        if(GeometryHelper.CheckEqual(p1, p2))
            return;
        
        // Rays run both ways along the segment's normal from its midpoint. b is true when the
        // endpoints share a rounded x, so the rays cross in x and the result is a type 0
        // dimension.
        Vector2 center = (p1 + p2) * 0.5f;
        Vector2 dir = GeometryHelper.Rotate(p2 - p1, 90);

        bool b = Mathf.RoundToInt(p1.x) == Mathf.RoundToInt(p2.x);
        bool b_atbelong1 = false;
        bool b_atbelong2 = false;
        Vector2? inter1 = GetInter1(belong, center, dir,dic,ref b_atbelong1,b);
        Vector2? inter2 = GetInter1(belong, center, -dir,dic,ref b_atbelong2,b);

        // Both flags are set to true after the searches, so whenever a hit exists the label is
        // drawn on the offset line at miny + magin (or minx + magin), not through the midpoint.
        b_atbelong1 = true;
        b_atbelong2 = true;
        if (b)
        {
            //横线
            float miny = Mathf.Min(p1.y, p2.y);
            if(inter1.HasValue)
            {
                
                Vector2 temp = center;
                Vector2 temp2 = inter1.Value;
                if (b_atbelong1)
                {
                    // Example: segment (1000,0)-(1000,2000), magin 60, hit at (2500,1000). The
                    // label spans (1000,60) to (2500,60).
                    temp = new Vector2(center.x, miny + magin);
                    temp2 = new Vector2(inter1.Value.x, miny + magin);
                }
                
                LableSinge(temp, temp2, 0, 0, ref Keys_in);
            }
            if (inter2.HasValue)
            {
                
                Vector2 temp = center;
                Vector2 temp2 = inter2.Value;
                if (b_atbelong2)
                {
                    temp = new Vector2(center.x, miny + magin);
                    temp2 = new Vector2(inter2.Value.x, miny + magin);
                }
                
                LableSinge(temp, temp2, 0, 0,ref Keys_in);
            }
        }
        else
        {
            //竖线
            float minx = Mathf.Min(p1.x, p2.x);
            if (inter1.HasValue)
            {
                Vector2 temp = center;
                Vector2 temp2 = inter1.Value;
                if (b_atbelong1)
                {
                    temp = new Vector2(minx + magin, center.y);
                    temp2 = new Vector2(minx + magin, inter1.Value.y);
                }
                
                LableSinge(temp, temp2, 3, 0, ref Keys_in);
            }

            if (inter2.HasValue)
            {
                
                Vector2 temp = center;
                Vector2 temp2 = inter2.Value;
                if (b_atbelong2)
                {
                    temp = new Vector2(minx + magin, center.y);
                    temp2 = new Vector2(minx + magin, inter2.Value.y);
                }
                
                LableSinge(temp, temp2, 3, 0, ref Keys_in);
            }
        }
        
        
    }

    /// <summary>
    /// Like GetInter, but a crossing counts only when the crossed segment's span along the checked
    /// axis overlaps the ray's span. For an axis-parallel ray those two bounds are equal or nearly
    /// so, so the crossed segment must straddle the ray's coordinate. b_atbelong reports whether
    /// the winner lies on belong.
    /// </summary>
    private Vector2? GetInter1(List<Vector2> belong, Vector2 p, Vector2 dir, Dictionary<List<Vector2>, bool> dic, ref bool b_atbelong,bool bx)
    {
        Vector2 p1 = p;
        Vector2 p2 = p1 + dir.normalized * 100000;
        Vector2? result = null;
        if(dic==null)
            return result;
        float mind = float.MaxValue;
        float maxd = float.MinValue;
        float minlined = float.MaxValue;
        float maxlined = float.MinValue;

        if (bx)
        {
            mind = Mathf.Min(p1.y, p2.y);
            maxd = Mathf.Max(p1.y, p2.y);
        }
        else
        {
            mind = Mathf.Min(p1.x, p2.x);
            maxd = Mathf.Max(p1.x, p2.x);
        }
        
        float minDis = float.MaxValue;
        foreach (var VARIABLE in dic)
        {
            List<Vector2> key = VARIABLE.Key;
            if(key==null)
                continue;
            
            bool isclose = VARIABLE.Value;
            int add1 = 1;
            if (isclose)
            {
                add1 = 0;
            }
            
            for (int j = 0; j < key.Count - add1; j++)
            {
                Vector2 p3 = key[j];
                Vector2 p4 = key[(j + 1) % key.Count];
                Vector2 p5 = Vector2.zero;
                if (GeometryHelper.CheckStraightIntersect(p1, p2, p3, p4, ref p5))
                {
                    if (GeometryHelper.CheckAtSegment(p1, p2, p5))
                    {
                        if (bx)
                        {
                            minlined = Mathf.Min(p3.y, p4.y);
                            maxlined = Mathf.Max(p3.y, p4.y);
                        }
                        else
                        {
                            minlined = Mathf.Min(p3.x, p4.x);
                            maxlined = Mathf.Max(p3.x, p4.x);
                        }

                        // The four clauses test whether either interval has an endpoint strictly
                        // inside the other. Touching at an endpoint does not count.
                        if (minlined > mind
                            && minlined < maxd 
                            || maxlined > mind
                            && maxlined < maxd
                            || mind > minlined
                            && mind< maxlined
                            || maxd > minlined
                            && maxd < maxlined)
                        {
                            float dis = Vector2.Distance(p1, p5);
                            if(dis<1f)
                                continue;
                            if (dis < minDis)
                            {
                                minDis = dis;
                                result = p5;
                                b_atbelong = belong == key;
                            }
                        }
                    }
                }
            }
        }

        return result;
    }
    #endregion
    
    /// <summary>
    /// 判断产品列表是否存在重复，如果存在就整合列表
    /// </summary>
    private void CheckLeadProduct()
    {
        // Stacks the product labels above the room. Neighbours in list order whose boxes overlap
        // horizontally share a column, and the tallest column sets lable_lead_up_magin.
        PlaneMeshKitUpDown kit = drawController.kit;

        if (kit == null)
        {
            return;
        }

        PlaneInfo info = kit.info;

        if (info == null)
        {
            return;
        }

        float minx = GeometryHelper.GetMinX(info.template_list2);
        float maxx = GeometryHelper.GetMaxX(info.template_list2);
        float miny = GeometryHelper.GetMinY(info.template_list2);
        float maxy = GeometryHelper.GetMaxY(info.template_list2);
        float boundRangeMax = Mathf.Max(maxx - minx, maxy - miny);
        
        //筛查重叠UI
        List<List<UILableLeadText>> new_list = new List<List<UILableLeadText>>();
        // A label opens a new column when its x lies past the right edge (point plus on-screen
        // width) of every label in the current column. Otherwise it joins that column. Only the
        // last column is compared, so the list is expected in ascending x.
        for (int i = 0; i < text_product_lead.Count; i++)
        {
            var context = text_product_lead[i];
            if (context == null)
                continue;

            Vector2 pos = context.GetPoint();
            
            if (new_list.Count == 0)
            {
                new_list.Add(new List<UILableLeadText>(){context});
                continue;
            }
            
            float temp_dex = float.MinValue;
            List<UILableLeadText> last_vs = new_list[new_list.Count - 1];
            for (int j = 0; j < last_vs.Count; j++)
            {
                Vector2 last_point = last_vs[j].GetPoint();
                Vector2 last_scaleui_sizedelta = last_vs[j].GetSizeDelta(camera23D);
                float last_point_x = last_point.x + last_scaleui_sizedelta.x;
                if (temp_dex < last_point_x)
                {
                    temp_dex = last_point_x;
                }
            }
            
            if (temp_dex < pos.x)
            {
                new_list.Add(new List<UILableLeadText>(){context});
            }
            else
            {
                last_vs.Add(context);
            }
        }

        #region 计算
        // Extra clearance of 2% of the room size is added on top of the tallest stack.
        float add_config = boundRangeMax * 0.02f;
        
        // Stacks start just above the outline's top labels, at maxy plus the up margin that
        // CheckOnOutSizeLabelsNew computed.
        float temp_down = (maxy + lable_out_up_magin);
        float tempM = 0;
        
        for (int i = 0; i < new_list.Count; i++)
        {
            if (new_list[i] == null)
                continue;
            if (new_list[i].Count == 0)
                continue;

            // The starting height is the sum of the heights of all entries after the first. With
            // three labels of height 40, they land at base+80, base+40 and base.
            float temp_down_context = 0;
            for (int j = 1; j < new_list[i].Count; j++)
            {
                if(new_list[i][j] == null)
                    continue;
                Vector2 temp_down_sizedelta = new_list[i][j].GetSizeDelta(camera23D);
                temp_down_context += temp_down_sizedelta.y;
            }
            if (tempM < temp_down_context)
            {
                tempM = temp_down_context;
            }

            for (int j = 0; j < new_list[i].Count; j++)
            {
                if (new_list[i][j] == null)
                    continue;

                Vector2 temp_down_point = new_list[i][j].GetPoint();
                Vector2 temp_down_sizedelta = new_list[i][j].GetSizeDelta(camera23D);
                
                // Each label keeps its x and is rebuilt as a horizontal text line, one label width
                // long, at its stack height.
                new_list[i][j].SetData(new Vector2(temp_down_point.x, temp_down + temp_down_context), 
                    new Vector2(temp_down_point.x + temp_down_sizedelta.x,temp_down + temp_down_context));
                
                temp_down_context -= temp_down_sizedelta.y;
            }
        }

        lable_lead_up_magin = tempM + add_config;
        #endregion
    }
    
    /// <summary>
    /// 获取所有带有产品的Dic
    /// </summary>
    /// <returns></returns>
    private Dictionary<string,Vector2> GetProductDic()
    {
        // Maps each distinct description to one anchor point. Sources are scanned in a fixed
        // order: edge bars, pixel meshes, horny lines, custom planes. The first source to produce
        // a description wins, and later duplicates are skipped.
        Dictionary<string, Vector2> dic = new Dictionary<string, Vector2>();

        if (drawController == null)
        {
            return dic;
        }

        if (drawController.kit == null)
        {
            return dic;
        }

        EdgeBarMesh[] context1 = drawController.kit.gameObject.GetComponentsInChildren<EdgeBarMesh>();
        PlaneCustomPXMesh[] context2 = drawController.kit.gameObject.GetComponentsInChildren<PlaneCustomPXMesh>();
        HornyLineMesh[] context3 = drawController.kit.gameObject.GetComponentsInChildren<HornyLineMesh>();
        CustomPlaneMesh[] context4 = drawController.kit.gameObject.GetComponentsInChildren<CustomPlaneMesh>();

        for (int i = 0; i < context1.Length; i++)
        {
            EdgeBarMesh context = context1[i];
            if (context == null)
            {
                continue;
            }

            if (context.profile == null)
            {
                continue;
            }

            // Bars with a zero profile dimension or data.type 0 get no product label.
            if (context.profile.GetX() == 0)
            {
                continue;
            }
            
            if (context.profile.GetY() == 0)
            {
                continue;
            }

            if (context.data == null)
            {
                continue;
            }

            if (context.data.type == 0)
            {
                continue;
            }

            string description = GetInfo(context);

            if (description == string.Empty)
            {
                continue;
            }
            
            if (dic.ContainsKey(description))
            {
                continue;
            }

            if (context._belong == null)
            {
                continue;
            }
            
            
            // The anchor is the midpoint of the first two template path points of the managing
            // line, whichever kind of manager owns the bar.
            CustomCloseLineMng close = context._belong as CustomCloseLineMng;
            CustomCutLineMng mng = context._belong as CustomCutLineMng;

            if (close != null)
            {
                if (close.info != null)
                {
                    if (close.info.template_line != null)
                    {
                        if (close.info.template_line.GetPaths() != null)
                        {
                            if (close.info.template_line.GetPaths().Count >= 2)
                            {
                                List<Vector2> t1 = close.info.template_line.GetPaths();
                                dic.Add(description,(t1[0]+t1[1])*0.5f);
                            }
                        }
                    }
                }
            }
            else if (mng != null)
            {
                if (mng.info != null)
                {
                    if (mng.info.template_line != null)
                    {
                        if (mng.info.template_line.GetPaths() != null)
                        {
                            if (mng.info.template_line.GetPaths().Count > 0)
                            {
                                List<Vector2> t1 = mng.info.template_line.GetPaths();
                                dic.Add(description,(t1[0]+t1[1])*0.5f);
                            }
                        }
                    }
                }
            }
        }
        
        for (int i = 0; i < context2.Length; i++)
        {
            PlaneCustomPXMesh context = context2[i];
            if (context == null)
            {
                continue;
            }

            if (context.info == null)
            {
                continue;
            }

            if (context.info.lineinfo == null)
            {
                continue;
            }

            string description = GetInfo(context);
            
            if (description == string.Empty)
            {
                continue;
            }
            
            if (dic.ContainsKey(description))
            {
                continue;
            }

            if (context.info.lineinfo.template_paths2 == null)
            {
                continue;
            }
            
            if (context.info.lineinfo.template_paths2.Count == 0)
            {
                continue;
            }

            if (context.info.lineinfo.template_paths2[0] == null)
            {
                continue;
            }
            
            if (context.info.lineinfo.template_paths2[0].Count < 2)
            {
                continue;
            }
            
            // The anchor is the midpoint of the first two points of the first template path.
            Vector2 t1 = (context.info.lineinfo.template_paths2[0][0] + context.info.lineinfo.template_paths2[0][1]) *
                         0.5f;
            
            dic.Add(description,t1);
        }
        
        for (int i = 0; i < context3.Length; i++)
        {
            HornyLineMesh context = context3[i];
            if (context == null)
            {
                continue;
            }

            string description = GetInfo(context);

            if (description == string.Empty)
            {
                continue;
            }
            
            if (dic.ContainsKey(description))
            {
                continue;
            }

            if (context._belong == null)
            {
                continue;
            }

            CustomCloseLineMng close = context._belong as CustomCloseLineMng;
            CustomCutLineMng mng = context._belong as CustomCutLineMng;
            
            if (close != null)
            {
                if (close.info != null)
                {
                    if (close.info.template_line != null)
                    {
                        if (close.info.template_line.GetPaths() != null)
                        {
                            if (close.info.template_line.GetPaths().Count > 0)
                            {
                                List<Vector2> t1 = close.info.template_line.GetPaths();
                                dic.Add(description,(t1[0]+t1[1])*0.5f);
                            }
                        }
                    }
                }
            }
            else if (mng != null)
            {
                if (mng.info != null)
                {
                    if (mng.info.template_line != null)
                    {
                        if (mng.info.template_line.GetPaths() != null)
                        {
                            if (mng.info.template_line.GetPaths().Count > 0)
                            {
                                List<Vector2> t1 = mng.info.template_line.GetPaths();
                                dic.Add(description,(t1[0]+t1[1])*0.5f);
                            }
                        }
                    }
                }
            }
        }
        
        for (int i = 0; i < context4.Length; i++)
        {
            CustomPlaneMesh context = context4[i];
            if (context == null)
            {
                continue;
            }

            string description = GetInfo(context);
            
            if (description == string.Empty)
            {
                continue;
            }
            
            if (dic.ContainsKey(description))
            {
                continue;
            }

            // Planes are anchored at their label centre and skipped when it has no value.
            if (context.lable_center != null)
            {
                dic.Add(description, context.lable_center.Value);
            }
        }

        return dic;
    }

    #region 获得描述信息
    /// <summary>
    /// 获取图片预览描述
    /// </summary>
    private string GetInfo(EdgeBarMesh target)
    {
        // The text is a fixed marker when the bar has a custom light, otherwise the product name
        // from its texture ID. In both cases the "X*Y" profile size is appended when a profile
        // exists.
        if (target == null)
        {
            return "";
        }
        
        string temp = "";
        if (target.CheckHaveCustomLight())
        {
            temp += "发光";
        }
        else
        {
            long? id = target.GetProductTextureID();
            if (id != null)
            {
                BasicComponent basicComponent1 = SceneInterfaceFunHelper.GetBasicComponent(id.Value);
                if (basicComponent1 != null)
                {
                    temp += (basicComponent1.name + " ");
                }
            }    
        }
        
        if (target.profile != null)
        {
            temp += ("尺寸" + ":" + target.profile.GetX() + "*" + target.profile.GetY());
        }
        
        return temp;
    }

    /// <summary>
    /// The product name, when the texture ID resolves, followed by the profile size.
    /// </summary>
    private string GetInfo(HornyLineMesh target)
    {
        if (target == null)
        {
            return "";
        }

        long? id = target.GetProductTextureID();
        string temp = "";
        if (id != null)
        {
            BasicComponent basicComponent1 = SceneInterfaceFunHelper.GetBasicComponent(id.Value);
            if (basicComponent1 != null)
            {
                temp += (basicComponent1.name + " ");
            }
        }

        if (target.profile != null)
        {
            temp += ("尺寸" + ":" + target.profile.GetX() + "*" + target.profile.GetY());
        }
        
        return temp;
    }

    /// <summary>
    /// Same format as the HornyLineMesh overload, but the profile is read from target.info.
    /// </summary>
    private string GetInfo(PlaneCustomPXMesh target)
    {
        if (target == null)
        {
            return "";
        }
        
        long? id = target.GetProductTextureID();
        string temp = "";
        if (id != null)
        {
            BasicComponent basicComponent1 = SceneInterfaceFunHelper.GetBasicComponent(id.Value);
            if (basicComponent1 != null)
            {
                temp += (basicComponent1.name + " ");
            }
        }

        if (target.info != null)
        {
            if (target.info.profile != null)
            {
                temp += ("尺寸" + ":" + target.info.profile.GetX() + "*" + target.info.profile.GetY());
            }
        }
        
        return temp;
    }
    
    /// <summary>
    /// The first check that applies wins: business model name, then the light marker, then the
    /// jigsaw name with its component product names in parentheses, then the plain texture name.
    /// Planes of area 0.005 or less return an empty string and get no product label.
    /// </summary>
    private string GetInfo(CustomPlaneMesh target)
    {
        if (target == null)
        {
            return "";
        }

        string temp = "";
        
        if (target.GetArea()<=0.005f)
        {
            return temp;
        }
        
        if (target.CheckHaveBusinessModel())
        {
            CSingeMesh tempS =target.GetCSingeMesh();
            if (tempS != null)
            {
                CMeshBusiness meshBusiness = tempS.GetCMeshBusiness();
                if (meshBusiness != null)
                {
                    if (meshBusiness.coms != null)
                    {
                        if (meshBusiness.coms.Count > 0)
                        {
                            CMeshModel model = meshBusiness.coms[0];
                            if (model != null)
                            {
                                if (model.com != null)
                                {
                                    // The ID is stored as text. If it does not parse as a long, no
                                    // name is added.
                                    long componectID = -1;
                                    if (long.TryParse(model.com.componentID, out componectID))
                                    {
                                        BasicComponent basicComponent =
                                            SceneInterfaceFunHelper.GetBasicComponent(componectID);
                                        if (basicComponent != null)
                                        {
                                            temp += basicComponent.name;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else if (target.CheckHaveCustomLight())
        {
            temp += "发光";
        }
        else if (target.CheckIsJigsaw())
        {
            if (target.jigsaw != null)
            {
                temp+=(target.jigsaw.GetJigsawName()) + "(";
                byte jcount = target.jigsaw.GetNeedProductNum();
                for (byte i = 0; i < jcount; i++)
                {
                    long? id1 = target.GetProductTextureID(i);
                    
                    if (id1 != null)
                    {
                        BasicComponent basicComponent1 = SceneInterfaceFunHelper.GetBasicComponent(id1.Value);
                        if (basicComponent1 != null)
                        {
                            temp+= (basicComponent1.name);
                            if (i != jcount - 1)
                            {
                                temp += ",";
                            }
                        }
                    }
                }
                temp+= ")";
            }
        }
        else 
        {
            long? id1 = target.GetProductTextureID();
            if (id1 != null)
            {
                BasicComponent basicComponent1 = SceneInterfaceFunHelper.GetBasicComponent(id1.Value);
                if (basicComponent1 != null)
                {
                    temp+= (basicComponent1.name);
                }
            }
        }

        return temp;
    }
    #endregion

    #region 辅助计算
    /// <summary>
    /// Collects the PlanePathMesh children of a seam line. With none, the seam's own line paths are
    /// recorded with a null outline list. Otherwise each child's centreline and outline data are
    /// gathered.
    /// </summary>
    private void GetLinePathMeshInfo(PlaneMeshKit kit,CustomLineMng item, ref List<List<Vector2>> at_root_path_interline, ref Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol)
    {
        if (kit == null || kit.info == null)
        {
            return;
        }
        
        if (item == null)
        {
            return;
        }

        if (item.infobase == null)
        {
            return;
        }

        // Paths with fewer than two points describe no seam and are ignored.
        List<Vector2> paths = item.infobase.GetLinePaths();
        
        if (paths == null || paths.Count < 2)
        {
            return;
        }
        
        Transform child = item.transform;
        if (child == null)
        {
            return;
        }

        //拉线绘制
        List<PlanePathMesh> paths_mesh = new List<PlanePathMesh>();
        for (int i = 0; i < child.childCount; i++)
        {
            Transform context = child.GetChild(i);
            if(context==null)
                continue;
            PlanePathMesh context2 = context.GetComponent<PlanePathMesh>();
            if(context2==null)
                continue;
            paths_mesh.Add(context2);
        }

        if (paths_mesh.Count == 0)
        {
            //缝容器本身
            dic_centerline_outpol.Add(paths, null);
            return;
        }
        
        //缝的拉线分块
        for (int i = 0; i < paths_mesh.Count; i++)
        {
            PlanePathMesh context = paths_mesh[i];
            if (context == null)
                continue;
            
            GetLinePathMeshInfo(kit,context, ref at_root_path_interline,ref  dic_centerline_outpol);
        }
    }

    /// <summary>
    /// 查找缝之间的分界点集合
    /// </summary>
    /// <param name="kit"></param>
    /// <param name="item"></param>
    /// <param name="at_root_path_interline"></param>
    /// <param name="dic_centerline_outpol"></param>
    private void GetLinePathMeshInfo(PlaneMeshKit kit, PlanePathMesh item,ref List<List<Vector2>> at_root_path_interline,ref Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol)
    {
        // Copies each centreline's outline pair. When a centreline end lies on the room boundary,
        // the matching end of both outlines is snapped to the boundary edge returned in pp1 and
        // pp2. The snapped pair is recorded as a boundary interval.
        if (kit == null)
        {
            return;
        }

        if (item == null)
        {
            return;
        }

        if (item.dic_centerline_outpol == null)
        {
            return;
        }
        
        foreach (var VARIABLE in item.dic_centerline_outpol)
        {
            if(VARIABLE.Key == null)
                continue;
            
            if(VARIABLE.Value == null)
                continue;

            // Keys are centrelines. The first and last points are the seam's two ends, and each is
            // tested against the room boundary.
            if (VARIABLE.Key.Count >= 2)
            {
                Vector2 l_p1 = VARIABLE.Key[0];
                Vector2 l_p2 = VARIABLE.Key[VARIABLE.Key.Count - 1];
                if (VARIABLE.Value.Count == 2)
                {
                    Vector2 pp1 = Vector2.zero;
                    Vector2 pp2 = Vector2.zero;
                    List<Vector2> temp2_1 = VARIABLE.Value[0];
                    List<Vector2> temp2_2 = VARIABLE.Value[1];
                    // Copies are edited instead of the mesh's own lists, so snapping here never
                    // changes the PlanePathMesh data.
                    List<Vector2> new_temp1 = new List<Vector2>();
                    List<Vector2> new_temp2 =  new List<Vector2>();
                    new_temp1.AddRange(temp2_1);
                    new_temp2.AddRange(temp2_2);
                    if (kit.info.CheckIsAtRootOut(l_p1, ref pp1, ref pp2))
                    {
                        Vector2 inter_root_p1 = Vector2.zero;
                        Vector2 inter_root_p2 = Vector2.zero;
                        Vector2 fp1 = new_temp1[0];
                        Vector2 fp2 = new_temp1[1];
                        Vector2 fp3 = new_temp2[0];
                        Vector2 fp4 = new_temp2[1];
                        bool b1 = GeometryHelper.CheckStraightIntersect(pp1, pp2, fp1, fp2, ref inter_root_p1);
                        bool b2 = GeometryHelper.CheckStraightIntersect(pp1, pp2, fp3, fp4, ref inter_root_p2);
                        // Both outline edges must cross the boundary line, or neither end is
                        // snapped and no interval is recorded.
                        if (b1 && b2)
                        {
                            at_root_path_interline.Add(new List<Vector2>() { inter_root_p1, inter_root_p2 });
                            new_temp1[0] = inter_root_p1;
                            new_temp2[0] = inter_root_p2;
                        }
                    }
                    if (kit.info.CheckIsAtRootOut(l_p2, ref pp1, ref pp2))
                    {
                        Vector2 inter_root_p1 = Vector2.zero;
                        Vector2 inter_root_p2 = Vector2.zero;
                        Vector2 fp1 = new_temp1[new_temp1.Count - 1];
                        Vector2 fp2 = new_temp1[new_temp1.Count - 2];
                        Vector2 fp3 = new_temp2[new_temp2.Count - 1];
                        Vector2 fp4 = new_temp2[new_temp2.Count - 2];
                        bool b1 = GeometryHelper.CheckStraightIntersect(pp1, pp2, fp1, fp2, ref inter_root_p1);
                        bool b2 = GeometryHelper.CheckStraightIntersect(pp1, pp2, fp3, fp4, ref inter_root_p2);
                        if (b1 && b2)
                        {
                            at_root_path_interline.Add(new List<Vector2>() { inter_root_p1, inter_root_p2 });
                            new_temp1[new_temp1.Count - 1] = inter_root_p1;
                            new_temp2[new_temp2.Count - 1] = inter_root_p2;
                        }
                    }

                    // Entries with other than two outlines are passed through unchanged. Only
                    // two-sided seams get boundary snapping.
                    dic_centerline_outpol.Add(VARIABLE.Key,new List<List<Vector2>>(){new_temp1, new_temp2});
                }
                else
                {
                    dic_centerline_outpol.Add(VARIABLE.Key,VARIABLE.Value);
                }
            }
        }
    }

    /// <summary>
    /// 迭代调用GetLinePathMeshInfo，查找缝之间的分界点集合
    /// </summary>
    /// <param name="kit"></param>
    /// <param name="at_root_path_interline"></param>
    /// <param name="dic_centerline_outpol"></param>
    private void GetLinePathMeshInfo(PlaneMeshKit kit, ref List<List<Vector2>> at_root_path_interline,ref Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol)
    {
        // Collects seam data from every cut line, closed-area line and pixel mesh of the kit into
        // the two shared output collections.
        if (kit == null)
        {
            return;
        }
        
        //拉线分段，对折线与空间边界点碰撞获得碰撞交点
        if (kit.lines != null)
        {
            for (int i = 0; i < kit.lines.Count; i++)
            {
                CustomCutLineMng item = kit.lines[i];
                
                if(item==null)
                    continue;

                GetLinePathMeshInfo(kit, item, ref at_root_path_interline, ref dic_centerline_outpol);
            }
        }
        
        //拉线分段，对折线与空间边界点碰撞获得碰撞交点
        if (kit.zdys_close != null)
        {
            for (int i = 0; i < kit.zdys_close.Count; i++)
            {
                CustomCloseLineAreaMesh item = kit.zdys_close[i];

                if (item == null)
                {
                    continue;
                }

                if (item.line == null)
                {
                    continue;
                }
                
                GetLinePathMeshInfo(kit, item.line,ref at_root_path_interline,ref dic_centerline_outpol);

            }
        }
        
        //拉线分段，对折线与空间边界点碰撞获得碰撞交点
        if (kit.pxs != null)
        {
            for (int i = 0; i < kit.pxs.Count; i++)
            {
                PlaneCustomPXMesh item = kit.pxs[i];
                
                if(item==null)
                    continue;

                GetLinePathMeshInfo(kit, item, ref at_root_path_interline, ref dic_centerline_outpol);
            }
        }
    }

    /// <summary>
    /// Gives a closed area's seam paths: the outline polygons of its PlanePathMesh children, or its
    /// template line when it has none.
    /// </summary>
    private void GetLinePathMeshInfo(CustomCloseLineAreaMesh target, ref List<List<Vector2>> paths)
    {
        if (target == null)
        {
            return;
        }

        if (target.line == null)
        {
            return;
        }

        if (target.line.info == null)
        {
            return;
        }
        
        if (target.line.info.template_line == null)
        {
            return;
        }

        List<Vector2> paths1 = target.line.info.template_line.GetPaths();

        if (paths1 == null)
        {
            return;
        }
        
        Transform child = target.line.transform;
        if (child == null)
        {
            return;
        }

        //拉线绘制
        List<PlanePathMesh> paths_mesh = new List<PlanePathMesh>();
        for (int i = 0; i < child.childCount; i++)
        {
            Transform context = child.GetChild(i);
            if(context==null)
                continue;
            PlanePathMesh context2 = context.GetComponent<PlanePathMesh>();
            if(context2==null)
                continue;
            paths_mesh.Add(context2);
        }

        if (paths_mesh.Count == 0)
        {
            paths.Add(paths1);
            return;
        }

        for (int i = 0; i < paths_mesh.Count; i++)
        {
            PlanePathMesh context = paths_mesh[i];
            if(context==null)
                continue;
            if (context.dic_centerline_outpol == null)
            {
                continue;
            }

            foreach (var VARIABLE in context.dic_centerline_outpol)
            {
                if(VARIABLE.Value==null)
                    continue;
                
                paths.AddRange(VARIABLE.Value);
            }
        }
    }
    
    /// <summary>
    /// Only path meshes under cut lines whose ID the plane contains are used. Without any, the
    /// plane's template outline stands in.
    /// </summary>
    private void GetLinePathMeshInfo(CustomCutLinePlaneMesh target, ref List<List<Vector2>> paths)
    {
        if (target == null)
        {
            return;
        }

        PlaneMeshKit mng_kit = target.GetMngByParents<PlaneMeshKit>();
        if (mng_kit == null)
        {
            return;
        }

        //特殊只有缝上画线才生效
        List<PlanePathMesh> paths_mesh = new List<PlanePathMesh>();
        for (int i = 0; i < mng_kit.lines.Count; i++)
        {
            if (mng_kit.lines[i] == null)
                continue;

            if (mng_kit.lines[i].info == null)
                continue;
            
            int cut_id = mng_kit.lines[i].info.GetCutLineID();
            if(!target.CheckContainsLineID(cut_id))
                continue;
            
            Transform child = mng_kit.lines[i].transform;
            if (child == null)
            {
                continue;
            }
            
            for (int j = 0; j < child.childCount; j++)
            {
                Transform context = child.GetChild(j);
                if(context==null)
                    continue;
                PlanePathMesh context2 = context.GetComponent<PlanePathMesh>();
                if(context2==null)
                    continue;
                paths_mesh.Add(context2);
            }
        }

        if (paths_mesh.Count == 0)
        {
            paths.Add(target.template_outs);
            return;
        }

        for (int i = 0; i < paths_mesh.Count; i++)
        {
            PlanePathMesh context = paths_mesh[i];
            if(context == null)
                continue;

            if (context.dic_centerline_outpol == null)
            {
                continue;
            }
            foreach (var VARIABLE in context.dic_centerline_outpol)
            {
                if(VARIABLE.Value==null)
                    continue;
                
                paths.AddRange(VARIABLE.Value);
            }
        }
    }

    /// <summary>
    /// Dispatches on runtime type. Other CustomPlaneMesh kinds add nothing.
    /// </summary>
    private void GetLinePathMeshInfo(CustomPlaneMesh target, ref List<List<Vector2>> paths)
    {
        if (target == null)
        {
            return;
        }

        if (target is CustomCloseLineAreaMesh)
        {
            GetLinePathMeshInfo(target as CustomCloseLineAreaMesh,ref paths);
        }
        else if(target is CustomCutLinePlaneMesh)
        {
            GetLinePathMeshInfo(target as CustomCutLinePlaneMesh,ref paths);
        }
    }
    #endregion

    #region 边距
    /// <summary>
    /// 产品预估的边距
    /// </summary>
    public float lable_lead_up_magin { get; protected set; }

    /// <summary>
    /// 上方的外围范围边距
    /// </summary>
    public float lable_out_up_magin { get; protected set; }

    /// <summary>
    /// 下方的外围范围边距
    /// </summary>
    public float lable_out_down_magin { get; protected set; }

    /// <summary>
    /// 左方的外围范围边距
    /// </summary>
    public float lable_out_left_magin { get; protected set; }

    /// <summary>
    /// 右方的外围范围边距
    /// </summary>
    public float lable_out_right_magin { get; protected set; }
    #endregion

    /// <summary>
    /// 获取空间在x轴上的最高传入点的空间点
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    private float? GetInterHeight(Vector2 p)
    {
        PlaneMeshKitUpDown kit = drawController.kit;
        if (kit == null)
        {
            return null;
        }
        PlaneInfo info = kit.info;
        if (info == null)
        {
            return null;
        }

        Vector2 p1 = p;
        Vector2 p2 = p1 + new Vector2(0, 50000);

        float? result = new float?(float.MinValue);
        for (int i = 0; i < info.template_list2.Count; i++)
        {
            Vector2 p3 = info.template_list2[i];
            Vector2 p4 = info.template_list2[(i + 1) % info.template_list2.Count];
            Vector2 p5 = Vector2.zero;
            if (GeometryHelper.CheckSegmentIntersect(p1, p2, p3, p4, ref p5))
            {
                if (GeometryHelper.CheckAtSegment(p1, p2, p5))
                {
                    if (!result.HasValue)
                        result = p5.y;
                    else
                    {
                        if (p5.y > result.Value)
                            result = p5.y;
                    }
                }
            }
        }

        return result;
    }
    /// <summary>
    /// 边上尺寸新方案检测
    /// </summary>
    private void CheckOnOutSizeLabelsNew()
    {
        // Full layout runs only when both the outline labels and the product labels are empty.
        // Otherwise only the product stacks are recomputed.
        PlaneMeshKitUpDown kit = drawController.kit;

        if (kit == null)
        {
            return;
        }

        PlaneInfo info = kit.info;

        if (info == null)
        {
            return;
        }
        
        float minx = GeometryHelper.GetMinX(info.template_list2);
        float maxx = GeometryHelper.GetMaxX(info.template_list2);
        float miny = GeometryHelper.GetMinY(info.template_list2);
        float maxy = GeometryHelper.GetMaxY(info.template_list2);
        float boundRangeMax = Mathf.Max(maxx - minx, maxy - miny);
        
        if (text_size_outs.Count == 0 && text_product_lead.Count == 0)
        {
            // For a room 3000 units across, the base margin is 75, each extra row adds 135, and
            // labels are taken to be 66 units wide.
            int bound_magin = Mathf.RoundToInt(boundRangeMax * 0.025f);
            int additional_magin =  Mathf.RoundToInt(boundRangeMax * 0.045f);
            
            //label长度
            float lable_w = boundRangeMax * 0.022f;

            //当前新方案边距目前是固定值，不重复，如果重复了addmagin暂定值
            int magin_up = bound_magin;
            int magin_down = bound_magin;
            int magin_left = bound_magin;
            int magin_right = bound_magin;
            
            //非包围类缝点集合
            List<List<Vector2>> at_root_path_interline = new List<List<Vector2>>();
            //缝集合
            Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol = new Dictionary<List<Vector2>, List<List<Vector2>>>();
            // Fills the seam dictionary and the boundary intervals that both the stop points and
            // the interior labels use below.
            GetLinePathMeshInfo(kit, ref at_root_path_interline,ref dic_centerline_outpol);
            
            GetMeshPlaneChilds(kit.root);

            List<Vector2> points = info.template_list2;
            List<Vector2> points_kongdong = GetHolesPoints();
            List<Vector2> points_px = GetAtRootPoints(at_root_path_interline);

            //当前绘制水平集合
            List<string> Keys_up = new List<string>();
            List<string> Keys_down = new List<string>();
            List<string> Keys_left = new List<string>();
            List<string> Keys_right = new List<string>();
            List<string> Keys_in = new List<string>();
            
            //初始化绘制垂直集合
            bool b_left_ok = false; 
            bool b_right_ok = false; 
            bool b_up_ok = false; 
            bool b_down_ok = false; 
            
            //根据上下左右创建为一个连续的珠子集合，
            //上
            //左   右
            //下

            List<Vector2> ui_zuobiao = new List<Vector2>();
            // The first pass labels every stop along each edge: outline vertices, seam boundary
            // intervals, cut-line boundary endpoints and hole vertices, all projected onto the
            // bounding box.
            ui_zuobiao.AddRange(points);

            for (int i = 0; i < at_root_path_interline.Count; i++)
            {
                if(at_root_path_interline[i] == null)
                    continue;
                ui_zuobiao.AddRange(at_root_path_interline[i]);
            }

            ui_zuobiao.AddRange(points_px);
            ui_zuobiao.AddRange(points_kongdong);

            LablesListUpDownLeftRight(ui_zuobiao
                , magin_up, magin_down, magin_left, magin_right, additional_magin, lable_w, 
                Keys_up,
                Keys_down,
                Keys_left,
                Keys_right,
                ref b_up_ok, ref b_down_ok, ref b_left_ok, ref b_right_ok,ref Keys_in);

            // A side that drew labels moves its next row out by additional_magin, so the overall
            // dimension does not overlap the detail row.
            if (b_up_ok)
            {
                magin_up += additional_magin;
            }
            if (b_down_ok)
            {
                magin_down += additional_magin;
            }
            if (b_left_ok)
            {
                magin_left += additional_magin;
            }
            if (b_right_ok)
            {
                magin_right += additional_magin;
            }
            
            
            #region 做优化

            
            //由于当前空间边端永远是一个直线需要补充文字
            ui_zuobiao.Clear();
            // The second pass labels only the overall width and height. If the first pass already
            // produced an identical run, as with a plain rectangle, LabelsList skips it.
            ui_zuobiao.Add(new Vector2(minx,miny));
            ui_zuobiao.Add(new Vector2(minx,maxy));
            ui_zuobiao.Add(new Vector2(maxx,maxy));
            ui_zuobiao.Add(new Vector2(maxx,miny));
            
            LablesListUpDownLeftRight(ui_zuobiao
                , magin_up, magin_down, magin_left, magin_right,additional_magin, lable_w,
                Keys_up,
                Keys_down,
                Keys_left,
                Keys_right,
                ref b_up_ok, ref b_down_ok, ref b_left_ok, ref b_right_ok,ref Keys_in);
            #endregion

            float magin_out = boundRangeMax * 0.02f;
            
            // The final margins add 2% of the room size. They are published for the product
            // stacking and for outside layout.
            lable_out_left_magin = magin_left + magin_out;
            lable_out_right_magin = magin_right + magin_out;
            lable_out_up_magin = magin_up + magin_out;
            lable_out_down_magin = magin_down + magin_out;

            #region 考虑到避开尺寸

            //绘制内部标准，在空间对应的空间和外部尺寸之前的空隙生成尺寸
            //根据所有的缝和外围打包成方盒子，进行方盒子之间的尺寸绘制
            LableIn(dic_centerline_outpol, points, Mathf.RoundToInt(magin_out), ref Keys_in);

            #endregion
            
            #region 生成预估产品说明
            //识别是否有重复的产品说明
            //关联UI与产品说明

            Dictionary<string, Vector2> temp_dic = GetProductDic();
            Dictionary<string,string> dic_info = new Dictionary<string, string>();
            foreach (var VARIABLE in temp_dic)
            {
                // Products are matched back to their descriptions through a rounded "x_y" position
                // key, because the layout below works on the points alone.
                string context1 = Mathf.RoundToInt(VARIABLE.Value.x).ToString() 
                                  + "_" + Mathf.RoundToInt(VARIABLE.Value.y).ToString();
                dic_info.Add(context1,VARIABLE.Key);
            }

            List<Vector2> temp_vectors = temp_dic.Values.ToList();
            // LINQ OrderBy is stable, so the second sort leaves the list ordered by x, with equal
            // x kept in descending y.
            temp_vectors = temp_vectors.OrderByDescending(v => v.y).OrderBy(v => v.x).ToList();
            
            Dictionary<int, List<Vector2>> d = new Dictionary<int, List<Vector2>>();
            for (int i = 0; i < temp_vectors.Count; i++)
            {
                int x = Mathf.RoundToInt(temp_vectors[i].x);
                if (d.ContainsKey(x))
                {
                    d[x].Add(temp_vectors[i]);
                }
                else
                {
                    d.Add(x,new List<Vector2>(){temp_vectors[i]});
                }
            }

            Action<Dictionary<int, List<Vector2>>> temp12 = (target) =>
            {
                if (target == null)
                {
                    return;
                }

                foreach (var VARIABLE in target)
                {
                    List<Vector2> value = VARIABLE.Value;
                    // Within one rounded x, labels are created top to bottom, which keeps
                    // text_product_lead in the order CheckLeadProduct stacks.
                    value = value.OrderByDescending(v => v.y).ToList();
                    for (int i = 0; i < value.Count; i++)
                    {
                        Vector2 context = value[i];
                        string context1 = Mathf.RoundToInt(context.x).ToString()
                                          + "_" + Mathf.RoundToInt(context.y).ToString();
                        if(!dic_info.ContainsKey(context1))
                            continue;

                        string description = dic_info[context1];
                        UILableLeadText new_ui = GetUILableLeadText();
                        new_ui.SetData(context, description);
                        new_ui.transform.localScale = Vector3.one;
                        new_ui.gameObject.SetActive(true);
                        text_product_lead.Add(new_ui);
                    }
                }
            };
            
            temp12?.Invoke(d);
            
            // Stacking runs right after creation, so the first frame already shows the final
            // positions.
            CheckLeadProduct();
            #endregion
        }
        else
        {
            CheckLeadProduct();
        }
    }
    /// <summary>
    /// 标尺
    /// </summary>
    private void CheckScaleNumber()
    {
        if (!drawController.control2d.b_active)
        {
            return;
        }
        
        if (scale_number_texts_dm != null)
        {
            // The 10 cm numbers appear only when zoomed in to orthographicSize 4.8 or less, and
            // never during screenshot, chutu, label mode or saving.
            if (camera23D.orthographicSize <= 4.8f
                && !drawController.control2d.b_screenshots_ing
                && !CheckIsChuTu()
                && !CheckIsLable()
                && !CheckIsSaveing())
            {
                for (int i = 0; i < scale_number_texts_dm.Count; i++)
                {
                    if (scale_number_texts_dm[i] == null)
                    {
                        continue;
                    }

                    scale_number_texts_dm[i].gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < scale_number_texts_dm.Count; i++)
                {
                    if (scale_number_texts_dm[i] == null)
                    {
                        continue;
                    }

                    scale_number_texts_dm[i].gameObject.SetActive(false);
                }
            }
        }
        
        if (scale_number_texts_cm != null)
        {
            // The 1 cm numbers need a much closer zoom, orthographicSize 0.8 or less, under the
            // same mode conditions.
            if (camera23D.orthographicSize <= 0.8f
                && !drawController.control2d.b_screenshots_ing
                && !CheckIsChuTu()
                && !CheckIsLable()
                && !CheckIsSaveing())
            {
                for (int i = 0; i < scale_number_texts_cm.Count; i++)
                {
                    if (scale_number_texts_cm[i] == null)
                    {
                        continue;
                    }

                    scale_number_texts_cm[i].gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < scale_number_texts_cm.Count; i++)
                {
                    if (scale_number_texts_cm[i] == null)
                    {
                        continue;
                    }

                    scale_number_texts_cm[i].gameObject.SetActive(false);
                }
            }
        }
        
        if (scale_number_texts_m != null)
        {
            // Metre numbers ignore zoom and follow only the mode flags.
            if (!drawController.control2d.b_screenshots_ing
                && !CheckIsChuTu()
                && !CheckIsLable()
                && !CheckIsSaveing())
            {
                for (int i = 0; i < scale_number_texts_m.Count; i++)
                {
                    if (scale_number_texts_m[i] == null)
                    {
                        continue;
                    }

                    scale_number_texts_m[i].gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < scale_number_texts_m.Count; i++)
                {
                    if (scale_number_texts_m[i] == null)
                    {
                        continue;
                    }

                    scale_number_texts_m[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 生成标尺
    /// </summary>
    private void CreateScaleNuimber()
    {
        // Always clears first, so any guard that returns below leaves the ruler empty.
        ClearScaleNumber();
        
        if (drawController == null)
        {
            return;
        }
        
        if (!drawController.b_isbelong_wall)
        {
            return;
        }

        if (CheckIsChuTu())
        {
            return;
        }

        if (CheckIsLable())
        {
            return;
        }
        
        PlaneMeshKit kit = drawController.kit;
        if (kit == null)
        {
            return;
        }


        int xs = drawController.start_x;
        int ys = drawController.start_y;

        // One metre spans 1000 plan units. For bound.x 3500, 3500/1000 + 1 = 4, so metre marks 0
        // to 4 are tried, each dropped when outside the kit's zoom range.
        int maxx = (int)drawController.bound.x / 1000 + 1;
        int maxy = (int)drawController.bound.y / 1000 + 1;

        int for_size_text1 = 200;
        int size_config = 100;
        int for_size_text2 = 150;
        int for_size_text3 = 300;

        // Small z shifts are applied in world space per tier (metre, 10 cm, 1 cm), so the three
        // sizes get slightly different depths.
        Vector3 temp1 = new Vector3(0, 0, -0.04f);
        Vector3 temp2 = new Vector3(0, 0, -0.03f);
        Vector3 temp3 = new Vector3(0, 0, -0.006f);
        
        for (int i = 0; i <= maxx; i++)
        {
            int tempx = xs + i * 1000;
            if(tempx > kit.zoom_jgg_maxx)
                continue;
            if(tempx < kit.zoom_jgg_minx)
                continue;
            // Metre numbers sit 500 units outside the ruler origin, 10 cm numbers 350 units out,
            // and 1 cm numbers 300 units out.
            Vector2 pp = new Vector2(tempx, ys - for_size_text1 - for_size_text3);
            AddScaleNumber(i.ToString() + "m", 25, pp, 
                temp1, scale_number_texts_m);
            // Sub-divisions are generated only between metre marks, not past the last one.
            if (i != maxx)
            {
                for (int  j= 0; j <= 10; j++)
                {
                    switch (j)
                    {
                        case 0:
                            break;
                        case 10:
                            break;
                        default:
                            tempx = xs + i * 1000 + j * 100;
                            // This continue inside the switch moves to the next j, skipping this
                            // decimetre's centimetre loop as well when its mark is out of range.
                            if(tempx > kit.zoom_jgg_maxx)
                                continue;
                            if(tempx < kit.zoom_jgg_minx)
                                continue;
                            Vector2 pp1 = new Vector2(tempx, ys - for_size_text1 - for_size_text2);
                            AddScaleNumber(j.ToString(), 15, pp1, 
                                temp2, scale_number_texts_dm);
                            break;
                    }

                    // Nine centimetre numbers follow each decimetre step j, from 0 to 10
                    // inclusive, each checked against the zoom range.
                    for (int k = 1; k < 10; k++)
                    {
                        tempx = xs + i * 1000 + j * 100 + k*10;

                        if(tempx > kit.zoom_jgg_maxx)
                            continue;
                        if(tempx < kit.zoom_jgg_minx)
                            continue;
                        Vector2 pp2 = new Vector2(tempx, ys - for_size_text1 - size_config);
                        AddScaleNumber(k.ToString(), 3, pp2, 
                            temp3, scale_number_texts_cm);
                    }
                }
            }
        }
        
        
        // The vertical ruler mirrors the horizontal one, with the depth shift moved to world x.
        Vector3 temp4 = new Vector3(-0.04f, 0, 0);
        Vector3 temp5 = new Vector3(-0.03f, 0, 0);
        Vector3 temp6 = new Vector3(-0.006f, 0, 0);
        
        for (int i = 0; i <= maxy; i++)
        {
            int tempy = ys + i * 1000;
            if(tempy > kit.zoom_jgg_maxy)
                continue;
            if(tempy < kit.zoom_jgg_miny)
                continue;
            Vector2 pp = new Vector2(xs - for_size_text1 - for_size_text3, tempy);

            AddScaleNumber(i.ToString() + "m", 25, pp,
                temp4, scale_number_texts_m);
            
            if (i != maxy)
            {
                for (int  j= 0; j <= 10; j++)
                {
                    switch (j)
                    {
                        case 0:
                            break;
                        case 10:
                            break;
                        default:
                            tempy = ys + i * 1000 + j * 100;
                            if(tempy > kit.zoom_jgg_maxy)
                                continue;
                            if(tempy < kit.zoom_jgg_miny)
                                continue;
                            Vector2 pp1 = new Vector2(xs - for_size_text1 - for_size_text2, tempy);

                            AddScaleNumber(j.ToString(), 15, pp1, 
                                temp5, scale_number_texts_dm);
                            break;
                    }

                    for (int k = 1; k < 10; k++)
                    {
                        tempy = ys + i * 1000 + j * 100 + k*10;

                        if(tempy > kit.zoom_jgg_maxy)
                            continue;
                        if(tempy < kit.zoom_jgg_miny)
                            continue;
                        Vector2 pp2 = new Vector2(xs - for_size_text1 - size_config, tempy);

                        AddScaleNumber(k.ToString(), 3, pp2, 
                            temp6, scale_number_texts_cm);
                    }
                }
            }
        }
    }

    /// <summary>
    /// fontSize is size*10, so 25 becomes 250. The number is unparented while its world transform
    /// is set, then re-parented.
    /// </summary>
    private void AddScaleNumber(string info, int size, Vector2 p,Vector3 dpos, List<TextMesh> scale_number_texts)
    {
        var textui = GetScaleNumberUIText();
        textui.text = info;
        textui.fontSize = size*10;
        textui.transform.parent = null;
        // Rotated 90 degrees about x so the text lies flat. Plan (x, y) maps to world (x/1000, 0,
        // y/1000): (2000, -500) becomes (2, 0, -0.5) plus dpos.
        textui.transform.eulerAngles = new Vector3(90, 0, 0);
        textui.transform.localScale = Vector3.one * 0.005f;
        textui.transform.position = new Vector3(p.x / 1000f, 0, p.y / 1000f) + dpos;
        textui.gameObject.SetActive(true);
        textui.transform.parent = lable_parent;
        scale_number_texts.Add(textui);
    }
    #endregion

    #region 外围步骤

    #region 通用方法
    /// <summary>
    /// Collects the points that describe an area's footprint: the vertices of the trim meshes on
    /// its lines, plus the points of its outs_zl polylines.
    /// </summary>
    private static List<Vector2> GetBoundsPoint(CustomPlaneMesh mng, PlaneMeshKit kit)
    {
        List<Vector2> results = new List<Vector2>();
        
        if (mng == null)
        {
            return results;
        }
        
        // A cut plane's trims live under the kit's seam lines, so only lines whose cut ID the
        // plane contains are searched.
        if (mng is CustomCutLinePlaneMesh)
        {
            CustomCutLinePlaneMesh cmng = mng as CustomCutLinePlaneMesh;
            if (cmng != null)
            {
                for (int i = 0; i < kit.lines.Count; i++)
                {
                    if(kit.lines[i] == null)
                        continue;

                    if (kit.lines[i].info == null)
                        continue;
                    
                    int line_id = kit.lines[i].info.GetCutLineID();
                    
                    if (!cmng.CheckContainsLineID(line_id))
                        continue;
                    
                    HornyLineMesh[] context1 = kit.lines[i].gameObject.GetComponentsInChildren<HornyLineMesh>();
                    EdgeBarMesh[] context2 = kit.lines[i].gameObject.GetComponentsInChildren<EdgeBarMesh>();
                    
                    for (int j = 0; j < context1.Length; j++)
                    {
                        if (context1[j] == null)
                        {
                            continue;
                        }

                        results.AddRange(kit.Vector3ToVector2(context1[j].vector3s_mm));

                    }

                    for (int j = 0; j < context2.Length; j++)
                    {
                        if (context2[j] == null)
                        {
                            continue;
                        }

                        results.AddRange(kit.Vector3ToVector2(context2[j].vector3s_mm));

                    }
                }
            }
        }
        else if(mng is CustomCloseLineAreaMesh)
        {
            HornyLineMesh[] context1 = mng.gameObject.GetComponentsInChildren<HornyLineMesh>();
            EdgeBarMesh[] context2 = mng.gameObject.GetComponentsInChildren<EdgeBarMesh>();
            
            for (int j = 0; j < context1.Length; j++)
            {
                if (context1[j] == null)
                {
                    continue;
                }

                results.AddRange(kit.Vector3ToVector2(context1[j].vector3s_mm));

            }

            for (int j = 0; j < context2.Length; j++)
            {
                if (context2[j] == null)
                {
                    continue;
                }

                results.AddRange(kit.Vector3ToVector2(context2[j].vector3s_mm));

            }
        }

        for (int i = 0; i < mng.outs_zl.Count; i++)
        {
            if(mng.outs_zl[i]==null)
                continue;
            
            results.AddRange(mng.outs_zl[i]);
        }
        
        return results;
    }
    
    /// <summary>
    /// Concatenates the footprint points of every area in the list.
    /// </summary>
    private static List<Vector2> GetBoundsPoint(List<CustomPlaneMesh> mng, PlaneMeshKit kit)
    {
        List<Vector2> points = new List<Vector2>();
        if (mng == null)
        {
            return points;
        }

        for (int i = 0; i < mng.Count; i++)
        {
            points.AddRange(GetBoundsPoint(mng[i], kit));
        }
        
        return points;
    }

    /// <summary>
    /// Returns the bounding rectangle as four corners in the order min-min, min-max, max-max,
    /// max-min. A null list gives four corners at the origin.
    /// </summary>
    private static List<Vector2> GetBounds(List<Vector2> list)
    {
        //计算边界帧
        float minx = 0;
        float maxx = 0;
        float miny = 0;
        float maxy = 0;
        if (list != null)
        {
            minx = GeometryHelper.GetMinX(list);
            maxx = GeometryHelper.GetMaxX(list);
            miny = GeometryHelper.GetMinY(list);
            maxy = GeometryHelper.GetMaxY(list);
        }

        Vector2 f1 = new Vector2(minx, miny);
        Vector2 f2 = new Vector2(minx, maxy);
        Vector2 f3 = new Vector2(maxx, maxy);
        Vector2 f4 = new Vector2(maxx, miny);

        return new List<Vector2>() { f1, f2, f3, f4 };
    }
    
    private static List<Vector2> GetBounds(CustomPlaneMesh mng, PlaneMeshKit kit)
    {
        return GetBounds(GetBoundsPoint(mng,kit));
    }
    
    private static List<Vector2> GetBounds(List<CustomPlaneMesh> mng, PlaneMeshKit kit)
    {
        return GetBounds(GetBoundsPoint(mng,kit));
    }
    #endregion
    
    #region 自定义区域输入框
    /// <summary>
     /// 自定义区域输入框边距标签
     /// </summary>
    private void CheckCustomAreaMaginLabelsInput()
    {
        // Every exit clears the input labels. This includes box selection, moving or anchoring a
        // closed area, and any capture, save or fill-screen state.
        if (drawController == null)
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }

        if (drawController.kit == null)
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }

        if (!drawController.control2d.b_active)
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        
        if (drawController.control2d.drawstate == Custom2DState.kuangxuan)
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        
        if (drawController.control2d.drawstate == Custom2DState.on_move_close_area)
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        
        if (drawController.control2d.drawstate == Custom2DState.on_ctrl_close_area_anchor)
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }

        if (CheckIsChuTu())
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        
        if (CheckIsFillScreen())
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }

        if (CheckIsShoting())
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        
        if (CheckIsSaveing())
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }

        if (CheckIsTiQuing())
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }

        if (drawController.control2d.curent_choose == null 
            || drawController.control2d.curent_choose.Count == 0)
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        
        //待筛选的选择类型
        bool b_close = false;
        bool b_cut = false;
        for (int i = 0; i < drawController.control2d.curent_choose.Count; i++)
        {
            if (drawController.control2d.curent_choose[i] != null)
            {
                var context = drawController.control2d.curent_choose[i] as CustomArea2D;
                if (context != null)
                {
                    if (context.CheckIsCloseArea())
                    {
                        b_close = true;
                    }
                    else
                    {
                        b_cut = true;
                    }

                    if (b_close && b_cut)
                    {
                        break;
                    }
                }
            }
        }

        if (b_close && b_cut)
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }

        if (!b_close && !b_cut)
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }

        //重新保存数据
        List<CustomArea2D> temp_customareas = new List<CustomArea2D>();
        string hashcode_customareas = "";
        for (int i = 0; i < drawController.control2d.curent_choose.Count; i++)
        {
            if (drawController.control2d.curent_choose[i] != null)
            {
                CustomArea2D context = drawController.control2d.curent_choose[i] as CustomArea2D;
                if (context != null)
                {
                    temp_customareas.Add(context);
                    // The key is the selected areas' hash codes joined in selection order. The
                    // same selection made in a different order yields a different key and a
                    // rebuild.
                    hashcode_customareas += context.GetHashCode();
                }
            }
        }

        if (temp_customareas.Count == 0)
        {
            ClearCustomAreaMaginLabelsInput();
            return;
        }
        
        //复用
        if (custom_magin_labels_input.Count != 0)
        {
            //存在就break
            if (custom_magin_labels_input.ContainsKey(hashcode_customareas))
            {
                return;
            }
        }
        
        ClearCustomAreaMaginLabelsInput();

        List<UILableBase> ls = new List<UILableBase>();
        //InterXYZ 上下左右+最近空间+法向
        List<Vector2> fp = new List<Vector2>();
        for (int i = 0; i < temp_customareas.Count; i++)
        {
            if (temp_customareas[i] != null)
            {
                CustomArea2D customArea2D = temp_customareas[i];

                if (customArea2D != null)
                {
                    CustomPlaneMesh temp = customArea2D.mng;
                    if (temp != null)
                    {
                        fp.AddRange(GetBoundsPoint(temp,drawController.kit));
                    }
                }
            }
        }
        
        float minx = GeometryHelper.GetMinX(fp);
        float maxx = GeometryHelper.GetMaxX(fp);
        float miny = GeometryHelper.GetMinY(fp);
        float maxy = GeometryHelper.GetMaxY(fp);

        // Rays start from the midpoints of the selection's footprint bounding-box sides.
        Vector2 pup = new Vector2((minx + maxx) * 0.5f, maxy);
        Vector2 pdown = new Vector2((minx + maxx) * 0.5f, miny);
        Vector2 pleft = new Vector2(minx, (miny + maxy) * 0.5f);
        Vector2 pright = new Vector2(maxx, (miny + maxy) * 0.5f);

        PlaneMeshKit kit = drawController.kit;
        
        // min and max come from the selection's ZhenLie bounds and are passed to the move step as
        // the limits of the stretched span.
        minx = float.MaxValue;
        maxx = float.MinValue;
        miny = float.MaxValue;
        maxy = float.MinValue;

        for (int i = 0; i < temp_customareas.Count; i++)
        {
            if (temp_customareas[i] != null)
            {
                CustomArea2D t3 = temp_customareas[i];
                if (t3 != null)
                {
                    if (t3.GetBoundsMinXZhenLie() < minx)
                    {
                        minx = t3.GetBoundsMinXZhenLie();
                    }

                    if (t3.GetBoundsMaxYZhenLie() > maxy)
                    {
                        maxy = t3.GetBoundsMaxYZhenLie();
                    }

                    if (t3.GetBoundsMinYZhenLie() < miny)
                    {
                        miny = t3.GetBoundsMinYZhenLie();
                    }

                    if (t3.GetBoundsMaxXZhenLie() > maxx)
                    {
                        maxx = t3.GetBoundsMaxXZhenLie();
                    }
                }
            }
        }
        
        
        //上
        AddMaginLable(kit, temp_customareas, pup, Vector2.up, ls, miny, maxy,0,b_close);
        //下
        AddMaginLable(kit, temp_customareas, pdown, Vector2.down, ls, miny, maxy,1,b_close);
        //左
        AddMaginLable(kit, temp_customareas, pleft, Vector2.left, ls, minx, maxx,2,b_close);
        //右
        AddMaginLable(kit, temp_customareas, pright, Vector2.right, ls, minx, maxx,3,b_close);
        
        custom_magin_labels_input.Add(hashcode_customareas, ls);
    }

    private void AddMaginLable(PlaneMeshKit kit,
        List<CustomArea2D> close, Vector2 p, Vector2 dir, List<UILableBase> ls, float min, float max,int pos,bool b_close)
    {
        // Finds the nearest axis-aligned edge in direction dir from p. Candidates are the zoom
        // boundary, other areas' bounds, holes and pixel regions. Only if such an edge exists is
        // an editable distance box created.
        Vector2 p1 = p;
        Vector2 p2 = p1 + dir.normalized * 100000;
        float mind = float.MaxValue;
        Vector2? inter = null;
        Action<List<Vector2>,bool> temp2 = (paths,b_close_sw)=>
        {
            if (paths != null)
            {
                int add1 = 1;
                if (b_close_sw)
                {
                    add1 = 0;
                }

                for (int j = 0; j < paths.Count-add1; j++)
                {
                    Vector2 p3 = paths[j];
                    Vector2 p4 = paths[(j + 1) % paths.Count];

                    // Only horizontal and vertical edges count, matching the axis-aligned rays.
                    if (Mathf.RoundToInt(p3.x) == Mathf.RoundToInt(p4.x) || Mathf.RoundToInt(p3.y) == Mathf.RoundToInt(p4.y))
                    {
                        Vector2 p5 = Vector2.zero;
                        if (GeometryHelper.CheckSegmentIntersect(p1, p2, p3, p4, ref p5))
                        {
                            float dis = Vector2.Distance(p1, p5);
                            if(dis<1f)
                                continue;
                            if (dis < mind)
                            {
                                mind = dis;
                                inter = p5;
                            }
                        }
                    }
                }
            }
        };
        //边界
        temp2.Invoke(drawController.kit.zoom_jgg_list2, true);
        //拉线
        for (int i = 0; i < drawController.kit.zdys_cut.Count; i++)
        {
            if (drawController.kit.zdys_cut[i] == null)
                continue;

            // The selected areas are left out, so a ray never stops at the selection's own bounds.
            if (CheckListContainsTarget(close, drawController.kit.zdys_cut[i]))
            {
                continue;
            }
            
            List<Vector2> context = GetBounds((CustomPlaneMesh)drawController.kit.zdys_cut[i],(PlaneMeshKit)drawController.kit);
            temp2.Invoke(context, true);
        }

        //封闭
        for (int i = 0; i < drawController.kit.zdys_close.Count; i++)
        {
            if (drawController.kit.zdys_close[i] == null)
                continue;

            if (CheckListContainsTarget(close, drawController.kit.zdys_close[i]))
            {
                continue;
            }

            List<Vector2> context = GetBounds((CustomPlaneMesh)drawController.kit.zdys_close[i], (PlaneMeshKit)drawController.kit);
            temp2.Invoke(context, true);
        }

        if (drawController.data != null)
        {
            if (drawController.data.holes != null)
            {
                foreach (var VARIABLE in drawController.data.holes)
                {
                    if (VARIABLE.Value == null)
                        continue;

                    for (int j = 0; j < VARIABLE.Value.Count; j++)
                    {
                        if (VARIABLE.Value[j] == null)
                            continue;

                        List<Vector2> context = VARIABLE.Value[j];
                        
                        temp2.Invoke(context, true);
                    }
                }
            }   
        }

        for (int i = 0; i < drawController.kit.pxs.Count; i++)
        {
            if (drawController.kit.pxs[i] == null)
                continue;
            
            PlaneCustomPXMesh px_mesh = drawController.kit.pxs[i];

            if (px_mesh == null)
            {
                continue;
            }

            if (px_mesh.info == null)
            {
                continue;
            }
            
            if (px_mesh.info.lineinfo == null)
            {
                continue;
            }
            
            if(px_mesh.template_dic_paths2_zl_offsetpol==null)
                continue;

            foreach (var VARIABLE in px_mesh.template_dic_paths2_zl_offsetpol)
            {
                var target = VARIABLE.Value;
                if(target==null)
                    continue;
                
                for (int j = 0; j < target.Count; j++)
                {
                    if(target[j]==null)
                        continue;
                    
                    for (int k = 0; k < target[j].Count; k++)
                    {
                        if(target[j][k]==null)
                            continue;
                        
                        // Pixel polylines close only for closed pixel line infos, and their
                        // bounding rectangle is also tested, always closed.
                        temp2.Invoke(target[j][k], px_mesh.info.lineinfo is PlaneCustomPXCloseLineInfo);
                    }
                }

                float minx = GeometryHelper.GetMinX(target);
                float maxx = GeometryHelper.GetMaxX(target);
                float miny = GeometryHelper.GetMinY(target);
                float maxy = GeometryHelper.GetMaxY(target);

                Vector2 p1v = new Vector2(minx,miny);
                Vector2 p2v = new Vector2(minx,maxy);
                Vector2 p3v = new Vector2(maxx,maxy);
                Vector2 p4v = new Vector2(maxx,miny);

                List<Vector2> context = new List<Vector2>() { p1v, p2v, p3v, p4v };
                
                temp2.Invoke(context, true);
            }
        }

        if (inter.HasValue)
        {
            // A zero-length gap produces no input box.
            if(GeometryHelper.CheckEqual(p1,inter.Value))
                return;
            
            UILableInputSize2D input = GetUILableInputSize();
            input.SetData(p1,inter.Value);
            // p1 and inter are captured when the label is built. If the gap is 800 and the user
            // types 500, dpos is dir*300, which moves the selection 300 units toward the obstacle.
            input.OnChange = (i) =>
            {
                float _dis = Vector2.Distance(p1 , inter.Value);
                float _inputdis = i;
                Vector2 dpos = dir.normalized * (_dis - _inputdis);
                MoveCloseArea(kit,close, min, max, dpos,pos,b_close);
            };
            input.gameObject.SetActive(true);
            ls.Add(input);
        }
    }

    private void MoveCloseArea(PlaneMeshKit kit, List<CustomArea2D> close, float min, float max, Vector2 dpos,float pos, bool b_close)
    {
        if(close==null)
            return;
        
        // Shifts larger than 15000 units are ignored, with no data change and no event.
        if(dpos.magnitude>15000)
            return;
        bool b;
        
        if (b_close)
        {
            b = true;
        }
        else
        {
            b = false;
        }
        
        // Closed areas move rigidly. Cut areas instead have their distinct line infos stretched
        // through StretchArea within min..max on side pos.
        if (b)
        {
            for (int i = 0; i < close.Count; i++)
            {
                if (close[i] != null)
                {
                    close[i].Move(dpos);
                }
            }
        }
        else
        {
            List<CustomLineInfo> infos = new List<CustomLineInfo>();
            for (int j = 0; j < close.Count; j++)
            {
                if (close[j] != null)
                {
                    List<CustomLineInfo> context1 = close[j].GetLineInfos();
                    if (context1 != null)
                    {
                        for (int k = 0; k < context1.Count; k++)
                        {
                            if (context1[k] != null)
                            {
                                if (!infos.Contains(context1[k]))
                                {
                                    infos.Add(context1[k]);
                                }
                            }
                        }
                    }
                }
            }
            
            Mng.Plane.Change.StretchArea(kit,infos,min, max, dpos, pos, b_close);
        }

        OnChangeData();
    }

    /// <summary>
    /// True when any listed area manages exactly this mesh instance.
    /// </summary>
    private bool CheckListContainsTarget(List<CustomArea2D> list,CustomCloseLineAreaMesh target)
    {
        if(list==null)
            return false;
        if (target == null)
        {
            return false;
        }

        bool result = false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                if (list[i].mng == target)
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }
    
    private bool CheckListContainsTarget(List<CustomArea2D> list,CustomCutLinePlaneMesh target)
    {
        if(list==null)
            return false;
        if (target == null)
        {
            return false;
        }

        bool result = false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                if (list[i].mng == target)
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// True when a selected cut plane includes this line's info among its outlines.
    /// </summary>
    private bool CheckListContainsTarget(List<CustomArea2D> list, CustomCutLineMng target)
    {
        if (list == null)
        {
            return false;
        }

        if (target == null)
        {
            return false;
        }

        if (target.info == null)
        {
            return false;
        }
        
        bool b = false;

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
                continue;

            if (list[i].mng == null)
                continue;
                
            CustomCutLinePlaneMesh cut_mng = list[i].mng as CustomCutLinePlaneMesh;
            if (cut_mng == null)
                continue;
                
            if (cut_mng.info == null)
                continue;
            if (cut_mng.info.outlines == null)
                continue;
            if (cut_mng.info.outlines.Contains(target.info))
            {
                b = true;
                break;
            }
        }

        return b;
    }
    #endregion

    #region 自定义像素区域的边距标签
    /// <summary>
    /// 自定义像素区域的边距标签
    /// </summary>
    private void CheckCustomPXMaginLabelsInput()
    {
        if (drawController == null)
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }

        if (drawController.kit == null)
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }

        if (!drawController.control2d.b_active)
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }
        
        if (drawController.control2d.drawstate == Custom2DState.kuangxuan)
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }
        
        if (drawController.control2d.drawstate == Custom2DState.on_move_close_px)
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }
        
        if (drawController.control2d.drawstate == Custom2DState.on_ctrl_close_area_anchor)
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }

        if (CheckIsChuTu())
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }
        
        if (CheckIsFillScreen())
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }

        if (CheckIsShoting())
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }
        
        if (CheckIsSaveing())
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }

        if (CheckIsTiQuing())
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }

        if (drawController.control2d.curent_choose == null 
            || drawController.control2d.curent_choose.Count == 0)
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }
        
        //筛选
        
        //闭合洞口
        List<PlaneCustomPXInfo> targetclose = new List<PlaneCustomPXInfo>();
        //非闭合洞口
        List<PlaneCustomPXInfo> targetopen = new List<PlaneCustomPXInfo>();
        List<PlaneCustomPXMesh> ms = new List<PlaneCustomPXMesh>();
        for (int i = 0; i < drawController.control2d.curent_choose.Count; i++)
        {
            if (drawController.control2d.curent_choose[i] != null)
            {
                // Closed pixel selections contribute their line's parent info. Open ones
                // contribute the info three parents up from the line.
                if (drawController.control2d.curent_choose[i] is CustomPXLineClose2D)
                {
                    CustomPXLineClose2D context = drawController.control2d.curent_choose[i] as CustomPXLineClose2D;

                    if (context != null && context.mesh != null)
                    {
                        ms.Add(context.mesh);
                    }

                    if (context != null)
                    {
                        if (context.line != null)
                        {
                            if (context.line.parent != null)
                            {
                                if (!targetclose.Contains(context.line.parent))
                                {
                                    targetclose.Add(context.line.parent);    
                                }
                            }
                        }
                    }
                }
                else if (drawController.control2d.curent_choose[i] is CustomPXLineOpen2D)
                {
                    CustomPXLineOpen2D context = drawController.control2d.curent_choose[i] as CustomPXLineOpen2D;

                    if (context != null && context.mesh != null)
                    {
                        ms.Add(context.mesh);
                    }
                    
                    if (context != null)
                    {
                        if (context.line != null)
                        {
                            if (context.line.parent != null)
                            {
                                if (context.line.parent.parent != null)
                                {
                                    if (context.line.parent.parent.parent != null)
                                    {
                                        if (!targetopen.Contains(context.line.parent.parent.parent))
                                        {
                                            targetopen.Add(context.line.parent.parent.parent);    
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Mixed closed and open selections clear the labels, as does a selection containing
        // neither.
        if ((targetclose.Count > 0 && targetopen.Count > 0))
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }
        if ((targetclose.Count == 0 && targetopen.Count == 0))
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }

        List<PlaneCustomPXInfo> temp_customareas = null;
        bool b_close = false;
        if (targetclose.Count > 0)
        {
            temp_customareas = targetclose;
            b_close = true;
        }
        else if (targetopen.Count > 0)
        {
            temp_customareas = targetopen;
            b_close = false;
        }
        
        if (temp_customareas == null || temp_customareas.Count == 0)
        {
            ClearCustomPXMaginLabelsInput();
            return;
        }
        
        //重新保存数据
        string hashcode_customareas = "";
        for (int i = 0; i < temp_customareas.Count; i++)
        {
            if (temp_customareas[i] != null)
            {
                // The key is the infos' hash codes joined in order, and the reuse check below
                // works the same way as for custom areas.
                hashcode_customareas += temp_customareas[i].GetHashCode();
            }
        }
        
        //复用
        if (px_magin_labels_input.Count != 0)
        {
            //存在就break
            if (px_magin_labels_input.ContainsKey(hashcode_customareas))
            {
                return;
            }
        }
        
        ClearCustomPXMaginLabelsInput();

        List<UILableBase> ls = new List<UILableBase>();
        //InterXYZ 上下左右+最近空间+法向
        List<Vector2> fp = new List<Vector2>();

        // The ray origins come from every point of the selected meshes' offset polylines.
        for (int i = 0; i < ms.Count; i++)
        {
            if(ms[i]==null)
                continue;

            var customArea2D = ms[i];
            if (customArea2D != null && customArea2D.info !=null && customArea2D.info.lineinfo!=null)
            {
                if (customArea2D.template_dic_paths2_zl_offsetpol != null)
                {
                    foreach (var VARIABLE in customArea2D.template_dic_paths2_zl_offsetpol)
                    {
                        var target = VARIABLE.Value;
                        if (target != null)
                        {
                            for (int j = 0; j < target.Count; j++)
                            {
                                if(target[j]==null)
                                    continue;
                                for (int k = 0; k < target[j].Count; k++)
                                {
                                    if (target[j][k] != null)
                                    {
                                        fp.AddRange(target[j][k]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
        float minx = GeometryHelper.GetMinX(fp);
        float maxx = GeometryHelper.GetMaxX(fp);
        float miny = GeometryHelper.GetMinY(fp);
        float maxy = GeometryHelper.GetMaxY(fp);

        Vector2 pup = new Vector2((minx + maxx) * 0.5f, maxy);
        Vector2 pdown = new Vector2((minx + maxx) * 0.5f, miny);
        Vector2 pleft = new Vector2(minx, (miny + maxy) * 0.5f);
        Vector2 pright = new Vector2(maxx, (miny + maxy) * 0.5f);

        PlaneMeshKit kit = drawController.kit;
        
        minx = float.MaxValue;
        maxx = float.MinValue;
        miny = float.MaxValue;
        maxy = float.MinValue;

        for (int i = 0; i < temp_customareas.Count; i++)
        {
            PlaneCustomPXInfo t3 = temp_customareas[i];
            if (t3 != null)
            {
                // The span limits are the union of the selected infos' *_zl bounds.
                if (t3.minx_zl < minx)
                {
                    minx = t3.minx_zl;
                }

                if (t3.maxy_zl > maxy)
                {
                    maxy = t3.maxy_zl;
                }

                if (t3.miny_zl < miny)
                {
                    miny = t3.miny_zl;
                }

                if (t3.maxx_zl > maxx)
                {
                    maxx = t3.maxx_zl;
                }
            }
        }
        
        
        //上
        AddMaginLablePX(kit, temp_customareas, pup, Vector2.up, ls, miny, maxy,0,b_close);
        //下
        AddMaginLablePX(kit, temp_customareas, pdown, Vector2.down, ls, miny, maxy,1,b_close);
        //左
        AddMaginLablePX(kit, temp_customareas, pleft, Vector2.left, ls, minx, maxx,2,b_close);
        //右
        AddMaginLablePX(kit, temp_customareas, pright, Vector2.right, ls, minx, maxx,3,b_close);
        
        px_magin_labels_input.Add(hashcode_customareas, ls);
    }
    
    /// <summary>
    /// Same nearest-edge search as AddMaginLable, with different filtering. Cut and closed areas
    /// are all obstacles, but pixel meshes whose info is in the selection are skipped.
    /// </summary>
    private void AddMaginLablePX(PlaneMeshKit kit,
        List<PlaneCustomPXInfo> target, Vector2 p, Vector2 dir, List<UILableBase> ls, float min, float max,int pos,bool b_close)
    {
        Vector2 p1 = p;
        Vector2 p2 = p1 + dir.normalized * 100000;
        float mind = float.MaxValue;
        Vector2? inter = null;
        Action<List<Vector2>,bool> temp2 = (paths,b_close_sw)=>
        {
            if (paths != null)
            {
                int add1 = 1;
                if (b_close_sw)
                {
                    add1 = 0;
                }

                for (int j = 0; j < paths.Count-add1; j++)
                {
                    Vector2 p3 = paths[j];
                    Vector2 p4 = paths[(j + 1) % paths.Count];

                    if (Mathf.RoundToInt(p3.x) == Mathf.RoundToInt(p4.x) || Mathf.RoundToInt(p3.y) == Mathf.RoundToInt(p4.y))
                    {
                        Vector2 p5 = Vector2.zero;
                        if (GeometryHelper.CheckSegmentIntersect(p1, p2, p3, p4, ref p5))
                        {
                            float dis = Vector2.Distance(p1, p5);
                            if(dis<1f)
                                continue;
                            if (dis < mind)
                            {
                                mind = dis;
                                inter = p5;
                            }
                        }
                    }
                }
            }
        };
        //边界
        temp2.Invoke(drawController.kit.zoom_jgg_list2, true);
        //拉线
        for (int i = 0; i < drawController.kit.zdys_cut.Count; i++)
        {
            if (drawController.kit.zdys_cut[i] == null)
                continue;
            
            List<Vector2> context = GetBounds((CustomPlaneMesh)drawController.kit.zdys_cut[i],(PlaneMeshKit)drawController.kit);
            temp2.Invoke(context, true);
        }

        //封闭
        for (int i = 0; i < drawController.kit.zdys_close.Count; i++)
        {
            if (drawController.kit.zdys_close[i] == null)
                continue;

            List<Vector2> context = GetBounds((CustomPlaneMesh)drawController.kit.zdys_close[i], (PlaneMeshKit)drawController.kit);
            temp2.Invoke(context, true);
        }

        for (int i = 0; i < drawController.kit.pxs.Count; i++)
        {
            if (drawController.kit.pxs[i] == null)
                continue;
            
            PlaneCustomPXMesh px_mesh = drawController.kit.pxs[i];

            if (px_mesh == null)
            {
                continue;
            }

            if (px_mesh.info == null)
            {
                continue;
            }

            if (px_mesh.info.lineinfo == null)
            {
                continue;
            }
            
            if(target.Contains(px_mesh.info))
                continue;
            
            if(px_mesh.template_dic_paths2_zl_offsetpol==null)
                continue;

            foreach (var VARIABLE in px_mesh.template_dic_paths2_zl_offsetpol)
            {
                var context1 = VARIABLE.Value;
                if(context1==null)
                    continue;

                for (int j = 0; j < context1.Count; j++)
                {
                    if(context1[j]==null)
                        continue;
                    
                    for (int k = 0; k < context1[j].Count; k++)
                    {
                        if(context1[j][k]==null)
                            continue;
                        
                        temp2.Invoke(context1[j][k], px_mesh.info.lineinfo is PlaneCustomPXCloseLineInfo);
                    }
                }
                
                float minx1 = GeometryHelper.GetMinX(context1);
                float maxx1 = GeometryHelper.GetMaxX(context1);
                float miny1 = GeometryHelper.GetMinY(context1);
                float maxy1 = GeometryHelper.GetMaxY(context1);

                Vector2 p1v = new Vector2(minx1,miny1);
                Vector2 p2v = new Vector2(minx1,maxy1);
                Vector2 p3v = new Vector2(maxx1,maxy1);
                Vector2 p4v = new Vector2(maxx1,miny1);

                List<Vector2> context2 = new List<Vector2>() { p1v, p2v, p3v, p4v };
                
                temp2.Invoke(context2, true);
            }
        }
        
        if (drawController.data != null)
        {
            if (drawController.data.holes != null)
            {
                foreach (var VARIABLE in drawController.data.holes)
                {
                    if (VARIABLE.Value == null)
                        continue;

                    for (int j = 0; j < VARIABLE.Value.Count; j++)
                    {
                        if (VARIABLE.Value[j] == null)
                            continue;

                        List<Vector2> context = VARIABLE.Value[j];
                        
                        temp2.Invoke(context, true);
                    }
                }
            }   
        }

        if (inter.HasValue)
        {
            if(GeometryHelper.CheckEqual(p1,inter.Value))
                return;
            
            UILableInputSize2D input = GetUILableInputSize();
            input.SetData(p1,inter.Value);
            // The typed value is converted into a shift along dir by the same calculation as
            // AddMaginLable, then applied through MoveClosePX.
            input.OnChange = (i) =>
            {
                float _dis = Vector2.Distance(p1 , inter.Value);
                float _inputdis = i;
                Vector2 dpos = dir.normalized * (_dis - _inputdis);
                MoveClosePX(kit, target, min, max, dpos,pos,b_close);
            };
            input.gameObject.SetActive(true);
            ls.Add(input);
        }
    }
    
    private void MoveClosePX(PlaneMeshKit kit, List<PlaneCustomPXInfo> target, float min, float max, Vector2 dpos,int pos, bool b_close)
    {
        if(target==null)
            return;
        
        // The same 15000-unit limit as MoveCloseArea.
        if(dpos.magnitude>15000)
            return;
        bool b;
        
        if (b_close)
        {
            b = true;
        }
        else
        {
            b = false;
        }
        
        if (b)
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    target[i].Move(dpos);
                }
            }
        }
        else
        {
            // Open selections stretch the edge on side pos. A line with zero length along that
            // axis cannot be stretched, so it is moved by dpos instead.
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    if (pos == 0)
                    {
                        if (target[i].CheckLineYLengthZero())
                        {
                            target[i].Move(dpos);
                        }
                        else
                        {
                            target[i].StretchMaxY(min, max, dpos.y);
                        }
                    }
                    else if (pos == 1)
                    {
                        if (target[i].CheckLineYLengthZero())
                        {
                            target[i].Move(dpos);
                        }
                        else
                        {
                            target[i].StretchMinY(min, max, dpos.y);
                        }
                    }
                    else if (pos == 2)
                    {
                        if (target[i].CheckLineXLengthZero())
                        {
                            target[i].Move(dpos);
                        }
                        else
                        {
                            target[i].StretchMinX(min, max, dpos.x);
                        }
                    }
                    else if (pos == 3)
                    {
                        if (target[i].CheckLineXLengthZero())
                        {
                            target[i].Move(dpos);
                        }
                        else
                        {
                            target[i].StretchMaxX(min, max, dpos.x);
                        }
                    }
                }
            }
        }

        OnChangeData();
    }
    #endregion
    #endregion
}
