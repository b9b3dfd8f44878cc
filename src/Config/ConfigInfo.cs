/*
 * Central table of file and folder names, fixed catalogue and component ids, and two lazily cached
 * footboard components. PathInit must run first: it stores the root folder in ConfgInfoPath and
 * rebuilds the public path fields from their private, unprefixed twins. The property getters
 * instead add the prefix on every read, so they always reflect the current root, while the const
 * paths stay relative. All members are static, so every caller shares the same paths, the same id
 * list and the same cached components.
 */
using BelraDor;
using System.Collections.Generic;
using UnityEngine;

namespace Config
{
    public class ConfigInfo
    {
        /// <summary>
        /// Root folder with a trailing slash, set only by PathInit. Until then it is null, and
        /// because C# concatenation treats null as empty, the prefixed getters return just the bare
        /// file names.
        /// </summary>
        public static string ConfgInfoPath;


        /// <summary>
        /// Relative folder and file names; nothing in this class prefixes them with ConfgInfoPath.
        /// </summary>
        public const string ComponentPath = "Component/";
        public const string CataloguePath = "Catalogue/";
        public const string RenderPath = "Render/";
        public const string CachePath = "Cache/";
        public const string TempPath = "Temp/";
        /// <summary>
        /// Some of these names carry a file extension and some do not; they are used exactly as
        /// written.
        /// </summary>
        public const string ModelDoorDataPath = "SystemConfig/ModelDoorData";
        public const string RangeStandardPath = "SystemConfig/RangeStandard";
        public const string SlidingRangeStandardPath = "SystemConfig/SlidingRangeStandard";
        public const string AllAddressInfoPath = "SystemConfig/AllAddressInfo";
        public const string RatioAdaptPath = "SystemConfig/RatioAdapt.json";
        public const string MultilingualPath = "SystemConfig/Language";
        public const string AppConfigPath = "SystemConfig/AppConfig.json";
        public const string UserConfigPath = "SystemConfig/UserConfig.json";
        public const string DebugLogPath = "SystemConfig/DebugLog.json";
        public const string DXFTemplatePath = "SystemConfig/DXFTemplate.dxf";
        public const string ColorConfigPath = "SystemConfig/ColorConfig.json";
        public const string AIConfigPath="SystemConfig/AIConfig.xlsx";
        public const string Kelvin2RGBPath = "SystemConfig/Kelvin2RGB";
        public const string OfferTogglesConfigPath = "SystemConfig/OfferTogglesConfig.json";
        public const string SystemConfigPath = "SystemConfig/SystemConfig.json";

        /// <summary>
        /// Computed on every read from ConfgInfoPath, so calling PathInit again changes what they
        /// return.
        /// </summary>
        public static string AlbumListingSummaryJson { get { return ConfgInfoPath + _AlbumListingSummaryJson; } }
        public static string AlbumShoppingListJson { get { return ConfgInfoPath + _AlbumShoppingListJson; } }
        public static string CompanyGalleryComponentPath { get { return ConfgInfoPath + _CompanyGalleryComponentPath; } }
        
        public static string SubAccountsInfoPath { get { return ConfgInfoPath + _SubAccountsInfoPath; } }
        public const string NormalSuffix = "_Nor";
        public const string ThumbnailSuffix = "_Thumbnail";
        public const string PathSuffix = "_Path";
        public const string CoverSuffix = "_Cover";
        public const string IconSuffix = "_Icon";
        public const string ProjectSuffix = "_Pro";
        public const string SellerLogoSuffix = "_ SellerLogo";

        /// <summary>
        /// Built from the public underscore fields further down, which callers can reassign; the
        /// getter picks up a new value on its next read.
        /// </summary>
        public static string OfferDataPath { get { return ConfgInfoPath + _OfferDataJsonFilesPath; } }
        public static string OfferDataPath_Customized { get { return ConfgInfoPath + _OfferDataJsonFilesPath_Customized; } }
        public static string OfferDataPath_Systematic { get { return ConfgInfoPath + _OfferDataJsonFilesPath_Systematic; } }
        //静态化id
        public const long CatalogueRootID = 0;      //全部根节点
        /// <summary>
        /// Fixed ids used by other code. Several names share the same value, so changing one
        /// constant leaves the others as they are.
        /// </summary>
        public const long GetDefaultTop = 5158;
        public const long GetDefaultTopLine = 5158;
        public const long GetTopLow = 5158;
        public const long GetTopDark = 707;
        public const long GetDownLow = 5158;
        public const long GetDownDark = 707;
        public const long GetDefaultWallUp = 5158;
        public const long GetDefaultBaseboard = 5158;
        public const long GetdefaultWallAround = 2237;
        public const long GetDefaultDiZhuan = 9808;
        public const long GetRoomModelID = 2513;
        public const long SlidingRailID = 800;
        public const long TaTaMiID = 160;
        public const long GetChuGuiMenCID = 147;
        public const long TongDengID = 31876;
        public const long DiaoDengID = 22691;
        public const long FootBoardHID = 2;
        public const long FootBoardVID = 3;
        /// <summary>
        /// Float tolerance of 0.00001. As a const it is compiled into each place that uses it.
        /// </summary>
        public const float errorValue = 0.00001f;

