/*
 * Collects StretchTexture pieces that register when enabled, skipping duplicates, and pushes one
 * texture to all of them. The caller raises isActivate before SetRawImage and the group lowers it
 * afterwards, which tells members to apply the texture directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class StretchTextureGroup : MonoBehaviour
{
    public bool isActivate = false;
    List<StretchTexture> stretchTextures = new List<StretchTexture>();

    public void RegisterToggle(StretchTexture stretchValue)
    {
        if (!stretchTextures.Contains(stretchValue))
        {
            stretchTextures.Add(stretchValue);
        }
    }

    public void SetRawImage(Texture2D ValueTex, int ValueWidth, int ValueHeight)
    {
        for (int i = 0; i < stretchTextures.Count; i++)
        {
            stretchTextures[i].SetRawImage(ValueTex, ValueWidth, ValueHeight);
        }
        isActivate = false;
    }
}
