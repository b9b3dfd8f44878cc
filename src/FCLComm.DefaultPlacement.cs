/*
 * Computes the default size, local position and rotation for a part (modelGroupCtl) placed inside
 * a container (modelGroup), and adds colour-to-string conversion and a light-edit check. The three
 * placement methods take the same pair of arguments. Each branches on modelGroupCtl.componentType,
 * on the container's transform name (Behind, Front, Left, Right, Up, Down), and on whether the
 * container is a 墙体 with a positive componentId. Room dimensions come from modelGroup.GetRoomSize
 * or from the shared RoomCtrl.Instance.mgc. Within each method later type checks overwrite values
 * set earlier, so the last matching block wins. Sizes stay in the container's units while
 * positions are divided by 1000; the methods only read state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public partial class FCLComm
{
    /// <summary>
    /// Returns the default size of modelGroupCtl inside modelGroup. A null modelGroup falls back to
    /// the part's own realWidth/realHigh/realThick; otherwise the container's zoomed box is the
    /// start, and stretch flags and type rules then narrow it. Every axis is clamped to at least 1
    /// before returning. modelGroupCtl is read in both branches, so callers must pass a non-null
    /// part.
    /// </summary>
    public static Vector3 GetDefaultSize(ModelGroupCtl modelGroup, ModelGroupCtl modelGroupCtl)
    {
        Vector3 result = Vector3.one;
        if (modelGroup != null)
        {
            // 外框 takes the container's width and thickness but keeps its own height, and none of
            // the rules in the else branch apply to it.
            if (modelGroupCtl.componentType == ModelClass.ComponentType.外框)
            {
                result = new Vector3(modelGroup.ZoomWidth, modelGroupCtl.realHigh, modelGroup.ZoomThick);
            }
            else
            {
                // z keeps ZoomThick unless isStretch_Z or one of the type rules below replaces it.
                result = new Vector3(modelGroup.ZoomWidth, modelGroup.ZoomHigh, modelGroup.ZoomThick);
                if (modelGroupCtl.isStretch_X)
                {
                    // Inside-stretch types fill the width between the side panels: zoomWidth 800
                    // with thickness_Left and thickness_Right of 18 gives 764.
                    if (FCLComm.defaultInsideZoomX.Contains(modelGroupCtl.componentType))
                    {
                        result.x = modelGroup.zoomWidth - (float)modelGroup.thickness_Left - (float)modelGroup.thickness_Right;
                    }
                    else if (FCLComm.defaultOutZoomX.Contains(modelGroupCtl.componentType))
                    {
                        // Out-stretch types span the full outer width, side panels included.
                        result.x = modelGroup.zoomWidth;
                    }
                    else
                    {
                        // Stretchable on x but in neither list, so the part keeps its own width.
                        result.x = (float)modelGroupCtl.realWidth;
                    }
                }
                else
                {
                    result.x = (float)modelGroupCtl.realWidth;
                }
                if (modelGroupCtl.isStretch_Y)
                {
                    // Same inner-span rule vertically: zoomHigh 2000 minus 18 top and 18 bottom
                    // gives 1964.
                    if (FCLComm.defaultInsideZoomY.Contains(modelGroupCtl.componentType))
                    {
                        result.y = modelGroup.zoomHigh - (float)modelGroup.thickness_Up - (float)modelGroup.thickness_Down;
                    }
                    else
                    {
                        result.y = (float)modelGroupCtl.realHigh;
                    }
                }
                else
                {
                    result.y = (float)modelGroupCtl.realHigh;
                }
                if (modelGroupCtl.isStretch_Z)
                {
                    ModelClass.ComponentType componentType = modelGroupCtl.componentType;
                    // 外抽 and 内抽 give up dingGuiMinHeight of depth on top of the front and back
                    // panels.
                    if ((componentType == ModelClass.ComponentType.外抽) || (componentType == ModelClass.ComponentType.内抽))
                    {
                        result.z = modelGroup.zoomThick - (float)modelGroup.thickness_Front - (float)modelGroup.thickness_Back - dingGuiMinHeight;
                    }
                    else
                    {
                        result.z = modelGroup.zoomThick - (float)modelGroup.thickness_Front - (float)modelGroup.thickness_Back;
                    }
                }
                // The blocks from here on overwrite whatever the stretch rules produced, so a type
                // listed below ignores its stretch flags on the axes it sets.
                if (modelGroupCtl.componentType == ModelClass.ComponentType.台面 || modelGroupCtl.componentType == ModelClass.ComponentType.柜脚)
                {
                    result.z = modelGroup.zoomThick;
                }
                if (modelGroupCtl.componentType == ModelClass.ComponentType.平开门)
                {
                    result.x = modelGroup.zoomWidth;
                    result.y = modelGroup.zoomHigh;
                    result.z = (float)modelGroupCtl.realThick;
                }
                if (modelGroupCtl.componentType == ModelClass.ComponentType.切角)
                {
                    // This one componentId keeps the full container box; every other 切角 takes half
                    // the width and half the depth at full height.
                    if (modelGroupCtl.componentId == 167420L)
                    {
                        result.x = modelGroup.zoomWidth;
                        result.y = modelGroup.zoomHigh;
                        result.z = modelGroup.zoomThick;
                    }
                    else
                    {
                        result.x = modelGroup.zoomWidth / 2f;
                        result.y = modelGroup.zoomHigh;
                        result.z = modelGroup.zoomThick / 2f;
                    }
                }
                // Beam length follows the wall it sits on. Front and back walls span the container
                // width, side walls the room depth, and Up/Down the room width; the cross-section
                // comes from defaultBeamSize. A container matching none of these keeps the values
                // set earlier.
                if (modelGroupCtl.componentType == ModelClass.ComponentType.横梁)
                {
                    if (modelGroup.transform.name == "Behind" || modelGroup.transform.name == "Front")
                    {
                        result.x = modelGroup.zoomWidth;
                        result.y = FCLComm.defaultBeamSize.y;
                        result.z = FCLComm.defaultBeamSize.z;
                    }
                    else if (modelGroup.transform.name == "Left" || modelGroup.transform.name == "Right")
                    {
                        result.x = FCLComm.defaultBeamSize.z;
                        result.y = FCLComm.defaultBeamSize.y;
                        // Room dimensions here come from the shared RoomCtrl instance rather than
                        // from modelGroup.
                        result.z = PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).z;
                    }
                    else if (modelGroup.transform.name == "Up" || modelGroup.transform.name == "Down")
                    {
                        result.x = PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).x;
                        result.y = FCLComm.defaultBeamSize.y;
                        result.z = FCLComm.defaultBeamSize.z;
                    }
                    else if (modelGroup.componentId > 0L && modelGroup.componentType == ModelClass.ComponentType.墙体)
                    {
                        result.x = modelGroup.zoomWidth;
                        result.y = FCLComm.defaultBeamSize.y;
                        result.z = FCLComm.defaultBeamSize.z;
                    }
                }
                // 吊顶 covers the room's full floor area at the part's own height.
                if (modelGroupCtl.componentType == ModelClass.ComponentType.吊顶)
                {
                    result.x = PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).x;
                    result.y = modelGroupCtl.realHigh;
                    result.z = PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).z;
                }
                if (modelGroupCtl.componentType == ModelClass.ComponentType.墙体)
                {
                    // With componentId 0 the wall is sized from the room: Behind/Front swap the
                    // room's x and z, and the other names use it as is. With an id, the wall takes
                    // the container's zoomed box.
                    if (modelGroup.componentId == 0L)
                    {
                        if (modelGroup.transform.name == "Behind" || modelGroup.transform.name == "Front")
                        {
                            result.x = PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).z;
                            result.y = PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).y;
                            result.z = PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).x;
                        }
                        else if (modelGroup.transform.name == "Left" || modelGroup.transform.name == "Right" || modelGroup.transform.name == "Up" || modelGroup.transform.name == "Down")
                        {
                            result.x = PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).x;
                            result.y = PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).y;
                            result.z = PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).z;
                        }
                    }
                    else
                    {
                        result.x = modelGroup.zoomWidth;
                        result.y = modelGroup.zoomHigh;
                        result.z = modelGroup.zoomThick;
                    }
                }
                // Pillar footprint comes from defaultPillarSize and its height is the full room
                // height.
                if (modelGroupCtl.componentType == ModelClass.ComponentType.柱子)
                {
                    result.x = FCLComm.defaultPillarSize.x;
                    result.y = PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).y;
                    result.z = FCLComm.defaultPillarSize.z;
                }
                if (modelGroupCtl.componentType == ModelClass.ComponentType.套装门 || modelGroupCtl.componentType == ModelClass.ComponentType.窗户)
                {
                    result.x = (float)modelGroupCtl.realWidth;
                    result.y = (float)modelGroupCtl.realHigh;
                    // Depth is the fixed 150 when the container has componentId 0; otherwise the
                    // container's thickness is used.
                    if (modelGroup.componentId == 0L)
                    {
                        result.z = 150f;
                    }
                    else
                    {
                        result.z = modelGroup.zoomThick;
                    }
                }
            }
        }
        else
        {
            result = new Vector3((float)modelGroupCtl.realWidth, (float)modelGroupCtl.realHigh, (float)modelGroupCtl.realThick);
        }
        // Non-positive results become 1, for example an inside width where the panels are wider
        // than zoomWidth. This keeps the result from being zero or negative on any axis.
        if (result.x <= 0f)
        {
            result.x = 1f;
        }
        if (result.y <= 0f)
        {
            result.y = 1f;
        }
        if (result.z <= 0f)
        {
            result.z = 1f;
        }
        return result;
    }

    /// <summary>
    /// Returns the default local position of modelGroupCtl inside modelGroup, divided by 1000 from
    /// the container's units. It starts from an interior point set by the panel thicknesses, moves
    /// it by axisType, then applies type overrides, where later blocks win. With no container it
    /// falls back to a pivot-based point when RoomCtrl.Instance exists, and to the origin
    /// otherwise.
    /// </summary>
    public static Vector3 GetDefaultPoint(ModelGroupCtl modelGroup, ModelGroupCtl modelGroupCtl)
    {
        Vector3 result = Vector3.zero;
        if (modelGroup != null)
        {
            // Centres between the side panels: thickness_Left 30 and thickness_Right 10 give
            // (30-10)/2000 = 0.01, and equal panels give 0.
            float x = ((float)modelGroup.thickness_Left - (float)modelGroup.thickness_Right) / 2000f;
            // Middle of the interior height raised by the bottom panel: zoomHigh 2000,
            // thickness_Up 20 and thickness_Down 80 give (1900/2+80)/1000 = 1.03.
            float y = ((modelGroup.zoomHigh - (float)modelGroup.thickness_Up - (float)modelGroup.thickness_Down) / 2f + (float)modelGroup.thickness_Down) / 1000f;
            // Default depth sits on the inner face of the back panel.
            float z = (float)modelGroup.thickness_Back / 1000f;
            // axisType picks which face of the interior the point sits on; axis types not listed
            // keep the defaults above, and x is never changed here.
            switch (modelGroupCtl.axisType)
            {
                case ModelClass.AxisType.下中:
                    {
                        y = (float)modelGroup.thickness_Down / 1000f;
                        // The pivot term shifts by the part's own depth: a pivot z of 0.5 adds
                        // nothing, and a pivot z of 1 adds half of realThick.
                        z = ((float)modelGroup.thickness_Back + modelGroup.GetRoomSize(false).z / 2f + (modelGroupCtl.GetLocalPivot().z - 0.5f) * (float)modelGroupCtl.realThick) / 1000f;
                        break;
                    }
                case ModelClass.AxisType.前下:
                    {
                        y = (float)modelGroup.thickness_Down / 1000f;
                        z = (float)modelGroup.thickness_Back / 1000f;
                        break;
                    }
                case ModelClass.AxisType.前中:
                    {
                        // 前中 and 中心 use the room height from modelGroup.GetRoomSize rather than
                        // zoomHigh.
                        y = (modelGroup.GetRoomSize(false).y / 2f + (float)modelGroup.thickness_Down) / 1000f;
                        z = (float)modelGroup.thickness_Back / 1000f;
                        break;
                    }
                case ModelClass.AxisType.前上:
                    {
                        y = (modelGroup.zoomHigh - (float)modelGroup.thickness_Up) / 1000f;
                        z = (float)modelGroup.thickness_Back / 1000f;
                        break;
                    }
                case ModelClass.AxisType.后中:
                    {
                        // Back-side axes sit on the inner face of the front panel, zoomThick minus
                        // thickness_Front.
                        y = modelGroup.zoomHigh / 2000f;
                        z = modelGroup.zoomThick / 1000f - (float)modelGroup.thickness_Front / 1000f;
                        break;
                    }
                case ModelClass.AxisType.上中:
                    {
                        y = (modelGroup.zoomHigh - (float)modelGroup.thickness_Up) / 1000f;
                        z = (modelGroup.GetRoomSize(false).z / 2f + (float)modelGroup.thickness_Back) / 1000f;
                        break;
                    }
                case ModelClass.AxisType.后上:
                    {
                        y = (modelGroup.zoomHigh - (float)modelGroup.thickness_Up) / 1000f;
                        z = modelGroup.zoomThick / 1000f - (float)modelGroup.thickness_Front / 1000f;
                        break;
                    }
                case ModelClass.AxisType.中心:
                    {
                        y = (modelGroup.GetRoomSize(false).y / 2f + (float)modelGroup.thickness_Down) / 1000f;
                        z = (modelGroup.GetRoomSize(false).z / 2f + (float)modelGroup.thickness_Back) / 1000f;
                        break;
                    }
            }
            // Type-specific overrides follow. Each replaces only the axes it assigns, and later
            // blocks overwrite earlier ones.
            if (modelGroupCtl.componentType == ModelClass.ComponentType.灯带)
            {
                z = (modelGroup.zoomThick - (float)modelGroup.thickness_Front) / 1000f;
                // Places the strip against the front panel, with its top under the top panel after
                // allowing for its pivot. zoomHigh 2000, thickness_Up 18 and realHigh 20 with
                // pivot y 0 give 1.962; with pivot y 1 they give 1.982.
                y = (modelGroup.zoomHigh - (float)modelGroup.thickness_Up - (float)modelGroupCtl.realHigh * (1f - modelGroupCtl.GetLocalPivot().y)) / 1000f;
            }
            if (modelGroupCtl.componentType == ModelClass.ComponentType.衣通)
            {
                // 衣通 sits halfway through the depth measured up to the front panel.
                z = (modelGroup.zoomThick - (float)modelGroup.thickness_Front) / 2000f;
            }
            if (modelGroupCtl.componentType == ModelClass.ComponentType.外框)
            {
                x = 0f;
                // 外框 uses modelGroup.realHigh, not zoomHigh, and keeps the z chosen by axisType.
                y = modelGroup.realHigh / 1000f;
            }
            if (modelGroupCtl.componentType == ModelClass.ComponentType.柜脚)
            {
                x = 0f;
                y = 0f;
                z = 0f;
            }
            if (modelGroupCtl.componentType == ModelClass.ComponentType.台面)
            {
                x = 0f;
                y = modelGroup.zoomHigh / 1000f;
                z = 0f;
            }
            if (modelGroupCtl.componentType == ModelClass.ComponentType.台面组件)
            {
                x = 0f;
                // The part sits 0.02 above the container top and is centred in the leftover depth:
                // zoomThick 600 and realThick 400 give z = 0.1. The Debug.Log below writes the
                // three values to the Unity console on every call.
                y = modelGroup.zoomHigh / 1000f + 0.02f;
                z = (modelGroup.zoomThick - (float)modelGroupCtl.realThick) / 2000f;
                Debug.Log(string.Concat(new string[]
                {
                    x.ToString(),
                    " ",
                    y.ToString(),
                    " ",
                    z.ToString()
                }));
            }
            if (modelGroupCtl.componentType == ModelClass.ComponentType.平开门)
            {
                x = 0f;
                y = modelGroup.zoomHigh / 2000f;
                z = 0f;
            }
            if (modelGroupCtl.componentType == ModelClass.ComponentType.切角)
            {
                // Same componentId split as in GetDefaultSize. The full-box variant is centred at
                // the origin at half height, while the others sit a quarter-width and half-depth
                // in.
                if (modelGroupCtl.componentId == 167420L)
                {
                    x = 0f;
                    y = modelGroup.zoomHigh / 2000f;
                    z = 0f;
                }
                else
                {
                    x = modelGroup.zoomWidth / 4000f;
                    y = modelGroup.zoomHigh / 2000f;
                    z = modelGroup.zoomThick / 2000f;
                }
            }
            if (modelGroupCtl.componentType == ModelClass.ComponentType.墙体)
            {
                // A wall inside an id-bearing wall takes that container's local x and z; otherwise
                // it sits at the origin. Both cases stand on the room's floor thickness.
                if (modelGroup.componentType == ModelClass.ComponentType.墙体 && modelGroup.componentId > 0L)
                {
                    x = modelGroup.GetLocalPositon().x;
                    y = (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down / 1000f;
                    z = modelGroup.GetLocalPositon().z;
                }
                else
                {
                    x = 0f;
                    y = (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down / 1000f;
                    z = 0f;
                }
            }
            // Each named block is checked separately. Up and Down both place the beam under the
            // ceiling, and a container that is a wall with an id overrides them all.
            if (modelGroupCtl.componentType == ModelClass.ComponentType.横梁)
            {
                if (modelGroup.transform.name == "Behind")
                {
                    x = 0f;
                    // The beam's top meets the room top: room height 2800, beam y 300 and
                    // thickness_Down 100 give 2.6. z = roomZ/2 - beamZ/2 puts the beam's outer
                    // face on the room's back edge.
                    y = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).y - FCLComm.defaultBeamSize.y + (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down) / 1000f;
                    z = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).z / 2f - FCLComm.defaultBeamSize.z / 2f) / 1000f;
                }
                if (modelGroup.transform.name == "Front")
                {
                    x = 0f;
                    y = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).y - FCLComm.defaultBeamSize.y + (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down) / 1000f;
                    z = (-PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).z / 2f + FCLComm.defaultBeamSize.z / 2f) / 1000f;
                }
                if (modelGroup.transform.name == "Left")
                {
                    x = (-PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).x / 2f + FCLComm.defaultBeamSize.z / 2f) / 1000f;
                    y = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).y - FCLComm.defaultBeamSize.y + (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down) / 1000f;
                    z = 0f;
                }
                if (modelGroup.transform.name == "Right")
                {
                    x = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).x / 2f - FCLComm.defaultBeamSize.z / 2f) / 1000f;
                    y = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).y - FCLComm.defaultBeamSize.y + (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down) / 1000f;
                    z = 0f;
                }
                if (modelGroup.transform.name == "Up")
                {
                    x = 0f;
                    y = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.zoomHigh - (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Up - FCLComm.defaultBeamSize.y) / 1000f;
                    z = 0f;
                }
                if (modelGroup.transform.name == "Down")
                {
                    x = 0f;
                    y = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.zoomHigh - (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Up - FCLComm.defaultBeamSize.y) / 1000f;
                    z = 0f;
                }
                if (modelGroup.componentId > 0L && modelGroup.componentType == ModelClass.ComponentType.墙体)
                {
                    x = 0f;
                    y = (modelGroup.zoomHigh - FCLComm.defaultBeamSize.y) / 1000f;
                    // On an id-bearing wall the beam sits at the wall's top, offset by half the
                    // wall plus half the beam to one side.
                    z = (-modelGroup.zoomThick / 2f - FCLComm.defaultBeamSize.z / 2f) / 1000f;
                }
            }
            // Pillars go into room corners, inset by half the pillar footprint so their faces
            // touch the room edges: Behind (-x,+z), Front (+x,-z), Left (-x,-z), Right (+x,+z). Up
            // and Down centre the pillar.
            if (modelGroupCtl.componentType == ModelClass.ComponentType.柱子)
            {
                if (modelGroup.transform.name == "Behind")
                {
                    x = (-PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).x / 2f + FCLComm.defaultPillarSize.x / 2f) / 1000f;
                    y = (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down / 1000f;
                    z = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).z / 2f - FCLComm.defaultPillarSize.z / 2f) / 1000f;
                }
                if (modelGroup.transform.name == "Front")
                {
                    x = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).x / 2f - FCLComm.defaultPillarSize.x / 2f) / 1000f;
                    y = (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down / 1000f;
                    z = (-PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).z / 2f + FCLComm.defaultPillarSize.z / 2f) / 1000f;
                }
                if (modelGroup.transform.name == "Left")
                {
                    x = (-PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).x / 2f + FCLComm.defaultPillarSize.x / 2f) / 1000f;
                    y = (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down / 1000f;
                    z = (-PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).z / 2f + FCLComm.defaultPillarSize.z / 2f) / 1000f;
                }
                if (modelGroup.transform.name == "Right")
                {
                    x = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).x / 2f - FCLComm.defaultPillarSize.x / 2f) / 1000f;
                    y = (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down / 1000f;
                    z = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).z / 2f - FCLComm.defaultPillarSize.z / 2f) / 1000f;
                }
                if (modelGroup.transform.name == "Up")
                {
                    x = 0f;
                    y = (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down / 1000f;
                    z = 0f;
                }
                if (modelGroup.transform.name == "Down")
                {
                    x = 0f;
                    y = (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down / 1000f;
                    z = 0f;
                }
                if (modelGroup.componentId > 0L && modelGroup.componentType == ModelClass.ComponentType.墙体)
                {
                    x = (-modelGroup.zoomWidth / 2 + FCLComm.defaultPillarSize.x / 2f) / 1000f;
                    y = 0f;
                    z = (-modelGroup.zoomThick / 2 - FCLComm.defaultPillarSize.z / 2f) / 1000f;
                }
            }
            // Doors on a named wall are pushed half a wall thickness beyond the room's half-extent
            // so they sit within the wall. On an id-bearing wall they stay at that wall's origin.
            if (modelGroupCtl.componentType == ModelClass.ComponentType.套装门)
            {
                if (modelGroup.transform.name == "Behind" || modelGroup.transform.name == "Up" || modelGroup.transform.name == "Down")
                {
                    x = 0f;
                    y = (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down / 1000f;
                    z = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).z / 2f + (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Front / 2f) / 1000f;
                }
                if (modelGroup.transform.name == "Front")
                {
                    x = 0f;
                    y = (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down / 1000f;
                    z = (-PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).z / 2f - (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Back / 2f) / 1000f;
                }
                if (modelGroup.transform.name == "Left")
                {
                    x = (-PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).x / 2f - (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Left / 2f) / 1000f;
                    y = (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down / 1000f;
                    z = 0f;
                }
                if (modelGroup.transform.name == "Right")
                {
                    x = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).x / 2f + (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Right / 2f) / 1000f;
                    y = (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down / 1000f;
                    z = 0f;
                }
                if (modelGroup.componentId > 0L && modelGroup.componentType == ModelClass.ComponentType.墙体)
                {
                    x = 0f;
                    y = 0f;
                    z = 0f;
                }
            }
            if (modelGroupCtl.componentType == ModelClass.ComponentType.窗户)
            {
                // Sill height starts at defaultWindowHeight, becomes 0 for names containing the
                // first substring and 600 for the second. The first test wins, so a name
                // containing both gets 0.
                int num = FCLComm.defaultWindowHeight;
                if (modelGroupCtl.ComponentName.Contains("落地"))
                {
                    num = 0;
                }
                else if (modelGroupCtl.ComponentName.Contains("飘窗"))
                {
                    num = 600;
                }
                if (modelGroup.transform.name == "Behind" || modelGroup.transform.name == "Up" || modelGroup.transform.name == "Down")
                {
                    x = 0f;
                    // The sill height is added on top of the room's floor thickness.
                    y = (float)(PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down + num) / 1000f;
                    z = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).z / 2f + (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Front / 2f) / 1000f;
                }
                if (modelGroup.transform.name == "Front")
                {
                    x = 0f;
                    y = (float)(PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down + num) / 1000f;
                    z = (-PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).z / 2f - (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Back / 2f) / 1000f;
                }
                if (modelGroup.transform.name == "Left")
                {
                    x = (-PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).x / 2f - (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Left / 2f) / 1000f;
                    y = (float)(PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down + num) / 1000f;
                    z = 0f;
                }
                if (modelGroup.transform.name == "Right")
                {
                    x = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).x / 2f + (float)PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Right / 2f) / 1000f;
                    y = (float)(PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down + num) / 1000f;
                    z = 0f;
                }
                if (modelGroup.componentId > 0L && modelGroup.componentType == ModelClass.ComponentType.墙体)
                {
                    x = 0f;
                    // On an id-bearing wall only the sill height is applied, since the wall
                    // already stands on the floor.
                    y = (float)num / 1000f;
                    z = 0f;
                }
            }
            if (modelGroupCtl.componentType == ModelClass.ComponentType.吊顶)
            {
                x = 0f;
                // 吊顶 sits at room height plus the floor thickness.
                y = (PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).y + PELDALIA.RoomScene.RoomCtrl.Instance.mgc.thickness_Down) / 1000f;
                z = 0f;
            }
            result = new Vector3(x, y, z);
        }
        else if (PELDALIA.RoomScene.RoomCtrl.Instance != null)
        {
            // Without a container the point depends on the pivot. realHigh 800 with pivot y 0.5
            // gives y 0.4. Top-anchored types use the room height, and 后中 uses half of it with z
            // pulled back by realThick times pivot z.
            switch (modelGroupCtl.axisType)
            {
                case ModelClass.AxisType.下中:
                    result = new Vector3(0f, (float)modelGroupCtl.realHigh * modelGroupCtl.GetLocalPivot().y / 1000f, 0f);
                    break;
                case ModelClass.AxisType.前下:
                    result = new Vector3(0f, (float)modelGroupCtl.realHigh * modelGroupCtl.GetLocalPivot().y / 1000f, 0f);
                    break;
                case ModelClass.AxisType.前中:
                    result = new Vector3(0f, (float)modelGroupCtl.realHigh * modelGroupCtl.GetLocalPivot().y / 1000f, 0f);
                    break;
                case ModelClass.AxisType.前上:
                    result = new Vector3(0f, PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).y / 1000f, 0f);
                    break;
                case ModelClass.AxisType.后中:
                    result = new Vector3(0f, PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).y / 2000f, -((float)modelGroupCtl.realThick * modelGroupCtl.GetLocalPivot().z / 1000f));
                    break;
                case ModelClass.AxisType.上中:
                    result = new Vector3(0f, PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).y / 1000f, 0f);
                    break;
                case ModelClass.AxisType.后上:
                    result = new Vector3(0f, PELDALIA.RoomScene.RoomCtrl.Instance.mgc.GetRoomSize(false).y / 1000f, 0f);
                    break;
                case ModelClass.AxisType.中心:
                    result = new Vector3(0f, (float)modelGroupCtl.realHigh * modelGroupCtl.GetLocalPivot().y / 1000f, 0f);
                    break;
                default:
                    result = new Vector3(0f, (float)modelGroupCtl.realHigh * modelGroupCtl.GetLocalPivot().y / 1000f, 0f);
                    break;
            }
            // Returns here so the zero fallback below is reached only when RoomCtrl.Instance is
            // null as well.
            return result;
        }
        else
        {
            result = Vector3.zero;
        }
        return result;
    }

    /// <summary>
    /// Returns a y-only rotation chosen by the container's name. Doors and windows get 0 on Front,
    /// 180 on Behind, 90 on Left and -90 on Right. Walls get 90 on Front/Behind and 0 on
    /// Left/Right. Other types and names stay at zero.
    /// </summary>
    public static Vector3 GetDefaultRot(ModelGroupCtl modelGroup, ModelGroupCtl modelGroupCtl)
    {
        Vector3 result = Vector3.zero;
        if (modelGroup != null)
        {
            if (modelGroup.transform.name == "Front")
            {
                if (modelGroupCtl.componentType == ModelClass.ComponentType.套装门 || modelGroupCtl.componentType == ModelClass.ComponentType.窗户)
                {
                    result = new Vector3(0f, 0f, 0f);
                }
                if (modelGroupCtl.componentType == ModelClass.ComponentType.墙体)
                {
                    result = new Vector3(0f, 90f, 0f);
                }
            }
            if (modelGroup.transform.name == "Behind")
            {
                if (modelGroupCtl.componentType == ModelClass.ComponentType.套装门 || modelGroupCtl.componentType == ModelClass.ComponentType.窗户)
                {
                    result = new Vector3(0f, 180f, 0f);
                }
                if (modelGroupCtl.componentType == ModelClass.ComponentType.墙体)
                {
                    result = new Vector3(0f, 90f, 0f);
                }
            }
            if (modelGroup.transform.name == "Left")
            {
                if (modelGroupCtl.componentType == ModelClass.ComponentType.套装门 || modelGroupCtl.componentType == ModelClass.ComponentType.窗户)
                {
                    result = new Vector3(0f, 90f, 0f);
                }
                if (modelGroupCtl.componentType == ModelClass.ComponentType.墙体)
                {
                    result = new Vector3(0f, 0f, 0f);
                }
            }
            if (modelGroup.transform.name == "Right")
            {
                if (modelGroupCtl.componentType == ModelClass.ComponentType.套装门 || modelGroupCtl.componentType == ModelClass.ComponentType.窗户)
                {
                    result = new Vector3(0f, -90f, 0f);
                }
                if (modelGroupCtl.componentType == ModelClass.ComponentType.墙体)
                {
                    result = new Vector3(0f, 0f, 0f);
                }
            }
            // An id-bearing wall container overrides the name-based result. Walls turn by its
            // IsVertical_Y, and any other part gets no rotation.
            if (modelGroup.componentType == ModelClass.ComponentType.墙体 && modelGroup.componentId > 0L)
            {
                if (modelGroupCtl.componentType == ModelClass.ComponentType.墙体)
                {
                    if (modelGroup.IsVertical_Y)
                    {
                        result = new Vector3(0f, 0f, 0f);
                    }
                    else
                    {
                        result = new Vector3(0f, 90f, 0f);
                    }
                }
                else
                {
                    result = new Vector3(0f, 0f, 0f);
                }
            }
        }
        else
        {
            result = Vector3.zero;
        }
        return result;
    }

    /// <summary>
    /// Each channel is scaled to 0–255, rounded and joined by cha in r,g,b,a order: Color(1, 0.2,
    /// 0, 1) gives "255,51,0,255". StringToColor reads the result back only when cha is ',', '_' or
    /// '-'.
    /// </summary>
    public string ColorToString(Color color, char cha = ',')
    {
        return Mathf.RoundToInt(color.r * 255f).ToString() + cha.ToString() + Mathf.RoundToInt(color.g * 255f).ToString() + cha.ToString() + Mathf.RoundToInt(color.b * 255f).ToString() + cha.ToString() + Mathf.RoundToInt(color.a * 255f).ToString();
    }

    /// <summary>
    /// Parses four separated integers into a colour; null or empty input returns white.
    /// </summary>
    public Color StringToColor(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return Color.white;
        }
        // Because '-' is also a separator, a minus sign adds an extra empty part: "10,-5,0,255"
        // splits into five parts and returns white.
        string[] array = str.Split(new char[]
        {
            ',',
            '_',
            '-'
        });
        Color black = Color.black;
        // Exactly four parts are required; any other count returns white.
        if (array.Length == 4)
        {
            // int.Parse throws FormatException on non-numeric parts. The modulo wraps large
            // values, so 300 becomes 44, about 0.173. Alpha is read too, so "255,0,0,0" gives
            // fully transparent red.
            black.r = (float)(int.Parse(array[0]) % 256) * 1f / 255f;
            black.g = (float)(int.Parse(array[1]) % 256) * 1f / 255f;
            black.b = (float)(int.Parse(array[2]) % 256) * 1f / 255f;
            black.a = (float)(int.Parse(array[3]) % 256) * 1f / 255f;
        }
        else
        {
            return Color.white;
        }
        return black;
    }

    /// <summary>
    /// Returns true as soon as any non-null target has a LightEffectBase on itself or an active
    /// descendant. A null or empty list returns false.
    /// </summary>
    public static bool CanLightEdit(List<ModelGroupCtl> targets)
    {
        if (targets != null && targets.Count >= 1)
        {
            foreach (ModelGroupCtl modelGroupCtl in targets)
            {
                // Unity's == null also skips destroyed objects, not just null references.
                if (!(modelGroupCtl == null) && modelGroupCtl.GetComponentsInChildren<LightEffectBase>().Length != 0)
                {
                    return true;
                }
            }
            return false;
        }
        return false;
    }
}
