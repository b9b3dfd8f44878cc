/*
 * Builds one image from cube-face JPEG files in a folder and shows it on a UI RawImage. It also
 * has a helper that loads any image file into a texture. Init reads the six faces with OpenCV and
 * scales each to 1024x1024. It tiles back and bottom above front and left into a 2048x2048 grid,
 * converts that to a Unity texture and sets the fitter's aspect ratio to match.
 */
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgcodecsModule;
using OpenCVForUnity.ImgprocModule;
using OpenCVForUnity.UnityUtils;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CubemapConvertPanorama : MonoBehaviour
{
    public Texture2D t2d;
    public RawImage output;
    public AspectRatioFitter fitter;

    void Init(string path)
    {
        Mat m_back = Imgcodecs.imread(path + "/_back.jpg");
        Mat m_bottom = Imgcodecs.imread(path + "/_bottom.jpg");
        Mat m_front = Imgcodecs.imread(path + "/_front.jpg");
        Mat m_left = Imgcodecs.imread(path + "/_left.jpg");
        Mat m_right = Imgcodecs.imread(path + "/_right.jpg");
        Mat m_up = Imgcodecs.imread(path + "/_up.jpg");

        Mat t_back = new Mat();
        Mat t_bottom = new Mat();
        Mat t_front = new Mat();
        Mat t_left = new Mat();
        Mat t_right = new Mat();
        Mat t_up = new Mat();

        Imgproc.resize(m_back, t_back, new Size(1024, 1024));
        Imgproc.resize(m_bottom, t_bottom, new Size(1024, 1024));
        Imgproc.resize(m_front, t_front, new Size(1024, 1024));
        Imgproc.resize(m_left, t_left, new Size(1024, 1024));
        Imgproc.resize(m_right, t_right, new Size(1024, 1024));
        Imgproc.resize(m_up, t_up, new Size(1024, 1024));

        // The row appends below make this 256 + 4*1024 = 4352 rows by 1024 columns, so the first
        // log prints 1024*4352. vconcat later overwrites m with the 2048x2048 grid.
        Mat m = new Mat(256, 1024, CvType.CV_8UC3);
        m.push_back(t_back);
        m.push_back(t_bottom);
        m.push_back(t_front);
        m.push_back(t_left);

        Debug.Log(m.width() + "*" + m.height());
        Debug.Log(t_back.width() + "*" + t_back.height());

        List<Mat> hor1 = new List<Mat>();
        hor1.Add(t_back);
        hor1.Add(t_bottom);

        List<Mat> hor2 = new List<Mat>();
        hor2.Add(t_front);
        hor2.Add(t_left);

        // hconcat reallocates these outputs, so each ends up 1024 rows by 2048 columns whatever
        // size is given here.
        Mat mat1 = new Mat(1024, 512, CvType.CV_8UC3);
        Mat mat2 = new Mat(1024, 512, CvType.CV_8UC3);

        List<Mat> ver = new List<Mat>();
        ver.Add(mat1);
        ver.Add(mat2);

        Core.hconcat(hor1, mat1);
        Core.hconcat(hor2, mat2);
        Core.vconcat(ver, m);

        float ratio = m.width() / (float)m.height();
        fitter.aspectRatio = ratio;
        t2d = new Texture2D(m.width(), m.height());
        Debug.Log(t2d.width + "*" + t2d.height);
        // imread returns channels in BGR order, so they are swapped before the copy into the
        // texture. t2d was sized from m above so the copy fits.
        Imgproc.cvtColor(m, m, Imgproc.COLOR_BGR2RGB);
        Utils.matToTexture2D(m, t2d);
        output.texture = t2d;
    }


    // 把当前路径下的图片帧给读取成图像图片
    public  Texture2D GetTextureForPath(string Path)
    {
        if (File.Exists(Path))  //获取用户路径文件
        {
            byte[] bytes = File.ReadAllBytes(Path);  //读取图像数据

            //创建图像纹理
            Texture2D t2d = new Texture2D(2, 2);  //宽高随便填写，内部会自己适应

            // 填充数据
            t2d.LoadImage(bytes);

            return t2d;
        }
        // Returns null when no file exists at the path, so callers must check before using the
        // texture.
        return null;
    }
}
