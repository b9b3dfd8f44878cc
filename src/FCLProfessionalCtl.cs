/*
 * Drives the professional-mode room setup: it gathers room width, height and depth plus one
 * cabinet scheme per wall direction into a shared RoomScheme, and on confirm picks a matching
 * layout catalogue and hands the scheme to the design view. Open or ResetData fill the catalogue
 * dropdown and call InitProfessnal, which sets sizes and toggles with isSet raised so nothing
 * refreshes midway, then replays all four toggle handlers once. Each toggle handler opens or
 * closes its direction's SchemeTemp and refreshes the neighbouring walls, and InitInfo rebuilds
 * roomScheme.fclScheme from the panels' selected schemes. Depth edits arrive through OnChangeDepth
 * and DeleteDirection, which store per-direction depths and refresh the affected panels.
 */
using System.Collections.Generic;
using CommFun;
using Config;
using Scheme;
using UIClass;
using UnityEngine;
using UnityEngine.UI;

public class FCLProfessionalCtl : MonoBehaviour
{
    /// <summary>
    /// Shared room model: the size setters write width, height and depth, InitInfo rebuilds its
    /// fclScheme dictionary, and Affirm reads both to choose a layout and start the design view.
    /// </summary>
    public Scheme.RoomScheme roomScheme = new Scheme.RoomScheme();
    public FCLSelectView fCLSelectView;

    /// <summary>
    /// Per-direction depth entries, added or updated by OnChangeDepth, removed by DeleteDirection,
    /// and emptied whenever InitProfessnal switches catalogue.
    /// </summary>
    public Dictionary<SchemeDirection, DepthSize> depthSizes = new Dictionary<SchemeDirection, DepthSize>();

    /// <summary>
    /// Top-level catalogue currently chosen in the dropdown; Affirm searches its children for the
    /// layout that fits the enabled walls.
    /// </summary>
    public Catalogue CurrFirstCatalogue;
    public Catalogue CurrScenedCatalogue;

    public Button affirmBtn;

    /// <summary>
    /// One panel per wall direction: the matching toggle opens or closes it, and InitInfo reads its
    /// selectFCLSchemeNew to build the room.
    /// </summary>
    public SchemeTemp schemeTempF;
    public SchemeTemp schemeTempR;//右侧
    public SchemeTemp schemeTempB;
    public SchemeTemp schemeTempL;//左侧

    public InputField inputRoomWidth;
    public InputField inputRoomDepth;
    public InputField inputRoomHeight;
    /// <summary>
    /// 柜体类型
    /// </summary>
    public Dropdown professional_ChooseProject;

    public RectTransform rectDirection;

    public Toggle togF;
    public Toggle togL;
    public Toggle togR;
    public Toggle togB;

    /// <summary>
    /// While true, the toggle handlers return at once and the size setters store their value
    /// without refreshing; InitProfessnal raises it around its batch of updates.
    /// </summary>
    bool isSet;
    /// <summary>
    /// Keeps Init from registering the listeners twice, since both Start and Open call it.
    /// </summary>
    private bool isInit;

    public Button btnResetInfo;
    public Button btnImportPicture;
    private void Start()
    {
        Init();
    }    
    private void Init()
    {
        if (isInit)
        {
            return;
        }        
        // Setting a toggle's isOn below fires these listeners, which is how InitInfo ends up
        // rebuilding the scheme.
        affirmBtn.onClick.AddListener(Affirm);

        inputRoomWidth.onEndEdit.AddListener(RoomWidth);
        inputRoomDepth.onEndEdit.AddListener(RoomDepth);
        inputRoomHeight.onEndEdit.AddListener(RoomHeight);

        togF.onValueChanged.AddListener(SetSchemeF);
        togL.onValueChanged.AddListener(SetSchemeL);
        togR.onValueChanged.AddListener(SetSchemeR);
        togB.onValueChanged.AddListener(SetSchemeB);
        btnResetInfo.onClick.AddListener(ResetInfo);
        btnImportPicture.onClick.AddListener(ImportPicture);
        isInit = true;
    }