        public const long SideShutID = 30695;
        public const long UpShutID = 96395;

        public const long CutFootID = 3050;

        public const long TriangleCutID = 167420;
        public const long TriangleCutShutID = 262918;

        /// <summary>
        /// 定制柜根节点
        /// </summary>
        public const long FCLRootID = 84;
        public const long SceneRootID = 408;
        public const long ArkRootID = 85;
        public const long SlidingDoorRootID = 277;
        public const long ColorPackageID = 209;
        public const long WallColorPackageID = 484;
        public const long SlidingDoorID = 275;
        public const long SlidingDoorID_Frame = 278;
        public const long SlidingDoorID_FenGeTIao = 279;
        public const long SlidingDoorID_XinBan = 324;
        public const long SlidingDoorID_PJ = 318;
        /// <summary>
        /// 橱柜门根节点
        /// </summary>
        public const long ChuGuiMenRootID = 147;
        public const long GroundStructure = 502;
        public const long WallStructure = 499;
        public const long FinishedProductRootID = 347;
        public const long FurnitureGroupRootID = 477;
        public const long HardwareRootID = 503;
        public const long CPlateRootID = 658;
        public const long CNewPlateRootID = 761;
        public const long CSuitDoorID = 248;
        public const long CChuangHuID = 249;
        public const long FrameRootID = 15;
        public const long ChuGuiFrameRootID = 476;
        public const long SpellingABrickRootID = 703;
        public const long SpellBrickTemplateID = 705;
        public const long hdrID = 202724;
        public const long bjID = 203397;
        public const long IESRoot = 677;
        public const long yizichuangID = 8799;
        public const long luodichuangID = 8812;
        public const long piaochuangID = 8799;
        public const long dankaimenID = 3715;
        public const long shuangkaimenID = 24967;
        public const long tuilamenID = 3843;
        public const long zimumenID = 24752;
        public const long SpellPlateID_Wall = 282868;                                 //墙砖饰面
        public const long SpellPlateID_Move = 516153;                                 //活动版式
        public const long CustomizeModelID = 745;
        public const long MyCustomizeModelID = 746;

        /// <summary>
        /// Mixes literal ids with named constants. The list is static and not readonly, so any
        /// change made through it is seen by all code in the process.
        /// </summary>
        public static List<long> cantdeleteIDs = new List<long>()
        {
            120,
            GetRoomModelID,
            GetdefaultWallAround,
            1920,
            SlidingRailID,
            1547,
            2476,
            1168,
            10,
            954,
            8L,
            4L,
            1211,
            CutFootID,//折角时切脚
        };
        /// <summary>
        /// Caches behind the footboard getters; they start as null and are filled on first access.
        /// </summary>
        private static BasicComponent _GetFootBoardHID = null;
        private static BasicComponent _GetFootBoardVID = null;

        /// <summary>
        /// Like the other Undo getters, this joins ConfgInfoPath and a name without adding a
        /// separator: a root of "/game/" gives "/game/SceneUndo".
        /// </summary>
        public static string SceneUndoPath
        {
            get
            {
                return ConfgInfoPath + _SceneUndoPath;
            }
        }
        public static string SpellPlateUndoPath
        {
            get
            {
                return ConfgInfoPath + _SpellPlateUndoPath;
            }
        }
        public static string BoardUndoPath
        {
            get
            {
                return ConfgInfoPath + _BoardUndoPath;
            }
        }

        /// <summary>
        /// Returns the relative CachePath without the ConfgInfoPath prefix, unlike the getters
        /// around it.
        /// </summary>
        public static string TeachVideoCachePath
        {
            get
            {
                return CachePath;
            }
        }
        public static string SceneUndojson
        {
            get
            {
                return ConfgInfoPath + _SceneUndojson;
            }
        }
        public static string SpellPlateUndojson
        {
            get
            {
                return ConfgInfoPath + _SpellPlateUndojson;
            }
        }
        public static string BoardUndojson
        {
            get
            {
                return ConfgInfoPath + _BoardUndojson;
            }
        }
        public static string CustomPlaneUndoPath
        {
            get
            {
                return ConfgInfoPath + _CustomPlaneUndoPath;
            }
        }
        public static string CustomPlaneUndojson
        {
            get
            {
                return ConfgInfoPath + _CustomPlaneUndojson;
            }
        }
        public static string CustomPlateUndoPath
        {
            get
            {
                return ConfgInfoPath + _CustomPlateUndoPath;
            }
        }
        public static string CustomPlateUndojson
        {
            get
            {
                return ConfgInfoPath + _CustomPlateUndojson;
            }
        }
        public static string SearchConfigPath
        {
            get
            {
                return ConfgInfoPath + _SearchConfigPath;
            }
        }
        public static string OperationConfigPath
        {
            get
            {
                return ConfgInfoPath + _OperationConfigPath;
            }
        }

