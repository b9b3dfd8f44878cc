/*
 * Rotates, mirrors or copies a row-major Color32 pixel array that is srcW wide and srcH tall into
 * a destination texture. Each method first resizes desTexture when its size differs from the
 * result (width and height swap for the 90-degree turns), fills a new array by index remapping,
 * then uploads it with SetPixels32 and Apply. The index math assumes src holds srcW*srcH entries.
 */
using UnityEngine;

/// <summary>
/// 纹理旋转，对称变换
/// </summary>
public class TextureOperation
{
    /// <summary>
    /// 原数组左旋转90度
    /// </summary>
    /// <param name="src"></param>
    /// <param name="srcW"></param>
    /// <param name="srcH"></param>
    /// <param name="desTexture"></param>
    public static void RotationLeft90(Color32[] src, int srcW, int srcH, Texture2D desTexture)
    {
        // A separate output array is needed because each output slot reads a different source
        // slot.
        Color32[] rgbsRet = new Color32[src.Length];

        //更新目标大小
        if (desTexture.width != srcH ||
            desTexture.height != srcW)
            desTexture.Resize(srcH, srcW);

        //纵横变换
        for (int i = 0; i < srcW; ++i)
        {
            for (int j = 0; j < srcH; ++j)
            {
                // Output row i, column j takes source row srcH-1-j, column i; with srcW 3 and srcH
                // 2, output index 0 reads src[3].
                rgbsRet[i * srcH + j] = src[(srcH - 1 - j) * srcW + i];
            }
        }

        desTexture.SetPixels32(rgbsRet);
        desTexture.Apply();
    }

    /// <summary>
    /// 原数组右旋转90度
    /// </summary>
    /// <param name="src"></param>
    /// <param name="srcW"></param>
    /// <param name="srcH"></param>
    /// <param name="desTexture"></param>
    public static void RotationRight90(Color32[] src, int srcW, int srcH, Texture2D desTexture)
    {
        Color32[] rgbsRet = new Color32[src.Length];

        //更新目标大小
        if (desTexture.width != srcH ||
            desTexture.height != srcW)
            desTexture.Resize(srcH, srcW);

        //纵横变换
        for (int i = 0; i < srcH; ++i)
        {
            for (int j = 0; j < srcW; ++j)
            {
                // Source row i, column j lands in output row srcW-1-j, column i; with srcW 3 and
                // srcH 2, src[0] goes to index 4.
                rgbsRet[(srcW  - j - 1) * srcH + i] = src[i * srcW + j];
            }
        }

        desTexture.SetPixels32(rgbsRet);
        desTexture.Apply();
    }

    /// <summary>
    /// 原数组旋转180度
    /// </summary>
    /// <param name="src"></param>
    /// <param name="srcW"></param>
    /// <param name="srcH"></param>
    /// <param name="desTexture"></param>
    public static void Rotation180(Color32[] src, int srcW, int srcH, Texture2D desTexture)
    {
        Color32[] rgbsRet = new Color32[src.Length];

        //更新目标大小
        if (desTexture.width != srcW ||
            desTexture.height != srcH)
            desTexture.Resize(srcW, srcH);

        //纵横变换
        for (int i = 0; i < srcH; ++i)
        {
            for (int j = 0; j < srcW; ++j)
            {
                // Equals src[(srcH-1-i)*srcW + srcW-1-j], which reverses the whole array; with 3
                // by 2 pixels, index 0 reads src[5].
                rgbsRet[i * srcW + j] = src[(srcH  - i) * srcW - j - 1];
            }
        }
        
        desTexture.SetPixels32(rgbsRet);
        desTexture.Apply();
    }

    /// <summary>
    /// 原数组镜像翻转
    /// </summary>
    /// <param name="src"></param>
    /// <param name="srcW"></param>
    /// <param name="srcH"></param>
    /// <param name="desTexture"></param>
    public static void Mirror(Color32[] src, int srcW, int srcH, Texture2D desTexture)
    {
        Color32[] rgbsRet = new Color32[src.Length]; 

        //更新目标大小
        if (desTexture.width != srcW ||
            desTexture.height != srcH)
            desTexture.Resize(srcW, srcH);


        //纵横变换
        for (int i = 0; i < srcH; ++i)
        {
            for (int j = 0; j < srcW; ++j)
            {
                // Reverses the pixels within each row while rows keep their order; with srcW 3,
                // index 0 reads src[2].
                rgbsRet[i * srcW + j] = src[(i + 1) * srcW - j - 1];
            }
        }

        desTexture.SetPixels32(rgbsRet);
        desTexture.Apply();
    }

    /// <summary>
    /// 数组复制
    /// </summary>
    /// <param name="src"></param>
    /// <param name="srcW"></param>
    /// <param name="srcH"></param>
    /// <param name="desTexture"></param>
    public static void Copy(Color32[] src, int srcW, int srcH, Texture2D desTexture)
    {
        //更新目标大小
        if (desTexture.width != srcW ||
            desTexture.height != srcH)
            desTexture.Resize(srcW, srcH);

        // Hands src straight to the texture without building a new array.
        desTexture.SetPixels32(src);
        desTexture.Apply();
    }
}
