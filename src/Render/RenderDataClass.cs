/*
 * Plain data classes that hold a render setup: camera pose, viewport and lens, saved cameras,
 * lights and exposure, plus a project that ties that render data to either a scene or an FCL
 * model. The R-prefixed vectors and ColorInfo keep bare float fields and convert to and from
 * Unity's Vector2, Vector3 and Color. CameraInfo and LightInfo each have an Extract step that
 * reads a live Unity camera or light into these fields, and an Apply step that writes the stored
 * values back onto a target. RenderData groups the current camera, the saved cameras and the
 * lights, and Project pairs that with the scene or the FCL to gather texture and component IDs.
 */
using System.Collections.Generic;
using ModelClass;
using UnityEngine;

namespace Render
{
    //3D矢量
    public class RVector3
    {
        public float x;
        public float y;
        public float z;
        public RVector3()
        {

        }

        public RVector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public RVector3(Vector3 v)
        {
            this.x = v.x;
            this.y = v.y;
            this.z = v.z;
        }

        public Vector3 ToUnityEngineVector3()
        {
            return new Vector3(x, y, z);
        }
    }

    //2D矢量
    public class RVector2
    {
        public float x;
        public float y;
        public RVector2()
        {

        }

        public RVector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public RVector2(Vector2 v)
        {
            this.x = v.x;
            this.y = v.y;
        }

        public Vector2 ToUnityEngineVector2()
        {
            return new Vector2(x, y);
        }
    }

    //颜色
    public class ColorInfo
    {
        public float r;
        public float g;
        public float b;

        public ColorInfo()
        {

        }

        public ColorInfo(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public ColorInfo(Color c)
        {
            this.r = c.r;
            this.g = c.g;
            this.b = c.b;
        }

        public Color ToUnityEngineColor()
        {
            return new Color(r, g, b);
        }
    }


    //渲染相机视窗 屏幕分割
    public class CameraRect
    {
        public float x;
        public float y;
        public float w = 1;
        public float h = 1;
        public CameraRect(float x, float y, float w, float h)
        {
            this.x = x;
            this.y = y;
            this.w = w;
            this.h = h;
        }
    }

    //相机信息
    public class CameraInfo
    {
        public RVector3 pos; // 位置
        public RVector3 euler;// 方向
        public float fov = 60;//FOV
        public CameraRect rect;// 视图
        public PhysicalCameraInfo phy;// 物理相机
        /// <summary>
        /// Screen size recorded at extraction; 1920×1080 stays in place when no camera has been
        /// extracted.
        /// </summary>
        public int device_width = 1920;
        public int device_height = 1080;

        public CameraInfo()
        {

        }

        //提取 相机 x 裁减相机, y 渲染相机
        public void Extract(Camera cam_rect, Camera cam)
        {
            if (cam_rect == null || cam == null)
                return;
            pos = new RVector3(cam.transform.position);
            euler = new RVector3(cam.transform.eulerAngles);
            fov = cam.fieldOfView;
            rect = new CameraRect(cam_rect.rect.x, cam_rect.rect.y, cam_rect.rect.width, cam_rect.rect.height);

            device_width = Screen.width;
            device_height = Screen.height;
            if (cam.usePhysicalProperties)
                phy = new PhysicalCameraInfo(new RVector2(cam.sensorSize), new RVector2(cam.lensShift));
            else
                phy = null;
        }
        //应用
        public void Apply(Camera renderCamera, int render_type)
        {
            if (renderCamera == null)
                return;


            renderCamera.transform.position = pos.ToUnityEngineVector3();
            switch (render_type)
            {
                case 0:
                case 1:
                    renderCamera.transform.eulerAngles = euler.ToUnityEngineVector3();
                    break;
                case 2:
                    renderCamera.transform.eulerAngles = Vector3.zero;
                    break;
            }

            renderCamera.orthographic = false;
            renderCamera.fieldOfView = fov;
            renderCamera.nearClipPlane = 0.01f;
            renderCamera.farClipPlane = 1000;

            // A null rect, such as on a SaveCameraInfo made with its five-argument constructor,
            // falls back to the full viewport (0, 0, 1, 1).
            if (rect == null)
                renderCamera.rect = new Rect(0, 0, 1, 1);
            else
                renderCamera.rect = new Rect(rect.x, rect.y, rect.w, rect.h);


            // Passes the recorded screen size, 1920×1080 unless Extract or a loaded value replaced
            // it, to the helper.
            Help.SetEditorGameViewResolution(device_width, device_height);

            if (phy != null)
            {
                renderCamera.usePhysicalProperties = true;
                renderCamera.sensorSize = phy.sensor_size.ToUnityEngineVector2();
                renderCamera.lensShift = phy.lens_shift.ToUnityEngineVector2();
            }
            else
            {
                renderCamera.usePhysicalProperties = false;
            }
        }

    }