        /// <summary>
        /// Must be called before the path fields below are read. Each field is rebuilt from its
        /// private, unprefixed copy rather than from itself, so a second call replaces the root
        /// instead of stacking prefixes. For example, PathInit("/game") sets AllCatalogue to
        /// "/game/AllCatalogue.json", and a later PathInit("/data") gives
        /// "/data/AllCatalogue.json".
        /// </summary>
        public static void PathInit(string Value)
        {
            // The slash is added here, so callers pass the folder without one; a value that
            // already ends in a slash gives a doubled separator.
            ConfgInfoPath = Value + "/";
            IosPayPath = ConfgInfoPath + _IosPayPath;
            AllCatalogue = ConfgInfoPath + _AllCatalogue;
            LocalComponent = ConfgInfoPath + _LocalComponent;
            UserInfoPath = ConfgInfoPath + _UserInfoPath;
            UndoPath = ConfgInfoPath + _UndoPath;
            Undojson = ConfgInfoPath + _Undojson;
            AreaSearchHistoryJson = ConfgInfoPath + _AreaSearchHistoryJson;
            UserBaoJiaPath = ConfgInfoPath + _userBaoJiaPath;
        }
        #region sb
        /// <summary>
        /// Each public field starts equal to its private twin and is overwritten by PathInit. The
        /// private copy keeps the bare name, which is what lets re-initialising work.
        /// </summary>
        private static string _AllCatalogue = "AllCatalogue.json";
        public static string AllCatalogue = "AllCatalogue.json";

        private static string _LocalComponent = "LocalComponent.json";
        public static string LocalComponent = "LocalComponent.json";

        private static string _IosPayPath = "IosPay/";
        public static string IosPayPath = "IosPay/";
        #endregion sb

        /// <summary>
        /// UndoPath has no trailing slash. After PathInit it reads like "/game/Undo", so callers
        /// must add a separator before appending a file name.
        /// </summary>
        private static string _UndoPath = "Undo";
        public static string UndoPath = "Undo";
        private static string _Undojson = "undoSheme.json";
        public static string Undojson = "undoSheme.json";
        private static string _SceneUndoPath = "SceneUndo";
        private static string _SpellPlateUndoPath = "SpellPlateUndo";
        private static string _BoardUndoPath = "BoardUndo";

        /// <summary>
        /// Unlike the other underscore fields, these are public and writable, so callers can
        /// redirect the offer-data folders. Each keeps its trailing slash, which the Offer getters
        /// depend on to join file names.
        /// </summary>
        public static string _OfferDataJsonFilesPath_Customized = "OfferDataFiles/Customized/";
        public static string _OfferDataJsonFilesPath_Systematic = "OfferDataFiles/Systematic/";
        public static string _OfferDataJsonFilesPath = "ExcelDataFiles/";
        private static string _AlbumListingSummaryJson = "AlbumListingSummary.json";
        private static string _AlbumShoppingListJson = "AlbumShoppingList.json";
        private static string _CompanyGalleryComponentPath = "CompanyGalleryComponent.json";
        private static string _SubAccountsInfoPath = "SubAccountsInfo.json";
        private static string _SceneUndojson = "SceneUndoSheme.json";
        private static string _SpellPlateUndojson = "SpellPlateUndoSheme.json";
        private static string _BoardUndojson = "BoardUndoSheme.json";
        private static string _CustomPlaneUndoPath = "CustomPlaneUndo";
        private static string _CustomPlaneUndojson = "CustomPlaneUndoSheme.json";
        private static string _CustomPlateUndoPath = "CustomPlateUndo";
        private static string _CustomPlateUndojson = "CustomPlateUndoSheme.json";

        private static string _SearchConfigPath = "SearchConfig.json";
        private static string _OperationConfigPath = "OperationConfig.json";


        private static string _AreaSearchHistoryJson = "AreaSearchHistory.json";
        public static string AreaSearchHistoryJson = "AreaSearchHistory.json";
        private static string _UserInfoPath = "UserInfo.json";
        public static string UserInfoPath = "UserInfo.json";
        private static string _userBaoJiaPath = "BaoJia.json";
        public static string UserBaoJiaPath = "BaoJia.json";


        /// <summary>
        /// Looks up the FootBoardHID component once through ConfigDataManger and caches it. If the
        /// lookup gives null, the cache stays empty and the lookup runs again on the next read.
        /// </summary>
        public static BasicComponent GetFootBoardHID
        {
            get
            {
                if (_GetFootBoardHID == null)
                {
                    _GetFootBoardHID = ConfigDataManger.Instance.GetLocalComponentDicForID(ConfigInfo.FootBoardHID);
                }
                return _GetFootBoardHID;
            }
        }

        /// <summary>
        /// Uses the same lazy lookup and cache as GetFootBoardHID, for the FootBoardVID component.
        /// </summary>
        public static BasicComponent GetFootBoardVID
        {
            get
            {
                if (_GetFootBoardVID == null)
                {
                    _GetFootBoardVID = ConfigDataManger.Instance.GetLocalComponentDicForID(ConfigInfo.FootBoardVID);
                }
                return _GetFootBoardVID;
            }
        }
    }
}
