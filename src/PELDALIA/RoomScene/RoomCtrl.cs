/*
 * Controls a room's walls: on Awake it marks its own group and each child side group as 墙体 and
 * moves their ModelAttrModifier objects to the "Wall" layer. Every frame CheckWall compares the
 * active model camera's world position with each side found by name (Front, Behind, Up, Down,
 * Left, Right). SetWallSide then shows or hides that side and, for the four upright sides, the
 * child components that lie past it. SetWallConfig assigns default texture IDs, and ResetPosition
 * puts the room back at a fixed local offset.
 */
namespace PELDALIA.RoomScene
{
    using System.Collections.Generic;
    using UnityEngine;

    public class RoomCtrl : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy.
        /// </summary>
        public static RoomCtrl Instance;

        public ModelGroupCtl mgc;

        private LayerMask wallMask = 4096;//墙体层
        /// <summary>
        /// Filled in Awake from mgc's child groups; GetWallSide finds sides here by GameObject
        /// name.
        /// </summary>
        public List<ModelGroupCtl> sideList = new List<ModelGroupCtl>();//墙面
        /// <summary>
        /// Lists of components per side; OnDestroyComponent removes a destroyed component from each
        /// list that holds it.
        /// </summary>
        private Dictionary<WallSide, List<ModelGroupCtl>> componentDic = new Dictionary<WallSide, List<ModelGroupCtl>>();


        void Awake()
        {
            Instance = this;
            // A ModelGroupCtl must be on the same GameObject, or the next line throws.
            mgc = GetComponent<ModelGroupCtl>();
            mgc.componentType = ModelClass.ComponentType.墙体;

            sideList.AddRange(mgc.GetChildsComponent<ModelGroupCtl>(false, true));
            for (int i = 0; i < sideList.Count; i++)
            {
                sideList[i].componentType = ModelClass.ComponentType.墙体;

                // Without the includeInactive flag, children inactive at this point keep their
                // current layer.
                ModelAttrModifier[] attr = sideList[i].GetComponentsInChildren<ModelAttrModifier>();
                foreach (ModelAttrModifier attrModifier in attr)
                {
                    attrModifier.gameObject.layer = LayerMask.NameToLayer("Wall");
                }
            }
        }

        public void Init(long componentID)
        {
            // The ID is written only when mgc is already cached; the re-fetch below does not write
            // it.
            if (null != mgc)
            {
                mgc.componentId = componentID;
            }
            mgc = GetComponent<ModelGroupCtl>();
            mgc.componentType = ModelClass.ComponentType.墙体;
        }

        private void OnDestroyComponent(ModelGroupCtl com)
        {

            foreach (KeyValuePair<WallSide, List<ModelGroupCtl>> keyValue in componentDic)
            {
                List<ModelGroupCtl> temList = keyValue.Value;
                // Remove takes out only the first occurrence in each list.
                if (temList.Contains(com))
                {
                    temList.Remove(com);
                }
            }
        }

        void OnDestroy()
        {
            Instance = null;
        }


        public void SetWallConfig()
        {
            // Includes inactive children, unlike the search in Awake.
            ModelAttrModifier[] attr = transform.GetComponentsInChildren<ModelAttrModifier>(true);
            Debug.Log("设置纹理ID");
            for (int i = 0; i < attr.Length; i++)
            {
                // Only unset IDs (0) on changeable parts are filled; a parent named "Down" gets
                // one ID and every other parent the other.
                if (attr[i].TextrueID == 0 && attr[i].canChangeTexture)
                {
                    if (attr[i].transform.parent.name == "Up")
                    {
                        attr[i].TextrueID = 5158;
                    }
                    else if (attr[i].transform.parent.name == "Down")
                    {
                        attr[i].TextrueID = 2237;
                    }
                    else
                    {
                        attr[i].TextrueID = 5158;
                    }
                }
            }
        }

        public void Update()
        {
            CheckWall();
        }

        public void CheckWall()
        {
            // When no active viewer or camera exists the frame is skipped and visibility stays as
            // it was.
            if (ModelViewer.ActivateModelViewer != null && ModelViewer.ActivateModelViewer.cameraCtrl != null && ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera != null)
            {
                Vector3 cameraPoint = ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.transform.position;//相机世界位置

                //Front
                ModelGroupCtl wallTemp = GetWallSide(WallSide.Front);
                if (wallTemp != null)
                {
                    // Each side is shown only while the camera is beyond its position on that
                    // axis, e.g. a Front wall at z = 5 shows with the camera at z = 8 and hides at
                    // z = 2.
                    SetWallSide(wallTemp, WallSide.Front, cameraPoint.z > wallTemp.GetPositon().z);
                }
                //Behind
                wallTemp = GetWallSide(WallSide.Behind);
                if (wallTemp != null)
                {
                    SetWallSide(wallTemp, WallSide.Behind, cameraPoint.z < wallTemp.GetPositon().z);
                }
                //Down
                wallTemp = GetWallSide(WallSide.Down);
                if (wallTemp != null)
                {
                    SetWallSide(wallTemp, WallSide.Down, cameraPoint.y > wallTemp.GetPositon().y);
                }
                //Up
                wallTemp = GetWallSide(WallSide.Up);
                if (wallTemp != null)
                {
                    SetWallSide(wallTemp, WallSide.Up, cameraPoint.y < wallTemp.GetPositon().y);
                }
                //Left
                wallTemp = GetWallSide(WallSide.Left);
                if (wallTemp != null)
                {
                    SetWallSide(wallTemp, WallSide.Left, cameraPoint.x > wallTemp.GetPositon().x);
                }
                //Right
                wallTemp = GetWallSide(WallSide.Right);
                if (wallTemp != null)
                {
                    SetWallSide(wallTemp, WallSide.Right, cameraPoint.x < wallTemp.GetPositon().x);
                }
            }
        }