    //Unity 物理相机信息
    public class PhysicalCameraInfo
    {
        public RVector2 sensor_size; //传感器
        public RVector2 lens_shift; //镜头偏移

        public PhysicalCameraInfo()
        {

        }
        public PhysicalCameraInfo(RVector2 sensor_size, RVector2 lens_shift)
        {
            this.sensor_size = sensor_size;
            this.lens_shift = lens_shift;
        }
    }

    //保存相机信息
    public class SaveCameraInfo : CameraInfo
    {
        public string save_key = "";

        public SaveCameraInfo()
        {

        }
        public SaveCameraInfo(RVector3 pos, RVector3 euler, float fov, PhysicalCameraInfo phy, string save_key)
        {
            this.pos = pos;
            this.euler = euler;
            this.fov = fov;
            this.phy = phy;
            this.save_key = save_key;
        }
    }

    //灯光信息,基类
    public class LightInfoBase
    {
        public float intensity;
        public ColorInfo color;// 灯光颜色
        public bool enable = true;
        public LightInfoBase()
        {

        }
    }

    //方向灯
    public class LightDirectionalInfo : LightInfoBase
    {
        public RVector3 dir;
        /// <summary>
        /// Set nowhere in this file; Extract leaves it at 0.
        /// </summary>
        public float yyrhd; // 影响人物和环境
        public LightDirectionalInfo()
        {

        }
    }

    //点灯
    public class LightPointInfo : LightInfoBase
    {
        public RVector3 pos;// 位置
        public float r;    //半径
        public LightPointInfo()
        {

        }
    }

    //面灯基类
    public class LightPlaneBaseInfo : LightInfoBase
    {
        public RVector3 pos;// 位置
        public RVector3 euler;// 方向

        public LightPlaneBaseInfo()
        {

        }
    }

    //矩形面灯
    public class LightPlaneRectInfo : LightPlaneBaseInfo
    {
        public float l; //长
        public float w; //宽
        public LightPlaneRectInfo()
        {

        }
    }

    //圆形面灯
    public class LightPlaneCircularInfo : LightPlaneBaseInfo
    {
        public float r;//半径        
        public LightPlaneCircularInfo()
        {

        }
    }

    //射灯
    public class LightShootInfo : LightInfoBase
    {
        public RVector3 pos;// 位置
        public RVector3 dir;// 方向
        public float angle;//角度
        public float dis;//距离       
        public LightShootInfo()
        {

        }
    }

    //补光
    public class LightFillInfo
    {
        public ColorInfo color; // 颜色        
        public float percentage = 0.5f;  //百分比
        public LightFillInfo()
        {
            this.percentage = 0.5f;
            this.color = new ColorInfo(UnityEngine.Color.white);
        }
    }

    //灯光信息
    public class LightInfo
    {

        public LightFillInfo filllight;// 全局补光
        public List<LightDirectionalInfo> direcs;// 方向灯

        public List<LightPointInfo> points;// 点灯

        public List<LightPlaneRectInfo> rects;// 面灯方形

        public List<LightPlaneCircularInfo> circs; // 面灯圆形

        public List<LightShootInfo> shoots;   // 射灯

        /// <summary>
        /// Defaults to 1 and is not read or written by any method here.
        /// </summary>
        public float exposure = 1.0f;   // 曝光度

