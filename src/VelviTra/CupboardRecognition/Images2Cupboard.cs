/*
 * Copies a supplied texture into an OpenCV matrix and, when the deal button is pressed, turns it
 * grayscale and shows it in the RawImage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using VelviTra.Tools.OpenCVTools;

using OpenCVForUnity.CoreModule;
using OpenCVForUnity.UnityUtils;
using OpenCVForUnity.ImgprocModule;
using OpenCVForUnity.ImgcodecsModule;

namespace VelviTra.CupboardRecognition
{
    public class Images2Cupboard : MonoBehaviour
    {
        public Button select;

        public Button deal;

        public Slider slider;

        public RawImage raw;

        public AspectRatioFitter af;

        private Vector2 Actual_size;

        private Vector2Int textureSize;

        private int _switch;

        private Action<Vector4, List<CabinetData>> callBack;

        Size srcSize;

        Mat src;

        private void Start()
        {
            select.onClick.AddListener(SelectOnePicture);

            deal.onClick.AddListener(DealImage);
        }

        void SelectOnePicture()
        {

        }

        /// <summary>
        /// Must run before DealImage, since this is the only place src is created. The Mat is
        /// height by width with three 8-bit channels and is filled from the texture with flipping
        /// enabled.
        /// </summary>
        public void Init(Texture2D texture, Vector2 input_size, Action<Vector4, List<CabinetData>> actList = null, int direction_switch = 0)
        {
            _switch = direction_switch;

            Actual_size = input_size;

            callBack = actList;

            textureSize = new Vector2Int(texture.width, texture.height);

            src = new Mat(textureSize.y, textureSize.x, CvType.CV_8UC3);

            Utils.texture2DToMat(texture, src, true);
        }

        public void DealImage()
        {
            // Converts to a single channel and displays it. ShowMat hands a clone to
            // matToTexture2D and flips again, so the shown image keeps the texture's orientation.
            Mat grey = ImgprocTools.CvtColor(src, Imgproc.COLOR_RGB2GRAY);
            ShowMat(grey);
        }

        void ShowMat(Mat src)
        {
            Texture2D newtexture = new Texture2D(src.width(), src.height(), TextureFormat.RGB24, false);
            Utils.matToTexture2D(src.clone(), newtexture, true);
            ShowTexture2D(newtexture);
        }

        void ShowTexture2D(Texture2D texture)
        {
            raw.texture = texture;
        }
    }
}