        public void ResetPosition()
        {
            transform.localPosition = new Vector3(0, -0.08f, 0);
        }

        private void SetWallSide(ModelGroupCtl modelGroupCtl, WallSide side, bool isShow = false)
        {
            if (modelGroupCtl != null)
            {
                // Each call rescans every child of mgc, so the six calls per frame cost six full
                // scans.
                modelGroupCtl.gameObject.SetActive(isShow);


                foreach (ModelGroupCtl tempCom in mgc.GetChildsComponent<ModelGroupCtl>(false, true))
                {
                    // 吊顶 and 吊顶组件 types and groups with no positive ID are never toggled.
                    if (tempCom.componentType != ModelClass.ComponentType.吊顶
                        && tempCom.componentType != ModelClass.ComponentType.吊顶组件
                        && tempCom.componentId > 0)
                    {
                        // 柱子 components get a margin widened by their own size, e.g. a Left wall
                        // at x = −3 with zoomWidth 0.1 and a 柱子 width of 0.2 catches those with x
                        // < −2.7, while other types need x < −2.9.
                        if (tempCom.componentType == ModelClass.ComponentType.柱子)
                        {
                            switch (side)
                            {
                                case WallSide.Left:
                                    if (tempCom.GetLP.x < modelGroupCtl.GetLP.x + modelGroupCtl.zoomWidth + tempCom.zoomWidth)
                                    {
                                        tempCom.gameObject.SetActive(isShow);
                                    }
                                    break;
                                case WallSide.Right:
                                    if (tempCom.GetLP.x > modelGroupCtl.GetLP.x - modelGroupCtl.zoomWidth - tempCom.zoomWidth)
                                    {
                                        tempCom.gameObject.SetActive(isShow);
                                    }
                                    break;
                                case WallSide.Front:
                                    if (tempCom.GetLP.z < modelGroupCtl.GetLP.z + modelGroupCtl.zoomThick + tempCom.zoomThick)
                                    {
                                        tempCom.gameObject.SetActive(isShow);
                                    }
                                    break;
                                case WallSide.Behind:
                                    if (tempCom.GetLP.z > modelGroupCtl.GetLP.z - modelGroupCtl.zoomThick - tempCom.zoomThick)
                                    {
                                        tempCom.gameObject.SetActive(isShow);
                                    }
                                    break;
                                default:
                                    // Up and Down toggle only the wall itself; components outside
                                    // the threshold keep their current state.
                                    break;
                            }
                        }
                        else
                        {
                            switch (side)
                            {
                                case WallSide.Left:
                                    if (tempCom.GetLP.x < modelGroupCtl.GetLP.x + modelGroupCtl.zoomWidth)
                                    {
                                        tempCom.gameObject.SetActive(isShow);
                                    }
                                    break;
                                case WallSide.Right:
                                    if (tempCom.GetLP.x > modelGroupCtl.GetLP.x - modelGroupCtl.zoomWidth)
                                    {
                                        tempCom.gameObject.SetActive(isShow);
                                    }
                                    break;
                                case WallSide.Front:
                                    if (tempCom.GetLP.z < modelGroupCtl.GetLP.z + modelGroupCtl.zoomThick)
                                    {
                                        tempCom.gameObject.SetActive(isShow);
                                    }
                                    break;
                                case WallSide.Behind:
                                    if (tempCom.GetLP.z > modelGroupCtl.GetLP.z - modelGroupCtl.zoomThick)
                                    {
                                        tempCom.gameObject.SetActive(isShow);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }

        public ModelGroupCtl GetWallSide(WallSide side)
        {
            if (sideList == null)
            {
                Debug.Log("side=" + side);
                return null;
            }
            for (int i = 0; i < sideList.Count; i++)
            {
                // Linear search returning the first match by name; a missing side is logged and
                // gives null, which CheckWall skips.
                if (sideList[i].name == GetWallSideStr(side))
                {
                    return sideList[i];
                }
            }
            Debug.Log("side is not find=" + side);
            return null;
        }
        private string GetWallSideStr(WallSide side)
        {
            switch (side)
            {
                case WallSide.Up:
                    return "Up";
                case WallSide.Down:
                    return "Down";
                case WallSide.Left:
                    return "Left";
                case WallSide.Right:
                    return "Right";
                case WallSide.Front:
                    return "Front";
                case WallSide.Behind:
                    return "Behind";
                default:
                    // An unlisted side gives null, which matches no name.
                    return null;
            }
        }
    }
}
