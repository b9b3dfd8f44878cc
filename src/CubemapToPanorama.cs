/*
 * Converts a cubemap into one RGBA texture at startup and puts it on this object's renderer
 * material. Start copies the six faces into Mats, and StitchFaces joins them side by side and
 * remaps the strip using the two map builders. Each map is sized from the strip it is given, so
 * the result is six face widths wide and one face high.
 */
using UnityEngine;
using OpenCVForUnity;
using System.Collections.Generic;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgprocModule;
using OpenCVForUnity.UnityUtils;

public class CubemapToPanorama : MonoBehaviour
{
    public Cubemap cubemap;

    void Start()
    {
        List<Mat> faceMats = new List<Mat>();

        for (int i = 0; i < 6; i++)
        {
            Texture2D faceTexture = new Texture2D(cubemap.width, cubemap.height, TextureFormat.RGBA32, false);
            // The target texture was created at face size, so CopyTexture copies face i whole into
            // its single element.
            Graphics.CopyTexture(cubemap, i, faceTexture, 0); // 将立方体贴图的每个面复制到纹理中
            Mat faceMat = new Mat(faceTexture.height, faceTexture.width, CvType.CV_8UC4);
            Utils.texture2DToMat(faceTexture, faceMat); // 将纹理转换为Mat

            faceMats.Add(faceMat);
        }

        Mat panoramaMat = StitchFaces(faceMats); // 栅格化到全景图上

        Texture2D panoramaTexture = new Texture2D(panoramaMat.cols(), panoramaMat.rows(), TextureFormat.RGBA32, false);
        Utils.matToTexture2D(panoramaMat, panoramaTexture); // 将Mat转换为纹理

        GetComponent<Renderer>().material.mainTexture = panoramaTexture; // 将全景图材质赋值给物体渲染器
    }

    Mat StitchFaces(List<Mat> faceMats)
    {
        Mat panoramaMat = new Mat();
        // hconcat needs equal heights and types; every face shares the cubemap size and CV_8UC4,
        // so this gives one strip 6·width wide.
        Core.hconcat(faceMats, panoramaMat); // 将六个面水平拼接成一体

        Mat remapMat = new Mat();
        // The output takes the maps' size, which equals the strip. Any map coordinate that falls
        // outside the strip reads remap's default constant border.
        Imgproc.remap(panoramaMat, remapMat, GetMapX(panoramaMat), GetMapY(panoramaMat), Imgproc.INTER_LINEAR); // 应用重映射

        return remapMat;
    }

    Mat GetMapX(Mat inputMat)
    {
        int width = inputMat.cols();
        int height = inputMat.rows();

        Mat mapX = new Mat(height, width, CvType.CV_32FC1);

        float halfWidth = width * 0.5f;
        float halfHeight = height * 0.5f;

        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                // Longitude spans minus pi to pi across the width. Latitude spans half that range,
                // minus pi/2 to pi/2, across the height.
                float longitude = Mathf.PI * (j - halfWidth) / halfWidth;
                float latitude = Mathf.PI * (i - halfHeight) / height;

                float dirX = Mathf.Cos(latitude) * Mathf.Sin(longitude);
                float dirZ = Mathf.Cos(latitude) * Mathf.Cos(longitude);

                // cos(latitude) stays positive inside the range, so atan2 returns longitude and u
                // = j/width. For example, j = 0.75·width gives longitude π/2, u = 0.75 and mapX =
                // j.
                float u = Mathf.Atan2(dirX, dirZ) / (2 * Mathf.PI) + 0.5f;

                mapX.put(i, j, new double[] { u * width });
            }
        }

        return mapX;
    }

    Mat GetMapY(Mat inputMat)
    {
        int width = inputMat.cols();
        int height = inputMat.rows();

        Mat mapY = new Mat(height, width, CvType.CV_32FC1);

        float halfWidth = width * 0.5f;
        float halfHeight = height * 0.5f;

        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                // Latitude depends only on the row, so every column of a row gets the same source
                // row.
                float latitude = Mathf.PI * (i - halfHeight) / height;

                float dirY = Mathf.Sin(latitude);

                // asin undoes sin here, so v = 1 − i/height. Row 0 maps to height and the middle
                // row to halfHeight, so rows are sampled in reverse order.
                float v = 0.5f - Mathf.Asin(dirY) / Mathf.PI;

                mapY.put(i, j, new double[] { v * height });
            }
        }

        return mapY;
    }
}
