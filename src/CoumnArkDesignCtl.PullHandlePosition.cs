/*
 * Places a handle model on its parent cabinet at one of nine SpriteAlignment spots. SetLaShouPos
 * first swaps left and right spots when the cabinet is mirrored on X. It then computes a position
 * and rotation from the cabinet and handle sizes with fixed insets, and applies them through
 * FCLComm.SetModelGroupCtlInfo while useMTransform is off. Finally it turns useMTransform back on
 * and sets a normalized anchor for the same spot through SetMTransform. The anchor step reuses the
 * already mirrored spriteA and reads the pivot depth left by the placement call, so the steps must
 * run in this order.
 */
using UnityEngine;

public partial class CoumnArkDesignCtl : MonoBehaviour
{
    /// <summary>
    /// 设置拉手的位置
    /// </summary>
    public void SetLaShouPos(SpriteAlignment spriteA,ModelGroupCtl _target)
    {      
        Debug.Log("拉手位置000:" + spriteA.ToString());
        ModelGroupCtl laShouModelGroupCtl = _target;
        // 获取柜子
        ModelGroupCtl gzModelGroupCtl = laShouModelGroupCtl.parentModelGroupCtl;
        Vector3 targetPos = Vector3.zero;
        Vector3 targetAngles = Vector3.zero;
        // Returns before any position, rotation or anchor is changed when the handle has no parent
        // cabinet.
        if (gzModelGroupCtl == null || laShouModelGroupCtl == null)
        {
            return;
        }
        Debug.Log("拉手位置:" + spriteA.ToString() + _target.gameObject.name);
        // 如果镜像为负数
        if (_target.parentModelGroupCtl.mirrorXValue == -1)
        {
            // 反转一下图片 只需要反转左，右，左上角，右上角即可
            switch (spriteA)
            {
                // Only horizontal spots are swapped, so the three middle-column spots keep their
                // value. Any value not listed, such as Custom, logs an error and is passed on
                // unchanged to the switches below.
                case SpriteAlignment.Center:
                    //款柜不能处理的上下左右中，直接跳过
                    break;
                case SpriteAlignment.TopCenter:
                    break;
                case SpriteAlignment.BottomCenter:
                    break;
                case SpriteAlignment.LeftCenter:
                    spriteA = SpriteAlignment.RightCenter;
                    break;
                case SpriteAlignment.RightCenter:
                    spriteA = SpriteAlignment.LeftCenter;
                    break;
                case SpriteAlignment.BottomLeft:
                    spriteA = SpriteAlignment.BottomRight;
                    break;
                case SpriteAlignment.BottomRight:
                    spriteA = SpriteAlignment.BottomLeft;
                    break;
                case SpriteAlignment.TopLeft:
                    spriteA = SpriteAlignment.TopRight;
                    break;
                case SpriteAlignment.TopRight:
                    spriteA = SpriteAlignment.TopLeft;
                    break;
                default:
                    Debug.LogError("输入的数据不正确！");
                    break;
            }
        }
        // Each position is taken from the cabinet's centre: half the cabinet size minus half the
        // handle size, inset by 20 horizontally and 50 vertically. Depth is always -zoomThick, and
        // the whole vector is divided by 1000.
        switch (spriteA)
        {
            case SpriteAlignment.TopLeft:
                // Example with a 600 wide, 800 high, 18 thick cabinet and a 40 by 120 handle: x =
                // -300 + (20 + 20) = -260, y = 400 - (50 + 60) = 290, z = -18, giving (-0.26,
                // 0.29, -0.018).
                targetPos = new Vector3(-gzModelGroupCtl.zoomWidth / 2 + (laShouModelGroupCtl.zoomWidth / 2 + 20), gzModelGroupCtl.zoomHigh / 2 - ( 50 + laShouModelGroupCtl.zoomHigh / 2), -gzModelGroupCtl.zoomThick) / 1000;
                targetAngles = new Vector3(0, 0, 0);
                break;
            case SpriteAlignment.TopCenter:
                // This spot applies a 90° z rotation, and its vertical inset uses the handle's
                // zoomWidth plus 20 rather than zoomHigh plus 50.
                targetPos = new Vector3(0, gzModelGroupCtl.zoomHigh / 2 - ( laShouModelGroupCtl.zoomWidth / 2 + 20), -gzModelGroupCtl.zoomThick) / 1000;
                targetAngles = new Vector3(0, 0, 90);
                break;
            case SpriteAlignment.TopRight:
                targetPos = new Vector3(gzModelGroupCtl.zoomWidth / 2 - (laShouModelGroupCtl.zoomWidth / 2 + 20), gzModelGroupCtl.zoomHigh / 2 - (laShouModelGroupCtl.zoomHigh / 2 + 50), -gzModelGroupCtl.zoomThick) / 1000;
                targetAngles = new Vector3(0, 0, 0);
                break;
            case SpriteAlignment.LeftCenter:
                targetPos = new Vector3(-gzModelGroupCtl.zoomWidth / 2 + ( laShouModelGroupCtl.zoomWidth / 2 + 20), 0, -gzModelGroupCtl.zoomThick) / 1000;
                targetAngles = new Vector3(0, 0, 0);
                break;
            case SpriteAlignment.Center:
                // The handle sits on the cabinet's centre axis at the front face and is rotated
                // 90° about z.
                targetPos = new Vector3(0, 0, -gzModelGroupCtl.zoomThick) / 1000;
                targetAngles = new Vector3(0, 0, 90);
                break;
            case SpriteAlignment.RightCenter:
                targetPos = new Vector3(gzModelGroupCtl.zoomWidth / 2 - ( laShouModelGroupCtl.zoomWidth / 2 + 20), 0, -gzModelGroupCtl.zoomThick) / 1000;
                targetAngles = new Vector3(0, 0, 0);
                break;
            case SpriteAlignment.BottomLeft:
                targetPos = new Vector3(-gzModelGroupCtl.zoomWidth / 2 + ( laShouModelGroupCtl.zoomWidth / 2 + 20), -gzModelGroupCtl.zoomHigh / 2 + (laShouModelGroupCtl.zoomHigh / 2 + 50), -gzModelGroupCtl.zoomThick) / 1000;
                targetAngles = new Vector3(0, 0, 0);
                break;
            case SpriteAlignment.BottomCenter:
                // This mirrors TopCenter: the handle is inset from the bottom edge by its
                // zoomWidth / 2 + 20 and is rotated 90°.
                targetPos = new Vector3(0, -gzModelGroupCtl.zoomHigh / 2 + ( laShouModelGroupCtl.zoomWidth / 2 + 20), -gzModelGroupCtl.zoomThick) / 1000;
                targetAngles = new Vector3(0, 0, 90);
                break;
            case SpriteAlignment.BottomRight:
                targetPos = new Vector3(gzModelGroupCtl.zoomWidth / 2 - ( laShouModelGroupCtl.zoomWidth / 2 + 20), -gzModelGroupCtl.zoomHigh / 2 + (laShouModelGroupCtl.zoomHigh / 2 + 50), -gzModelGroupCtl.zoomThick) / 1000;
                targetAngles = new Vector3(0, 0, 0);
                break;
            // An unlisted alignment still reaches the placement call below, with targetPos and
            // targetAngles left at zero.
            default:
                Debug.LogError("输入的数据不正确！");
                break;
        }
        // 设置拉手到正确的数据
        _target.useMTransform = false;
        // The size arguments are the handle's own GetRoomSize components, each rounded to a whole
        // number, and they are passed together with the computed targetPos and targetAngles.
        FCLComm.SetModelGroupCtlInfo(laShouModelGroupCtl, targetPos,
            Mathf.RoundToInt(laShouModelGroupCtl.GetRoomSize(false).x),
            Mathf.RoundToInt(laShouModelGroupCtl.GetRoomSize(false).y),
            Mathf.RoundToInt(laShouModelGroupCtl.GetRoomSize(false).z), null, true, null, false, targetAngles);
        // 设置锚点的位置(根据关系设置)
        float targetNZ = _target.GetLocalPivot().z;
        // 必须设置这个 要不然设置会没有用
        _target.useMTransform = true;
        // Anchor x is 0, 0.5 or 1 for left, centre or right, and y is 0, 0.5 or 1 for bottom,
        // centre or top. All three vectors share these values, and only the third carries
        // targetNZ.
        switch (spriteA)
        {
            case SpriteAlignment.TopLeft:
                _target.SetMTransform(new Vector3(0, 1, 0),
                    new Vector3(0, 1, 0),
                    new Vector3(0, 1, targetNZ));
                break;
            case SpriteAlignment.TopCenter:
                _target.SetMTransform(new Vector3(0.5f, 1, 0),
                    new Vector3(0.5f, 1, 0),
                    new Vector3(0.5f, 1, targetNZ));
                break;
            case SpriteAlignment.TopRight:
                _target.SetMTransform(new Vector3(1, 1, 0),
                    new Vector3(1, 1, 0),
                    new Vector3(1, 1, targetNZ));
                break;
            case SpriteAlignment.LeftCenter:
                _target.SetMTransform(new Vector3(0, 0.5f, 0),
                    new Vector3(0, 0.5f, 0),
                    new Vector3(0, 0.5f, targetNZ));
                break;
            case SpriteAlignment.Center:
                _target.SetMTransform(new Vector3(0.5f, 0.5f, 0),
                    new Vector3(0.5f, 0.5f, 0),
                    new Vector3(0.5f, 0.5f, targetNZ));
                break;
            case SpriteAlignment.RightCenter:
                _target.SetMTransform(new Vector3(1, 0.5f, 0),
                    new Vector3(1, 0.5f, 0),
                    new Vector3(1, 0.5f, targetNZ));
                break;
            case SpriteAlignment.BottomLeft:
                _target.SetMTransform(new Vector3(0, 0, 0),
                    new Vector3(0, 0, 0),
                    new Vector3(0, 0, targetNZ));
                break;
            case SpriteAlignment.BottomCenter:
                _target.SetMTransform(new Vector3(0.5f, 0, 0),
                    new Vector3(0.5f, 0, 0),
                    new Vector3(0.5f, 0, targetNZ));
                break;
            case SpriteAlignment.BottomRight:
                _target.SetMTransform(new Vector3(1, 0, 0),
                    new Vector3(1, 0, 0),
                    new Vector3(1, 0, targetNZ));
                break;
            // For an unlisted alignment no SetMTransform call is made, but useMTransform has
            // already been set to true.
            default:
                Debug.LogError("输入的数据不正确！");
                break;
        }
    }
}
