/*
 * Shows an imported image as a semi-transparent floor plane under the scene and lets the user
 * calibrate its scale with a draggable baseline, then hands it to hand drawing or automatic
 * house-type recognition. The panel moves through three states: free, cut (the user crops the
 * image in tex_cut) and setblc (the cropped image is laid out and the baseline is adjusted). The
 * nested DituClass owns the textured quad, the baseline endpoints on the XZ plane and the current
 * scale, while the MonoBehaviour maps pointer input and UI widgets onto it. Entering a real
 * baseline length rescales the quad, and CallBack then fires ActionDrawByHand or runs recognition
 * and fires ActionAutoImgDistinguish before hiding the panel. InitUI is re-run after every change
 * to resync buttons, the baseline overlay, the slider and the input.
 */
using MediationHouse;
using VelviTra;
using VelviTra.HouseTypeRecognition;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Expects every serialized field to be assigned, because InitEvent runs in Awake and binds
/// listeners on all of them with no null checks.
/// </summary>
public class HouseDituManager : MonoBehaviour
{
    /// <summary>
    /// free shows the import and draw buttons, cut shows the cropping view, and setblc shows the
    /// baseline overlay with its confirm button.
    /// </summary>
    private enum State { free, cut, setblc }
    /// <summary>
    /// Chooses what CallBack does once the baseline is set: e_hand hands off to drawing by hand,
    /// and e_aotu runs image recognition on the texture.
    /// </summary>
    private enum State_Draw { e_hand, e_aotu }
    /// <summary>
    /// Holds the floor image and its baseline in world space, where only x and z matter; the quad
    /// and its material are created lazily by Check and destroyed by Clear.
    /// </summary>
    class DituClass
    {
        public const float default_max_length = 10;
        public const float default_real_length = 2;
        public GameObject obj { get; protected set; }
        public MeshFilter meshf { get; protected set; }
        public MeshRenderer meshr { get; protected set; }
        public Material mat { get; protected set; }
        Texture2D tex;
        /// <summary>
        /// Baseline endpoints, always kept at height 0; they start at (-1,0,0) and (1,0,0), which
        /// gives a baseline 2 units long.
        /// </summary>
        public Vector3 left { get; private set; }
        public Vector3 right { get; private set; }
        public float alpha { get; private set; } = 0.5f;
        /// <summary>
        /// Cached XZ distance between left and right, refreshed by TakeRealLength whenever an
        /// endpoint is set; SetCenter and SetRealLength leave it unchanged.
        /// </summary>
        public float real_length { get; private set; }
        /// <summary>
        /// Pixel size of the last texture, starting at 1 so the aspect ratio is defined before any
        /// image arrives.
        /// </summary>
        private float tex_width = 1, tex_height = 1;
        /// <summary>
        /// World length of the quad's longer side; SetRealLength multiplies it, and ResetMaxSize
        /// puts it back to 10.
        /// </summary>
        float curent_max_length = default_max_length;
        /// <summary>
        /// World scale of the quad along x and z, worked out by TakeDituSize and read by
        /// GetHoriaontalTexRealSizeMM.
        /// </summary>
        float real_horizontal = 1;
        float real_vertical = 1;
        public DituClass()
        {
            Reset();
        }
        /// <summary>
        /// Creates only the missing pieces, so it can run before every texture or alpha change: a
        /// GameObject lifted 0.02 above the floor, a transparent unlit material at the current
        /// alpha, a unit quad mesh and a renderer that uses the material.
        /// </summary>
        private void Check()
        {
            if (obj == null)
            {
                obj = new GameObject();
                obj.transform.position = new Vector3(0, 0.02f, 0);
            }
            if (mat == null)
            {
                mat = new Material(Shader.Find("UI/Unlit/Transparent"));
                mat.color = new Color(1, 1, 1, alpha);
            }
            if (meshf == null)
            {
                meshf = obj.AddComponent<MeshFilter>();
                if (meshf.mesh == null)
                {
                    meshf.mesh = new Mesh();
                }
                meshf.mesh.Clear();
                // The quad spans -0.5 to 0.5 on x and z, so its world size equals the localScale
                // that TakeDituSize sets; the UVs map the whole texture onto it.
                meshf.mesh.vertices = new List<Vector3>
                {
                    new Vector3(-0.5f, 0, -0.5f),
                    new Vector3(-0.5f, 0, 0.5f),
                    new Vector3(0.5f, 0, 0.5f),
                    new Vector3(0.5f, 0, -0.5f),
                }.ToArray();
                meshf.mesh.triangles = new List<int>
                {
                    0,1,2,
                    0,2,3,
                }.ToArray();
                meshf.mesh.uv = new List<Vector2>
                {
                    new Vector2(0,0),
                    new Vector2(0,1),
                    new Vector2(1,1),
                    new Vector2(1,0),
                }.ToArray();
                meshf.mesh.RecalculateBounds();
                meshf.mesh.RecalculateNormals();
                meshf.mesh.RecalculateTangents();
            }
            if (meshr == null)
            {
                meshr = obj.AddComponent<MeshRenderer>();
                meshr.material = mat;
            }
        }
        /// <summary>
        /// Restores the baseline, the default maximum length and alpha 0.5, leaving the GameObject
        /// and material as they are.
        /// </summary>
        private void Reset()
        {
            ResetBLCInfo();
            ResetMaxSize();
            alpha = 0.5f;
        }
        /// <summary>
        /// 重置基准线信息
        /// </summary>
        public void ResetBLCInfo()
        {
            // Resetting the endpoints also refreshes real_length, which becomes 2 for this default
            // pair.
            left = new Vector3(-1, 0, 0);
            right = new Vector3(1, 0, 0);
            TakeRealLength();
        }
        public void ResetMaxSize()
        {
            curent_max_length = default_max_length;
        }
        /// <summary>
        /// 获取当前长度
        /// </summary>
        private void TakeRealLength()
        {
            // Measures only in the XZ plane, so heights never change the baseline length.
            real_length = Vector2.Distance(new Vector2(left.x, left.z), new Vector2(right.x, right.z));
        }
        /// <summary>
        /// 获取底图大小
        /// </summary>
        private void TakeDituSize()
        {
            // Fits the quad to the texture's aspect ratio with its longer side equal to
            // curent_max_length; for example a 2000x1000 texture gives rate 2 and a scale of 10 by
            // 5, and a 1000x2000 texture gives rate 0.5 and a scale of 5 by 10. A zero dimension
            // is replaced by 1 so the division cannot fail.
            real_horizontal = 1;
            real_vertical = 1;
            if (tex_width == 0)
            {
                tex_width = 1;
            }
            if (tex_height == 0)
            {
                tex_height = 1;
            }
            float rate = tex_width / tex_height;
            if (rate >= 1)
            {
                real_horizontal = curent_max_length;
                real_vertical = real_horizontal / rate;
            }
            else
            {
                real_vertical = curent_max_length;
                real_horizontal = real_vertical * rate;
            }
            obj.transform.localScale = new Vector3(real_horizontal, 1f, real_vertical);
        }
        /// <summary>
        /// 获取底图
        /// </summary>
        /// <returns></returns>
        public Texture2D GetTexture()
        {
            // Returns null both before Check has made a material and after Clear has destroyed it.
            if (mat == null)
            {
                return null;
            }
            if (mat.mainTexture == null)
            {
                return null;
            }
            return mat.mainTexture as Texture2D;
        }
        /// <summary>
        /// 获取图片横向实际尺寸(mm)
        /// </summary>
        /// <returns></returns>
        public int GetHoriaontalTexRealSizeMM()
        {
            // Converts the horizontal world scale to millimetres by multiplying by 1000, so a
            // width of 15 gives 15000; CallBack passes this to recognition.
            return Mathf.RoundToInt(this.real_horizontal * 1000);
        }
        /// <summary>
        /// 设置底图信息
        /// </summary>
        /// <param name="t"></param>
        public void SetTexture(Texture2D t)
        {
            // Check runs first so the quad exists, and the scale and baseline reset even if the
            // texture is later rejected. The previous main texture is destroyed before the new one
            // is assigned, so a texture passed in is owned by this object from then on and
            // destroyed on the next SetTexture or on Clear.
            Check();
            ResetMaxSize();
            ResetBLCInfo();
            if (t == null)
            {
                return;
            }
            tex_width = t.width;
            tex_height = t.height;
            if (tex_width == 0 || tex_height == 0)
            {
                return;
            }
            if (mat == null)
            {
                return;
            }
            if (mat.mainTexture != null)
            {
                GameObject.DestroyImmediate(mat.mainTexture);
                mat.mainTexture = null;
            }
            mat.mainTexture = t;
            TakeDituSize();
        }
        /// <summary>
        /// 设置基准线左侧
        /// </summary>
        /// <param name="v"></param>
        public void SetLeft(Vector3 v)
        {
            // Height is dropped so the point lies on the floor plane.
            v = new Vector3(v.x, 0, v.z);//高度为0
            // When the new point falls within GeometryHelper.CheckEqual's 0.1 tolerance of the
            // right end, it is placed 0.1 from right along the previous left-to-right direction
            // instead, so the baseline never collapses to zero length.
            if (GeometryHelper.CheckEqual(v, new Vector3(right.x, 0, right.z), 0.1f))//重合
            {
                var tdir = left - right;
                v = right + tdir.normalized * 0.1f;
            }
            left = v;
            TakeRealLength();
        }
        /// <summary>
        /// 设置基准线右侧
        /// </summary>
        /// <param name="v"></param>
        public void SetRight(Vector3 v)
        {
            // Mirrors SetLeft: the point is flattened, then kept 0.1 away from left along the
            // previous direction if it would coincide with it.
            v = new Vector3(v.x, 0, v.z);//高度为0
            if (GeometryHelper.CheckEqual(v, new Vector3(left.x, 0, left.z), 0.1f))//重合
            {
                var tdir = right - left;
                v = left + tdir.normalized * 0.1f;
            }
            right = v;
            TakeRealLength();
        }
        /// <summary>
        /// 设置中心移动
        /// </summary>
        /// <param name="dir"></param>
        public void SetCenter(Vector3 dir)
        {
            // Moves both endpoints by the same XZ offset, so the baseline length is unchanged and
            // TakeRealLength is not needed.
            dir = new Vector3(dir.x, 0, dir.z);//高度为0
            left += dir;
            right += dir;
        }
        /// <summary>
        /// 设置透明度
        /// </summary>
        /// <param name="a"></param>
        public void SetAlpha(float a)
        {
            // Check may create the material here, so alpha can be changed before any texture is
            // set.
            Check();
            if (mat == null)
            {
                return;
            }
            alpha = a;
            mat.color = new Color(1, 1, 1, alpha);
        }
        /// <summary>
        /// 设置基准线长度
        /// </summary>
        /// <param name="f"></param>
        public bool SetRealLength(float f)
        {
            // Scales the image rather than the baseline: the ratio of the requested length to the
            // present endpoint distance multiplies curent_max_length, and TakeDituSize applies it.
            // With the default endpoints 2 apart, a request of 3 gives rate 1.5 and the maximum
            // length grows from 10 to 15. Zero input or coincident endpoints return false and
            // change nothing.
            if (f == 0)
            {
                return false;
            }
            f = Mathf.Abs(f);
            Vector2 vl = new Vector2(left.x, left.z);
            Vector2 vr = new Vector2(right.x, right.z);
            float tempres = Vector2.Distance(vl, vr);
            if (tempres == 0)
            {
                return false;
            }
            // Each call multiplies the previous maximum length, so calls compound rather than
            // restart from the default.
            float rate = f / tempres;
            float temp = curent_max_length * rate;
            curent_max_length = temp;
            TakeDituSize();
            return true;
        }
        /// <summary>
        /// 显示/隐藏底图
        /// </summary>
        /// <param name="b"></param>
        public void ShowDitu(bool b)
        {
            // Only toggles visibility, so the texture and baseline survive hiding.
            if (obj == null)
            {
                return;
            }
            obj.gameObject.SetActive(b);
        }
        /// <summary>
        /// 清理
        /// </summary>
        public void Clear()
        {
            // Tears down in order: texture, material, components, then the GameObject. Each
            // reference is set to null so a later SetTexture or SetAlpha rebuilds them through
            // Check.
            if (mat != null)
            {
                if (mat.mainTexture != null)
                {
                    GameObject.DestroyImmediate(mat.mainTexture);
                    mat.mainTexture = null;
                }
                GameObject.DestroyImmediate(mat);
                mat = null;
            }
            if (meshf != null)
            {
                GameObject.DestroyImmediate(meshf);
                meshf = null;
            }
            if (meshr != null)
            {
                GameObject.DestroyImmediate(meshr);
                meshr = null;
            }
            if (obj != null)
            {
                GameObject.DestroyImmediate(obj);
                obj = null;
            }
            // The baseline, scale and alpha return to their defaults, but tex_width and tex_height
            // keep the last image size.
            Reset();
        }
        /// <summary>
        /// 获取绘制线段
        /// </summary>
        /// <param name="camerabase"></param>
        /// <param name="offset_sp"></param>
        /// <returns></returns>
        public List<List<Vector2>> GetDrawLines(CameraBase camerabase, int offset_sp)
        {
            // Builds the baseline marker as seven two-point segments in the camera's world space:
            // the main line, a perpendicular tick at each end, and two 45-degree strokes at each
            // end. Returns null if no camera is given.
            if (camerabase == null)
            {
                return null;
            }
            // World coordinates are multiplied by 1000 before they are projected through
            // camerabase.
            Vector2 vl = new Vector2(left.x, left.z) * 1000;
            Vector2 vr = new Vector2(right.x, right.z) * 1000;
            Vector2 vl2 = camerabase.WorldToScreenPoint_Orthographic(vl);
            Vector2 vr2 = camerabase.WorldToScreenPoint_Orthographic(vr);
            Vector2 dir = (vr2 - vl2);
            dir.Normalize();
            // Both ends are shifted sideways by offset_sp screen units along the line's -90-degree
            // normal, so the marker sits beside the baseline instead of on it.
            var dir2 = GeometryHelper.Rotate(dir, -90);
            dir2.Normalize();
            var temp_left = vl2 + dir2.normalized * offset_sp;
            var temp_right = vr2 + dir2.normalized * offset_sp;
            vl = temp_left;
            vr = temp_right;
            Vector2 lx1 = vl, lx2 = vr;
            Vector2 lx_dir = lx2 - lx1;
            lx_dir.Normalize();
            var hz_dir = GeometryHelper.Rotate(lx_dir, -90);
            hz_dir.Normalize();
            var dir_45 = GeometryHelper.Rotate(lx_dir, 45);
            dir_45.Normalize();
            var dir_m45 = GeometryHelper.Rotate(lx_dir, -45);
            dir_m45.Normalize();
            float length_hz_1 = 0;
            var real_lx1 = lx1 + hz_dir * length_hz_1;
            var real_lx2 = lx2 + hz_dir * length_hz_1;
            // Screen-space sizes: end ticks are 70 long, split 35 on each side of the end, and
            // each angled stroke is 20 long (half of 40).
            float length_lx = 40;
            float length_middle = 70;
            var lx1_left = real_lx1 + hz_dir * length_middle * 0.5f;
            var lx1_right = real_lx1 - hz_dir * length_middle * 0.5f;
            var lx2_left = real_lx2 + hz_dir * length_middle * 0.5f;
            var lx2_right = real_lx2 - hz_dir * length_middle * 0.5f;
            // At the left end the 45-degree strokes are added and at the right end they are
            // subtracted, so at both ends they point back along the line toward its middle.
            return new List<List<Vector2>>
            {
                new List<Vector2>{camerabase.ScreenToWorldPoint_Orthographic(real_lx1,0),camerabase.ScreenToWorldPoint_Orthographic(real_lx2,0) },
                new List<Vector2>{camerabase.ScreenToWorldPoint_Orthographic(lx1_left,0),camerabase.ScreenToWorldPoint_Orthographic(lx1_right,0) },
                new List<Vector2>{camerabase.ScreenToWorldPoint_Orthographic(lx2_left,0),camerabase.ScreenToWorldPoint_Orthographic(lx2_right,0) },
                new List<Vector2>{camerabase.ScreenToWorldPoint_Orthographic(real_lx1,0),camerabase.ScreenToWorldPoint_Orthographic(real_lx1+dir_m45*length_lx*0.5f,0) },
                new List<Vector2>{camerabase.ScreenToWorldPoint_Orthographic(real_lx1,0),camerabase.ScreenToWorldPoint_Orthographic(real_lx1+dir_45*length_lx*0.5f,0) },
                new List<Vector2>{camerabase.ScreenToWorldPoint_Orthographic(real_lx2,0),camerabase.ScreenToWorldPoint_Orthographic(real_lx2-dir_45*length_lx*0.5f,0) },
                new List<Vector2>{camerabase.ScreenToWorldPoint_Orthographic(real_lx2,0),camerabase.ScreenToWorldPoint_Orthographic(real_lx2-dir_m45*length_lx*0.5f,0) },
            };
        }
    }
    /// <summary>
    /// Outgoing events: panel shown or hidden, recognized house, switch to drawing by hand, request
    /// to clear the current house, and the observer shown or hidden at a screen position during
    /// drags. OnDestroy clears all of them.
    /// </summary>
    public Action<bool> ActionInDiTu;
    public Action<MHouse> ActionAutoImgDistinguish;
    public Action ActionDrawByHand;
    public Action ActionDituClearHouse;
    public Action<bool, Vector2?> ActionDituObserveShowHide;

