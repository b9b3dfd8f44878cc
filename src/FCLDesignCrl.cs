/*
 * Holds Inspector-assigned references to the toolbar, menu, view and info-window controls of a
 * design screen, grouped under Header labels, plus runtime state fields. The only behaviour here
 * keeps the AI render button's visibility in step with the static UIAIIcon: the component
 * subscribes to UIAIIcon.OnActionShowChange while enabled and unsubscribes when disabled. Each
 * notification runs InitUIAI, which recomputes visibility from current state rather than from the
 * event's argument.
 */
using AISearch;
using DG.Tweening;
using Scheme;
using System;
using System.Collections.Generic;
using uisub;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Callback = System.Action<bool, string>;
using BelraDor;

public partial class FCLDesignCrl : MonoBehaviour, IAIScene
{
    /// <summary>
    /// Static field shared by every instance; it stays null until something assigns it.
    /// </summary>
    public static FCLDesignCrl Instance;
    public bool isSet;

    public CanvasGroup canvasGroup;                     //画布组件 -- 投影
    public CanvasGroup canvasGroup_full;                //全屏画布组件
    public Image watermarkRect;                         //小水印
    public InfoView infoView;                           //层级信息窗口
    /// <summary>
    /// HideInInspector keeps rootMgc public to code but out of the Inspector, so it cannot be wired
    /// up in the editor and must be assigned at runtime.
    /// </summary>
    [HideInInspector]
    public ModelGroupCtl rootMgc;

    /// <summary>
    /// Header only labels a group of fields in the Inspector; it has no runtime effect.
    /// </summary>
    [Header("工具栏")]
    public CanvasGroup toolsCanvasGroup;
    public Button btnDummyPlate;
    public Button btnMerge;                             //合并
    public Button btnSplit;                             //拆分
    public Button btnPiecen;                            //拼接
    public Button btnLeftMove;                          //左移
    public Button btnRightMove;                         //右移
    public Button mirrorXBtn;
    public Button mirrorYBtn;
    public Button averageBtnV;
    public Button averageBtnH;
    public Button averageUIBtn;
    public Button averageBtnUp;
    public Button averageBtnDown;
    public Button averageBtnLeft;
    public Button averageBtnRight;
    public Button btnOpenDoor;                          //开门
    public Button btnCloseDoor;                         //关门
    public Toggle ARTog;
    public Button btnCorrection;                        //矫正
    public Button btnQuality;                           //质检
    public Button btnUnset;                             //清除上次
    public Button btnCopyComponent;                     //复制构件
    public Button btnSameStyle;                         //同款替换
    public Button btnDeleteComponent;                   //删除构件
    public Toggle togDoorDir;                           //门方向

    [Header("灯光控制")]
    public Toggle togLight;
    /// <summary>
    /// Private fields without SerializeField are not serialized by Unity, so uimug and
    /// uiLightSetView start null on every load.
    /// </summary>
    uisub.UISubMng uimug;
    UILightSetView uiLightSetView;

    public Button btnScreenShot;                       //截图鉴赏

    //尺寸工具
    public Toggle togSizeMark;
    public RectTransform rectSizeMarkParent;
    public Button btnSizeMarkLV;                        //切换标注显示等级
    public LongPressOrClickEventTrigger btnSizeMarkAdd; //添加标注
    public LongPressOrClickEventTrigger btnSizeMarkSub; //移除标注
    public Button btnSizeMarkSwitchColors;              //切换标注画笔颜色

    public Toggle togFullScreen;                        //开启全屏
    public Button btnUndo;                              //撤销

    public Button btnReverse;

    public Toggle togRoom;
    public Toggle togMultiSelect;
    public Button btnLeftRotate;                        //左旋转
    public Button btnRightRotate;                       //右旋转
    public Button btnUpRotate;                          //上旋转
    public Button btnDownRotate;                        //下旋转

