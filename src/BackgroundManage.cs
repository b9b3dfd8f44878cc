/*
 * Holds the current scene background for the active ModelViewer and switches it between none, a
 * flat image and a panoramic sphere. SetBackground records the type and component id. It then
 * clears the viewer's backdrop image, or shows a thumbnail and loads the full flat image into it,
 * or creates an HDR object from a resource prefab and textures its panoramic skybox material.
 * Image loads finish later in callbacks, which check the shared currType, currID and hdrObj before
 * applying a texture. GetCurrID supplies a default id per type when no component was given.
 */
using ZalreRen;
using BelraDor;
using static ModelViewer;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundManage : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance is null until this component has awakened, and then refers to the
    /// last one awakened.
    /// </summary>
    private static BackgroundManage instance;
    public static BackgroundManage Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Null means no component was passed to SetBackground, and GetCurrID then fills it from the
    /// type.
    /// </summary>
    private long? currID;

    public long GetCurrID
    {
        get
        {
            // Fills a default lazily. For example, after SetBackground(全景) with no component, the
            // first read stores and returns 202724, and later reads return that value until
            // SetBackground runs again.
            if (currID == null)
            {
                switch (currType)
                {
                    case BackgroundType.None:
                        currID = 203397;
                        break;
                    case BackgroundType.平面:
                        currID = 203397;
                        break;
                    case BackgroundType.全景:
                        currID = 202724;
                        break;
                    default:
                        break;
                }
            }
            return currID.Value;
        }
    }

    private BackgroundType currType;
    /// <summary>
    /// Instance of the HDR prefab, created on the first 全景 switch and reused by later ones. None
    /// and 平面 destroy it.
    /// </summary>
    private GameObject hdrObj;
    public void Awake()
    {
        instance = this;
    }
    public GameObject GetHDRObj()
    {
        return hdrObj;
    }
    public void SetBackground(BackgroundType type, BasicComponent component = null, Texture2D bjThumb = null)
    {
        // The id is set before the switch so that the load callbacks compare against the newest
        // request.
        if (component != null)
        {
            currID = component.id;
        }
        else
        {
            currID = null;
        }
        currType = type;
        switch (type)
        {

            case BackgroundType.None:
                if (hdrObj != null)
                {
                    Destroy(hdrObj);
                }
                ModelViewer.ActivateModelViewer?.ChangeDT(null, AspectRatioFitter.AspectMode.FitInParent);
                break;
            case BackgroundType.平面:
                if (hdrObj != null)
                {
                    Destroy(hdrObj);
                }
                if (ModelViewer.ActivateModelViewer != null)
                {
                    ModelViewer.ActivateModelViewer.bjTran.gameObject.SetActive(true);
                    // The thumbnail is shown first. The full image from the component's storage
                    // path replaces it when its load completes.
                    if (bjThumb != null)
                    {
                        ModelViewer.ActivateModelViewer.ChangeDT(bjThumb, AspectRatioFitter.AspectMode.EnvelopeParent);
                    }
                    if (component != null)
                    {
                        ImageLoadVisible imageLoadVisible = ModelViewer.ActivateModelViewer.imageDT.gameObject.AddMissingComponent<ImageLoadVisible>();

                        if (!string.IsNullOrEmpty(component.storage_path))
                        {
                            imageLoadVisible.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(component.storage_path)), CommFun.CommFuns.GetUrlForFileName(component.storage_path), (Texture2D tex) =>
                            {
                                // A later SetBackground call has replaced this flat image.
                                if (currType != BackgroundType.平面 || currID != component.id)
                                {
                                    return;
                                }
                                if (type != BackgroundType.平面)
                                {
                                    ModelViewer.ActivateModelViewer.ChangeDT(null, AspectRatioFitter.AspectMode.FitInParent);
                                    return;
                                }
                                ModelViewer.ActivateModelViewer.ChangeDT(tex, AspectRatioFitter.AspectMode.EnvelopeParent);
                            }, true, false, false);
                        }
                    }
                }
                break;
            case BackgroundType.全景:
                if (ModelViewer.ActivateModelViewer != null)
                {
                    ModelViewer.ActivateModelViewer.ChangeDT(null, AspectRatioFitter.AspectMode.FitInParent);
                    // In Render run mode the flat backdrop object is also deactivated.
                    if (App.Instance.runModel == ZalreRenRunMode.Render)
                    {
                        ModelViewer.ActivateModelViewer.bjTran.gameObject.SetActive(false);
                    }
                }

                if (hdrObj == null)
                {
                    hdrObj = UnityEngine.Resources.Load("Prefab/HDR") as GameObject;
                    hdrObj = Instantiate(hdrObj, Vector3.zero, Quaternion.Euler(Vector3.zero));
                    if (App.Instance.runModel == ZalreRenRunMode.Render)
                    {
                        // Render mode negates the z scale of the new HDR object, mirroring it
                        // along that axis.
                        hdrObj.transform.localScale = new Vector3(hdrObj.transform.localScale.x, hdrObj.transform.localScale.y, -hdrObj.transform.localScale.z);
                    }
                    hdrObj.name = "HDR";
                    Debug.Log("添加HDR");
                }
                MeshRenderer renderer = hdrObj.GetComponent<MeshRenderer>();
                // A new Panoramic skybox material is made on every 全景 call. The thumbnail, if
                // given, shows until the full load arrives.
                renderer.material = new Material(Shader.Find("Skybox/Panoramic"));
                if (bjThumb != null)
                {
                    renderer.material.SetTexture("_MainTex", bjThumb);
                }
                // Without a component, the local config is looked up by GetCurrID. Because currID
                // was just cleared and currType is 全景, that call returns 202724.
                if (component == null)
                {
                    component = ConfigDataManger.Instance.GetLocalComponentDicForID(GetCurrID);
                }

                if (component != null)
                {
                    ImageLoadVisible imageLoadVisible = hdrObj.gameObject.AddMissingComponent<ImageLoadVisible>();
                    if (!string.IsNullOrEmpty(component.storage_path))
                    {
                        imageLoadVisible.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(component.storage_path)), CommFun.CommFuns.GetUrlForFileName(component.storage_path), (Texture2D tex) =>
                        {
                            // Applies the loaded texture only while the HDR object and its
                            // renderer still exist, since a switch to None or 平面 may have
                            // destroyed it before the load finished.
                            if (type == BackgroundType.全景 && hdrObj != null && renderer != null)
                            {
                                renderer.material.SetTexture("_MainTex", tex);
                            }
                            else
                            {
                                if (hdrObj != null)
                                {
                                    Destroy(hdrObj);
                                }
                            }
                        }, true, false, false);
                    }

                }
                break;
        }
    }
}