    /// <summary>
    /// 图片上传
    /// </summary>
    void ImportPicture()
    {
        // Only these three platform values do anything; on any other platform the button has no
        // effect. When the picture callback gets a null texture, the current page stays open.
        switch (App.Instance.platform)
        {
            case ZalreRenPlatform.WindowsPlayer:
                SDKCall.instance.CallPhoto((Texture2D tex) =>
                {
                    if (tex != null)
                    {
                        UIMgr.Instance.HideAllPage();
                        UIMgr.Instance.Open("ImportFCLPicView", false, (UnityEngine.GameObject obj) =>
                        {
                            obj.GetComponent<ImportFCLPicView>().SetTexture(tex);
                        });
                    }
                }, true);
                break;
            // These two players take the photo through the in-app CameraPhotoView page, whose
            // callback then opens ImportFCLPicView the same way as the Windows path.
            case ZalreRenPlatform.SRDanPlayer:
            case ZalreRenPlatform.BasisPlayer:
                UIMgr.Instance.HideAllPage();
                UIMgr.Instance.Open("CameraPhotoView", false, (UnityEngine.GameObject obj) =>
                {
                    obj.GetComponent<CameraPhotoView>().Init((Texture2D tex) =>
                    {
                        if (tex != null)
                        {
                            UIMgr.Instance.HideAllPage();
                            UIMgr.Instance.Open("ImportFCLPicView", false, (UnityEngine.GameObject obj1) =>
                            {
                                obj1.GetComponent<ImportFCLPicView>().SetTexture(tex);
                            });
                        }
                    });
                });
                break;
        }
    }

    /// <summary>
    /// Reapplies the catalogue currently shown in the dropdown, so sizes and toggles go back to
    /// that catalogue's values, then each wall panel resets its own content.
    /// </summary>
    private void ResetInfo()
    {
        InitProfessnal(professional_ChooseProject.value);
        schemeTempF.ResetInfo();
        schemeTempR.ResetInfo();
        schemeTempB.ResetInfo();
        schemeTempL.ResetInfo();
    }