    public Button btnRotateUV;                          //旋转贴图
    public UIDragCtl dragChangeUV;                      //旋转贴图拖拽
    public Button btnZoomUV;                            //缩放贴图
    public UIDragCtl dragZoomUV;                        //缩放贴图拖拽
    public Button btnRandomUV;                          //随机贴图
    public UIDragCtl dragRandomUV;                      //随机贴图旋转方向拖拽


    public Toggle togSeparate;                          //是否打开自动注目

    public Button btnSelectColumnArk;                   //选择组合柜体
    public Button btnSelectAll;                         //选择整个组合橱柜
    public Button btnCancelSelect;                      //取消选择
    public Button btnSelectDoorArk;                     //选择整个门柜

    public Toggle btnPanelModel;                        //切换模型
    public Button btnAddSlidingDoor;                    //添加移门
    public Button btnSubSlidingDoor;                    //减少移门

    public Button btnSaveColumnArk;                     //保存到本地

    public Button btnSelectArea;                        //框选

    public Button btnInterrupt;                         //打断卡槽
    public Button btnToGroup;                           //独立
    public Button btnUnGroup;                           //取消独立

    [Header("全屏时工具栏")]
    public Toggle togOpenDoor_full;
    public Button btnScreenShot_full;                   //截图鉴赏
    public Toggle togSizeMark_full;
    public Toggle togAnimate_Full;

    [Header("菜单栏1")]
    public Toggle togModel;                             //模型切换
    public Toggle togTexture;                           //板材换色库
    public Toggle togMaterial;                          //背景材质库
    public ModelSelectView modelSelectView;

    [Header("菜单栏")]
    public GameObject menuObj;
    public Toggle togSellevel;                              //全部造型切换
    public Toggle togComponent;                         //组合柜体
    public Toggle togColumnArk;                         //柱体
    public Toggle togDoorSheet;                         //门板
    public Toggle togHardware;                          //五金
    public Toggle togFinishedProduct;                   //成品
    public Toggle togScene;                             //场景

    public Toggle togJiaDian;                           //家电
    public Toggle togShiPin;                            //饰品
    public Toggle togQiTa;                              //其他

    public Toggle togAI;                                //AI
    public GameObject aiTitle;                          //AI标题

    public Toggle togSearch;                             //搜索            
    public SearchTitleCtrl searchTitleCtrl;             //搜索标题
    public Transform tranFunUI;                              //功能按钮界面 

    public Toggle togScaveTools;                       //保存工具开关
    public Button btnDiTools;                           //书签工具
    public Transform tranScaveTools;                    //保存工具界面               

    public Button btnSaveScheme;                        //保存方案
    public Button btnSaveAsScheme;                      //另存为方案

    public Button btnDrawCAD;                           //绘制CAD图

    public Button btnQuote;                             //展示报价信息

    [Header("保存工具界面")]
    public Transform tranSaveFrame;
    public Toggle togMenTransparent;                    //门板透明度
    public ToggleGroup viewGroup;
    public Toggle btnLFView;
    public Toggle btnFView;
    public Toggle btnRFView;
    public Toggle btnLFSView;
    public Toggle btnFSView;
    public Toggle btnRFSView;

    [Header("AI渲染")]
    public Button btnAIRender;                          //AI渲染方案

    [Header("模型管理")]
    public RectTransform rectModelSelectWindow;         //选择模型窗口

    [Header("信息窗口")]
    public ModelInfoWindow modelInfoWindow;             //模型详情信息

    [Header("拉手定位")]
    public LaShouSetCtl laShouSetCtl;                   //拉手定位管理器

    [Header("房间尺寸信息")]
    public RoomInfoWindow roomInfoWindow;             //房间尺寸信息

    [Header("整柜尺寸信息")]
    public Button btnFCLInfo;
    public FCLInfoWindow fclInfoWindow;

    [Header("异形编辑")]
    public Button btnPlateEdit;
    public UIDragCtl dragPlateEdit;

