/*
 * Hosts a crop-and-straighten screen. A texture is scaled to fit DisplayArea and copied into an
 * OpenCV Mat, and four draggable corner handles plus four edge midpoints are laid over it.
 * Whenever a handle moves, PerspectiveRectTransform maps the quadrilateral they form onto the full
 * image rectangle and shows the warped result in previewImg. The drag controllers reach this view
 * through the static Instance set in Awake. Init must be called first; InitVariables then runs
 * after a short Invoke delay and must finish before any warp, since it sets src, width and height.
 * OK hands the warped texture to the callback, and back hands over the source texture.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgprocModule;
using OpenCVForUnity.UnityUtils;

namespace VelviTra.CupboardRecognition.PictureTransform
{
    /// <summary>
    /// Edges of the initial crop rectangle in the handles' center-origin space, where Up is
    /// positive y and Down is negative.
    /// </summary>
    public class Rect
    {
        public float Left
        {
            get;
            set;
        }

        public float Up
        {
            get;
            set;
        }

        public float Right
        {
            get;
            set;
        }

        public float Down
        {
            get;
            set;
        }

        public Rect(float l, float u, float r, float d)
        {
            Left = l;
            Up = u;
            Right = r;
            Down = d;
        }

        public void DisPlay()
        {
            Debug.Log(string.Format("({0},{1},{2},{3})",
                Left, Up, Right, Down));
        }
    }

    public class PictureTransformView : UIBase
    {
        public static PictureTransformView Instance;

        public UnityEngine.UI.RawImage dstImg;
        public UnityEngine.UI.RawImage previewImg;
        public UnityEngine.UI.Button OkButton;
        public UnityEngine.UI.Button resetButtn;
        public UnityEngine.UI.Button gobackButtn;

        public RectTransform DisplayArea;


        public CornerPointDragCtrl ld;
        public CornerPointDragCtrl lu;
        public CornerPointDragCtrl ru;
        public CornerPointDragCtrl rd;

        public LineCenterPointDragCtrl lc;
        public LineCenterPointDragCtrl uc;
        public LineCenterPointDragCtrl rc;
        public LineCenterPointDragCtrl dc;

        public Rect initRect;

        private Mat src;
        private int width;
        private int height;

        private Texture2D transfromedTexture2D;
        private Texture2D srcTexture2D;
        private bool init = false;

        /// <summary>
        /// Receives the result on OK or back; it may be null, in which case nothing is returned.
        /// </summary>
        private Action<Texture2D> callback;

        #region 缓存

        //四个角点位置坐标
        private Vector2 ldv = Vector2.zero;
        private Vector2 luv = Vector2.zero;
        private Vector2 ruv = Vector2.zero;
        private Vector2 rdv = Vector2.zero;

        //拖拽点之间的偏移值
        [NonSerialized] public Vector2 ldDelta = Vector2.zero;
        [NonSerialized] public Vector2 luDelta = Vector2.zero;
        [NonSerialized] public Vector2 ruDelta = Vector2.zero;
        [NonSerialized] public Vector2 rdDelta = Vector2.zero;

        #endregion

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            OkButton.onClick.AddListener(Sure);
            resetButtn.onClick.AddListener(Restart);
            gobackButtn.onClick.AddListener(Close);
        }

        private void Close()
        {
            // Returns whatever srcTexture2D refers to after the ref scaling in InitVariables, not
            // the warped preview.
            callback?.Invoke(srcTexture2D);
            UIMgr.Instance.Close("PictureTransformView");
        }

        private void Sure()
        {
            // Warps once more so the texture handed over matches the current handle positions.
            PerspectiveRectTransform();
            callback?.Invoke(transfromedTexture2D);
            // The returned texture now belongs to the caller.
            transfromedTexture2D = null;
            UIMgr.Instance.Close("PictureTransformView");
        }

        /// <summary>
        /// Puts the handles back on the initial rectangle saved by InitVariables and rebuilds the
        /// preview; before InitVariables runs, these saved points are all zero.
        /// </summary>
        private void Restart()
        {
            ld.Init(ldv);
            lu.Init(luv);
            ru.Init(ruv);
            rd.Init(rdv);

            lc.Init((ldv + luv) / 2);
            uc.Init((luv + ruv) / 2);
            rc.Init((ruv + rdv) / 2);
            dc.Init((rdv + ldv) / 2);
            PerspectiveRectTransform();
        }

        public void Init(Texture2D texture, Action<Texture2D> transform = null)
        {
            callback = transform;
            dstImg.texture = texture;
            srcTexture2D = texture;
            // Scheduled by method name, so renaming InitVariables breaks it without a compile
            // error. The delay is two frame times, read once here.
            Invoke("InitVariables", Time.deltaTime * 2);
        }

        private void InitVariables()
        {
            //容器大小和图片大小比例
            float scale = Math.Min(DisplayArea.rect.width / srcTexture2D.width,
                DisplayArea.rect.height / srcTexture2D.height);

            //计算适配后的图片大小
            int width = Mathf.RoundToInt(srcTexture2D.width * scale);
            //这里要健壮性判断，要求必须是偶数，所以向下适配
            if (width % 2 != 0)
            {
                width -= 1;
            }

            int height = Mathf.RoundToInt(srcTexture2D.height * scale);

            if (height % 2 != 0)
            {
                height -= 1;
            }


            //保存后的图片就是能识别的格式
            TextureScale.BilinearScaleTexture(ref srcTexture2D, width, height);
            this.width = srcTexture2D.width;
            this.height = srcTexture2D.height;

            // With even sizes the integer halves are exact; for 800x500 this is (-400, 250, 400,
            // -250), which puts the corners at the image edges around a centered origin.
            initRect = new Rect(-this.width / 2, this.height / 2, this.width / 2, -this.height / 2); //保证每个边长都是偶数
            src = new Mat(this.height, this.width, CvType.CV_8UC3);
            Utils.texture2DToMat(srcTexture2D, src, true, 0);

            AspectRatioFitter dst = dstImg.GetComponent<AspectRatioFitter>();
            dst.aspectRatio = this.width * 1f / this.height;

            //强制显示和上面显示的大小比例一样
            previewImg.GetComponent<AspectRatioFitter>().aspectRatio = dst.aspectRatio;

            ldv = new Vector2(initRect.Left, initRect.Down);
            luv = new Vector2(initRect.Left, initRect.Up);
            ruv = new Vector2(initRect.Right, initRect.Up);
            rdv = new Vector2(initRect.Right, initRect.Down);

            ld.Init(ldv);
            lu.Init(luv);
            ru.Init(ruv);
            rd.Init(rdv);

            lc.Init((ldv + luv) / 2);
            uc.Init((luv + ruv) / 2);
            rc.Init((ruv + rdv) / 2);
            dc.Init((rdv + ldv) / 2);

            // transfromedTexture2D may still be null here; the preview fills in once the first
            // warp runs.
            previewImg.texture = transfromedTexture2D;

            init = true;
        }

        public void PerspectiveRectTransform()
        {
            // Converts from handle space (origin at center, y up) to pixel space (origin top-left,
            // y down). With width 800 and height 500, a handle at (-400, -250) becomes (0, 500).
            Point ldPoint = new Point(ld.pointRect.anchoredPosition.x + this.width / 2,
                this.height / 2 - ld.pointRect.anchoredPosition.y);
            Point luPoint = new Point(lu.pointRect.anchoredPosition.x + this.width / 2,
                this.height / 2 - lu.pointRect.anchoredPosition.y);

            Point ruPoint = new Point(ru.pointRect.anchoredPosition.x + this.width / 2,
                this.height / 2 - ru.pointRect.anchoredPosition.y);

            Point rdPoint = new Point(rd.pointRect.anchoredPosition.x + this.width / 2,
                this.height / 2 - rd.pointRect.anchoredPosition.y);

            MatOfPoint2f srcTriangle = new MatOfPoint2f(ldPoint, luPoint, ruPoint, rdPoint);

            // Target corners are in the same order as the source points, so untouched handles give
            // an identity warp.
            MatOfPoint2f dstTriangle = new MatOfPoint2f(new Point(0, this.height), new Point(0, 0), new Point(this.width, 0),
                new Point(this.width, this.height));

            Mat warpMat = Imgproc.getPerspectiveTransform(srcTriangle, dstTriangle);

            Mat desMat1 = new Mat();
            Imgproc.warpPerspective(src, desMat1, warpMat, new Size(this.width, this.height), Imgproc.INTER_CUBIC);

            // Frees the preview from the previous call. Sure clears the field first, so a texture
            // already given away is not destroyed here.
            if (transfromedTexture2D != null)
            {
                Destroy(transfromedTexture2D);
            }

            Texture2D t = new Texture2D(desMat1.width(), desMat1.height(), TextureFormat.RGB24, false);

            Utils.matToTexture2D(desMat1, t, true, 0, false, false, false);
            this.previewImg.texture = t;

            transfromedTexture2D = t;

            // Native Mats are released on each call, since this runs on every drag event.
            srcTriangle.Dispose();
            dstTriangle.Dispose();
            warpMat.Dispose();
            desMat1.Dispose();
        }

        /// <summary>
        /// 创建画线材质
        /// </summary>
        private static Material lineMaterial;

        private static void CreateLineMaterial()
        {
            // Created only once; later calls reuse the static material.
            if (!lineMaterial)
            {
                lineMaterial = new Material(Shader.Find("Hidden/Internal-Colored"));
                // Alpha blending, no culling and no depth writes, with hideFlags keeping the
                // material out of the scene and out of saves.
                lineMaterial.hideFlags = HideFlags.HideAndDontSave;
                lineMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                lineMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                lineMaterial.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
                lineMaterial.SetInt("_ZWrite", 0);
            }
        }

        void OnGUI()
        {
        }
    }
}