    /// <summary>
    /// isFirst is raised so InitProfessnal takes the sizes last stored on fCLSelectView, or the
    /// built-in defaults, instead of the catalogue's default size.
    /// </summary>
    public void Open()
    {
        Debug.Log("打开专业模式");
        gameObject.SetActive(true);
        Init();

        isFirst = true;
        InitOneProfessnal();
    }
    /// <summary>
    /// Same reset as Open without activating the object or registering listeners.
    /// </summary>
    public void ResetData()
    {
        isFirst = true;
        InitOneProfessnal();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    //生成专业方案，跳转到专业方案设计界面
    private void Affirm()
    {
        if (roomScheme != null)
        {
            Catalogue catalog = CurrFirstCatalogue;
            // InitInfo always adds Left, Right and Back, so only Front can be absent, which
            // happens when its toggle is off; it then counts as no wall.
            bool f = roomScheme.fclScheme.ContainsKey(Scheme.SchemeDirection.Front) && roomScheme.fclScheme[Scheme.SchemeDirection.Front].listRect.Count > 0;
            // Back, Left and Right count as walls only when their scheme has frames; the
            // placeholders InitInfo adds have an empty listRect, so they count as absent.
            bool b = roomScheme.fclScheme[Scheme.SchemeDirection.Back].listRect.Count > 0;
            bool l = roomScheme.fclScheme[Scheme.SchemeDirection.Left].listRect.Count > 0;
            bool r = roomScheme.fclScheme[Scheme.SchemeDirection.Right].listRect.Count > 0;

            Catalogue catalogue = null;
            // Each child's identity must parse as an integer (int.Parse throws otherwise) and is
            // read as a SchemeShape. Every matching child overwrites the previous pick, so when
            // several match, the last one in the list wins. Example: with only front and left on,
            // both L_shape and LL_Shape match. If no child matches, catalogue stays null.
            foreach (var item in catalog.children)
            {
                switch ((SchemeShape)int.Parse(item.identity))
                {
                    case SchemeShape.L_shape:
                        //该类型要求：前侧有墙，左右其中一侧有墙，后侧无墙，且另一侧无墙
                        if ((f && !b && l && !r) || (f && !b && !l && r))
                        {
                            catalogue = item;
                        }
                        break;
                    // Also matches any layout with a back wall, so it overlaps with U_Shape and
                    // ShuangYi_Shape, and the order of children decides between them.
                    case SchemeShape.Other:
                        //后侧或两侧有墙
                        if (b || (l && r))
                        {
                            catalogue = item;
                        }
                        break;
                    case SchemeShape.Yi_Shape:
                        //仅有前侧有墙的其他墙体都不存在
                        if (f && !b && !l && !r)
                        {
                            catalogue = item;
                        }
                        break;
                    case SchemeShape.RL_Shape:
                        //该类型要求：前侧有墙，后侧无墙，左侧无墙且右侧有墙
                        if (f && !b && !l)
                        {
                            if (r)
                            {
                                catalogue = item;
                            }
                        }
                        break;
                    case SchemeShape.LL_Shape:
                        //该类型要求：前侧有墙，后侧无墙，左侧有墙且右侧无墙
                        if (f && !b)
                        {
                            if (l && !r)
                            {
                                catalogue = item;
                            }
                        }
                        break;
                    case SchemeShape.U_Shape:
                        //该类型要求前侧有墙，且其余至少两侧有墙
                        if ((f && !b && l && r) || (f && b && l && !r) || (f && b && !l && r) || (f && b && l && r))
                        {
                            catalogue = item;
                        }
                        break;
                    case SchemeShape.ShuangYi_Shape:
                        //该类型要求前后侧有墙，左右两侧无墙
                        if (f)
                        {
                            if ((b && !l && !r))
                            {
                                catalogue = item;
                            }
                        }
                        break;
                    default:
                        break;
                    }
            }

            // Stored as the current layout catalogue before the design view is opened, so the
            // design view can read it. It may be null when nothing matched.
            ConfigDataManger.Instance.curFCLCatalogue = catalogue;
            //打开专业方案设计窗口
            UIMgr.Instance.HideAllPage();
            UIDesignCtl.Instance.Init();
            UIMgr.Instance.Open("FCLDesignView", false, null);
            // The design controller receives the same roomScheme instance rather than a copy made
            // here, and the undo snapshot is taken right after that.
            FCLDesignCrl.Instance.Init(roomScheme, true);

            ModelConvertJson.SaveUndoInfo(null, roomScheme, null, null, null);
        }
    }

    #region 专业点击方向 数据
    /// <summary>
    /// True when the panel has just been opened or reset; InitProfessnal clears it after its first
    /// size setup, so later dropdown changes use catalogue defaults.
    /// </summary>
    private bool isFirst = true;
    private void SetSchemeB(bool arg0)
    {
        if (isSet)
        {
            return;
        }

        // A turned-on toggle moves to the end of its parent, so it draws above the others; a
        // turned-off one moves to the front.
        if (arg0)
        {
            togB.transform.SetAsLastSibling();
            schemeTempB.Open(SchemeDirection.Back);
        }
        else
        {
            // Removing the entry and calling InitInfo rebuilds the dictionary from the toggles
            // still on, so a placeholder back wall takes the removed one's place.
            if (roomScheme.fclScheme.ContainsKey(SchemeDirection.Back))
            {
                roomScheme.fclScheme.Remove(SchemeDirection.Back);
                InitInfo();
            }
            togB.transform.SetAsFirstSibling();
            schemeTempB.Close();
        }
        // Side walls meet the back wall, so each enabled side panel recomputes its scheme whenever
        // the back wall appears or goes away.
        if (togR.isOn)
        {
            schemeTempR.SetScheme();
        }
        if (togL.isOn)
        {
            schemeTempL.SetScheme();
        }
    }

    //右侧
    private void SetSchemeR(bool arg0)
    {
        if (isSet)
        {
            return;
        }

        if (arg0)
        {
            togR.transform.SetAsLastSibling();
            schemeTempR.Open(SchemeDirection.Right);
        }
        else
        {
            if (roomScheme.fclScheme.ContainsKey(SchemeDirection.Right))
            {
                roomScheme.fclScheme.Remove(SchemeDirection.Right);
                InitInfo();
            }
            togR.transform.SetAsFirstSibling();
            schemeTempR.Close();
        }
        // The right wall meets the front and back walls, so those enabled panels recompute their
        // schemes too.
        if (togF.isOn)
        {
            schemeTempF.SetScheme();
        }
        if (togB.isOn)
        {
            schemeTempB.SetScheme();
        }
    }

    //左侧
    private void SetSchemeL(bool arg0)
    {
        if (isSet)
        {
            return;
        }
        if (arg0)
        {
            togL.transform.SetAsLastSibling();
            schemeTempL.Open(SchemeDirection.Left);
        }
        else
        {
            if (roomScheme.fclScheme.ContainsKey(SchemeDirection.Left))
            {
                roomScheme.fclScheme.Remove(SchemeDirection.Left);
                InitInfo();
            }
            togL.transform.SetAsFirstSibling();
            schemeTempL.Close();
        }
        if (togF.isOn)
        {
            schemeTempF.SetScheme();
        }
        if (togB.isOn)
        {
            schemeTempB.SetScheme();
        }
    }

    /// <summary>
    /// Unlike the other three handlers, switching the front off neither removes its entry from
    /// fclScheme nor changes the toggle's sibling order.
    /// </summary>
    private void SetSchemeF(bool arg0)
    {
        if (isSet)
        {
            return;
        }

        if (arg0)
        {
            schemeTempF.Open(SchemeDirection.Front);
        }
        else
        {
            schemeTempF.Close();
        }
        if (togR.isOn)
        {
            schemeTempR.SetScheme();
        }
        if (togL.isOn)
        {
            schemeTempL.SetScheme();
        }
    }
    #endregion

    #region 专业界面 数据

    //专业界面 数据初始化
    private void InitOneProfessnal()
    {
        // Builds the dropdown from the root catalogue's children and keeps the index of the
        // previously chosen catalogue, or index 0 if none matches or none was chosen.
        List<Catalogue> catalogueList = ConfigDataManger.Instance.fclCatalogueRoot.children;

        List<string> professionalList = new List<string>(); //专业造型名称
        int number = 0;
        for (int i = 0; i < catalogueList.Count; i++)
        {
            professionalList.Add(catalogueList[i].GetName());
            if (CurrFirstCatalogue != null && catalogueList[i].id == CurrFirstCatalogue.id)
            {
                number = i;
            }
        }

        // Listeners are removed before options and value change, so setting the value cannot
        // trigger InitProfessnal a second time. The listener is added back only after the value is
        // set.
        professional_ChooseProject.onValueChanged.RemoveAllListeners();
        professional_ChooseProject.options.Clear();
        professional_ChooseProject.AddOptions(professionalList);

        InitProfessnal(number);

        professional_ChooseProject.value = number;
        professional_ChooseProject.onValueChanged.AddListener((int num) =>
        {
            InitProfessnal(num);
        });
    }

    private void InitProfessnal(int _number = 0)
    {
        // Indexes the root catalogue's children directly, so the index must lie within that list.
        CurrFirstCatalogue = ConfigDataManger.Instance.fclCatalogueRoot.children[_number];
        // Catalogue id 88 sets ChuGui as the scheme type on fCLSelectView, and every other id sets
        // YiGui.
        if (CurrFirstCatalogue.id == 88)
        {
            fCLSelectView.schemeType = SchemeType.ChuGui;
        }
        else
        {
            fCLSelectView.schemeType = SchemeType.YiGui;
        }

        depthSizes.Clear();

        isSet = true;
        // Stored sizes above zero win; fCLSelectView starts them at -1, and in that case width and
        // depth fall back to 3000 and height to 2800.
        if (isFirst)//如果是第一次打开
        {
            //如果有之前记录的护展界面输入的目标尺寸(详细在启动UI时记录)
            if (fCLSelectView.currWidth > 0)
            {
                RoomWidth(fCLSelectView.currWidth.ToString());
            }
            else
            {
                RoomWidth(3000.ToString());
            }
            if (fCLSelectView.currHeight > 0)
            {
                RoomHeight(fCLSelectView.currHeight.ToString());
            }
            else
            {
                RoomHeight(2800.ToString());
            }
            if (fCLSelectView.currDepth > 0)
            {
                RoomDepth(fCLSelectView.currDepth.ToString());
            }
            else
            {
                RoomDepth(3000.ToString());
            }
            isFirst = false;
        }
        else//如果不是第一次，切换方案类型
        {
            //尺寸完全根据对应类型的默认值展示
            Vector3Int size = ConfigDataManger.Instance.dicDefaultSearch[CurrFirstCatalogue.id];
            RoomWidth(size.x.ToString());
            RoomHeight(size.y.ToString());
            RoomDepth(size.z.ToString());
        }


        // With isSet still true, these assignments fire the toggle listeners but the handlers
        // return at once. Only front starts enabled.
        togF.isOn = true; togB.isOn = false; togL.isOn = false; togR.isOn = false;

        // isSet must be lowered before OnChangeShape, or every replayed handler would return
        // without doing anything.
        isSet = false;
        OnChangeShape();
    }

    /// <summary>
    /// Replays each toggle's handler with its current state, in the order front, back, left, right,
    /// so every panel opens or closes and refreshes its neighbours.
    /// </summary>
    private void OnChangeShape()
    {
        togF.onValueChanged.Invoke(togF.isOn);
        togB.onValueChanged.Invoke(togB.isOn);
        togL.onValueChanged.Invoke(togL.isOn);
        togR.onValueChanged.Invoke(togR.isOn);
    }

    //输入房间高度
    private void RoomHeight(string arg0)
    {
        // The text field is always rewritten with the value returned here, so what the user sees
        // matches what is stored.
        int val = CommFuns.InputValueRange(arg0, 100, 9600, 3000, false);
        inputRoomHeight.text = val.ToString();
        // An unchanged value returns before the refresh, so re-entering the same number does not
        // rebuild the panels.
        if (roomScheme.height == val)
        {
            return;
        }
        roomScheme.height = val;
        // During InitProfessnal's batch the value is stored but the refresh waits for its single
        // OnChangeShape call.
        if (isSet)
        {
            return;
        }
        OnChangeShape();
    }

    //输入房间深度
    private void RoomDepth(string arg0)
    {
        int val = CommFuns.InputValueRange(arg0, 100, 9600, 3000, false);
        inputRoomDepth.text = val.ToString();
        if (roomScheme.depth == val)
        {
            return;
        }
        roomScheme.depth = val;
        if (isSet)
        {
            return;
        }
        OnChangeShape();
    }

    //输入房间宽度
    private void RoomWidth(string arg0)
    {
        int val = CommFuns.InputValueRange(arg0, 100, 9600, 3000, false);
        inputRoomWidth.text = val.ToString();
        if (roomScheme.width == val)
        {
            return;
        }
        roomScheme.width = val;

        if (isSet)
        {
            return;
        }
        OnChangeShape();
    }
    #endregion

    #region 设置深度相关
    /// <summary>
    /// Down is ignored. For other directions the stored depth is dropped, if present, and the
    /// panels are refreshed as after any depth change.
    /// </summary>
    public void DeleteDirection(Scheme.SchemeDirection dir)
    {
        if (dir == Scheme.SchemeDirection.Down)
        {
            return;
        }
        if (depthSizes.ContainsKey(dir))
        {
            depthSizes.Remove(dir);
        }
        ChangeDepth(dir);
    }
    /// <summary>
    /// Only the field named by type is written. A new entry keeps its other field at whatever
    /// default DepthSize gives.
    /// </summary>
    public void OnChangeDepth(Scheme.SchemeDirection dir, int size, Scheme.DepthType type)
    {
        if (depthSizes.ContainsKey(dir))
        {
            switch (type)
            {
                case DepthType.GuiTi:
                    depthSizes[dir].guiTi = size;
                    break;
                case DepthType.ShangGui:
                    depthSizes[dir].shangGui = size;
                    break;
            }
        }
        else
        {
            DepthSize dep = new DepthSize();
            switch (type)
            {
                case DepthType.GuiTi:
                    dep.guiTi = size;
                    break;
                case DepthType.ShangGui:
                    dep.shangGui = size;
                    break;
            }
            depthSizes.Add(dir, dep);
        }
        ChangeDepth(dir);
    }

    /// <summary>
    /// 深度变化后，刷新除对侧外已开启方向的方案
    /// </summary>
    private void ChangeDepth(Scheme.SchemeDirection dir)
    {
        // Every enabled panel except the one opposite dir is refreshed, since only adjacent walls
        // and the wall itself are affected. Example: a change on Left refreshes front, left and
        // back, but not right.
        if (togF.isOn && dir != SchemeDirection.Back)
        {
            schemeTempF.SetScheme();
        }
        if (togL.isOn && dir != SchemeDirection.Right)//左侧
        {
            schemeTempL.SetScheme();
        }
        if (togR.isOn && dir != SchemeDirection.Left)//右侧
        {
            schemeTempR.SetScheme();
        }
        if (togB.isOn && dir != SchemeDirection.Front)
        {
            schemeTempB.SetScheme();
        }
    }

    #endregion

    /// <summary>
    /// Must be called after the toggles and panels are settled. It starts from an empty dictionary,
    /// so the Add calls below never meet an existing key.
    /// </summary>
    public void InitInfo()
    {
        this.roomScheme.fclScheme.Clear();
        bool s = true;
        // The depth field is shown only when a left, right or back wall is enabled; with the front
        // wall alone it stays hidden.
        inputRoomDepth.transform.parent.gameObject.SetActive(false);

        // An enabled direction whose panel has no selected scheme disables the confirm button and
        // is left out, so its placeholder is added further down for left, right and back.
        if (togF.isOn)
        {
            if (schemeTempF.selectFCLSchemeNew != null)
            {
                InitRectTransfromData(ref schemeTempF.selectFCLSchemeNew, Scheme.SchemeDirection.Front, this.roomScheme);
                this.roomScheme.fclScheme.Add(Scheme.SchemeDirection.Front, schemeTempF.selectFCLSchemeNew);
            }
            else
            {
                s = false;
            }
        }
        if (togL.isOn)
        {
            inputRoomDepth.transform.parent.gameObject.SetActive(true);//深度
            if (schemeTempL.selectFCLSchemeNew != null)
            {
                InitRectTransfromData(ref schemeTempL.selectFCLSchemeNew, Scheme.SchemeDirection.Left, this.roomScheme);
                this.roomScheme.fclScheme.Add(Scheme.SchemeDirection.Left, schemeTempL.selectFCLSchemeNew);
            }
            else
            {
                s = false;
            }
        }
        if (togR.isOn)
        {
            inputRoomDepth.transform.parent.gameObject.SetActive(true);//深度
            if (schemeTempR.selectFCLSchemeNew != null)
            {
                InitRectTransfromData(ref schemeTempR.selectFCLSchemeNew, Scheme.SchemeDirection.Right, this.roomScheme);
                this.roomScheme.fclScheme.Add(Scheme.SchemeDirection.Right, schemeTempR.selectFCLSchemeNew);
            }
            else
            {
                s = false;
            }
        }
        if (togB.isOn)
        {
            inputRoomDepth.transform.parent.gameObject.SetActive(true);//深度
            if (schemeTempB.selectFCLSchemeNew != null)
            {
                InitRectTransfromData(ref schemeTempB.selectFCLSchemeNew, Scheme.SchemeDirection.Back, this.roomScheme);
                this.roomScheme.fclScheme.Add(Scheme.SchemeDirection.Back, schemeTempB.selectFCLSchemeNew);
            }
            else
            {
                s = false;
            }
        }

        affirmBtn.interactable = s;

        // Missing side and back walls get a depth-by-depth placeholder, 550 deep, with an empty
        // frame list. This keeps those three keys present for Affirm's direct lookups while still
        // counting as no wall.
        if (!this.roomScheme.fclScheme.ContainsKey(Scheme.SchemeDirection.Left))//左侧半墙
        {
            FCLScheme fCL = GetFCLScheme(roomScheme.depth, roomScheme.depth, 550, new Vector3(0, 0, 0), new Vector3(0, -90, 0), "左侧");
            this.roomScheme.fclScheme.Add(Scheme.SchemeDirection.Left, fCL);
        }
        if (!this.roomScheme.fclScheme.ContainsKey(Scheme.SchemeDirection.Right))//右侧半墙
        {
            FCLScheme fCL = GetFCLScheme(roomScheme.depth, roomScheme.depth, 550, new Vector3(0, 0, 0), new Vector3(0, 90, 0), "右侧");
            this.roomScheme.fclScheme.Add(Scheme.SchemeDirection.Right, fCL);
        }
        if (!this.roomScheme.fclScheme.ContainsKey(Scheme.SchemeDirection.Back))//后侧半墙
        {
            FCLScheme fCL = GetFCLScheme(roomScheme.depth, roomScheme.depth, 550, new Vector3(0, 0, 0), new Vector3(0, 180, 0), "后侧");
            this.roomScheme.fclScheme.Add(Scheme.SchemeDirection.Back, fCL);
        }

        // A floor entry is always added: room width by room depth, 450 deep, lifted 450 up, moved
        // to z = -depth/2 and turned 90 degrees about X.
        FCLScheme df = GetFCLScheme(roomScheme.width, roomScheme.depth, 450, new Vector3(0, 450, -roomScheme.depth / 2f), new Vector3(90, 0, 0), "下方");
        this.roomScheme.fclScheme.Add(Scheme.SchemeDirection.Down, df);
    }


    /// <summary>
    /// Builds a bare scheme whose rect matches width by height at the given position and rotation,
    /// with an empty frame list.
    /// </summary>
    private FCLScheme GetFCLScheme(int width, int height, int depth, Vector3 pos, Vector3 rotation, string name = "柜体")
    {
        FCLScheme schemeData = new FCLScheme
        {
            width = width,
            height = height,
            depth = depth,
            rect = new RectTransfromData(),
        };
        schemeData.rect.SetPos(pos);
        schemeData.rect.SetRotation(rotation);
        schemeData.rect.SetSize(new Vector2(width, height));
        schemeData.listRect = new List<UIFrame>();
        return schemeData;
    }


    /// <summary>
    /// 更本墙体方向初始化RectTransfromData
    /// </summary>
    /// <param name="data">RectTransfromData</param>
    /// <param name="dir">SchemeDirection 方向</param>
    /// <param name="room">RoomScheme 墙体数据</param>
    private void InitRectTransfromData(ref FCLScheme data, Scheme.SchemeDirection dir, Scheme.RoomScheme room)
    {
        // The room is centred on the origin and each cabinet is pulled inward from its wall by its
        // own depth.
        switch (dir)
        {
            case Scheme.SchemeDirection.Front:
                if (room == null)
                {
                    data.rect.SetPos(Vector3.zero);
                }
                else
                {
                    // Example: room depth 3000 and cabinet depth 600 give z = 1500 - 600 = 900.
                    data.rect.SetPos(new Vector3(0, 0, room.depth / 2f - data.depth));
                }
                data.rect.SetSize(new Vector2(data.width, data.height));
                data.rect.SetRotation(Vector3.zero);
                break;
            case Scheme.SchemeDirection.Left:
                // Example: room width 3000 and cabinet depth 600 give x = -1500 + 600 = -900,
                // facing inward with a -90 degree turn about Y.
                data.rect.SetPos(new Vector3(-room.width / 2f + data.depth, 0, 0));
                data.rect.SetSize(new Vector2(data.width, data.height));
                data.rect.SetRotation(new Vector3(0, -90, 0));
                break;
            case Scheme.SchemeDirection.Right:
                data.rect.SetPos(new Vector3(room.width / 2f - data.depth, 0, 0));
                data.rect.SetSize(new Vector2(data.width, data.height));
                data.rect.SetRotation(new Vector3(0, 90, 0));
                break;
            case Scheme.SchemeDirection.Back:
                data.rect.SetPos(new Vector3(0, 0, -room.depth / 2f + data.depth));
                data.rect.SetSize(new Vector2(data.width, data.height));
                data.rect.SetRotation(new Vector3(0, 180, 0));
                break;
            case Scheme.SchemeDirection.Down:
                // Uses the same position as Back, but lies flat with a 90 degree turn about X.
                data.rect.SetPos(new Vector3(0, 0, -room.depth / 2f + data.depth));
                data.rect.SetSize(new Vector2(data.width, data.height));
                data.rect.SetRotation(new Vector3(90, 0, 0));
                break;
            default:
                Debug.LogError("未包含该枚举值：" + dir);
                break;
        }
    }

}