    [Header("一键饰品")]
    public Button btnAddAccessory;                      //一键饰品
    public ComponentListView componentListView;         //一键饰品列表
    public DownComponentListView downComponentListView; //二级下拉饰品列表



    public BasicComponent fclConfig;                    //配置模型
    public bool isExecute = false;                      //是否可以执行当前操作

    public RoomScheme roomScheme;                       //当前方案数据
    /// <summary>
    /// A delegate field is null while nothing has subscribed, so any invocation has to tolerate the
    /// null case.
    /// </summary>
    public System.Action<ModelClass.FCL> ChangeFCL;     //切换fcl监听，目前作用：报价单页面

    /// <summary>
    /// Plain private fields like these are not serialized and reset to their defaults (false, null)
    /// each time the component loads.
    /// </summary>
    bool isDrag;                                        //判断是否是拖拽滑动
    bool isCloseFullScreen;                             //关闭全屏
    GameObject roomBox;
    /// <summary>
    /// Public but hidden from the Inspector, so its value comes from code; it starts false.
    /// </summary>
    [HideInInspector]
    public bool isClose = false;                        //是否关闭渲染脚本

    public bool isAmend = false;                         //隐藏后端3d效果贴

    public InputKeyEvent inputKeyEvent;
    public GameObject objFCLHotKey;
    public BlendentView blendentView;


    /// <summary>
    /// Not serialized, so these start at their default values.
    /// </summary>
    CameraCtrl.LookPoint lookPoint;                     //保存相机旋转视角
    ModelClass.CameraData cameraData;                   //保存相机数据

    [HideInInspector]
    public ModelGroupCtl selectAreaMGC;

    /// <summary>
    /// DOTween tween handles; both are null until a tween is assigned.
    /// </summary>
    Tween autoTween;
    Tween itween;
    AISearchProductFCL aiFcl;
    /// <summary>
    /// Only declared here; the list is not created, so it is null until assigned.
    /// </summary>
    List<ModelGroupCtl> linkageMGCs;

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable pairs the handler with the
    /// component's active lifetime. Without the removal, the static event would keep a reference to
    /// this component after it is disabled or destroyed and keep calling InitUIAI on it.
    /// </summary>
    private void OnEnable()
    {
        UIAIIcon.OnActionShowChange += FunOnActionShowChange;
    }

    private void OnDisable()
    {
        UIAIIcon.OnActionShowChange -= FunOnActionShowChange;
    }

    /// <summary>
    /// The bool argument is ignored; InitUIAI reads the current state itself, so each notification
    /// gives the same result as a fresh check.
    /// </summary>
    private void FunOnActionShowChange(bool b)
    {
        InitUIAI();
    }

    /// <summary>
    /// Shows btnAIRender only when this component still exists, IAICheckShowAI returns true, and
    /// the UIAIIcon instance exists and is active in the hierarchy; otherwise it hides the button.
    /// </summary>
    private void InitUIAI()
    {
        // Starts as false so that the button is hidden whenever any one of the checks fails.
        bool b = false;
        // this != null uses Unity's overloaded equality, which is false for a destroyed component
        // even though the C# reference still exists. The && order means IAICheckShowAI is not
        // called when the component is destroyed, and instance is checked for null before it is
        // dereferenced.
        if (this != null && IAICheckShowAI() && UIAIIcon.instance != null)
        {
            // activeInHierarchy is false if the icon's own object or any of its parents is
            // inactive, so an icon hidden through a parent also hides the button.
            b = UIAIIcon.instance.gameObject.activeInHierarchy;
        }
        // Example: if IAICheckShowAI returns true and UIAIIcon.instance exists but its parent
        // panel is inactive, b stays false and the button is hidden. If the parent is active, b
        // becomes true and the button is shown.
        btnAIRender.gameObject.SetActive(b);
    }
}
