/*
 * Every frame, shows or hides a model group's child groups according to the camera height relative
 * to the group, but only for the Down wall side. Init must run first to set the side and cache the
 * ModelGroupCtl; until then Update does nothing.
 */
using UnityEngine;
public class ModelStateCtl : MonoBehaviour
{
    public WallSide wallSide;
    public ModelGroupCtl mgc;

    public void Init(WallSide _wallSide)
    {
        wallSide = _wallSide;
        mgc = gameObject.GetComponent<ModelGroupCtl>();
    }

    public void Update()
    {
        if (mgc != null)
        {
            CheckWall();
        }
    }

    public void CheckWall()
    {
        if (ModelViewer.ActivateModelViewer != null && ModelViewer.ActivateModelViewer.cameraCtrl != null)
        {
            var camPos = ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.transform.position;
            // Other wall sides are never toggled here, so their child groups keep their current
            // active state.
            if (wallSide == WallSide.Down)
            {
                //摄像机高度小于衣柜整体中心高度则显示，否则隐藏
                SetWallSide(camPos.y < mgc.GetPositon().y);
            }
        }
    }
    /// <summary>
    /// 设置墙体显隐
    /// </summary>
    /// <param name="isShow"></param>
    private void SetWallSide(bool isShow = false)
    {
        if (mgc != null)
        {
            // Applies one flag to all direct child groups; with no children nothing changes.
            foreach (ModelGroupCtl _mnc in mgc.childMGCs)
            {
                _mnc.gameObject.SetActive(isShow);
            }
        }
    }
}
