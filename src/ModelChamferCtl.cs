/*
 * Decides which of a model group's six face pieces are shown and clickable, and tells the group's
 * boolean piece which sides to cut. Start finds the group's ModelAttrModifier children, sorts them
 * by name into the six side fields (or the boolean field), hides every renderer, and runs OnChange
 * once. OnChange tests each face edge against the parent group's inner space, minus its wall
 * thicknesses, and shows a face only if that edge lies strictly inside it. It then matches
 * colliders to renderers, writes the boolean piece's space values, and turns on all six faces if
 * none passed.
 */
using UnityEngine;

public class ModelChamferCtl : MonoBehaviour
{
    /// <summary>
    /// Filled by Start only for a modifier whose name matches none of the six side checks and that
    /// carries a BooleanRTCtl; OnChange writes its space_* values.
    /// </summary>
    [HideInInspector] public ModelAttrModifier booleanMAM;
    /// <summary>
    /// OnChange reads all six side fields without null checks, so Start must find a modifier for
    /// each side before OnChange runs.
    /// </summary>
    [HideInInspector] public ModelAttrModifier upMAM;
    [HideInInspector] public ModelAttrModifier downMAM;
    [HideInInspector] public ModelAttrModifier leftMAM;
    [HideInInspector] public ModelAttrModifier rightMAM;
    [HideInInspector] public ModelAttrModifier frontMAM;
    [HideInInspector] public ModelAttrModifier breakMAM;

    ModelGroupCtl modelGroupCtl;

    /// <summary>
    /// Set by OnChange once it has run with a group controller, so Start skips its own OnChange
    /// call if one has already happened.
    /// </summary>
    bool isInit = false;
    // Start is called before the first frame update
    void Start()
    {
        modelGroupCtl = GetComponent<ModelGroupCtl>();
        if (modelGroupCtl != null)
        {
            var mams = modelGroupCtl.GetChildsComponent<ModelAttrModifier>(true);
            foreach (var item in mams)
            {
                // Every found piece starts hidden; OnChange decides which ones to show again.
                if (item != null && item.thisRenderer != null)
                    item.thisRenderer.enabled = false;

                // The name checks run in a fixed order (up, down, left, right, front, back) and
                // the first match wins; a later modifier that matches the same check replaces the
                // earlier one.
                if (item.name.Contains("上"))
                    upMAM = item;
                else if (item.name.Contains("下"))
                    downMAM = item;
                else if(item.name.Contains("左"))
                    leftMAM = item;
                else if (item.name.Contains("右"))
                    rightMAM = item;
                else if (item.name.Contains("前"))
                    frontMAM = item;
                else if (item.name.Contains("后"))
                    breakMAM = item;
                //布尔
                else if(item.GetComponent<BooleanRTCtl>() != null)
                    booleanMAM = item;
            }

            if (!isInit)
                OnChange();
        }   
    }

