/*
 * Previews a material on a primitive placed in the active ModelViewer. Awake enters model-show
 * mode, sets the static Instance and ties the icon button to shape switching. Init then builds a
 * cube, creates the material and focuses the camera. OnOpen and OnClose lock and unlock
 * free-camera movement and pinch zoom, and Close or Return leaves model-show mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialPreviewView : UIBase
{
    public static MaterialPreviewView Instance;
    public Button returnBtn;

    public OnClickChangeIcon changeIcon;
    ModelGroupCtl target;
    Material currMaterial;
    Texture2D texNor;

    public new void Awake()
    {
        App.Instance.EnterModelShow();
        Instance = this;
        returnBtn.onClick.AddListener(Close);

        // Ids 0 to 3 pick a cube, sphere, cylinder or capsule, the last two twice as tall. Any
        // other id builds nothing, but the camera is still refocused.
        changeIcon.Init(0, (id) =>
        {
            switch (id)
            {
                case 0:
                    CreatedModel(PrimitiveType.Cube, Vector3.up, Vector3.one);
                    break;
                case 1:
                    CreatedModel(PrimitiveType.Sphere, Vector3.up, Vector3.one);
                    break;
                case 2:
                    CreatedModel(PrimitiveType.Cylinder, Vector3.up, new Vector3(1, 2, 1));
                    break;
                case 3:
                    CreatedModel(PrimitiveType.Capsule, Vector3.up, new Vector3(1, 2, 1));
                    break;
            }
            UnSet();
        });
    }

    public void Close()
    {
        currMaterial = null;
        Destroy(target);
        texNor = null;
        App.Instance.ExitModelShow();
        UIMgr.Instance.Close("MaterialPreviewView");
        UIMgr.Instance.ShowTopHide(true);
    }

    /// <summary>
    /// The same teardown as Close, without restoring the top bar.
    /// </summary>
    public void Return()
    {
        currMaterial = null;
        Destroy(target);
        texNor = null;
        App.Instance.ExitModelShow();
        UIMgr.Instance.Close("MaterialPreviewView");
    }

    public override void OnOpen()
    {
        if(ModelViewer.ActivateModelViewer != null)
        {
            ModelViewer.ActivateModelViewer.cameraCtrl.FreeCamera.isMove = false;
            ModelViewer.ActivateModelViewer.cameraCtrl.FreeCamera.isFixedPinchZoom = false;
        }
    }

    public override void OnClose()
    {
        if(ModelViewer.ActivateModelViewer != null)
        {
            ModelViewer.ActivateModelViewer.cameraCtrl.FreeCamera.isMove = true;
            ModelViewer.ActivateModelViewer.cameraCtrl.FreeCamera.isFixedPinchZoom = true;
        }
    }

    public void Init(Texture2D texMaterial, Texture2D texNor, int Width, int Height, RenderTexture currRT)
    {
        // The cube is built before Refresh, so it first gets the previous currMaterial and Refresh
        // then assigns the new one. A non-null render texture hides the return button.
        CreatedModel(PrimitiveType.Cube, Vector3.up, Vector3.one);
        Refresh(texMaterial, texNor, Width, Height);
        UnSet();
        if (currRT != null)
        {
            returnBtn.gameObject.SetActive(false);
        }
    }

    public void Refresh(Texture2D texMaterial, Texture2D texNor, int Width, int Height)
    {
        currMaterial = CreatedMaterial(texMaterial, texNor, Width, Height);
        if (target != null)
            target.GetComponent<MeshRenderer>().material = currMaterial;
    }


    Texture2D LoadNorTexture(string url)
    {
        // Reads the whole file and decodes it into a texture created as R8, mipmapped and linear.
        // An empty path or any exception yields null.
        if (string.IsNullOrEmpty(url))
        {
            return null;
        }
        try
        {
            using (System.IO.FileStream fileStream = new System.IO.FileStream(url, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                fileStream.Seek(0, System.IO.SeekOrigin.Begin);
                byte[] bytes = new byte[fileStream.Length];
                fileStream.Read(bytes, 0, (int)fileStream.Length);
                fileStream.Close();
                fileStream.Dispose();

                Texture2D texture = new Texture2D(2, 2, TextureFormat.R8, true, true);
                texture.LoadImage(bytes);
                return texture;
            }
        }
        catch (System.Exception)
        {
            return null;
        }

    }

    Material CreatedMaterial(Texture2D texMaterial, Texture2D _texNor, int Width, int Height)
    {

        // The normal map is encoded to PNG, written to Temp/nor.png and read back through
        // LoadNorTexture, so a failed reload leaves texNor null.
        if (_texNor != null)
        {
            string texPath = CommFun.CommFuns.GetFileLoadOutPath("Temp/nor.png");
            CommFun.CommFuns.SaveFile(texPath, _texNor.EncodeToPNG());
            texNor = LoadNorTexture(texPath);
        }
        else
        {
            texNor = null;
        }



        // The material comes from MaterialManager's pool. Its main texture and normal map are set
        // on every call.
        Material material = MaterialManager.Instance.GetMaterialPool("Standard", "1", MaterialType.Standard);

        material.mainTexture = texMaterial;
        FCLComm.SetNormal(material, texNor);
        return material;
    }

    void CreatedModel(PrimitiveType type, Vector3 position, Vector3 size)
    {

        // The previous model is removed through the viewer's model control before the new
        // primitive replaces target.
        if (target != null)
            ModelViewer.ActivateModelViewer.modelCtrl.Delete(target);

        GameObject go = GameObject.CreatePrimitive(type);
        target = go.gameObject.AddComponent<ModelGroupCtl>();
        target.GetComponent<MeshRenderer>().material = currMaterial;

        // The primitive is added under the viewer's model root and moved to position, and size is
        // passed to the viewer as the reference size.
        ModelViewer.ActivateModelViewer.AddModel(go, ModelViewer.ActivateModelViewer.FclModelParentRoot, false, true);
        target.transform.position = position;
        ModelViewer.ActivateModelViewer.SetReferModel(position, size, Vector3.zero);
    }
    void UnSet()
    {
        ModelViewer.ActivateModelViewer.DefaultSelectFocus(LookSpeed.Smooth);
    }

}
