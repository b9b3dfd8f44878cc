/*
 * Shows a texture scaled to fit the view and cuts out the region reported by DragDirectionCtrl.
 * Either Init overload rescales the texture in place, stores it as pic and resets
 * DragDirectionCtrl. CutOutSrc or GetCuttedPic then copy the selected rectangle of pic into a new
 * RGBA texture, so that rectangle must be in pic's scaled pixel space and lie inside it.
 */
using VelviTra.Tools.OpenCVTools;
using System;
using UnityEngine;
using UnityEngine.UI;
using OpenCVForUnity.UnityUtils;
using OpenCVForUnity.CoreModule;

namespace VelviTra.HouseTypeRecognition
{
    public class TextureClipperView : UIBase
    {
        public RawImage srcRawImage;

        public RectTransform srcRect;

        public Button clipperButton;

        public RectTransform viewBase;

        public RectTransform workArea;

        private float scale = 1f;

        Texture2D pic;

        private Action<Texture2D> texture2DCall;

        int RESERVE = 200;

        void Start()
        {
            clipperButton.onClick.AddListener(CutOutSrc);
        }

        /// <summary>
        /// Fits the texture into the space left of the work area, minus RESERVE, and within
        /// viewBase's height, scaling by whichever side limits it. E.g. 2000x1000 with 1320x800
        /// free compares aspect 2 against 1.65, so the scale is 0.66 and the texture becomes
        /// 1320x660.
        /// </summary>
        public void Init(Texture2D src, Action<Texture2D> PicCallBack)
        {
            texture2DCall = PicCallBack;

            float wide = src.width;
            float height = src.height;
            float _scale = wide / height;

            float viewBaseWidth = UIMgr.UICanvas.GetComponent<RectTransform>().rect.width - workArea.rect.width - RESERVE;
            float viewBaseHeight = viewBase.rect.height;
            float viewBaseScale = viewBaseWidth / viewBaseHeight;

            if (_scale >= viewBaseScale)
            {
                scale = viewBaseWidth / wide;
            }
            else
            {
                scale = viewBaseHeight / height;
            }

            Vector2 sourceSize = new(Mathf.FloorToInt(src.width * scale), Mathf.FloorToInt(src.height * scale));
            srcRawImage.GetComponent<RectTransform>().sizeDelta = sourceSize;
            srcRect.sizeDelta = sourceSize;
            TextureScale.BilinearScaleTexture(ref src, Mathf.FloorToInt(src.width * scale), Mathf.FloorToInt(src.height * scale));
            srcRawImage.texture = src;
            pic = src;

            DragDirectionCtrl.Instance.Init();
        }

        /// <summary>
        /// Scales so the longer side matches viewBase's height, while the AspectRatioFitter keeps
        /// the image's aspect; e.g. 2000x1000 with height 800 gives 0.4 and 800x400. No callback is
        /// set here.
        /// </summary>
        public void Init(Texture2D src)
        {
            float wide = src.width;
            float height = src.height;
            float _scale = (wide * 1.0f) / height;

            var imgFrm = srcRawImage.gameObject.GetComponent<AspectRatioFitter>();
            imgFrm.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
            imgFrm.aspectRatio = _scale;

            int real_high = (int)viewBase.rect.height;

            float n_scale = ((float)(real_high)) / System.Math.Max(wide, height);

            int new_w = Mathf.FloorToInt(src.width * n_scale);
            int new_h = Mathf.FloorToInt(src.height * n_scale);
            srcRect.sizeDelta = new Vector2(new_w, new_h);

            TextureScale.BilinearScaleTexture(ref src, new_w, new_h);

            srcRawImage.texture = src;
            pic = src;

            DragDirectionCtrl.Instance.Init();
        }

        void CutOutSrc()
        {
            //转化图片为Mat
            Mat texMat = Mat.zeros(pic.height, pic.width, OpenCVForUnity.CoreModule.CvType.CV_8UC3);
            Utils.texture2DToMat(pic, texMat, true);
            Vector4 orgCoor = DragDirectionCtrl.Rect;
            // The cast truncates the rectangle's floats toward zero, and the ROI Mat shares
            // texMat's pixels.
            OpenCVForUnity.CoreModule.Rect roi = new OpenCVForUnity.CoreModule.Rect((int)orgCoor.x, (int)orgCoor.y, (int)orgCoor.z, (int)orgCoor.w);
            Mat image_roi = new Mat(texMat, roi);

            Texture2D tex = new Texture2D(image_roi.cols(), image_roi.rows(), TextureFormat.RGBA32, false);
            Utils.matToTexture2D(image_roi, tex, true, 0, false, false, false);

            // The callback is skipped when none was given, and the view then closes itself by its
            // class name.
            texture2DCall?.Invoke(tex);
            UIMgr.Instance.Close(nameof(TextureClipperView));
        }

        public Texture2D GetCuttedPic(){
            Mat texMat = Mat.zeros(pic.height, pic.width, OpenCVForUnity.CoreModule.CvType.CV_8UC3);
            Utils.texture2DToMat(pic, texMat, true);

            Vector4 orgCoor = DragDirectionCtrl.Rect;

            // Unlike CutOutSrc, this floors the coordinates, which differs only for negative
            // values; e.g. -0.5 becomes -1 instead of 0. It also leaves the view open.
            OpenCVForUnity.CoreModule.Rect roi = new OpenCVForUnity.CoreModule.Rect(Mathf.FloorToInt(orgCoor.x), Mathf.FloorToInt(orgCoor.y), Mathf.FloorToInt(orgCoor.z), Mathf.FloorToInt(orgCoor.w));
            Mat image_roi = new Mat(texMat, roi);

            Texture2D tex = new Texture2D(image_roi.cols(), image_roi.rows(), TextureFormat.RGBA32, false);
            Utils.matToTexture2D(image_roi, tex, true, 0, false, false, false);

            return tex;

        }

    }

}