    public void OnChange()
    {
        if(modelGroupCtl != null)
        {
            isInit = true;
            // If any of height, thickness or width is 36 or less, every face test below fails,
            // e.g. zoomHigh 30 hides all faces.
            bool isBooleanHole = true;
            if (modelGroupCtl.zoomHigh <= 36 || modelGroupCtl.zoomThick <= 36 || modelGroupCtl.zoomWidth <= 36)
            {
                isBooleanHole = false;
            }
            else
            {
                isBooleanHole = true;
            }
            // Without a parent group the face renderers keep their current state (hidden after
            // Start); only the collider, boolean and all-hidden steps below run.
            var parentMGC = modelGroupCtl.parentModelGroupCtl;
            if (parentMGC != null)
            {
                // Corner column cabinets move the front bound for Z and the left bound for X
                // outward by the corner widths.
                if (parentMGC.IsCornerColumnArk())
                {
                    // Front is tested at GetLP_Z and back at GetLP_Z + zoomThick, so Z is measured
                    // from the front face, while X and Y below are centred and use half sizes.
                    frontMAM.thisRenderer.enabled = (modelGroupCtl.GetLP_Z > parentMGC.thickness_Front - parentMGC.GetRightCornerWidth() && modelGroupCtl.GetLP_Z < parentMGC.zoomThick - parentMGC.thickness_Back) && isBooleanHole;
                    breakMAM.thisRenderer.enabled = (modelGroupCtl.GetLP_Z + modelGroupCtl.zoomThick > parentMGC.thickness_Front - parentMGC.GetRightCornerWidth() && modelGroupCtl.GetLP_Z + modelGroupCtl.zoomThick < parentMGC.zoomThick - parentMGC.thickness_Back) && isBooleanHole;

                    // Example: parent zoomHigh 720 with 18 thick top and bottom walls gives the
                    // open range (18, 702); a child at GetLP_Y 100 with zoomHigh 100 has its top
                    // at 150 and its bottom at 50, so both up and down show.
                    upMAM.thisRenderer.enabled = (modelGroupCtl.GetLP_Y + modelGroupCtl.zoomHigh / 2 > parentMGC.thickness_Down && modelGroupCtl.GetLP_Y + modelGroupCtl.zoomHigh / 2 < parentMGC.zoomHigh - parentMGC.thickness_Up) && isBooleanHole;
                    downMAM.thisRenderer.enabled = (modelGroupCtl.GetLP_Y - modelGroupCtl.zoomHigh / 2 > parentMGC.thickness_Down && modelGroupCtl.GetLP_Y - modelGroupCtl.zoomHigh / 2 < parentMGC.zoomHigh - parentMGC.thickness_Up) && isBooleanHole;

                    // Only the left test's lower bound subtracts GetLeftCornerWidth; the right
                    // test uses the plain parent span.
                    leftMAM.thisRenderer.enabled = (modelGroupCtl.GetLP_X - modelGroupCtl.zoomWidth / 2 > -parentMGC.zoomWidth / 2 + parentMGC.thickness_Left - parentMGC.GetLeftCornerWidth() && modelGroupCtl.GetLP_X - modelGroupCtl.zoomWidth / 2 < parentMGC.zoomWidth / 2 - parentMGC.thickness_Right) && isBooleanHole;
                    rightMAM.thisRenderer.enabled = (modelGroupCtl.GetLP_X + modelGroupCtl.zoomWidth / 2 > -parentMGC.zoomWidth / 2 + parentMGC.thickness_Left && modelGroupCtl.GetLP_X + modelGroupCtl.zoomWidth / 2 < parentMGC.zoomWidth / 2 - parentMGC.thickness_Right) && isBooleanHole;
                }
                else
                {
                    frontMAM.thisRenderer.enabled = (modelGroupCtl.GetLP_Z > parentMGC.thickness_Front && modelGroupCtl.GetLP_Z < parentMGC.zoomThick - parentMGC.thickness_Back) && isBooleanHole;
                    breakMAM.thisRenderer.enabled = (modelGroupCtl.GetLP_Z + modelGroupCtl.zoomThick > parentMGC.thickness_Front && modelGroupCtl.GetLP_Z + modelGroupCtl.zoomThick < parentMGC.zoomThick - parentMGC.thickness_Back) && isBooleanHole;

                    upMAM.thisRenderer.enabled = (modelGroupCtl.GetLP_Y + modelGroupCtl.zoomHigh / 2 > parentMGC.thickness_Down && modelGroupCtl.GetLP_Y + modelGroupCtl.zoomHigh / 2 < parentMGC.zoomHigh - parentMGC.thickness_Up) && isBooleanHole;
                    downMAM.thisRenderer.enabled = (modelGroupCtl.GetLP_Y - modelGroupCtl.zoomHigh / 2 > parentMGC.thickness_Down && modelGroupCtl.GetLP_Y - modelGroupCtl.zoomHigh / 2 < parentMGC.zoomHigh - parentMGC.thickness_Up) && isBooleanHole;

                    // When mirrorXValue is not positive the piece is flipped on X, so the left
                    // piece is tested at the right edge and the right piece at the left edge.
                    if (modelGroupCtl.mirrorXValue > 0)
                    {
                        leftMAM.thisRenderer.enabled = (modelGroupCtl.GetLP_X - modelGroupCtl.zoomWidth / 2 > -parentMGC.zoomWidth / 2 + parentMGC.thickness_Left && modelGroupCtl.GetLP_X - modelGroupCtl.zoomWidth / 2 < parentMGC.zoomWidth / 2 - parentMGC.thickness_Right) && isBooleanHole;
                        rightMAM.thisRenderer.enabled = (modelGroupCtl.GetLP_X + modelGroupCtl.zoomWidth / 2 > -parentMGC.zoomWidth / 2 + parentMGC.thickness_Left && modelGroupCtl.GetLP_X + modelGroupCtl.zoomWidth / 2 < parentMGC.zoomWidth / 2 - parentMGC.thickness_Right) && isBooleanHole;
                    }
                    else
                    {
                        rightMAM.thisRenderer.enabled = (modelGroupCtl.GetLP_X - modelGroupCtl.zoomWidth / 2 > -parentMGC.zoomWidth / 2 + parentMGC.thickness_Left && modelGroupCtl.GetLP_X - modelGroupCtl.zoomWidth / 2 < parentMGC.zoomWidth / 2 - parentMGC.thickness_Right) && isBooleanHole;
                        leftMAM.thisRenderer.enabled = (modelGroupCtl.GetLP_X + modelGroupCtl.zoomWidth / 2 > -parentMGC.zoomWidth / 2 + parentMGC.thickness_Left && modelGroupCtl.GetLP_X + modelGroupCtl.zoomWidth / 2 < parentMGC.zoomWidth / 2 - parentMGC.thickness_Right) && isBooleanHole;
                    }

                }
            }
            // Colliders follow their renderers, so a hidden face cannot be hit by selection rays.
            frontMAM.meshCollider.enabled = frontMAM.thisRenderer.enabled;
            breakMAM.meshCollider.enabled = breakMAM.thisRenderer.enabled;
            upMAM.meshCollider.enabled = upMAM.thisRenderer.enabled;
            downMAM.meshCollider.enabled = downMAM.thisRenderer.enabled;
            leftMAM.meshCollider.enabled = leftMAM.thisRenderer.enabled;
            rightMAM.meshCollider.enabled = rightMAM.thisRenderer.enabled;

            //比例修改布尔方向
            if (booleanMAM != null)
            {
                //比例删除不需要布尔
                booleanMAM.space_Left = leftMAM.meshCollider.enabled ? 0 : -1;
                // Each space value is 0 when that face's collider is on and -1 otherwise; these
                // are written before the all-hidden fallback, so when every face failed the
                // boolean piece gets -1 on all six sides even though the faces are shown again
                // below.
                booleanMAM.space_Right = rightMAM.meshCollider.enabled ? 0 : -1;
                booleanMAM.space_Up = upMAM.meshCollider.enabled ? 0 : -1;
                booleanMAM.space_Down = downMAM.meshCollider.enabled ? 0 : -1;
                booleanMAM.space_Front = frontMAM.meshCollider.enabled ? 0 : -1;
                booleanMAM.space_Back = breakMAM.meshCollider.enabled ? 0 : -1;

                // Called only after all six space values are set.
                booleanMAM.OnChangeScale(Vector3.one, true);
            }

            //都不可见时
            if (!frontMAM.thisRenderer.enabled && !breakMAM.thisRenderer.enabled && !upMAM.thisRenderer.enabled &&
                !downMAM.thisRenderer.enabled && !leftMAM.thisRenderer.enabled && !rightMAM.thisRenderer.enabled)
            {
                // If every face test failed, all six faces and their colliders are turned back on
                // so the group never ends up fully invisible.
                frontMAM.thisRenderer.enabled = true;
                breakMAM.thisRenderer.enabled = true;
                upMAM.thisRenderer.enabled = true;
                downMAM.thisRenderer.enabled = true;
                leftMAM.thisRenderer.enabled = true;
                rightMAM.thisRenderer.enabled = true;

                frontMAM.meshCollider.enabled = true;
                breakMAM.meshCollider.enabled = true;
                upMAM.meshCollider.enabled = true;
                downMAM.meshCollider.enabled = true;
                leftMAM.meshCollider.enabled = true;
                rightMAM.meshCollider.enabled = true;
            }
            
        }
    }
}
