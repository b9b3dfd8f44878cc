/*
 * Static helpers that produce new Unity textures. One rotates a texture by any angle inside its
 * own bounds, one turns it a quarter turn with swapped width and height, and one decodes a base64
 * image string.
 */
using System;
using UnityEngine;

namespace ClientFrame
{
    public class PubUtil
    {

        /// <summary>  
        /// 旋转图片  
        /// </summary>  
        /// <param name="texture">图片</param>  
        /// <param name="eulerAngles">角度</param>  
        /// <param name="newImg">可传可不传，不传不处理(一般指定宽高都是100x100的情况，材质直接使用原图的材质对象)</param>  
        /// <returns></returns>  
        public static Texture2D RotateTexture(Texture2D texture, float eulerAngles, Texture2D newImg = null)
        {
            // Converts degrees to radians; for example, 90 becomes π/2.
            float angle = eulerAngles / (180 / Mathf.PI);
            int x, y, i, j;
            // As named here, cos holds the sine and sin holds the cosine, and the formulas below
            // use them in that form; at 0° cos is 0 and sin is 1.
            float cos = Mathf.Sin(angle);
            float sin = Mathf.Cos(angle);
            Color32[] arr = texture.GetPixels32(); //数组，保存图片坐标点我颜色值,这里采用的Color32结构，和Color是类似的，不过它用byte类型存储颜色值，更节省内存  
            Color32[] newArr = new Color32[arr.Length];
            int width = texture.width; //图片宽  
            int height = texture.height; //图片高  
            // Integer halves give the rotation centre, rounded down for odd sizes; for example,
            // width 5 gives w = 2.
            int w = width / 2;
            int h = height / 2;
            // Walks every destination pixel and looks up its source pixel, so the output has no
            // gaps even where the rotation spreads pixels apart.
            for (j = 0; j < height; ++j)
            {
                for (i = 0; i < width; ++i)
                {
                    //颜色赋初值0，透明，这样图片旋转后，空白的地方是透明的。不赋值是黑色的  
                    newArr[j * width + i] = new Color32(0, 0, 0, 0);
                    //图片旋转后的坐标代数  
                    x = (int)(sin * (i - w) + cos * (j - h) + w);
                    // At 0° these give x = i and y = j, so the image is copied unchanged. The int
                    // cast truncates toward zero.
                    y = (int)(-cos * (i - w) + sin * (j - h) + h);
                    // Destination pixels whose source falls outside the original keep the
                    // transparent value. Because the output is the same size as the input, rotated
                    // corners that leave the frame are lost.
                    if (x > -1 && x < width && y > -1 && y < height)
                    {
                        //超出边界的原图的颜色丢弃  
                        newArr[j * width + i] = arr[y * width + x];
                    }
                }
            }

            // A supplied newImg must be width × height, since it receives exactly width*height
            // colours. Apply uploads the pixels so the texture can be drawn.
            if (newImg == null)
                newImg = new Texture2D(width, height); //不要求生成的图片大小比原来小，这里就采用原图的比例  
            newImg.SetPixels32(newArr);
            newImg.Apply();
            return newImg;
        }
        /// <summary>
        /// The output has swapped dimensions, and source pixel (i, j) goes to (j, width-1-i). For a
        /// 3×2 source, (0,0) lands at (0,2) and (2,1) lands at (1,0). Each pixel is read with
        /// GetPixel, so the source texture must be readable.
        /// </summary>
        public static Texture2D Rotate90(Texture2D texture)
        {
            var width = texture.width;
            var height = texture.height;

            var newHeight = width;
            var newWidth = height;

            Texture2D newTexture = new Texture2D(newWidth, newHeight);

            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    var color = texture.GetPixel(i, j);
                    newTexture.SetPixel(j, width - 1 - i, color);
                }
            }

            newTexture.Apply();
            return newTexture;
        }
        /// <summary>
        /// base64字符串转Texture2d
        /// </summary>
        /// <param name="base64"></param>
        /// <returns></returns>
        public static Texture2D Base64StringToTexture2D(string base64)
        {
            // A 4×4 placeholder; LoadImage resizes it to the decoded image when decoding succeeds.
            Texture2D tex = new Texture2D(4, 4, TextureFormat.ARGB32, false);

            try
            {
                // A null or malformed string throws here. The exception is caught and logged, and
                // the caller still receives the 4×4 placeholder.
                byte[] imageBytes = Convert.FromBase64String(base64);
                ImageConversion.LoadImage(tex,imageBytes);
            }
            catch (Exception e)
            {
                Debug.LogWarningFormat("Base64StringToTexture2D err={0}", e.Message);
            }
            return tex;
        }
    }
}
