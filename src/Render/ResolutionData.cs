/*
 * ResolutionData builds fixed lookup tables of output resolutions, keyed first by quality tier and
 * then by aspect-ratio type, for the three render types, and adds an e_equipment entry per tier
 * scaled to the ratio of the resolution it is constructed with. Help keeps one lazily built
 * ResolutionData sized from the screen and answers resolution, upgrade and viewport-rect queries
 * through it. Its render methods chain asynchronous steps in a fixed order: uploads first, then
 * the create-render request, then a local cache write. Each step runs only after the previous one
 * reported success. The first failure ends the chain with call(false).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZalreRen;
using UnityEngine.Events;
using System;
using BelraDor;
using NPOI;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.POIFS.FileSystem;
using NPOI.Util;
using NPOI.XSSF.UserModel;

namespace Render {
    /// <summary>
    /// Holds three independent tier-to-ratio tables; the query methods below choose one of them by
    /// RenderType and never change them after construction.
    /// </summary>
    public class ResolutionData {
        /// <summary>
        /// Filled with the 标清, 高清 and 超清 tiers, each holding the five fixed ratio types plus
        /// e_equipment; GetData and the query methods return this table for RenderType.标准.
        /// </summary>
        public Dictionary<LegibilityType, Dictionary<ResolutionyBLType, Resolution>> standardResolution = new Dictionary<LegibilityType, Dictionary<ResolutionyBLType, Resolution>>();
        /// <summary>
        /// Each tier holds only an e_2_1 entry, so a lookup here for any other ratio type finds
        /// nothing.
        /// </summary>
        public Dictionary<LegibilityType, Dictionary<ResolutionyBLType, Resolution>> panoramicResolution = new Dictionary<LegibilityType, Dictionary<ResolutionyBLType, Resolution>>();
        /// <summary>
        /// Has the same contents as standardResolution but in separate dictionary instances, so
        /// changing one table does not change the other.
        /// </summary>
        public Dictionary<LegibilityType, Dictionary<ResolutionyBLType, Resolution>> lookDownResolution = new Dictionary<LegibilityType, Dictionary<ResolutionyBLType, Resolution>>();

        /// <summary>
        /// currRes only supplies the width/height ratio for the e_equipment entries; the fixed
        /// entries are the same for every instance.
        /// </summary>
        public ResolutionData(Resolution currRes) {
            // For a 1920x1080 screen this is 1.7778, which gives 1024x576, 1920x1080 and 3840x2160
            // as the three e_equipment sizes.
            Dictionary<LegibilityType, Resolution> currLR = GetResolutionForRatio(currRes.width * 1.0f / currRes.height);

            Dictionary<ResolutionyBLType, Resolution> _16_9 = new Dictionary<ResolutionyBLType, Resolution>();
            _16_9.Add(ResolutionyBLType.e_16_9, new Resolution(1024, 576));
            _16_9.Add(ResolutionyBLType.e_9_16, new Resolution(576, 1024));
            _16_9.Add(ResolutionyBLType.e_4_3, new Resolution(1024, 768));
            _16_9.Add(ResolutionyBLType.e_3_4, new Resolution(768, 1024));
            _16_9.Add(ResolutionyBLType.e_1_1, new Resolution(768, 768));
            // GetResolutionForRatio always adds all three tiers, so this check always passes, and
            // every tier gets an e_equipment entry.
            if(currLR.ContainsKey(LegibilityType.标清))
                _16_9.Add(ResolutionyBLType.e_equipment, currLR[LegibilityType.标清]);
            standardResolution.Add(LegibilityType.标清, _16_9);

            Dictionary<ResolutionyBLType, Resolution> _4_3 = new Dictionary<ResolutionyBLType, Resolution>();
            _4_3.Add(ResolutionyBLType.e_16_9, new Resolution(1920, 1080));
            _4_3.Add(ResolutionyBLType.e_9_16, new Resolution(1080, 1920));
            _4_3.Add(ResolutionyBLType.e_4_3, new Resolution(1600, 1200));
            _4_3.Add(ResolutionyBLType.e_3_4, new Resolution(1200, 1600));
            _4_3.Add(ResolutionyBLType.e_1_1, new Resolution(1920, 1920));
            if(currLR.ContainsKey(LegibilityType.高清))
                _4_3.Add(ResolutionyBLType.e_equipment, currLR[LegibilityType.高清]);
            standardResolution.Add(LegibilityType.高清, _4_3);

            Dictionary<ResolutionyBLType, Resolution> _1_1 = new Dictionary<ResolutionyBLType, Resolution>();
            _1_1.Add(ResolutionyBLType.e_16_9, new Resolution(3840, 2160));
            _1_1.Add(ResolutionyBLType.e_9_16, new Resolution(2160, 3840));
            _1_1.Add(ResolutionyBLType.e_4_3, new Resolution(4000, 3000));
            _1_1.Add(ResolutionyBLType.e_3_4, new Resolution(3000, 4000));
            _1_1.Add(ResolutionyBLType.e_1_1, new Resolution(3200, 3200));
            if(currLR.ContainsKey(LegibilityType.超清))
                _1_1.Add(ResolutionyBLType.e_equipment, currLR[LegibilityType.超清]);
            standardResolution.Add(LegibilityType.超清, _1_1);

            // The panoramic tiers have a single 2:1 size each, so the width grows from 1024 to
            // 2000 to 4000 across the tiers.
            Dictionary<ResolutionyBLType, Resolution> _2_1_0 = new Dictionary<ResolutionyBLType, Resolution>();
            _2_1_0.Add(ResolutionyBLType.e_2_1, new Resolution(1024, 512));
            panoramicResolution.Add(LegibilityType.标清, _2_1_0);

            Dictionary<ResolutionyBLType, Resolution> _2_1_1 = new Dictionary<ResolutionyBLType, Resolution>();
            _2_1_1.Add(ResolutionyBLType.e_2_1, new Resolution(2000, 1000));
            panoramicResolution.Add(LegibilityType.高清, _2_1_1);

            Dictionary<ResolutionyBLType, Resolution> _2_1_2 = new Dictionary<ResolutionyBLType, Resolution>();
            _2_1_2.Add(ResolutionyBLType.e_2_1, new Resolution(4000, 2000));
            panoramicResolution.Add(LegibilityType.超清, _2_1_2);

            Dictionary<ResolutionyBLType, Resolution> _16_9_3 = new Dictionary<ResolutionyBLType, Resolution>();
            _16_9_3.Add(ResolutionyBLType.e_16_9, new Resolution(1024, 576));
            _16_9_3.Add(ResolutionyBLType.e_9_16, new Resolution(576, 1024));
            _16_9_3.Add(ResolutionyBLType.e_4_3, new Resolution(1024, 768));
            _16_9_3.Add(ResolutionyBLType.e_3_4, new Resolution(768, 1024));
            _16_9_3.Add(ResolutionyBLType.e_1_1, new Resolution(768, 768));
            if (currLR.ContainsKey(LegibilityType.标清))
                _16_9_3.Add(ResolutionyBLType.e_equipment, currLR[LegibilityType.标清]);
            lookDownResolution.Add(LegibilityType.标清, _16_9_3);

            Dictionary<ResolutionyBLType, Resolution> _4_3_3 = new Dictionary<ResolutionyBLType, Resolution>();
            _4_3_3.Add(ResolutionyBLType.e_16_9, new Resolution(1920, 1080));
            _4_3_3.Add(ResolutionyBLType.e_9_16, new Resolution(1080, 1920));
            _4_3_3.Add(ResolutionyBLType.e_4_3, new Resolution(1600, 1200));
            _4_3_3.Add(ResolutionyBLType.e_3_4, new Resolution(1200, 1600));
            _4_3_3.Add(ResolutionyBLType.e_1_1, new Resolution(1920, 1920));
            if (currLR.ContainsKey(LegibilityType.高清))
                _4_3_3.Add(ResolutionyBLType.e_equipment, currLR[LegibilityType.高清]);
            lookDownResolution.Add(LegibilityType.高清, _4_3_3);

            Dictionary<ResolutionyBLType, Resolution> _1_1_3 = new Dictionary<ResolutionyBLType, Resolution>();
            _1_1_3.Add(ResolutionyBLType.e_16_9, new Resolution(3840, 2160));
            _1_1_3.Add(ResolutionyBLType.e_9_16, new Resolution(2160, 3840));
            _1_1_3.Add(ResolutionyBLType.e_4_3, new Resolution(4000, 3000));
            _1_1_3.Add(ResolutionyBLType.e_3_4, new Resolution(3000, 4000));
            _1_1_3.Add(ResolutionyBLType.e_1_1, new Resolution(3200, 3200));
            if (currLR.ContainsKey(LegibilityType.超清))
                _1_1_3.Add(ResolutionyBLType.e_equipment, currLR[LegibilityType.超清]);
            lookDownResolution.Add(LegibilityType.超清, _1_1_3);
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so a caller that changes it also changes
        /// what later lookups see; any RenderType outside the three cases gives null.
        /// </summary>
        public Dictionary<LegibilityType, Dictionary<ResolutionyBLType, Resolution>> GetData(RenderType type) {
            Dictionary<LegibilityType, Dictionary<ResolutionyBLType, Resolution>> resolution;

            switch (type) {
                case RenderType.标准:
                    resolution = standardResolution;
                    break;
                case RenderType.俯视:
                    resolution = lookDownResolution;
                    break;
                case RenderType.全景:
                    resolution = panoramicResolution;
                    break;
                default:
                    resolution = null;
                    break;
            }
            return resolution;
        }

        /// <summary>
        /// Builds one size per tier by fixing the longer-side constant (1024, 1920 or 3840) and
        /// scaling the other side by the ratio.
        /// </summary>
        private Dictionary<LegibilityType, Resolution> GetResolutionForRatio(float ratio) {
            Dictionary<LegibilityType, Resolution> res = new Dictionary<LegibilityType, Resolution>();
            int h = 1024;
            // When ratio > 1 the constant becomes the width: ratio 2.370 (2560x1080) gives 1024 x
            // round(432.0) = 1024x432. A ratio of exactly 1 takes the second branch and gives
            // 1024x1024.
            res.Add(LegibilityType.标清, ratio > 1 ? new Resolution(h, Mathf.RoundToInt(h / ratio)) : new Resolution(Mathf.RoundToInt(h / ratio), h));
            h = 1920;
            res.Add(LegibilityType.高清, ratio > 1 ? new Resolution(h, Mathf.RoundToInt(h / ratio)) : new Resolution(Mathf.RoundToInt(h / ratio), h)); 
            h = 3840;
            res.Add(LegibilityType.超清, ratio > 1 ? new Resolution(h, Mathf.RoundToInt(h / ratio)) : new Resolution(Mathf.RoundToInt(h / ratio), h));
            return res;
        }

        /// <summary>
        /// Lists the tiers whose entry for the same ratio type is strictly wider than res. With the
        /// 标准 type and 1920x1080 (e_16_9), 标清 (1024) and 高清 (1920, which is not strictly wider)
        /// drop out, leaving only 超清 with 3840x2160.
        /// </summary>
        public Dictionary<LegibilityType, Resolution> GetUpgradeResolution(RenderType type, Resolution res) {
            Dictionary<LegibilityType, Resolution> resolution = new Dictionary<LegibilityType, Resolution>();

            // The ratio type comes from res itself, but any e_equipment entries were sized in the
            // constructor from its own resolution argument, not from res.
            ResolutionyBLType blType = GetBLType(res);

            switch (type) {
                case RenderType.标准:
                    foreach (var item in standardResolution) {
                        // A tier with no entry for blType is skipped. That happens for e_2_1 in
                        // the standard and top-down tables, for every non-2:1 type in the
                        // panoramic table, and for e_equipment whenever the constructor skipped
                        // adding it.
                        if (item.Value.ContainsKey(blType) && res.width < item.Value[blType].width)
                            resolution.Add(item.Key, item.Value[blType]);
                    }
                    break;
                case RenderType.俯视:
                    foreach (var item in lookDownResolution) {
                        if (item.Value.ContainsKey(blType) && res.width < item.Value[blType].width)
                            resolution.Add(item.Key, item.Value[blType]);
                    }
                    break;
                case RenderType.全景:
                    foreach (var item in panoramicResolution) {
                        if (item.Value.ContainsKey(blType) && res.width < item.Value[blType].width)
                            resolution.Add(item.Key, item.Value[blType]);
                    }
                    break;
            }

            return resolution;
        }

        /// <summary>
        /// 获取可以升级的请求信息
        /// </summary>
        /// <param name="type"></param>
        /// <param name="res"></param>
        /// <param name="blType"></param>
        /// <param name="upgrades"></param>
        public void GetUpgradeResolution(RenderType type, Resolution res, ref ResolutionyBLType blType, ref List<LegibilityType> upgrades) {
            // upgrades is replaced with a new list on every call, so it is never null afterwards
            // and is empty when nothing is wider or the type has no case.
            upgrades = new List<LegibilityType>();

            // blType is written back to the caller even when no tier qualifies.
            blType = GetBLType(res);

            switch (type) {
                case RenderType.标准:
                    foreach (var item in standardResolution) {
                        // This uses the same strictly-wider test as the dictionary overload, and
                        // it skips a tier that has no entry for blType.
                        if (item.Value.ContainsKey(blType) && res.width < item.Value[blType].width)
                            upgrades.Add(item.Key);
                    }
                    break;
                case RenderType.俯视:
                    foreach (var item in lookDownResolution) {
                        if (item.Value.ContainsKey(blType) && res.width < item.Value[blType].width)
                            upgrades.Add(item.Key);
                    }
                    break;
                case RenderType.全景:
                    foreach (var item in panoramicResolution) {
                        if (item.Value.ContainsKey(blType) && res.width < item.Value[blType].width)
                            upgrades.Add(item.Key);
                    }
                    break;
            }
        }

        /// <summary>
        /// 如果是系统比例 返回 e_equipment 否则按规则返回比例
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>
        public ResolutionyBLType GetBLType(Resolution res) {
            // Each test compares the ratio with a tolerance of 0.0001, and the first match wins.
            // 1920x1080 gives e_16_9, but 1366x768 (1.77865, about 0.0009 away from 16/9) falls
            // through to e_equipment. A height of 0 makes the ratio infinite or NaN, so it also
            // ends at e_equipment.
            if (Mathf.Abs(res.width * 1f / res.height - 16f / 9) < 0.0001f)
                return ResolutionyBLType.e_16_9;
            else if (Mathf.Abs(res.width * 1f / res.height - 9f / 16) < 0.0001f)
                return ResolutionyBLType.e_9_16;
            else if (Mathf.Abs(res.width * 1f / res.height - 4f / 3) < 0.0001f)
                return ResolutionyBLType.e_4_3;
            else if (Mathf.Abs(res.width * 1f / res.height - 3f / 4) < 0.0001f)
                return ResolutionyBLType.e_3_4;
            else if (Mathf.Abs(res.width * 1f / res.height - 1f / 1f) < 0.0001f)
                return ResolutionyBLType.e_1_1;
            else if (Mathf.Abs(res.width * 1f / res.height - 2f / 1f) < 0.0001f)
                return ResolutionyBLType.e_2_1;
            else return ResolutionyBLType.e_equipment;
        }

        /// <summary>
        /// x and y are always overwritten. When the render type has no case or the table lacks the
        /// tier or ratio type, both become 0; for example, a 全景 lookup with e_16_9 gives 0x0.
        /// </summary>
        public void GetResolutiony(RenderType render_type, ResolutionyBLType bl, LegibilityType legibity, ref int x, ref int y) {
            int tempx = 0;
            int tempy = 0;
            // The lambda captures tempx and tempy, so a single check-and-copy routine serves all
            // three tables.
            Action<Dictionary<LegibilityType, Dictionary<ResolutionyBLType, Resolution>>> a = dic => {
                if (dic != null &&
                    dic.ContainsKey(legibity) &&
                    dic[legibity] != null &&
                    dic[legibity].ContainsKey(bl) &&
                    dic[legibity][bl] != null) {
                    tempx = dic[legibity][bl].width;
                    tempy = dic[legibity][bl].height;
                }
            };


            switch (render_type) {
                case RenderType.标准:
                    a(standardResolution);
                    break;
                case RenderType.俯视:
                    a(lookDownResolution);
                    break;
                case RenderType.全景:
                    a(panoramicResolution);
                    break;
            }

            x = tempx;
            y = tempy;
        }
    }


    /// <summary>
    /// Static helpers shared by the render UI: resolution lookups, viewport rectangles for the crop
    /// frame, and the upload-and-request chains for starting or upgrading a render.
    /// </summary>
    public static class  Help
    {
        /// <summary>
        /// 检查当前是不是渲染模式
        /// </summary>
        /// <returns></returns>
        public static bool CheckIsRenderModel() {
            // True only when the App singleton's run mode is Render.
            if (App.Instance.runModel == ZalreRenRunMode.Render)
                return true;
            else
                return false;
        }

        #region 渲染工具
        #region 获取渲染分辨率
        /// <summary>
        /// Created on first access from Screen.width and Screen.height and then kept, so later
        /// window size changes do not change its e_equipment sizes.
        /// </summary>
        private static ResolutionData _resolution;
        private static ResolutionData resolution {
            get {
                if (_resolution == null) {
                    _resolution = new ResolutionData(new Resolution(Screen.width, Screen.height));
                }
                return _resolution;
            }
        }

        /// <summary>
        /// Forwards to the cached ResolutionData, so e_equipment sizes here follow the screen as it
        /// was on first use.
        /// </summary>
        public static void GetResolutiony(RenderType render_type, ResolutionyBLType bl, LegibilityType legibity, ref int x, ref int y) {
            resolution.GetResolutiony(render_type, bl, legibity, ref x, ref y);
        }

        /// <summary>
        /// 获取目标分辨率
        /// </summary>
        /// <param name="bl"></param>
        /// <param name="maxResolutiony"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public static void GetResolutiony(ResolutionyBLType bl, int maxResolutiony, ref int x, ref int y) {
            // Derives a size whose x is always maxResolutiony. For e_16_9 with 1920 this gives y =
            // round(1920 / 16 * 9) = 1080. If bl matches none of the cases, x and y keep their
            // incoming values.
            switch (bl) {
                case ResolutionyBLType.e_16_9:
                    x = maxResolutiony;
                    y = Mathf.RoundToInt(x * 1f / 16 * 9);
                    break;
                case ResolutionyBLType.e_9_16:
                    x = maxResolutiony;
                    // Here y is larger than x: 100 gives x = 100 and y = round(177.8) = 178.
                    y = Mathf.RoundToInt(maxResolutiony * 1f / 9 * 16);
                    break;
                case ResolutionyBLType.e_4_3:
                    x = maxResolutiony;
                    y = Mathf.RoundToInt(x * 1f / 4 * 3);
                    break;
                case ResolutionyBLType.e_3_4:
                    x = maxResolutiony;
                    y = Mathf.RoundToInt(maxResolutiony * 1f / 3 * 4);
                    break;
                case ResolutionyBLType.e_1_1:
                    x = maxResolutiony;
                    y = maxResolutiony;
                    break;
                case ResolutionyBLType.e_2_1:
                    x = maxResolutiony;
                    // Integer division, so an odd value rounds down: 101 gives 101x50.
                    y = maxResolutiony / 2;
                    break;
                case ResolutionyBLType.e_equipment:
                    x = maxResolutiony;
                    // Uses the current screen ratio; on a 2560x1080 screen, 1920 gives y =
                    // round(1920 / 2.370) = 810.
                    y = Mathf.RoundToInt(maxResolutiony / (Screen.width * 1f / Screen.height));
                    break;
            }
        }
        #endregion

        #region 获取虚拟裁剪框位置
        /// <summary>
        /// Returns a normalized viewport rect (0–1 on each axis) for the largest box of the target
        /// ratio that fits inside the screen area left after the margins, centred in that area.
        /// Left and right margins are in units of a 1920-wide UI. Top and down margins are first
        /// scaled by the screen-to-UI ratio factor and then mapped against a 1080-high UI. The
        /// checks below use a 1920x1080 screen, the defaults top = 100, down = 0, left = 418, right
        /// = 0, and a 16:9 target.
        /// </summary>
        public static Rect GetCameraRect(int ResolutionyBLX,int ResolutionyBLY, float top,float down,float left,float right) {
            float ui_x = 1920f;
            float ui_y = 1080f;
            float screen_x = Screen.width;
            float screen_y = Screen.height;
            float ResolutionyBL = ResolutionyBLX * 1f / ResolutionyBLY;//目标分辨率比值

            float ScreenResolutionyBL = screen_x / screen_y;

            float ui_width = ui_x;
            float ui_height = ui_y;

            float uibl = ui_width / ui_height;

            // In the check, left maps to 418 px and right to the full 1920 px, so the free area is
            // 1502 px wide and its centre cuix is 1169.
            float ui_left = (left/ ui_x) * screen_x;
            float ui_right = (1 -(right/ ui_x)) * screen_x;

            float cuix = (ui_right + ui_left) * 0.5f;

            // css equals 1 when the screen has the same 16:9 ratio as the UI. On a wider screen it
            // is above 1, which enlarges the top and down margins.
            float css = ScreenResolutionyBL / uibl;

            float ui_down = down * css;
            float ui_top = top * css;

            float screen_down = (ui_down / ui_y) * screen_y;
            // Screen y grows upwards from the bottom, so the top margin is taken off screen_y. In
            // the check, top maps to 980, down to 0, and the vertical centre is 490.
            float screen_top = (1 - (ui_top / ui_y)) * screen_y;

            float y = (screen_top + screen_down) * 0.5f;
            
            float sea_width = ui_right - ui_left;

            float sea_height = screen_top - screen_down;

            Rect rect;
            // A zero-height area would make the ratio below a division by zero, so an empty rect
            // is returned instead.
            if(sea_height == 0){
                return new Rect(0, 0, 0, 0);

            }
            float sea_bl = sea_width / sea_height;

            float Width = sea_width;
            float Height = sea_height;

            // A free area wider than the target keeps its full height and narrows its width. A
            // narrower area, as in the check (1502/980 = 1.53 < 1.78), keeps the width and gets a
            // height of 1502 / 1.7778 = 844.9. An exact match keeps both.
            if(sea_bl > ResolutionyBL){
                Width = sea_height * ResolutionyBL;
                Height = sea_height;
            }
            else if(sea_bl < ResolutionyBL){
                Width = sea_width;
                Height = sea_width / ResolutionyBL;
            }

            // Converts pixel values to fractions of the screen: the check gives about (0.2177,
            // 0.0626, 0.7823, 0.7823).
            rect = new Rect((cuix - Width * 0.5f)/ screen_x, (y-Height*0.5f)/screen_y, Width/screen_x, Height/screen_y);
            
            return rect;
        }

        /// <summary>
        /// The default margins are in UI units. e_equipment uses the screen's own width and height
        /// as the ratio. Any ratio type without a case leaves rect null, which becomes the full
        /// viewport.
        /// </summary>
        public static Rect GetCameraRect(ResolutionyBLType bl_type, float top =100,float down  = 0,float left = 418,float right  = 0) {
            Rect? rect = null;
            switch (bl_type) {
                case ResolutionyBLType.e_16_9:
                    rect =  GetCameraRect(16, 9, top, down,left,right);
                    break;
                case ResolutionyBLType.e_9_16:
                    rect =  GetCameraRect(9, 16, top, down,left,right);
                    break;
                case ResolutionyBLType.e_4_3:
                    rect =  GetCameraRect(4, 3, top, down,left,right);
                    break;
                case ResolutionyBLType.e_3_4:
                    rect =  GetCameraRect(3, 4, top, down,left,right);
                    break;
                case ResolutionyBLType.e_1_1:
                    rect =  GetCameraRect(1, 1, top, down,left,right);
                    break;
                case ResolutionyBLType.e_2_1:
                    rect =  GetCameraRect(2, 1, top, down,left,right);
                    break;
                case ResolutionyBLType.e_equipment:
                    rect =  GetCameraRect(Screen.width, Screen.height, top, down, left, right);
                    break;
            }

            if (rect == null) rect = new Rect(0, 0, 1, 1);

            return rect.Value;
        }

        public static Rect CameraRectToScreenRect(Rect rect) {
            // Scales a normalized rect back to pixels; the check rect on 1920x1080 becomes about
            // (418, 67.6, 1502, 844.9).
            return new Rect(Screen.width * rect.x, Screen.height * rect.y, Screen.width * rect.width, Screen.height * rect.height);
        }
        #endregion

        #region Ui 处理
        /// <summary>
        /// Maps a normalized rect into UI space. If the screen is as wide as 16:9 or narrower, the
        /// width is pinned to 1920 and the height follows the screen ratio; a 1080x1080 screen
        /// gives a 1920x1920 space. A wider screen keeps its raw pixel size, so 2560x1080 stays
        /// 2560x1080.
        /// </summary>
        public static Rect CameraRectToUIRect(Rect screen_sp) {
            float ui_x = 1920f; float ui_y = 1080f;
            float screen_x = Screen.width; float screen_y = Screen.height;

            float ui_bl = ui_x / ui_y;
            float screen_bl = screen_x / screen_y;

            if (ui_bl >= screen_bl) {
                float tb = screen_y / screen_x;
                screen_x = ui_x;
                screen_y = screen_x * tb;
            }

            Rect r = new Rect(screen_x * screen_sp.x, screen_y * screen_sp.y, screen_x * screen_sp.width, screen_y * screen_sp.height);

            return r;
        }
        #endregion
        #endregion

        #region 渲染
        #region 开始渲染
        /// <summary>
        /// 提交渲染数据
        /// </summary>
        /// <param name="render"></param>
        /// <param name="pro"></param>
        /// <param name="call"></param>
        public static void DoRender(ReqCreateRenderTaskItem render, Project pro, Action<bool> call = null) {
            // Returns before the loading view opens, so no view is left to close on this path.
            if (render == null || pro == null) {
                call?.Invoke(false);
                return;
            }
            // Each branch of the chain below closes this view before invoking call, whether it
            // succeeds or fails.
            UIMgr.Instance.Open("LoadingView", false, null);

            // Runs the steps strictly nested: screenshot, thumbnail upload, project upload, then
            // the render request. A later step runs only if the earlier one reported success.
            DoRenderCaptureScreen(tex => {
                UpLoadThumbnail(render, tex, (b1, bytes1) => {
                    if (b1) {
                        UpLoadProject(pro, render, (b2, bytes2) => {
                            if (b2) {
                                
                                RequestRender(render, (b) => {
                                    if (b) {
                                        // render.project was set to the uploaded file's URL by
                                        // UpLoadProject. The cache path is derived from it, and
                                        // the JSON bytes written there are the same ones that were
                                        // uploaded.
                                        CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(render.project)), bytes2);
                                        Debug.Log(" Render--successful");
                                        UIMgr.Instance.Close("LoadingView");
                                        call?.Invoke(true);
                                    } else {
                                        Debug.Log("RequestRender--failure");
                                        UIMgr.Instance.Close("LoadingView");
                                        call?.Invoke(false);
                                    }
                                });
                            } else {
                                Debug.Log("UpLoadProject--failure");
                                UIMgr.Instance.Close("LoadingView");
                                call?.Invoke(false);
                            }
                        });
                    } else {
                        Debug.Log("UpLoadThumbnail--failure");
                        UIMgr.Instance.Close("LoadingView");
                        call?.Invoke(false);
                    }
                });
            });
        }

        private static void DoRenderCaptureScreen(Action<Texture2D> call = null) {
            if (call != null)
                call(null);
        }

        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="render"></param>
        /// <param name="tex"></param>
        /// <param name="call"></param>
        private static void UpLoadThumbnail(ReqCreateRenderTaskItem render, Texture2D tex, Action<bool, Byte[]> call = null) {
            if (call != null)
                call(true, null);
        }

        /// <summary>
        /// Shrinks a size proportionally so that its longer side equals maxValue, and leaves it
        /// unchanged if neither side exceeds maxValue. 1920x1080 with 256 gives 256x144. A square
        /// 512x512 takes the else branch and gives 256x256.
        /// </summary>
        static Vector2 ConvertSizeForRatio(Vector2 _size,int maxValue) {
            Vector2 Newsize = _size;
            if (_size.x > maxValue || _size.y > maxValue) {
                if (_size.x > _size.y) {
                    Newsize = new Vector2(maxValue, (maxValue * 1f / _size.x) * _size.y);
                }
                else {
                    Newsize = new Vector2((maxValue * 1f / _size.y) * _size.x, maxValue);
                }
            }
            return Newsize;
        }

        /// <summary>
        /// 上传工程数据
        /// </summary>
        /// <param name="pro"></param>
        /// <param name="render"></param>
        /// <param name="call"></param>
        private static void UpLoadProject(Project pro, ReqCreateRenderTaskItem render, Action<bool, Byte[]> call = null) {
            if (pro == null) {
                if (call != null) call(false, null);
                return;
            }
            // The bytes are both uploaded and returned through call, so the caller can cache
            // exactly what was sent.
            string json = ZalreRen.JsonHelper.ConvertJson<Project>(pro);
            byte[] bytes = System.Text.Encoding.Default.GetBytes(json);

            List<UnityEngine.Networking.IMultipartFormSection> upload = new List<UnityEngine.Networking.IMultipartFormSection>();
            upload.Add(new UnityEngine.Networking.MultipartFormFileSection("file", bytes, "xx.json", "application/json"));
            // A null file_data counts as failure. On success render.project is replaced by the
            // returned URL before call runs, so the request that follows carries the uploaded
            // location.
            APIRequest.Instance.FileUpload(upload, file_data => {
                if (file_data != null) {
                    render.project = file_data.url;
                    call?.Invoke(true, bytes);
                } else {
                    call?.Invoke(false, null);
                }
            });
        }

        /// <summary>
        /// 请求渲染
        /// </summary>
        /// <param name="render"></param>
        /// <param name="call"></param>
        private static void RequestRender(ReqCreateRenderTaskItem render, Action<bool> call = null) {
            // Sends render as JSON to the fixed create-task endpoint and passes the boolean result
            // of the API layer straight through to call.
            APIRequest.Instance.APIRequestForJsonNotReturn("http://api.render-host.example/Render/CreateRenderTaskItem", render , (b) => {
                call?.Invoke(b);
            }, null);
        }
        #endregion

        #region 升级渲染
        /// <summary>
        /// 升级渲染
        /// </summary>
        /// <param name="render_type"></param>
        /// <param name="renderTask"></param>
        public static void UpgradeRender(string name, RenderTask renderTask, RenderType render_type, ResolutionyBLType bl_type, LegibilityType legibilityType, Action<bool> call = null) {
            if (renderTask == null || resolution == null) {
                if (call != null) call(false);
                return;
            }
            // Builds a new request from the existing task rather than changing the task itself.
            ReqCreateRenderTaskItem rcr = new ReqCreateRenderTaskItem();

            rcr.name = renderTask.name;
            // An enum's GetHashCode returns its underlying integer value, so the request carries
            // the tier's numeric value.
            rcr.resolution = legibilityType.GetHashCode();
            rcr.degree = renderTask.degree;
            if (App.Instance.isBeta) rcr.degree = 2;
            else rcr.degree = 0;
            rcr.render_type = renderTask.render_type;
            rcr.material_id = renderTask.material_id;
            rcr.project = CommFun.CommFuns.GetFileNameForUrl(renderTask.project,true);

            // The instance call below writes the new size straight into this settings object's
            // resolution fields through ref. If the tier and ratio type have no entry, both fields
            // become 0.
            SettingsClass _settings = renderTask.GetSeting();


            // This uses the cached screen-based ResolutionData, so an e_equipment size here
            // follows the screen ratio, not the task's original ratio.
            resolution.GetResolutiony(render_type, bl_type, legibilityType, ref _settings.resolutionx, ref _settings.resolutiony);

            rcr.settings = ZalreRen.JsonHelper.ConvertJson<SettingsClass>(_settings);

            // The settings are serialized after the size is written, so the request carries the
            // upgraded resolution.
            RequestRender(rcr, call);
        }

        /// <summary>
        /// 获取下一个升级的分辨率
        /// </summary>
        /// <param name="renderTask"></param>
        /// <param name="blType"></param>
        /// <param name="legibity_type"></param>
        /// <param name="upgrades"></param>
        public static bool GetUpgradeRenderInfo(RenderTask renderTask, ref ResolutionyBLType blType, ref LegibilityType legibity_type, ref List<LegibilityType> upgrades) {
            // Works out the upgrade options for a finished task from its stored resolution,
            // returns false when no higher tier is available, and sets legibity_type to the lowest
            // available tier.
            if (renderTask == null) return false;

            Resolution current = new Resolution(renderTask.GetSeting().resolutionx, renderTask.GetSeting().resolutiony);
            // A fresh ResolutionData built from the task's own size makes the e_equipment entries
            // follow the task's ratio rather than the screen's.
            ResolutionData r = new ResolutionData(current);

            r.GetUpgradeResolution((RenderType)renderTask.render_type, current, ref blType, ref upgrades);

            if (upgrades != null) {
                // Because the tiers grow in width, any available upgrade always includes 超清, so
                // missing 超清 means there is none. At 3840x2160 the list is empty and the method
                // returns false.
                if (!upgrades.Contains(LegibilityType.超清)) return false;
                // With 1920x1080, only 超清 is available, so it is chosen. With 1024x576, 标清 is not
                // strictly wider, so 高清 is chosen. With 800x450, all three are available and
                // legibity_type keeps its incoming value.
                if (!upgrades.Contains(LegibilityType.高清)) legibity_type = LegibilityType.超清; else if (!upgrades.Contains(LegibilityType.标清)) legibity_type = LegibilityType.高清;
            }

            // upgrades is always non-null here because GetUpgradeResolution creates the list.
            return true;
        }
        #endregion

        #region SOLO演示
        /// <summary>
        /// 提交渲染数据
        /// </summary>
        /// <param name="render"></param>
        /// <param name="pro"></param>
        public static void DoRenderLocal(RequestRenderCreateC render, Project pro, Texture2D tex, Action<bool> call = null) {
            if (render == null || pro == null ||render == null) {
                call?.Invoke(false);
                return;
            }

            // The status is set before any upload, so it is already in place on the request object
            // if a later step fails.
            render.status = 2;

            
            // Order: full-size image, then thumbnail, then project JSON, then the create request,
            // then the local cache write. Each upload fills a field of render that the final
            // request sends.
            UpLoadTex(tex, (b1, file_name1) => {
                // A failed full-size upload stops the flow and reports false.
                if (!b1) {
                    call?.Invoke(false);
                    return;
                }
                // The full-size file name is stored only after its upload succeeded.
                render.output = file_name1;
                UpLoadTexThumbnail(tex, (b2, file_name2) => {
                    // This is assigned before the success check, so after a failed thumbnail
                    // upload the field holds null.
                    render.thumbnail = file_name2;
                    if (b2) {
                        UpLoadProject(pro, render, (b3, bytes2) => {
                            if (b3) {
                                RequestRender(render, (b4) => {
                                    if (b4) {
                                        // UpLoadProject set render.project to the uploaded file
                                        // name, and that name is used here to derive the cache
                                        // path for the JSON bytes.
                                        CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(render.project)), bytes2);
                                        call?.Invoke(true);
                                    }
                                    else {
                                        call?.Invoke(false);
                                    }
                                });
                            }
                            else {
                                call?.Invoke(false);
                            }
                        });
                    }
                    else {
                        call?.Invoke(false);
                    }
                });
            });
        }

        /// <summary>
        /// Uploads the texture as a quality-100 JPG and reports the file name from the upload
        /// result; a null texture, a false flag or a null result all count as failure.
        /// </summary>
        private static void UpLoadTex(Texture2D tex, Action<bool, string> call = null) {
            if (tex == null) {
                call?.Invoke(false, null);
                return;
            }
            //存储
            byte[] data = tex.EncodeToJPG(100);
            Manager.ManagerUpload.Get().Upload("xx.jpg", data, (Result, b) => {
                if (b && Result != null) {
                    call?.Invoke(true, Result.file_name);
                }
                else {
                    call?.Invoke(false, null);
                }
            });
        }
        /// <summary>
        /// Makes a reduced copy of the texture (longest side at most 256) and uploads it; the
        /// source texture is left unchanged.
        /// </summary>
        private static void UpLoadTexThumbnail(Texture2D tex, Action<bool, string> call = null) {
            if (tex == null) {
                call?.Invoke(false, null);
                return;
            }


            byte[] data_s = tex.EncodeToJPG(100);
            // LoadImage resizes this 2x2 placeholder to the decoded image size. The result is a
            // separate, readable copy of tex that can be scaled in place.
            Texture2D ss = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            ss.LoadImage(data_s);
            // A 1920x1080 capture becomes 256x144 here, and the rounded values are passed to the
            // scaler.
            Vector2 resSize = ConvertSizeForRatio(new Vector2(ss.width, ss.height), 256);
            TextureScale.BilinearScaleTexture(ref ss, Mathf.RoundToInt(resSize.x), Mathf.RoundToInt(resSize.y));
            // Encodes with the default JPG quality, unlike the quality-100 full-size image.
            byte[] data = ss.EncodeToJPG();
            Manager.ManagerUpload.Get().Upload("xx.jpg", data, (Result, b) => {
                if (b && Result != null) {
                    call?.Invoke(true, Result.file_name);
                }
                else {
                    call?.Invoke(false, null);
                }
            });
        }
        /// <summary>
        /// Does the same as the other project upload but goes through ManagerUpload, and it stores
        /// the returned file name rather than a URL in render.project.
        /// </summary>
        private static void UpLoadProject(Project pro, RequestRenderCreateC render, Action<bool, Byte[]> call = null) {
            if (pro == null) {
                if (call != null) call(false, null);
                return;
            }
            string json = ZalreRen.JsonHelper.ConvertJson<Project>(pro);
            byte[] bytes = System.Text.Encoding.Default.GetBytes(json);
            Manager.ManagerUpload.Get().Upload("xx.json", bytes, (Result, b) => {
                if (b && Result != null) {
                    render.project = Result.file_name;
                    call?.Invoke(true, bytes);
                }
                else {
                    call?.Invoke(false, null);
                }
            });
        }

        /// <summary>
        /// Passes the request and callback on to APIRequestNew unchanged; success and failure are
        /// reported by that layer.
        /// </summary>
        private static void RequestRender(RequestRenderCreateC render, Action<bool> call = null) {
            APIRequestNew.Get().RequestRenderCreate(render,call);
        }
        
        #endregion
        #endregion

        #region 编辑器功能


        #region 屏幕预览固定分辨比例
        public static void SetEditorGameViewResolution(int w, int h) {
        }
        #endregion
        #endregion

        #region 渲染坐标和角度的和计算
        /// <summary>
        /// 4 正交 默认视角
        /// </summary>
        /// <param name="bl"></param>
        /// <param name="fieldofview"></param>
        /// <param name="eulerAngles"></param>
        /// <param name="p_sensorsizeX"></param>
        /// <param name="p_sensorsizeY"></param>
        /// <param name="p_lensshiftY"></param>
        public static void NromalToPhysical(ResolutionyBLType bl, float fieldofview, Vector3 eulerAngles, ref int p_sensorsizeX, ref int p_sensorsizeY, ref float p_lensshiftY) {
            // These values remain only if bl matches none of the cases in GetResolutiony;
            // otherwise the sensor becomes 100 wide with a height set by the ratio, for example
            // 100x56 for e_16_9.
            p_sensorsizeX = 16;
            p_sensorsizeY = 9;
            GetResolutiony(bl, 100, ref p_sensorsizeX, ref p_sensorsizeY);

            // The distance from the origin to the sensor plane comes from the vertical field of
            // view. p_sensorsizeY / 2 is integer division, so 56 gives 28. With fieldofview 60,
            // tan(30°) = 0.5774 and h2 = 48.5.
            float h2 = p_sensorsizeY / 2 / Mathf.Tan(fieldofview / 180 * 3.1415927f / 2);

            Vector2 start = Vector2.zero;

            Vector2 tartet1 = new Vector2(h2, -p_sensorsizeY * 0.5f);
            Vector2 tartet2 = new Vector2(h2, p_sensorsizeY * 0.5f);

            // The pitch is read from eulerAngles.x, and values above 270 are moved into the
            // negative range. For example, 330 becomes -30, while 30 stays 30.
            float rotationy = eulerAngles.x;

            if (rotationy > 270) rotationy -= 360;


            // A pitch of zero or below rotates the lower sensor edge point. A positive pitch
            // rotates the upper one. The rotated point sets the direction of a line from the
            // origin.
            if (rotationy <= 0) {
                Vector2 target2 = GeometryHelper.Rotate(tartet1, -rotationy);
                Vector2 result = Vector2.zero;
                GeometryHelper.CheckStraightIntersect(tartet1, tartet2, start, target2, ref result, 0.01f);

                // The shift is the distance from the lower edge point to the point that
                // CheckStraightIntersect writes into result, measured along y and divided by the
                // sensor height; result stays at zero if the call does not write it.
                p_lensshiftY = (result.y - tartet1.y) / p_sensorsizeY;
            }
            else {
                Vector2 target2 = GeometryHelper.Rotate(tartet2, -rotationy);
                Vector2 result = Vector2.zero;
                GeometryHelper.CheckStraightIntersect(tartet1, tartet2, start, target2, ref result, 0.01f);

                // This mirrors the other branch but measures from the upper edge point, so the
                // offset from that edge is a fraction of the sensor height.
                p_lensshiftY = (result.y - tartet2.y) / p_sensorsizeY;
            }
        }

        #endregion

        #region 保存渲染设置到工程中
        /// <summary>
        /// 渲染类型
        /// </summary>
        public enum GameViewSizeType {
            /// <summary>
            /// 比例
            /// </summary>
            AspectRatio,
            /// <summary>
            /// 分辨率
            /// </summary>
            FixedResolution
        }
        #endregion

            

    }
}