    /// <summary>
    /// Null until a cropped image is applied in RunBLC, and set back to null by OnClickClear;
    /// CheckHaveData reports this.
    /// </summary>
    DituClass data;
    State state;

    [SerializeField]
    private Button btn_close;
    [SerializeField]
    private Button btn_daoru;
    [SerializeField]
    private Button btn_clear;
    [SerializeField]
    private Button btn_hand_draw;
    [SerializeField]
    private Button btn_aotu_photo;
    [SerializeField]
    private Slider slider_alpha;
    [SerializeField]
    private Button btn_setblc_ok;
    [SerializeField]
    private InputField input_size;

    [SerializeField]
    private RectTransform uievent_rect;
    [SerializeField]
    private UIInputEvent uievent;
    [SerializeField]
    private UIInputEvent uievent_left;
    [SerializeField]
    private UIInputEvent uievent_right;
    [SerializeField]
    private TextureClipperView tex_cut;
    [SerializeField]
    private GameObject obj_tbd;
    [SerializeField]
    private GameObject obj_blc;
    [SerializeField]
    private GameObject obj_menu_btns;

    /// <summary>
    /// Camera and draw controller are supplied by Open, so uicmera must not be used before the
    /// first Open.
    /// </summary>
    Camera uicmera;
    DrawObjCtrl doctrl;
    bool b_init_ok;
    /// <summary>
    /// Set while the matching handle is being dragged and cleared on release; the observer is
    /// hidden only after all three are clear.
    /// </summary>
    bool b_drag_center;
    bool b_drag_left;
    bool b_drag_right;
    /// <summary>
    /// World position of the previous pointer sample for a center drag; it is null between presses,
    /// and a center drag does nothing until a press sets it.
    /// </summary>
    Vector3? prve_pos;
    /// <summary>
    /// Snap threshold in screen pixels used when dragging an endpoint.
    /// </summary>
    int xf_sp = 15;
    /// <summary>
    /// Accepted baseline length range, in the same units as the input field, which is parsed and
    /// divided by 1000 before it reaches SetRealLength.
    /// </summary>
    const int xf_min = 200;
    const int xf_max = 50000;
    State_Draw state_draw;
    bool b_show;
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        // Drops subscribers and destroys the quad, material and texture so nothing outlives the
        // panel.
        ActionInDiTu = null;
        ActionAutoImgDistinguish = null;
        ActionDrawByHand = null;
        ActionDituClearHouse = null;
        ActionDituObserveShowHide = null;
        if (data != null)
        {
            data.Clear();
            data = null;
        }
    }
    /// <summary>
    /// 初始化UI
    /// </summary>
    void InitUI()
    {
        // b_init_ok stays false while widgets are refreshed, so that setting the slider or input
        // here does not come back through OnChangeValueAlpha or onEndEditInput as user input.
        b_init_ok = false;

        Show();
        InitShowHideObj();
        InitBLC();
        InitAlphaSlider();
        InitInput();

        b_init_ok = true;
    }
    /// <summary>
    /// 初始化隐藏物体
    /// </summary>
    private void InitShowHideObj()
    {
        // Shows and hides widgets for each state; for example the clear button is hidden only
        // while cropping, and the import and draw buttons are hidden only while the baseline is
        // being set.
        switch (state)
        {
            case State.free:
                btn_daoru.gameObject.SetActive(true);
                btn_clear.gameObject.SetActive(true);
                btn_aotu_photo.gameObject.SetActive(true);
                btn_hand_draw.gameObject.SetActive(true);
                obj_tbd.gameObject.SetActive(true);
                obj_blc.gameObject.SetActive(false);
                obj_menu_btns.SetActive(true);
                tex_cut.gameObject.SetActive(false);
                btn_setblc_ok.gameObject.SetActive(false);
                break;
            case State.cut:
                btn_daoru.gameObject.SetActive(true);
                btn_clear.gameObject.SetActive(false);
                btn_aotu_photo.gameObject.SetActive(true);
                btn_hand_draw.gameObject.SetActive(true);
                obj_tbd.gameObject.SetActive(false);
                obj_blc.gameObject.SetActive(false);
                obj_menu_btns.SetActive(true);
                tex_cut.gameObject.SetActive(true);
                btn_setblc_ok.gameObject.SetActive(false);
                break;
            case State.setblc:
                btn_daoru.gameObject.SetActive(false);
                btn_clear.gameObject.SetActive(true);
                btn_aotu_photo.gameObject.SetActive(false);
                btn_hand_draw.gameObject.SetActive(false);
                obj_tbd.gameObject.SetActive(true);
                obj_blc.gameObject.SetActive(true);
                obj_menu_btns.SetActive(true);
                tex_cut.gameObject.SetActive(false);
                btn_setblc_ok.gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// 初始化图片位置
    /// </summary>
    private void InitBLC()
    {
        // Lays the rotated overlay rect over the baseline, and only in setblc. The endpoints are
        // projected to screen pixels, then mapped by CoverScreenPos to 1920x1080 reference units.
        if (data == null)
        {
            return;
        }
        if (state != State.setblc)
        {
            return;
        }
        Vector3 lpos = uicmera.WorldToScreenPoint(data.left);
        Vector3 rpos = uicmera.WorldToScreenPoint(data.right);
        var p1 = CoverScreenPos(new Vector2(lpos.x, lpos.y));
        var p2 = CoverScreenPos(new Vector2(rpos.x, rpos.y));
        float dis = Vector2.Distance(p1, p2);
        // The rect's width becomes the on-screen baseline length, its center becomes the midpoint,
        // and its z rotation becomes the angle from +x to the left-to-right direction.
        uievent_rect.sizeDelta = new Vector2(dis, uievent_rect.sizeDelta.y);
        uievent_rect.anchoredPosition = (p1 + p2) * 0.5f;
        Vector2 tempdir = p2 - p1;
        float angle = GeometryHelper.AngleFromTo(new Vector2(1, 0), tempdir);
        uievent_rect.eulerAngles = new Vector3(0, 0, angle);
        // Resets the input's world rotation so the length field stays upright while its parent
        // rect is rotated.
        input_size.transform.eulerAngles = Vector3.zero;
    }
    /// <summary>
    /// 初始化透明度滑动条
    /// </summary>
    private void InitAlphaSlider()
    {
        if (data == null)
        {
            return;
        }
        slider_alpha.value = data.alpha;
    }
    /// <summary>
    /// 初始化input数值
    /// </summary>
    private void InitInput()
    {
        if (data == null)
        {
            return;
        }
        // Shows the endpoint distance times 1000, so the default length of 2 appears as 2000.
        input_size.text = Mathf.RoundToInt(data.real_length * 1000).ToString();
    }
    /// <summary>
    /// 坐标转换
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    private static Vector2 CoverScreenPos(Vector2 pos)
    {
        // Maps screen pixels to 1920x1080 reference units. x is divided by the width ratio, and y
        // is divided by the height ratio, then multiplied by 16:9 over the screen's aspect. At
        // 1280x720 both ratios are 2/3 and the aspect factor is 1, so (640,360) becomes (960,540).
        float rate = 16 * 1f / 9;
        float now_rate = Screen.width * 1f / Screen.height;
        float rww = Screen.width / 1920f;
        float rhh = Screen.height / 1080f;
        float x = pos.x / rww;
        float y = pos.y / rhh;
        y *= (rate / now_rate);
        return new Vector2(x, y);
    }
    /// <summary>
    /// 绑定事件
    /// </summary>
    void InitEvent()
    {
        // Runs once from Awake; the drag, down and up handlers are shared by mouse and
        // single-touch input.
        btn_close.onClick.AddListener(OnClickClose);
        btn_daoru.onClick.AddListener(OnClickDaoRu);
        btn_clear.onClick.AddListener(OnClickClear);
        btn_aotu_photo.onClick.AddListener(OnClickAotuPhoto);
        btn_hand_draw.onClick.AddListener(OnClickHandDraw);
        slider_alpha.onValueChanged.AddListener(OnChangeValueAlpha);
        btn_setblc_ok.onClick.AddListener(OnClickSetBLCOK);
        input_size.onEndEdit.AddListener(onEndEditInput);

        // Only the center area gets a down handler, because only the center drag works from deltas
        // of prve_pos; endpoint drags use the absolute pointer position.
        uievent.ActionTouchOneDrag = ActionTouchOneDragCenter;
        uievent_left.ActionTouchOneDrag = ActionTouchOneDragLeft;
        uievent_right.ActionTouchOneDrag = ActionTouchOneDragRight;

        uievent.ActionMouseLeftDrag = ActionTouchOneDragCenter;
        uievent_left.ActionMouseLeftDrag = ActionTouchOneDragLeft;
        uievent_right.ActionMouseLeftDrag = ActionTouchOneDragRight;

        uievent.ActionMouseLeftDown = ActionMouseLeftDownCenter;
        uievent.ActionTouchOneDown = ActionMouseLeftDownCenter;
        uievent.ActionMouseLeftUp = ActionMouseLeftUpCenter;
        uievent.ActionTouchOneUp = ActionMouseLeftUpCenter;

        uievent_left.ActionMouseLeftUp = ActionMouseLeftUpLeft;
        uievent_left.ActionTouchOneUp = ActionMouseLeftUpLeft;

        uievent_right.ActionMouseLeftUp = ActionMouseLeftUpRight;
        uievent_right.ActionTouchOneUp = ActionMouseLeftUpRight;
    }
    private void ActionMouseLeftDownCenter(PointerEventData eventData, List<int> touch_ids)
    {
        // Stores the press point in world space so the first drag sample can produce a delta.
        var p = GetMousePos(eventData, touch_ids);
        if (!p.HasValue)
        {
            return;
        }
        var v = uicmera.ScreenToWorldPoint(p.Value);
        this.prve_pos = v;
    }
    private void ActionMouseLeftUpCenter(PointerEventData eventData, List<int> touch_ids)
    {
        // Releasing ends this drag; the observer is told to hide only when no other handle is
        // still dragging.
        this.prve_pos = null;
        b_drag_center = false;
        if (this.CheckUpAll())
        {
            ActionDituObserveShowHide(false, null);
        }
    }
    private void ActionMouseLeftUpLeft(PointerEventData eventData, List<int> touch_ids)
    {
        this.prve_pos = null;
        b_drag_left = false;
        if (this.CheckUpAll())
        {
            ActionDituObserveShowHide(false, null);
        }
    }
    private void ActionMouseLeftUpRight(PointerEventData eventData, List<int> touch_ids)
    {
        this.prve_pos = null;
        b_drag_right = false;
        if (this.CheckUpAll())
        {
            ActionDituObserveShowHide?.Invoke(false, null);
        }
    }
    private bool CheckUpAll()
    {
        return !b_drag_center && !b_drag_left && !b_drag_right;
    }
    private Vector3? GetMousePos(PointerEventData eventData, List<int> touch_ids)
    {
        // Null touch lists and multi-touch gestures are ignored, so pinches never move the
        // baseline.
        if (touch_ids == null || touch_ids.Count >= 2)
        {
            return null;
        }
        var p = eventData.position;
        return new Vector3(p.x, p.y, 0);
    }
    private void ActionTouchOneDragCenter(PointerEventData eventData, List<int> touch_ids)
    {
        // The flag is set even when the move is ignored, so the release handler still clears it.
        b_drag_center = true;
        if (!this.prve_pos.HasValue)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        var p = GetMousePos(eventData, touch_ids);
        if (!p.HasValue)
        {
            return;
        }
        var v = uicmera.ScreenToWorldPoint(p.Value);
        // Moves the whole baseline by the world delta since the last sample, refreshes the
        // overlay, then makes this sample the new reference.
        data.SetCenter(v - this.prve_pos.Value);
        InitUI();
        this.prve_pos = v;
        ActionDituObserveShowHide?.Invoke(true, new Vector2(p.Value.x, p.Value.y));
    }
    private void ActionTouchOneDragLeft(PointerEventData eventData, List<int> touch_ids)
    {
        b_drag_left = true;
        if (data == null)
        {
            return;
        }
        var p = GetMousePos(eventData, touch_ids);
        if (!p.HasValue)
        {
            return;
        }
        // Snaps each axis to the right endpoint's screen position when within xf_sp pixels. For
        // example, a pointer at (503,210) with the right end at (500,400) gives x = 500 and a
        // vertical baseline.
        var p_right = uicmera.WorldToScreenPoint(data.right);
        float x = p.Value.x;
        float y = p.Value.y;
        if (Mathf.Abs(x - p_right.x) < xf_sp)
        {
            x = p_right.x;
        }
        if (Mathf.Abs(y - p_right.y) < xf_sp)
        {
            y = p_right.y;

        }
        // The position is converted with z = 0 after snapping, so the snapped screen point decides
        // the new world endpoint.
        var v = uicmera.ScreenToWorldPoint(new Vector3(x, y, 0));
        data.SetLeft(v);
        InitUI();
        ActionDituObserveShowHide?.Invoke(true, new Vector2(p.Value.x, p.Value.y));
    }
    private void ActionTouchOneDragRight(PointerEventData eventData, List<int> touch_ids)
    {
        b_drag_right = true;
        if (data == null)
        {
            return;
        }
        var p = GetMousePos(eventData, touch_ids);
        if (!p.HasValue)
        {
            return;
        }
        var p_left = uicmera.WorldToScreenPoint(data.left);
        float x = p.Value.x;
        float y = p.Value.y;
        if (Mathf.Abs(x - p_left.x) < xf_sp)
        {
            x = p_left.x;
        }
        if (Mathf.Abs(y - p_left.y) < xf_sp)
        {
            y = p_left.y;
        }
        var v = uicmera.ScreenToWorldPoint(new Vector3(x, y, 0));
        data.SetRight(v);
        InitUI();
        ActionDituObserveShowHide?.Invoke(true, new Vector2(p.Value.x, p.Value.y));
    }
    private void onEndEditInput(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        // Input is trimmed, parsed as an integer and made positive before the range check.
        StringHelper.SubString(ref s, 5);
        int res = 0;
        if (!int.TryParse(s, out res))
        {
            return;
        }
        // Values outside 200 to 50000 restore the displayed length and show an alert with both
        // bounds; otherwise, for example, 3000 becomes 3 world units for SetRealLength.
        res = Mathf.Abs(res);
        if (res == 0 || res < xf_min || res > xf_max)
        {
            InitInput();
            SceneInterfaceFunHelper.UI.AlertText("157", xf_min.ToString(), xf_max.ToString(), 2f);
            return;
        }
        // CallBack runs only when the scale was really applied.
        if (data.SetRealLength(res / 1000f))
        {
            CallBack();
        }
    }
    /// <summary>
    /// 回调函数
    /// </summary>
    private void CallBack()
    {
        // Finishes the baseline step according to the mode chosen when drawing or recognition was
        // clicked.
        switch (state_draw)
        {
            case State_Draw.e_hand:
                ActionDrawByHand?.Invoke();
                break;
            case State_Draw.e_aotu:
                // In recognition mode a missing texture or a zero width returns early, and the
                // panel then stays open because Hide is skipped.
                if (data == null)
                {
                    return;
                }
                var texture = data.GetTexture();
                if (texture == null)
                {
                    return;
                }
                int temp_size = data.GetHoriaontalTexRealSizeMM();
                if (temp_size == 0)
                {
                    return;
                }
                // Recognition receives the cropped texture and its calibrated horizontal size in
                // millimetres, and its result is forwarded through ActionAutoImgDistinguish.
                MHouse house = HouseTypeIdentificationView.Identficate(texture, temp_size);
                ActionAutoImgDistinguish?.Invoke(house);
                break;
        }
        // Hiding also fires ActionInDiTu(false).
        Hide();
    }
    /// <summary>
    /// 点击关闭
    /// </summary>
    private void OnClickClose()
    {
        Hide();
    }
    /// <summary>
    /// 点击导入图片
    /// </summary>
    private void OnClickDaoRu()
    {
        OpenPic();
    }
    /// <summary>
    /// 点击清空
    /// </summary>
    private void OnClickClear()
    {
        if (data == null)
        {
            return;
        }
        // Destroys the quad and texture and drops data, so a later Open without a picture returns
        // early.
        data.Clear();
        data = null;
        Hide();
    }
    /// <summary>
    /// 检查场景是否为空
    /// </summary>
    /// <returns></returns>
    private bool CheckSceneIsEmpty()
    {
        // The scene counts as non-empty if the draw manager holds content or the active model
        // viewer has any model groups.
        if (doctrl != null && doctrl.mng != null && !doctrl.mng.CheckIsEmpty())
        {
            return false;
        }
        if (!ModelViewer.ActivateModelViewer.modelCtrl.IsZeroModelGroups())
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 检查底图
    /// </summary>
    /// <returns></returns>
    private bool CheckDituIsEmpty()
    {
        // An existing data object without a texture still counts as empty.
        if (data != null && data.GetTexture() != null)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 点击自动识图
    /// </summary>
    private void OnClickAotuPhoto()
    {
        RunBLCCheck(State_Draw.e_aotu);
    }
    /// <summary>
    /// 点击手动绘制
    /// </summary>
    private void OnClickHandDraw()
    {
        RunBLCCheck(State_Draw.e_hand);
    }
    /// <summary>
    /// 调整基准线前检查
    /// </summary>
    private void RunBLCCheck(State_Draw s)
    {
        // Asks for confirmation when applying the crop would replace existing scene content, or
        // would replace an existing image while the cropping view is open.
        bool scene_empty = CheckSceneIsEmpty();
        bool ditu_empty = CheckDituIsEmpty();
        bool b_tex_cut = tex_cut.gameObject.activeSelf;
        bool b_clear_scene = !scene_empty;
        bool b_reload_ditu = !ditu_empty && b_tex_cut;
        // With nothing to replace, the baseline step starts immediately.
        if (!b_clear_scene && !b_reload_ditu)//不清场景，不清底图
        {
            RunBLC(s);
            return;
        }
        string code = "154";
        if (b_clear_scene && b_reload_ditu)
        {
            code = "154";
        }
        else if (b_clear_scene)
        {
            code = "156";
        }
        else if (b_reload_ditu)
        {
            code = "155";
        }
        // The chosen code is resolved to localized text for the confirm dialog, and RunBLC runs
        // only if the user confirms.
        UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
        {
            obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(code),
            (b) =>
            {
                if (b)
                {
                    RunBLC(s);
                }
            });
        });
    }
    private void RunBLC(State_Draw s)
    {
        // Subscribers are asked to clear the current house before the cropped image is fetched, so
        // this happens even when no cropped image is returned.
        ActionDituClearHouse?.Invoke();
        Texture2D temp_tex = tex_cut.GetCuttedPic();
        if (temp_tex == null)
        {
            return;
        }
        // Creates data if needed; SetTexture resets the baseline and scale for the new image.
        SetTexture(temp_tex);
        data.ResetBLCInfo();
        state_draw = s;
        // The draw mode and setblc must be set before InitUI so the overlay and confirm button
        // appear for the new baseline.
        state = State.setblc;
        data.ResetBLCInfo();
        InitUI();
    }
    private void OnChangeValueAlpha(float a)
    {
        // Ignores the value set by InitAlphaSlider during InitUI.
        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        data.SetAlpha(a);
    }
    private void OnClickSetBLCOK()
    {
        // Confirms the baseline at its current scale without reading the input field.
        CallBack();
    }

    /// <summary>
    /// 设置底图
    /// </summary>
    /// <param name="t"></param>
    private void SetTexture(Texture2D t)
    {
        // A null texture leaves any existing data untouched.
        if (t == null)
        {
            return;
        }
        if (data == null)
        {
            data = new DituClass();
        }
        data.SetTexture(t);
    }
    /// <summary>
    /// 显示本体
    /// </summary>
    private void Show()
    {
        // b_show controls whether UpdateOnCameraChange refreshes the overlay.
        b_show = true;
        CallBackActionInDiTu(true);
        gameObject.SetActive(true);
    }
    /// <summary>
    /// 隐藏本体
    /// </summary>
    private void Hide()
    {
        b_show = false;
        CallBackActionInDiTu(false);
        gameObject.SetActive(false);
    }
    private void SetCutTexture(Texture2D pic)
    {
        if (pic == null)
        {
            return;
        }
        // Loads the picture into the cropping view and switches to the cut state.
        tex_cut.Init(pic);
        state = State.cut;
        InitUI();
    }
    private void OpenPic()
    {
        // Asks the platform SDK for a photo; a null result closes the panel, otherwise cropping
        // starts.
        SDKCall.instance.CallPhoto((pic) =>
        {
            if (pic != null)
            {
                SetCutTexture(pic);
            }
            else
            {
                Hide();
            }
        }, true);
    }
    /// <summary>
    /// 界面打开
    /// </summary>
    /// <param name="uicmera"></param>
    /// <param name="doctrl"></param>
    /// <param name="pic"></param>
    public void Open(Camera uicmera, DrawObjCtrl doctrl, Texture2D pic)
    {
        // Opens straight into cropping with the given picture; a null picture leaves the panel
        // closed and the camera unset.
        if (pic == null)
        {
            return;
        }
        Show();
        this.uicmera = uicmera;
        this.doctrl = doctrl;
        this.state = State.free;
        this.state_draw = State_Draw.e_hand;
        InitUI();
        SetCutTexture(pic);
    }
    /// <summary>
    /// 界面打开
    /// </summary>
    /// <param name="uicmera"></param>
    /// <param name="doctrl"></param>
    public void Open(Camera uicmera, DrawObjCtrl doctrl)
    {
        // Reopens with the existing image and baseline in the free state; without data nothing
        // happens.
        if (!this.CheckHaveData())
        {
            return;
        }
        Show();
        this.uicmera = uicmera;
        this.doctrl = doctrl;
        this.state = State.free;
        this.state_draw = State_Draw.e_hand;
        InitUI();
    }
    /// <summary>
    /// 是否有已绘制数据
    /// </summary>
    /// <returns></returns>
    public bool CheckHaveData()
    {
        return data != null;
    }
    /// <summary>
    /// 显示/隐藏底图
    /// </summary>
    /// <param name="b"></param>
    public void ShowDitu(bool b)
    {
        if (data == null)
        {
            return;
        }
        data.ShowDitu(b);
    }
    /// <summary>
    /// 相机发生改变时刷新
    /// </summary>
    public void UpdateOnCameraChange()
    {
        // The overlay follows the baseline only while the panel is shown, because InitBLC
        // reprojects the endpoints through uicmera.
        if (!b_show)
        {
            return;
        }
        InitUI();
    }
    public List<List<Vector2>> GetDrawLines(CameraBase camerabase, int offset_sp)
    {
        if (data == null)
        {
            return null;
        }
        // The marker lines exist only while the baseline is being set.
        if (state != State.setblc)
        {
            return null;
        }
        return data.GetDrawLines(camerabase, offset_sp);
    }
    private void CallBackActionInDiTu(bool b)
    {
        // Reports only the panel's visibility; Show and Hide call this before changing the
        // GameObject's active state.
        ActionInDiTu?.Invoke(b);
    }
}
