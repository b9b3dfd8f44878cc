/*
 * Ties an Image or RawImage on the same GameObject to the image queue. Add stores the paths and
 * callback, looks up the graphic components and enqueues itself. Clear dequeues the component if
 * it is the head, blanks and forgets the graphic, and asks App to unload unused assets. With
 * IsHideClean set, disabling clears the graphic and enabling calls Add again with the kept paths.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ImageLoadVisible : MonoBehaviour
{
    //贴图路径
    public string path;

    //Cdn贴图资源
    public string networkPath;

    public bool IsHideClean = true;
    [HideInInspector]
    public Image image;

    [HideInInspector]
    public RawImage rawImage;

    [HideInInspector]
    public Action<Texture2D> callBack;

    public bool b_is_aiTemp;
    /// <summary>
    /// Two empty paths clear instead of enqueueing; frist puts the entry right behind the loading
    /// head.
    /// </summary>
    public void Add(string _path, string _networkPath = null, Action<Texture2D> _callBack = null, bool _IsHideClean = true, bool frist = false, bool b_is_aiTemp = false)
    {
        if (string.IsNullOrEmpty(_path) && string.IsNullOrEmpty(_networkPath))
        {
            Clear();
            return;
        }
        
        this.path = _path;
        this.callBack = _callBack;
        this.IsHideClean = _IsHideClean;
        this.networkPath = _networkPath;
        this.image = this.GetComponent<Image>();
        this.rawImage = this.GetComponent<RawImage>();
        this.b_is_aiTemp = b_is_aiTemp;

        if (ImageLoadTask.Instance != null)
        {
            ImageLoadTask.Instance.AddTask(this, frist);
        }

    }
    /// <summary>
    /// With both paths nulled, a later OnEnable passes nothing to Add, which then only clears.
    /// </summary>
    public void RemoveData()
    {
        this.path = null;
        this.networkPath = null;
        this.Clear();
    }

    public void OnDisable()
    {
        if (IsHideClean == true)
        {
            Clear();
        }
    }

    public void OnEnable()
    {
        if (IsHideClean == true)
        {
            // Re-adding uses the default arguments, so b_is_aiTemp is reset to false and the entry
            // goes to the end of the queue.
            Add(this.path, this.networkPath, this.callBack);
        }
    }

    public void OnDestroy()
    {
        Clear();
    }

    private void Clear()
    {
        if (ImageLoadTask.Instance != null)
        {
            ImageLoadTask.Instance.SubtractTask(this);
        }
        if (this.image != null)
        {
            this.image.sprite = null;
            this.image = null;
        }

        if (this.rawImage != null)
        {
            this.rawImage.texture = null;
            this.rawImage = null;
        }

        App.Instance?.UnloadUnusedAssets();
    }
}
