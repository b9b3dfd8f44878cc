/*
 * Lets the user pick a photo, finds its edges with OpenCV, and lets them click regions to mark
 * them before returning polygon outlines through a callback. SetTexture scales the picture to the
 * panel width, and DealPic builds the working Mats: gray, the Canny edges dilated into edge, and
 * block, where outer shapes are filled with 255 and holes with 200. Clicks flood-fill either fill
 * (a copy of edge, toggled between 0 and 250) or allselect (a copy of block, toggled between 255
 * and 50), chosen by isSelectAll. FindContours thresholds the active Mat and traces its contours,
 * then GetPolygon simplifies them into pointsPos, which preview draws and submit hands to the
 * callback. All handlers share these Mat fields, so DealPic must run before any toggle or click
 * uses them, which the isEmpty and canTouch flags gate.
 */
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgprocModule;
using OpenCVForUnity.UnityUtils;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace VelviTra.ContourRecognitionView
{
    /// <summary>
    /// 轮廓识别页面
    /// </summary>
    public class ContourRecognitionView : UIBase,IPointerClickHandler
    {
        #region 数据

        [Header("--- 控件")]
        public RawImage srcImg;   // 显示图的控件
        public Button openButton; // 切换图片按钮
        public Button showEdgesButton;    // 轮廓按钮
        public Toggle selectToggle;   // 选中锚点开关按钮
        public Toggle allSelectToggle; // 选中全部图形开关按钮
        public Toggle previewToggle;  // 预览开关按钮
        public Button SumitButton;    // 提交按钮
        public Button closeButton;    // 退出按钮

        [Header("--- 常量")]
        //识别轮廓列表
        List<MatOfPoint> contoursInfo;
        //拟合曲线后的边缘列表
        List<MatOfPoint> approxCurvelist;
        Mat src;        //原图
        Mat gray;       //灰度图
        Mat hierarchy;  //阶层图
        Mat canny;      //Canny之后的边缘图
        Mat edge;       //轮廓图
        Mat block;      // 填充图
        Mat bw;
        Mat mask;       //遮罩层

        Mat fill;
        Mat allselect;
        Mat preview;
        Mat draw;
        Texture2D srctexture;       // 原图
        Texture2D previewtexture;   // 预览图
        Vector2 newSize;
        private int w;
        private int h;
        private float limitValue;   // 限制的值 (原图, srcImg本身最大宽/高)
        List<List<Vector2>> pointsPos; //当前的鼠标点位
        List<List<Vector2>> Sopts;  // 按下时的点位

        /// <summary>
        /// Pixel coordinates in the scaled Mat, with the origin at the top-left and y pointing
        /// down.
        /// </summary>
        Point seedPoint;  // 鼠标点位转换后点

        // 控制参数
        private bool isStart = true; //判断是否是第一次进入
        /// <summary>
        /// Stays true until an image of accepted size has been loaded, and every button and toggle
        /// handler returns early while it is set.
        /// </summary>
        private bool isEmpty = true; //判断是否为空
        /// <summary>
        /// Cleared while preview is on, so clicks cannot flood-fill while the drawn contour image
        /// is shown.
        /// </summary>
        private bool canTouch;      // 是否可以点击
        private bool isSelectAll;   // 是否选中全部图形
        private bool isSure;    // 是否选中确认提交

        int ScreenWitch;            // 横/竖 屏切换 1 横屏, 2 竖屏

        // 提交回调
        private Action<List<List<Vector2>>> ActionCallBack;

        #endregion

        #region 外部方法
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(Action<List<List<Vector2>>> ActionCallBack)
        {
            // Resetting isStart means a null result from the first photo request closes the view
            // again.
            isStart = true;
            settingInit();
            this.ActionCallBack = ActionCallBack;
        }

        #endregion

        #region 监听

        void Start()
        {
            OpenPhotos();

            openButton.onClick.AddListener(() =>
            {
                // Preview is switched off first, so the next image starts in editing mode.
                previewToggle.isOn = false;
                OpenPhotos();
            });


            showEdgesButton.onClick.AddListener(() =>
            {
                if (isEmpty) return;
                canTouch = true;
                previewToggle.isOn = false;
                if (isSelectAll)
                {
                    // Redraws the untouched base image. The two clones below then replace fill and
                    // allselect, which discards every click selection made so far.
                    DrawPicture(block);
                }
                else
                {
                    DrawPicture(edge);
                }

                fill = edge.clone();
                allselect = block.clone();
            });


            // 切换预览状态
            previewToggle.onValueChanged.AddListener((isOn) =>
            {
                if (isEmpty)
                {
                    previewToggle.interactable = false;
                    return;
                }

                // FindContours converts the active Mat to grayscale, traces it and draws the
                // filled polygons, so clicks are blocked meanwhile.
                if (isOn)
                {
                    canTouch = false;

                    // 查找轮廓
                    FindContours();
                }
                else
                {
                    canTouch = true;

                    // Redraws the edited Mat, which is grayscale after any earlier preview.
                    if (isSelectAll)
                    {
                        DrawPicture(allselect);
                    }
                    else
                    {
                        DrawPicture(fill);
                    }
                }
            });

            // 切换为全选 选项
            allSelectToggle.onValueChanged.AddListener((isOn) =>
            {
                if (isEmpty) return;
                if (isOn)
                {
                    // Starting from a fresh copy of block discards earlier whole-shape selections.
                    allselect = block.clone();
                    previewToggle.isOn = false;
                    isSelectAll = true;
                    DrawPicture(allselect);
                    // The two toggles exclude each other: each one disables itself when turned on
                    // and re-enables the other. Setting the other's isOn to false fires its
                    // listener, which ignores false.
                    allSelectToggle.interactable = false;
                    selectToggle.interactable = true;
                    selectToggle.isOn = !isOn;
                }
            });

            // 切换选中锚点 选项
            selectToggle.onValueChanged.AddListener((isOn) =>
            {
                if (isEmpty) return;
                if (isOn)
                {
                    isSelectAll = false;
                    fill = edge.clone();
                    previewToggle.isOn = false;
                    DrawPicture(fill);
                    selectToggle.interactable = false;
                    allSelectToggle.interactable = true;
                    allSelectToggle.isOn = !isOn;
                }
            });

            // 提交
            SumitButton.onClick.AddListener(() =>
            {
                if (isEmpty) return;
                // isSure makes GetPolygon skip drawing, since the view closes right after.
                isSure = true;
                // When no contours are found, the callback receives an empty list.
                FindContours();
                // Points are in pixels of the scaled image, origin top-left, y down.
                ActionCallBack?.Invoke(pointsPos);
                UIMgr.Instance.Close(nameof(ContourRecognitionView));
            });


            closeButton.onClick.AddListener(() =>
            {
                Close();
            });
        }

        private void Close()
        {
            // Passing null lets the caller tell a cancel apart from a submit that found no shapes
            // (an empty list).
            ActionCallBack?.Invoke(null);
            UIMgr.Instance.Close(nameof(ContourRecognitionView));
        }

        #endregion

        #region 初始化
        private void settingInit()
        {
            isSelectAll = false;
            canTouch = false;
            isSure = false;
            previewToggle.isOn = false;
            selectToggle.interactable = false;
            allSelectToggle.interactable = false;
        }
        #endregion

        #region 打开图片
        private void OpenPhotos()
        {
            SDKCall.instance.CallPhoto((Texture2D pic) => {
                // Only the first request closes the view on a null picture. Later cancellations
                // reach SetTexture, which hides the image and disables the controls through
                // SwitchState(false).
                if (isStart && pic == null)
                {
                    Debug.Log("未选择图片");
                    Close();
                    return;
                }
                SetTexture(pic);
            },true);
        }
        #endregion

        // 设置纹理参数
        private void SetTexture(Texture2D pic)
        {
            isStart = false;
            if (pic == null)
            {
                print($"未选择图片");
                SwitchState(false);
                return;
            }

            int maxlength = Mathf.Max(pic.width, pic.height);
            // Only pictures whose longer side is 500 to 3000 pixels are used. Others are only
            // logged, and the previous image and state stay as they were.
            if (maxlength >= 500 && maxlength <= 3000)
            {
                SwitchState(true);

                limitValue = (int)srcImg.transform.parent.GetComponent<RectTransform>().rect.width;
                // The scale always follows the panel width, even when the picture is taller than
                // wide. Example: a 2000x1000 picture with an 800-wide panel gives Scale 0.4, so
                // the image becomes 800x400.
                float Scale = limitValue / maxlength;

                // 原生图片赋值
                srcImg.GetComponent<RectTransform>().sizeDelta = new Vector2((int)(pic.width * Scale), (int)(pic.height * Scale));
                // The texture is resized in place, so the Mat and the RawImage share one pixel
                // size, which the click mapping in OnPointerClick relies on.
                TextureScale.BilinearScaleTexture(ref pic, Mathf.RoundToInt((int)(pic.width * Scale)), Mathf.RoundToInt((int)(pic.height * Scale)));
                w = pic.width;
                h = pic.height;
                DealPic(pic);
            }
            else
            {
                if (maxlength < 500)
                {
                    Debug.Log("图片过小!");
                }
                else
                {
                    Debug.Log("图片过大!");
                }
            }
        }


        #region 数据初始化
        /// <summary>
        /// 初始化mat set
        /// </summary>
        private void InitMats()
        {
            canny = Mat.zeros(src.size(), CvType.CV_8UC3);
            edge = Mat.zeros(src.size(), CvType.CV_8UC3);
            fill = Mat.zeros(src.size(), CvType.CV_8UC3);
            // block must start black, because FillAllInSideEdgesToBlock only paints shapes and
            // holes onto it.
            block = Mat.zeros(src.size(), CvType.CV_8UC3);
            allselect = Mat.zeros(src.size(), CvType.CV_8UC3);
            preview = Mat.zeros(src.size(), CvType.CV_8UC3);
        }

        /// <summary>
        /// canny查找边缘
        /// </summary>
        private void CannyFindEdges()
        {
            // 可以去除噪点
            Imgproc.Canny(gray, canny, 1000d, 3000d, 5);
            // 膨胀处理
            Mat kernel = Imgproc.getStructuringElement(Imgproc.MORPH_CROSS, new Size(3, 3));
            // A 3x3 cross grows each edge by one pixel along the axes, which can close one-pixel
            // gaps so that regions become enclosed for flood fill and contour tracing.
            Imgproc.dilate(canny, edge, kernel);
            // 这里的 edge就是 绘制好的轮廓图
        }

        /// <summary>
        /// 食用edge寻找边缘并填充
        /// </summary>
        private void FillAllInSideEdgesToBlock()
        {
            List<MatOfPoint> edgesList = new List<MatOfPoint>();    // 被填充的块
            List<MatOfPoint> holesList = new List<MatOfPoint>();    // 空洞

            // 当前所处层级
            Mat hierarchy_edgesList = Mat.zeros(src.size(), CvType.CV_8UC3);
            Mat hierarchy_holesList = Mat.zeros(src.size(), CvType.CV_8UC3);

            // 寻找图形边缘
            Imgproc.findContours(edge, edgesList, hierarchy_edgesList, Imgproc.RETR_EXTERNAL, Imgproc.CHAIN_APPROX_NONE);
            // RETR_EXTERNAL gives the outer shapes and RETR_CCOMP's contours with a parent give the
            // holes. They are drawn in that order so that holes (200) overwrite the white (255) shape
            // interiors, which lets select-all tell shapes and holes apart.
            Imgproc.findContours(edge, holesList, hierarchy_holesList, Imgproc.RETR_CCOMP, Imgproc.CHAIN_APPROX_NONE);
            // Walks backwards so RemoveAt does not shift entries not yet visited. Element [3] of
            // hierarchy entry i is the parent index, and a negative value marks a top-level
            // contour rather than a hole.
            for (int i = holesList.Count - 1; i >= 0; i--)
                if (hierarchy_holesList.get(0, i)[3] < 0) holesList.RemoveAt(i);
            // 给block填充
            Imgproc.drawContours(block, edgesList, -1, new Scalar(255, 255, 255), -1);
            Imgproc.drawContours(block, holesList, -1, new Scalar(200, 200, 200), -1);
        }
        #endregion

        public void OnPointerClick(PointerEventData eventData)
        {
            if (canTouch)
            {
                Vector2 pos;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(srcImg.rectTransform, eventData.position, eventData.enterEventCamera, out pos);
                // Assumes the RawImage pivot is centred. The local point is shifted by half the
                // size and y is flipped, because UI y points up while Mat rows go down. Example:
                // w=400, h=300, pos=(-200,150) gives seed (0,0).
                seedPoint = new Point(pos.x + w / 2f, -pos.y + h / 2f);
                Debug.Log($"seedPoint={seedPoint} : pos={pos} w={w} h={h}");

                // floodFill needs a mask two pixels larger than the image in each dimension. A
                // clone is passed on each call, so this mask stays all zero.
                mask = Mat.zeros(h + 2, w + 2, CvType.CV_8UC1);

                if (seedPoint.x < 0 || seedPoint.x > w || seedPoint.y > h || seedPoint.y < 0)
                    return;  //如果图像矩形中不包含要选的点，则退出

                // allselect填充
                if (isSelectAll)
                {
                    // In block terms, 255 is an unselected shape, 50 a selected one, 200 a hole
                    // and 0 background. A click turns 255 into 50 and 50 back into 255, while
                    // holes and background are left alone.
                    if (allselect.get((int)seedPoint.y, (int)seedPoint.x)[0] != 50)
                    {
                        if (allselect.get((int)seedPoint.y, (int)seedPoint.x)[0] == 255)
                            Imgproc.floodFill(allselect, mask.clone(), seedPoint, new Scalar(50, 50, 50)); // 为了均衡, 填充非自然图形时, 与其他部分匹配。
                    }
                    else
                        Imgproc.floodFill(allselect, mask.clone(), seedPoint, new Scalar(255, 255, 255));

                    // Assigns a reference, not a copy, so preview and allselect are the same Mat.
                    preview = allselect;
                }
                else
                {
                    // 0 is an open region, 250 a selected one, and 255 the edge lines that bound
                    // each fill. Clicking an edge pixel changes nothing.
                    if (fill.get((int)seedPoint.y, (int)seedPoint.x)[0] != 0)
                    {
                        if (fill.get((int)seedPoint.y, (int)seedPoint.x)[0] == 250)
                            Imgproc.floodFill(fill, mask.clone(), seedPoint, new Scalar(0, 0, 0));
                    }
                    else
                    {
                        Imgproc.floodFill(fill, mask.clone(), seedPoint, new Scalar(250, 250, 250));
                    }

                    preview = fill;
                }

                // 预览
                DrawPicture(preview);
            }
        }

        /// <summary>
        /// 寻找轮廓
        /// </summary>
        private void FindContours()
        {
            // 寻找轮廓
            bw = new Mat();

            if (isSelectAll)
            {
                // The conversion happens in place, so the Mat stays single-channel afterwards.
                // Later clicks still read channel 0 and keep working.
                if (allselect.channels() != 1)
                    Imgproc.cvtColor(allselect, allselect, Imgproc.COLOR_RGB2GRAY);
                // Only values above 220 survive, as 255. That keeps the 255 regions, while the 200
                // holes and 50 fills become 0.
                Imgproc.threshold(allselect, bw, 220, 255, Imgproc.THRESH_BINARY);
            }
            else
            {
                if (fill.channels() != 1)
                    Imgproc.cvtColor(fill, fill, Imgproc.COLOR_RGB2GRAY);
                // Values above 250 (the 255 edge lines) become 0, while 250 and 0 are kept, so
                // only clicked regions are non-zero.
                Imgproc.threshold(fill, bw, 250, 255, Imgproc.THRESH_TOZERO_INV);
            }

            contoursInfo = new List<MatOfPoint>();  //存储识别轮廓图形的Point集合
            hierarchy = new Mat();

            // RETR_LIST returns every contour with no nesting, so the hierarchy is not read
            // afterwards.
            Imgproc.findContours(bw, contoursInfo, hierarchy, Imgproc.RETR_LIST, Imgproc.CHAIN_APPROX_NONE);


            if (contoursInfo.Count == 0)
            {
                pointsPos = new List<List<Vector2>>();
                return;
            }
            else
            {
                GetPolygon();
            }
        }

        /// <summary>
        /// 顶点拟合成多边形
        /// </summary>
        private void GetPolygon()
        {
            approxCurvelist = new List<MatOfPoint>();
            for (int i = 0; i < contoursInfo.Count; i++)    //遍历找到的轮廓图形
            {
                // Contours with an area of 10 pixels or less are dropped as specks.
                if (Imgproc.contourArea(contoursInfo[i]) > 10)
                {
                    MatOfPoint2f Approxcurve = new MatOfPoint2f();
                    MatOfPoint2f matOfPoint2f = new MatOfPoint2f(contoursInfo[i].toArray());
                    // The simplified polygon deviates from the traced contour by at most one
                    // pixel.
                    double APPROXPOLYDP_EPSILON = 1.0;
                    Imgproc.approxPolyDP(matOfPoint2f, Approxcurve, APPROXPOLYDP_EPSILON, true);    //拟合出轮廓线
                    //3.  Convert back to MatOfPoint
                    MatOfPoint points = new MatOfPoint(Approxcurve.toArray());      //此时的轮廓集已经为顶点可识别的了
                    approxCurvelist.Add(points);
                }
            }
            //输出顶点坐标
            GetPoints(approxCurvelist);

            // 绘画轮廓线进行测试
            if (isSure) return;
            DrawContours(approxCurvelist);
        }
        /// <summary>
        /// 绘图
        /// </summary>
        /// <param name="curveList"></param>
        void DrawContours(List<MatOfPoint> curveList)
        {
            // Each call builds a fresh near-black canvas the size of src, so earlier drawings do
            // not build up.
            draw = Mat.ones(src.size(), src.type());

            if (isSelectAll)
            {
                Imgproc.drawContours(draw, curveList, -1, new Scalar(0, 0, 255), -1);
            }
            else
            {
                Imgproc.drawContours(draw, curveList, -1, new Scalar(255, 0, 0), -1); //加上-1 将形状填充
            }


            // 贴图
            DrawPicture(draw);
        }

        /// <summary>
        /// 贴图
        /// </summary>
        /// <param name="tag">更改后的mat</param>
        void DrawPicture(Mat tag)
        {
            // srctexture is sized from src and reused for every draw, so tag must have src's
            // dimensions.
            Utils.matToTexture2D(tag.clone(), srctexture, true, 0, false, false, false);
            srcImg.texture = srctexture;
        }

        /// <summary>
        /// 获取顶点
        /// </summary>
        private void GetPoints(List<MatOfPoint> contoursList)
        {
            // Rebuilt on every call, so the list holds one inner list of vertices per polygon from
            // the latest trace only.
            pointsPos = new List<List<Vector2>>();
            for (int i = 0; i < contoursList.Count; i++)
            {
                pointsPos.Add(new List<Vector2>()); // 新建新增的存点链表
                List<Point> point_list = contoursList[i].toList();
                for (int j = 0; j < point_list.Count; j++)
                {
                    pointsPos[i].Add(new Vector2((float)point_list[j].x, (float)point_list[j].y));
                }
            }
        }

        /// <summary>
        /// 初始化部分图像
        /// </summary>
        /// <param name="pic"></param>
        private void DealPic(Texture2D pic)
        {
            // w and h are the already scaled texture size, so src matches it pixel for pixel.
            src = new Mat(h, w, CvType.CV_8UC3);
            Utils.texture2DToMat(pic, src);

            srctexture = new Texture2D(src.cols(), src.rows(), TextureFormat.RGBA32, false);
            previewtexture = new Texture2D(w, h, TextureFormat.RGBA32, false);

            gray = new Mat();
            // The Canny step in CannyFindEdges reads this single-channel copy.
            Imgproc.cvtColor(src, gray, Imgproc.COLOR_RGB2GRAY);
            InitMats();

            // 食用canny寻找边缘
            CannyFindEdges();
            // 图片展示边缘
            DrawPicture(edge);
            // 食用edge寻找边缘并填充
            FillAllInSideEdgesToBlock();

            // 初始化填充
            allselect = block.clone();
            fill = edge.clone();
            canTouch = true;
            previewToggle.isOn = false;
        }

        /// <summary>
        /// 切换默认选项
        /// </summary>
        private void SwitchState(bool isOk)
        {
            // Called before DealPic in SetTexture, so isEmpty is cleared while the Mats still
            // belong to the previous image, or are unset on the first load.
            isEmpty = !isOk;
            srcImg.transform.parent.gameObject.SetActive(isOk);
            allSelectToggle.transform.GetChild(0).gameObject.SetActive(false); ;    // 关闭红线
            allSelectToggle.transform.GetChild(1).gameObject.SetActive(true);   // 显示菱形

            selectToggle.transform.GetChild(0).gameObject.SetActive(isOk);   // 显示红线
            selectToggle.transform.GetChild(1).gameObject.SetActive(!isOk);   // 关闭菱形

            showEdgesButton.interactable = isOk;
            selectToggle.interactable = false;
            // Per-region selection is the default mode: selectToggle is on and allSelectToggle is
            // off.
            selectToggle.isOn = isOk;
            allSelectToggle.interactable = isOk;
            allSelectToggle.isOn = false;
            previewToggle.interactable = isOk;
            SumitButton.interactable = isOk;
        }
    }
}