        public LightInfo()
        {
            direcs = new List<LightDirectionalInfo>();
            points = new List<LightPointInfo>();
            rects = new List<LightPlaneRectInfo>();
            circs = new List<LightPlaneCircularInfo>();
            shoots = new List<LightShootInfo>();
        }
        //提取
        public void Extract(Light light)
        {
            if (light == null)
                return;

            if (direcs == null) direcs = new List<LightDirectionalInfo>();
            direcs.Clear();

            LightDirectionalInfo di = new LightDirectionalInfo();
            di.enable = true;
            di.intensity = light.intensity;
            di.color = new ColorInfo(light.color);
            di.dir = new RVector3(light.transform.forward);

            direcs.Add(di);
        }
        //应用
        public void Apply(Light directional_light)
        {
            if (directional_light == null)
                return;
            if (direcs == null)
                return;
            if (direcs.Count == 0)
                return;

            LightDirectionalInfo di = direcs[0];
            if (di == null)
                return;

            // Uses dir without a null check; GetLightIntensity() checks for null instead.
            directional_light.transform.forward = di.dir.ToUnityEngineVector3();

            float eulerMin = 0;
            float eulerMax = 90;
            float eulerX = directional_light.transform.eulerAngles.x;
            if (eulerX < eulerMin)
                eulerX = eulerMin;
            if (eulerX > eulerMax)
                eulerX = eulerMax;
            float perX = (eulerX - eulerMin) / (eulerMax - eulerMin);
            Color lc = GetLightColor(perX);
            float li = GetLightIntensity(perX);

            directional_light.color = lc;
            directional_light.intensity = li;
        }
        //获取灯光强度
        public float GetLightIntensity()
        {
            if (direcs == null)
                return 0f;
            if (direcs.Count == 0)
                return 0f;

            LightDirectionalInfo di = direcs[0];
            if (di == null || di.dir == null)
                return 0f;

            Vector3 d = di.dir.ToUnityEngineVector3();

            float eulerMin = 0;
            float eulerMax = 90;
            // LookRotation turns the stored forward vector into the same Euler x that Apply reads
            // back from the transform.
            float eulerX = Quaternion.LookRotation(d).eulerAngles.x;
            if (eulerX < eulerMin)
                eulerX = eulerMin;
            if (eulerX > eulerMax)
                eulerX = eulerMax;
            float perX = (eulerX - eulerMin) / (eulerMax - eulerMin);

            return GetLightIntensity(perX);
        }
        //获取灯光强度
        private float GetLightIntensity(float bl)
        {
            float minIn = 1f;//强度
            float maxIn = 2f;//强度
            float lin = minIn + (maxIn - minIn) * bl;

            return lin;
        }
        //获取灯光颜色
        private Color GetLightColor(float bl)
        {
            float minCol = 1900f;//颜色
            float maxCol = 5500f;//颜色
            Color lc = UnityEngine.Mathf.CorrelatedColorTemperatureToRGB(Mathf.RoundToInt(minCol + (maxCol - minCol) * bl));
            return lc;
        }

    }


    //渲染缓存数据 
    public class RenderData
    {
        public CameraInfo camera; // 目前相机

        public List<SaveCameraInfo> savecamera; // 保存相机

        public LightInfo light;//灯光      

        public long bgid;//方案背景图片

        public RenderData()
        {
            camera = new CameraInfo();
            savecamera = new List<SaveCameraInfo>();
            light = new LightInfo();
        }

    }



    // 工程：渲染+场景/方案
    public class Project
    {
        public RenderData render;
        public SceneData scene;
        public FCL fcl;
        /// <summary>
        /// Not read by any method here.
        /// </summary>
        public int rt;

        public Project()
        {
            render = new RenderData();
        }

        /// <summary>
        /// True if the chosen source lists any negative texture ID. A non-null scene is checked on
        /// its own, even when its list is null, and fcl is consulted only when scene is null.
        /// </summary>
        public bool CheckHaveLocalCom()
        {
            if (scene != null)
            {
                var ids = scene.GetTextureID;
                if (ids != null)
                {
                    for (int i = 0; i < ids.Count; i++)
                    {
                        if (ids[i] < 0)
                            return true;
                    }
                }
            }
            else if (fcl != null)
            {
                var ids = fcl.textureIDs;
                if (ids != null)
                {
                    for (int i = 0; i < ids.Count; i++)
                    {
                        if (ids[i] < 0)
                            return true;
                    }
                }
            }
            return false;
        }
        //模型贴图ID
        public List<long> GetTextureID
        {
            get
            {
                // Example: scene null, fcl.textureIDs [5, 7] and bgid 12 give [5, 7, 12]. The
                // background ID is added even when it is 0.
                List<long> ids = new List<long>();
                if (scene != null)
                    ids = scene.GetTextureID;
                else if (fcl != null)
                    ids.AddRange(fcl.textureIDs);
                // The background ID is appended to a list of this read's own, so the scene's and
                // fcl's lists are left as they are.
                if (render != null)
                    ids.Add(render.bgid);
                return ids;
            }
        }
        //模型ID
        public List<long> GetComponentID
        {
            get
            {
                // Returns the list that scene or fcl gives without copying it here, or a new empty
                // list when both are null. The background ID is not included.
                List<long> ids = new List<long>();
                if (scene != null)
                    ids = scene.GetComponentID;
                else if (fcl != null)
                    ids = fcl.componentIDs;
                return ids;
            }
        }

    }


    /// <summary>
    /// Flat record of an output resolution and a camera position, taken from a Vector2Int and a
    /// Vector3.
    /// </summary>
    public class SettingsClass
    {
        public int resolutionx;
        public int resolutiony;
        public float cameraX;
        public float cameraY;
        public float cameraZ;

        public SettingsClass()
        {

        }

        public SettingsClass(Vector2Int resolution, Vector3 pos)
        {
            resolutionx = resolution.x;
            resolutiony = resolution.y;
            cameraX = pos.x;
            cameraY = pos.y;
            cameraZ = pos.z;
        }

    }

    /// <summary>
    /// Width and height pair; in this namespace it shadows UnityEngine.Resolution.
    /// </summary>
    public class Resolution
    {
        public int width;
        public int height;

        public Resolution(int _w, int _h)
        {
            width = _w;
            height = _h;
        }

    }


}
