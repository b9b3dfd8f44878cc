/*
 * Drives one piece of a frame built from RawImages (a corner, an edge strip or the interior),
 * sized from a MoveAndZoomControl on the parent. SetRawImage takes a texture and its pixel size,
 * and SetWidthAndHeight turns that into a working size. CorrectUVForRotation copies that size,
 * swapping its axes for quarter turns, and SetRectWH sizes the piece and sets its UV rect to
 * stretch or tile. Texture pixels are divided by 10 to get UI units throughout. Pieces in a
 * StretchTextureGroup receive one shared texture through the group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class StretchTexture : MonoBehaviour {
    
    // 是否拉伸纹理：false--平铺纹理
    public bool isStretchTexture = true;
    /// <summary>
    /// Texture size in pixels as given to SetRawImage; 0 means the texture's own size is used.
    /// </summary>
    public int intWidth = 1000, intHeight = 1000;
    // 真正的纹理尺寸，不要修改它
    int realWidth = 1000, realHeight = 1000;
    /// <summary>
    /// Size used for the UV maths in SetRectWH; only CorrectUVForRotation fills it.
    /// </summary>
    int currentWidth = 100, currentHeight = 100;
    public SpriteAlignment spriteAlignment;
    RawImage  rawTexture;
    RectTransform rectTransform;
    MoveAndZoomControl bdxControl;
    // 记录该图片的序号
    public int cornerNum;

    public StretchTextureGroup stretchTextureGroup;
    // 是否添加旋转的Material
    public bool isAddMaterial = true;


    public bool isInter = false;
    Color originalColor;
    bool isChangeTex= false;

    void Awake () {
        if (gameObject.GetComponent<RawImage>() != null) {
            rawTexture = gameObject.GetComponent<RawImage>();
            if (isAddMaterial)
            {
                // Each image gets its own material instance. This class uses the shader's
                // _RotationSpeed value as a UV angle in degrees, starting at 0.
                rawTexture.material = new Material(Shader.Find("Custom/RotateUVs"));
                rawTexture.material.SetFloat("_RotationSpeed", 0);
            }
            originalColor = rawTexture.color;
        }
        rectTransform = transform as RectTransform;
        if (transform.parent.GetComponent<MoveAndZoomControl>() != null) {
            bdxControl = transform.parent.GetComponent<MoveAndZoomControl>();
        }
        SetWidthAndHeight();
	}

    public void MoveUV(Vector2 data)
    {
        if (!isStretchTexture)
        {
            // Shifts the tile offset by the drag. With the size/10 scale, 50 units on a 1000-pixel
            // width move the UVs by 0.5. Stretched textures ignore the drag.
            rawTexture.uvRect = new Rect(rawTexture.uvRect.x + data.x / currentWidth * 10,
                            rawTexture.uvRect.y + data.y / currentHeight * 10, rawTexture.uvRect.width, rawTexture.uvRect.height);
        }
    }
    
    void OnEnable () {
        if (stretchTextureGroup != null) {
            stretchTextureGroup.RegisterToggle(this);
        }
    }

    private void OnDestroy() {
        if(rawTexture != null) {
            rawTexture.texture = null;
        }

        rawTexture = null;
    }

    public void PromptFuniton()
    {
        Debug.Log("111111");
        rawTexture.color = new Color(79.0f/255.0f, 157.0f/255.0f, 224.0f/255.0f,0);

        StartCoroutine(ToShow());

    }

    public IEnumerator ToShow()
    {
        yield return new WaitForSeconds(0.3f);
    }

    public void SetRawImageUVRotation () {
        if (rawTexture.material == null) {
            return;
        }
        if (stretchTextureGroup != null) {
            return;
        }
        // In stretch mode the rotation is applied to the control's parent instead, and the
        // control's world position is put back so it turns in place.
        if (bdxControl.stretchTexture.isStretchTexture) {
            Vector3 position = bdxControl.transform.position;
            bdxControl.transform.parent.localRotation = Quaternion.Euler(bdxControl.transform.parent.localRotation.eulerAngles + new Vector3(0, 0, 45));
            bdxControl.transform.position = position;
            return;
        }
        // The angle steps through 0, 45, 90 and on to 315, then wraps to 0; it is stored as a
        // whole number.
        int tempRotationSpeed = (int)rawTexture.material.GetFloat("_RotationSpeed");
        tempRotationSpeed += 45;
        tempRotationSpeed %= 360;
        rawTexture.material.SetFloat("_RotationSpeed", tempRotationSpeed);
        bdxControl.SetWidthAndHeight();
    }

    public void CorrectUVForRotation() {
        if (rawTexture.texture == null || rawTexture.material == null) {
            return;
        }
        // Only 90 and 270 swap the axes; 45, 135 and the other diagonals keep the unrotated size.
        // Example: 270 % 180 is 90, so an 800x600 texture is treated as 600x800.
        if ((int)rawTexture.material.GetFloat("_RotationSpeed") % 180 == 90) {
            currentWidth = realHeight;
            currentHeight = realWidth;
        } else {
            currentWidth = realWidth;
            currentHeight = realHeight;
        }
    }

    public void SetRawImage (Texture2D ValueTex, int ValueWidth, int ValueHeight) {
        if (stretchTextureGroup != null) {
            // A raised isActivate means the group is making this call, so this piece takes the
            // texture directly. Its border becomes a tenth of the pixel height, so 200 px gives
            // 20.
            if (stretchTextureGroup.isActivate) {
                isChangeTex = true;
                rawTexture.texture = ValueTex;
                intWidth = ValueWidth;
                intHeight = ValueHeight;
                bdxControl.intCorner[cornerNum] = ValueHeight / 10f;
                bdxControl.SetWidthAndHeight();
            } else {
                // Otherwise the flag is raised and the group calls SetRawImage on every member,
                // this one included. Each member then takes the branch above, and the group lowers
                // the flag afterwards.
                stretchTextureGroup.isActivate = true;
                stretchTextureGroup.SetRawImage(ValueTex, ValueWidth, ValueHeight);
            }
        } else {
            isChangeTex = true;
            rawTexture.texture = ValueTex;
            rawTexture.color = Color.white;
            intWidth = ValueWidth;
            intHeight = ValueHeight;
            if (isStretchTexture) {
                bdxControl.intWidth = ValueWidth;
                bdxControl.intHeight = ValueHeight;
                (bdxControl.transform as RectTransform).sizeDelta = new Vector2(ValueWidth / 10f + bdxControl.intCorner[0] * 2, ValueHeight / 10f + bdxControl.intCorner[0] * 2);
            }
            
            bdxControl.SetWidthAndHeight();
        }
        
    }

    public void SetWidthAndHeight() {
        if (rawTexture != null) {
            if (rawTexture.texture != null) {
                // An explicit size takes precedence; 0 falls back to the texture's pixel size, and
                // having no texture gives 100x100.
                if (intWidth == 0) {
                    realWidth = rawTexture.texture.width;
                } else {
                    realWidth = intWidth;
                }
                if (intHeight == 0) {
                    realHeight = rawTexture.texture.height;
                } else {
                    realHeight = intHeight;
                }
            } else {
                realWidth = 100;
                realHeight = 100;
            }
        }
        
    }
    
    

    public void SetRectWH() {
        SetWidthAndHeight();
        if (isInter) {
            // The interior fills the control minus both borders and shows one tile per texture
            // size/10. Example: a 300x200 control with border 20 and a current size of 1000x1000
            // gives 260x160 and a UV size of 2.6x1.6. The size is set first because the UV values
            // read the new sizeDelta.
            SetRectTransformWH(bdxControl.intWidth - 2 * bdxControl.intCorner[cornerNum], bdxControl.intHeight - 2 * bdxControl.intCorner[cornerNum]);
            SetUVRectWH(rectTransform.sizeDelta.x / currentWidth * 10, rectTransform.sizeDelta.y / currentHeight * 10);
        } else {
            switch (spriteAlignment) {
                case SpriteAlignment.Center:
                    SetRectTransformWH(bdxControl.intWidth, bdxControl.intHeight);
                    SetUVRectWH(rectTransform.sizeDelta.x / currentWidth * 10, rectTransform.sizeDelta.y / currentHeight * 10);
                    break;
                case SpriteAlignment.TopLeft:
                    SetRectTransformWH(bdxControl.intCorner[cornerNum], bdxControl.intCorner[cornerNum]);
                    // Corners show the whole texture once.
                    SetUVRectWH(1, 1);
                    break;
                case SpriteAlignment.TopCenter:
                    SetRectTransformWH(bdxControl.intWidth, bdxControl.intCorner[cornerNum]);
                    // Strips repeat along their length so that a texture scaled to the strip's
                    // height keeps its aspect. The repeat count is
                    // width*currentHeight/(height*currentWidth), so a 300x20 strip with a square
                    // texture gives 15.
                    SetUVRectWH((rectTransform.sizeDelta.x / currentWidth * 10) / (rectTransform.sizeDelta.y * 10 / currentHeight), 1);
                    break;
                case SpriteAlignment.TopRight:
                    SetRectTransformWH(bdxControl.intCorner[cornerNum], bdxControl.intCorner[cornerNum]);
                    SetUVRectWH(1, 1);
                    break;
                case SpriteAlignment.LeftCenter:
                    SetRectTransformWH(bdxControl.intHeight, bdxControl.intCorner[cornerNum]);
                    SetUVRectWH((rectTransform.sizeDelta.x / currentWidth * 10) / (rectTransform.sizeDelta.y * 10 / currentHeight), 1);
                    break;
                case SpriteAlignment.BottomLeft:
                    SetRectTransformWH(bdxControl.intCorner[cornerNum], bdxControl.intCorner[cornerNum]);
                    SetUVRectWH(1, 1);
                    break;
                case SpriteAlignment.BottomCenter:
                    SetRectTransformWH(bdxControl.intWidth, bdxControl.intCorner[cornerNum]);
                    SetUVRectWH((rectTransform.sizeDelta.x / currentWidth * 10) / (rectTransform.sizeDelta.y * 10 / currentHeight), 1);
                    break;
                case SpriteAlignment.BottomRight:
                    SetRectTransformWH(bdxControl.intCorner[cornerNum], bdxControl.intCorner[cornerNum]);
                    SetUVRectWH(1, 1);
                    break;
                case SpriteAlignment.RightCenter:
                    SetRectTransformWH(bdxControl.intHeight, bdxControl.intCorner[cornerNum]);
                    SetUVRectWH((rectTransform.sizeDelta.x / currentWidth * 10) / (rectTransform.sizeDelta.y * 10 / currentHeight), 1);
                    break;
            }
        }
        
    }

    void SetUVRectWH (float ValueW, float ValueH) {
        
        // Stretch mode always shows the full texture once. Tile mode resizes only after a texture
        // has been set, keeping the offset set by MoveUV.
        if (isStretchTexture) {
            if (rawTexture != null) {
                rawTexture.uvRect = new Rect(0, 0, 1, 1);
            }
        }
        else {
            if (isChangeTex)
            {
                if (rawTexture != null)
                {
                    rawTexture.uvRect = new Rect(rawTexture.uvRect.x, rawTexture.uvRect.y, ValueW, ValueH);
                }
            }
            else
            {
                return;
            }
        }
        
    }

    void SetRectTransformWH (float ValueW, float ValueH) {
        if (rectTransform != null) {
            rectTransform.sizeDelta = new Vector2(ValueW, ValueH);
        }
    }
}
