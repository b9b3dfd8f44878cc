/*
 * Renders a zoomed second camera into a 512×512 RenderTexture shown on a RawImage. Init copies a
 * given camera's settings once and aims the copy at an optional point; Refresh aims it again and
 * renders again. Rendering happens only through the explicit Render calls in these two methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMapView : UIBase
{
    public Camera cameraMini;
    public RawImage rawImage;
    private bool isInit;
    private RenderTexture rt;

    public void Init(Camera camera, Vector3? point, int fov = 3)
    {
        if (camera == null)
        {
            return;
        }
        
        // Later Init calls return at once, so the texture and camera setup happen only once per
        // view. Refresh does nothing until Init has run with a non-null camera.
        if (isInit)
        {
            return;
        }
        // 创建一个 RenderTexture，用于渲染 minCamara 的画面
        cameraMini.CopyFrom(camera);
        cameraMini.clearFlags = CameraClearFlags.SolidColor;
        cameraMini.fieldOfView = 3;
        if (point != null)
        {
            
            if (cameraMini.orthographic)
            {
                cameraMini.transform.position = new Vector3(point.Value.x,cameraMini.transform.position.y,point.Value.z);
                // The orthographic size is a tenth of the source camera's, so a source size of 20
                // gives 2. The result is a view ten times closer, centered over the point at the
                // copied height.
                cameraMini.orthographicSize = camera.orthographicSize / 10;
                
            }
            else
            {
                // A perspective copy keeps its position and only turns to face the point.
                cameraMini.transform.rotation = camera.transform.rotation;
                cameraMini.transform.LookAt(point.Value, cameraMini.transform.up);
            }
            
        }

        // 设置 minCamara 的 RenderTexture 目标
        rt = new RenderTexture(512, 512, 24);
        cameraMini.targetTexture = rt;

        // 手动触发 minCamara 渲染，更新 RenderTexture 的内容
        cameraMini.Render();

        // 将 RenderTexture 显示在 Raw Image 上
        rawImage.texture = rt;

        isInit = true;
    }

    public void Refresh(Camera camera,Vector3? point)
    {
        if (point!=null && isInit)
        {
            if (cameraMini.orthographic)
            {
                cameraMini.transform.rotation = camera.transform.rotation;
                // 3. 先获取 point 相对于 camera 局部坐标系的偏移
                Vector3 offsetInCameraLocal = camera.transform.InverseTransformPoint(point.Value);
                // The point's local x and y in the source camera give its offset on that camera's
                // view plane. Moving along up and right by those amounts centers the mini camera
                // on the point while keeping the source camera's depth. For example, a local point
                // (3,2,10) shifts the mini camera 3 right and 2 up.
                var posn = camera.transform.position + camera.transform.up * offsetInCameraLocal.y + camera.transform.right * offsetInCameraLocal.x;
                cameraMini.transform.position = posn;
                cameraMini.orthographicSize = camera.orthographicSize / 10;
            }
            else
            {
                cameraMini.transform.rotation = camera.transform.rotation;
                cameraMini.transform.LookAt(point.Value, cameraMini.transform.up);
            }
            cameraMini.Render();
        }
    }

    public override void OnOpen()
    {
    }

    public override void OnClose()
    {
    }
}
