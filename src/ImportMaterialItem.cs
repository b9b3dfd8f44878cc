/*
 * Shows one tile's image in a list entry and reports delete and select actions to the callbacks
 * passed to Init. Refresh decodes tileData.data into a new texture. Amend goes the other way,
 * re-encoding an edited texture as PNG so tileData stays in step with what is displayed.
 */
using System;
using CommFun;
using ZalreRen;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ImportMaterialItem : MonoBehaviour
{
    public RawImage image;
    public Button btnDelete;
    public Toggle togSelect;
    private Action<ImportMaterialItem> ActDelete, ActSelect;

    public DataSplicingManage.TileData tileData;
    public Texture2D texture2D;

    public AspectRatioFitter ratioFitter;

    public void Awake()
    {
        btnDelete.onClick.AddListener(() =>
        {
            ActDelete?.Invoke(this);
        });
        
        togSelect.onValueChanged.AddListener((isOn) =>
        {
            // Turning the toggle off raises no callback; only a switch to on selects this item.
            if (isOn)
            {
                ActSelect.Invoke(this);
            }
        });
    }

    /// <summary>
    /// 编辑图片后刷新
    /// </summary>
    /// <param name="text"></param>
    public void Amend(Texture2D text)
    {
        texture2D = text;
        tileData.data = texture2D.EncodeToPNG();
        
        image.texture = texture2D;
        ratioFitter.aspectRatio = (texture2D.width * 1.0f) / text.height;
    }
    
    public void Init(DataSplicingManage.TileData _tileData, Action<ImportMaterialItem> actDelete, Action<ImportMaterialItem> actSelect)
    {
        tileData = _tileData;
        ActDelete = actDelete;
        ActSelect = actSelect;

        Refresh();
    }

    public void Refresh()
    {
        // The 2 by 2 size is a placeholder; LoadImage replaces it with the decoded image's size
        // before the aspect ratio is read.
        texture2D = new Texture2D(2, 2);
        texture2D.LoadImage(tileData.data);
        image.texture = texture2D;
        
        ratioFitter.aspectRatio = (texture2D.width * 1.0f) / texture2D.height;
    }

    public void OnDestroy()
    {
        texture2D = null;
    }
}
