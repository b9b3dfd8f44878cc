/*
 * Keeps a door's four integer settings (open way, anchor, facing, open state) as both the string
 * par_str and the dictionary dic_par, and plays the door's motion on a SpellPlateAreaMng. Each
 * setter reads the current values through the Find helpers, rebuilds par_str with GetParString and
 * converts it back into dic_par, so both forms change together. PlayOpenDoor either swings the
 * door about a pivot or slides it out along the plane normal and then sideways. Both ways reparent
 * the target under a temporary transform for the DOTween animation and undo that at the end.
 * FindDoorLookPos places a lock from the same anchor setting.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SpellPlateAreaAttributeDoor : SpellPlateAreaAttributeBase
{
    /// <summary>
    /// Short keys that GetParString always writes in this order: open way, anchor position, facing,
    /// open state.
    /// </summary>
    private const string Key_AttributeDoorOpenWayType = "dow";
    private const string Key_AttributeDoorAnchorPosType = "dp";
    private const string Key_AttributeDoorForwardType = "df";
    private const string Key_State_Open_Close = "ds";


    /// <summary>
    /// Tags the attribute with the door type so the base class can tell it apart from other area
    /// attributes.
    /// </summary>
    public SpellPlateAreaAttributeDoor()
    {
        type = Data.SpellPlate.SpellPlateAreaAttributeType.e_door;
    }

    /// <summary>
    /// Only overwrites a key that dic_par already holds, so an unknown key returns false and adds
    /// nothing. After the write, CheckParDic clamps the value, and par_str is then rebuilt from the
    /// clamped dictionary. Example: SetParameter("ds", 5) stores 5, CheckParDic lowers it to 1, and
    /// the call returns true.
    /// </summary>
    public override bool SetParameter(string key, int v)
    {
        if (dic_par == null)
        {
            return false;
        }
        if (!dic_par.ContainsKey(key))
        {
            return false;
        }
        dic_par[key] = v;
        CheckParDic();
        par_str = ToStringByDic(dic_par);
        return true;
    }


    /// <summary>
    /// Changes only the anchor and facing and keeps the open way and open state, without running
    /// CheckParDic. Returns false when the preset gives the pair already stored. An enum value not
    /// in the switch leaves both unchanged, so it also returns false.
    /// </summary>
    public bool SetSpellOpenDoorFunType(SpellOpenDoorFunTypeTemp t)
    {
        int open_way = FindAttributeDoorOpenWayType(dic_par);
        int anchor_pos = FindAttributeDoorAnchorPosType(dic_par);
        int forward = FindAttributeDoorForwardType(dic_par);
        int open_close = FindAttributeDoorStateType(dic_par);

        int new_anchor_pos = anchor_pos;
        int new_forward = forward;
        // Each preset is one anchor/facing pair. The "info" and "into" presets use e_back and the
        // "out" presets use e_forward. Example: v_right_into gives anchor 2 and facing 2.
        switch (t)
        {
            case SpellOpenDoorFunTypeTemp.v_left_info:
                new_anchor_pos = (int)AttributeDoorAnchorPosFunType.e_v_left;
                new_forward = (int)AttributeDoorForwardType.e_back;
                break;
            case SpellOpenDoorFunTypeTemp.v_left_out:
                new_anchor_pos = (int)AttributeDoorAnchorPosFunType.e_v_left;
                new_forward = (int)AttributeDoorForwardType.e_forward;
                break;
            case SpellOpenDoorFunTypeTemp.v_right_into:
                new_anchor_pos = (int)AttributeDoorAnchorPosFunType.e_v_right;
                new_forward = (int)AttributeDoorForwardType.e_back;
                break;
            case SpellOpenDoorFunTypeTemp.v_right_out:
                new_anchor_pos = (int)AttributeDoorAnchorPosFunType.e_v_right;
                new_forward = (int)AttributeDoorForwardType.e_forward;
                break;
            case SpellOpenDoorFunTypeTemp.v_center:
                new_anchor_pos = (int)AttributeDoorAnchorPosFunType.e_v_center;
                new_forward = (int)AttributeDoorForwardType.e_center;
                break;
        }
        if (anchor_pos == new_anchor_pos && forward == new_forward)
        {
            return false;
        }
        // Rewriting through GetParString rather than editing dic_par in place keeps the string in
        // its fixed key order.
        par_str = GetParString(open_way, new_anchor_pos, new_forward, open_close);
        dic_par = ToDicByString(par_str);
        return true;
    }

    /// <summary>
    /// Maps true to 1 and false to 0, and returns false without rewriting anything when the stored
    /// state already equals that value.
    /// </summary>
    public bool SetSpellDoorOpenState(bool b)
    {
        int open_way = FindAttributeDoorOpenWayType(dic_par);
        int anchor_pos = FindAttributeDoorAnchorPosType(dic_par);
        int forward = FindAttributeDoorForwardType(dic_par);
        int open_close = FindAttributeDoorStateType(dic_par);
        int new_open_close = b ? 1 : 0;
        if (open_close == new_open_close)
        {
            return false;
        }
        par_str = GetParString(open_way, anchor_pos, forward, new_open_close);
        dic_par = ToDicByString(par_str);
        return true;
    }


    /// <summary>
    /// Flips the state with no return value: a stored 0 becomes 1, and any other value, not just 1,
    /// becomes 0.
    /// </summary>
    public void ChangeSpellDoorOpenState()
    {
        int open_way = FindAttributeDoorOpenWayType(dic_par);
        int anchor_pos = FindAttributeDoorAnchorPosType(dic_par);
        int forward = FindAttributeDoorForwardType(dic_par);
        int open_close = FindAttributeDoorStateType(dic_par);
        if (open_close == 0)
        {
            open_close = 1;
        }
        else
        {
            open_close = 0;
        }
        par_str = GetParString(open_way, anchor_pos, forward, open_close);
        dic_par = ToDicByString(par_str);
    }

    /// <summary>
    /// Reverses SetSpellOpenDoorFunType, but only for swinging (e_fan) doors. Example: anchor 2
    /// with facing 0 gives v_right_out. Facing e_center on a left or right anchor also reads back
    /// as the "out" preset, so not every stored pair comes back unchanged.
    /// </summary>
    public SpellOpenDoorFunTypeTemp GetSpellOpenDoorFunType()
    {
        int open_way = FindAttributeDoorOpenWayType(dic_par);
        int i_anchor_pos = FindAttributeDoorAnchorPosType(dic_par);

        int i_forward = FindAttributeDoorForwardType(dic_par);
        if(open_way == (int)AttributeDoorOpenWayType.e_fan)
        {
            AttributeDoorAnchorPosFunType anchor_pos = (AttributeDoorAnchorPosFunType)i_anchor_pos;
            AttributeDoorForwardType forward = (AttributeDoorForwardType)i_forward;

            if (anchor_pos == AttributeDoorAnchorPosFunType.e_v_left)
            {
                if(forward == AttributeDoorForwardType.e_forward)
                {
                    return SpellOpenDoorFunTypeTemp.v_left_out;
                }
                else if(forward == AttributeDoorForwardType.e_back)
                {
                    return SpellOpenDoorFunTypeTemp.v_left_info;
                }
                return SpellOpenDoorFunTypeTemp.v_left_out;
            }
            else if (anchor_pos == AttributeDoorAnchorPosFunType.e_v_right)
            {
                if (forward == AttributeDoorForwardType.e_forward)
                {
                    return SpellOpenDoorFunTypeTemp.v_right_out;
                }
                else if (forward == AttributeDoorForwardType.e_back)
                {
                    return SpellOpenDoorFunTypeTemp.v_right_into;
                }
                return SpellOpenDoorFunTypeTemp.v_right_out;
            }
            else if (anchor_pos == AttributeDoorAnchorPosFunType.e_v_center)
            {
                // The centre anchor has only one preset, so facing is not checked here.
                return SpellOpenDoorFunTypeTemp.v_center;
            }
            // Horizontal anchors (3 to 5) and out-of-range values have no preset and fall back to
            // v_left_info.
            return SpellOpenDoorFunTypeTemp.v_left_info;
        }
        // Sliding doors and other open ways also report v_left_info.
        return SpellOpenDoorFunTypeTemp.v_left_info;
    }

    /// <summary>
    /// Only a stored value of exactly 1 counts as open. 0, a missing key or any other number reads
    /// as closed.
    /// </summary>
    public bool GetSpellDoorOpenState()
    {
        int open_state = FindAttributeDoorStateType(dic_par);
        if (open_state == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rebuilds dic_par from par_str and then normalises it. CheckParDic fills missing keys with
    /// the Find defaults and rewrites par_str in the fixed key order.
    /// </summary>
    protected override void Resolver()
    {
        dic_par = ToDicByString(par_str);
        CheckParDic();
    }

    /// <summary>
    /// All zeros: a swinging door hinged on the left vertical edge, facing forward, closed. This
    /// gives "dow=0,dp=0,df=0,ds=0".
    /// </summary>
    protected override string GetDefaultPar()
    {
        int dw = 0;
        int dp = 0;
        int df = 0;
        int ds = 0;
        return GetParString(dw, dp, df, ds);
    }

    /// <summary>
    /// Comma-separated key=value pairs with no trailing comma. Example: GetParString(1, 3, 2, 1)
    /// returns "dow=1,dp=3,df=2,ds=1".
    /// </summary>
    protected static string GetParString(int dw, int dp, int df, int ds)
    {
        string str = "";
        str += $"{Key_AttributeDoorOpenWayType}={dw},";
        str += $"{Key_AttributeDoorAnchorPosType}={dp},";
        str += $"{Key_AttributeDoorForwardType}={df},";
        str += $"{Key_State_Open_Close}={ds}";
        return str;
    }

    /// <summary>
    /// Clamps only the upper bounds of open way, anchor and facing, and clamps the state to 0..1. A
    /// missing key takes its Find default, so afterwards all four keys exist.
    /// </summary>
    private void CheckParDic()
    {
        int dw = FindAttributeDoorOpenWayType(dic_par);
        int dp = FindAttributeDoorAnchorPosType(dic_par);
        int df = FindAttributeDoorForwardType(dic_par);
        int ds = FindAttributeDoorStateType(dic_par);
        // The open way is corrected first because the anchor limit below depends on it. Example:
        // dw=3 and dp=5 become dw=1, and then the sliding check turns dp into 3 (e_down).
        if (dw >= (int)AttributeDoorOpenWayType.max)
        {
            dw = (int)AttributeDoorOpenWayType.e_tuila;
        }
        // Swinging doors allow six anchors (0 to 5), and sliding doors allow four (0 to 3).
        // Out-of-range values snap to the bottom anchor of each set.
        if (dw == (int)AttributeDoorOpenWayType.e_fan)
        {
            if(dp >= (int)AttributeDoorAnchorPosFunType.max)
            {
                dp = (int)AttributeDoorAnchorPosFunType.e_h_down;
            }
        }
        else if(dw == (int)AttributeDoorOpenWayType.e_tuila)
        {
            if (dp >= (int)AttributeDoorAnchorPosTuiLaType.max)
            {
                dp = (int)AttributeDoorAnchorPosTuiLaType.e_down;
            }
        }
        // A facing of 3 or more becomes e_back.
        if (df >= (int)AttributeDoorForwardType.max)
        {
            df = (int)AttributeDoorForwardType.e_back;
        }
        if (ds < 0)
        {
            ds = 0;
        }
        if (ds > 1)
        {
            ds = 1;
        }
        // Both stored forms are replaced from the clamped values, so later reads see the corrected
        // numbers.
        par_str = GetParString(dw, dp, df, ds);
        dic_par = ToDicByString(par_str);
    }

    /// <summary>
    /// True only when the dictionary exists and holds all four door keys. It checks presence, not
    /// ranges.
    /// </summary>
    private static bool CheckParDic(Dictionary<string, int> dic)
    {
        if (dic == null)
        {
            return false;
        }
        if (!dic.ContainsKey(Key_AttributeDoorOpenWayType))
        {
            return false;
        }
        if (!dic.ContainsKey(Key_AttributeDoorAnchorPosType))
        {
            return false;
        }
        if (!dic.ContainsKey(Key_AttributeDoorForwardType))
        {
            return false;
        }
        if (!dic.ContainsKey(Key_State_Open_Close))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A null dictionary or a missing key reads as a swinging door (0). The other Find helpers
    /// follow the same pattern with their own defaults.
    /// </summary>
    private static int FindAttributeDoorOpenWayType(Dictionary<string, int> dic)
    {
        if (dic == null)
        {
            return (int)AttributeDoorOpenWayType.e_fan;
        }
        if (!dic.ContainsKey(Key_AttributeDoorOpenWayType))
        {
            return (int)AttributeDoorOpenWayType.e_fan;
        }
        return dic[Key_AttributeDoorOpenWayType];
    }

    /// <summary>
    /// A missing anchor reads as e_v_left (0). For a sliding door the same 0 means e_left.
    /// </summary>
    private static int FindAttributeDoorAnchorPosType(Dictionary<string, int> dic)
    {
        if (dic == null)
        {
            return (int)AttributeDoorAnchorPosFunType.e_v_left;
        }
        if (!dic.ContainsKey(Key_AttributeDoorAnchorPosType))
        {
            return (int)AttributeDoorAnchorPosFunType.e_v_left;
        }
        return dic[Key_AttributeDoorAnchorPosType];
    }

    /// <summary>
    /// A missing facing reads as e_forward (0).
    /// </summary>
    private static int FindAttributeDoorForwardType(Dictionary<string, int> dic)
    {
        if (dic == null)
        {
            return (int)AttributeDoorForwardType.e_forward;
        }
        if (!dic.ContainsKey(Key_AttributeDoorForwardType))
        {
            return (int)AttributeDoorForwardType.e_forward;
        }
        return dic[Key_AttributeDoorForwardType];
    }

    /// <summary>
    /// A missing state reads as 0, which GetSpellDoorOpenState treats as closed.
    /// </summary>
    private static int FindAttributeDoorStateType(Dictionary<string, int> dic)
    {
        if (dic == null)
        {
            return 0;
        }
        if (!dic.ContainsKey(Key_State_Open_Close))
        {
            return 0;
        }
        return dic[Key_State_Open_Close];
    }

    /// <summary>
    /// A null target returns at once without calling OnComplete. Every other path ends in
    /// OnComplete, either at once or from the last tween. Each tween also forwards its per-frame
    /// updates to OnUpdate.
    /// </summary>
    public void PlayOpenDoor(SpellPlateAreaMng target, Vector3 leftdown3, Vector3 leftup3, Vector3 rightup3, Vector3 rightdown3, float back_offset, float forward_offset, Action OnComplete, Action OnUpdate, bool b_open, float time)
    {
        if(target == null)
        {
            return;
        }
        AttributeDoorOpenWayType dow = (AttributeDoorOpenWayType)FindAttributeDoorOpenWayType(dic_par);
        // GetFunInfo returns the pivot and the ±80 degree turn in close_eulerAngles, while
        // open_eulerAngles stays zero. So opening turns the pivot from zero to that angle, and
        // closing turns it back to zero.
        if (dow == AttributeDoorOpenWayType.e_fan)
        {
            Vector3 pos = Vector3.zero;
            Vector3 open_eulerAngles = Vector3.zero;
            Vector3 close_eulerAngles = Vector3.zero;
            GetFunInfo(leftdown3, leftup3, rightup3, rightdown3, back_offset, forward_offset, ref pos, ref close_eulerAngles);
            // When a parent carries a NewCustomPlaneMesh, the pivot is passed through
            // ApplyCurvedPoint so it sits on the bent surface rather than on the flat corners.
            NewCustomPlaneMesh plane1 = target.GetComponentInParent<NewCustomPlaneMesh>();
            if (plane1 != null)
            {
                pos = plane1.ApplyCurvedPoint(pos);
            }
            // Zeroing the target's local pose first means the motion always starts from the door's
            // rest placement, whatever an earlier animation left behind.
            target.transform.localEulerAngles = Vector3.zero;
            target.transform.localPosition = Vector3.zero;
            // Only a duration of exactly 0 takes the instant path. Any other value, however small,
            // builds a tween.
            if (time == 0)
            {
                if (b_open)
                {
                    Transform temp = CreateTempTransform(target, pos);
                    if (temp == null)
                    {
                        OnComplete?.Invoke();
                        return;
                    }
                    // The pivot is posed at once and then removed. SetParent keeps the world pose
                    // by default, so the target stays swung after the pivot is destroyed.
                    temp.localEulerAngles = close_eulerAngles;
                    RemoveAndDestoryTemp(target, temp);
                    OnComplete?.Invoke();
                    return;
                }
                else
                {
                    Transform temp = CreateTempTransform(target, pos);
                    if (temp == null)
                    {
                        OnComplete?.Invoke();
                        return;
                    }
                    temp.localEulerAngles = open_eulerAngles;
                    RemoveAndDestoryTemp(target, temp);
                    OnComplete?.Invoke();
                    return;
                }
            }
            else
            {
                if (b_open)
                {
                    Transform temp = CreateTempTransform(target, pos);
                    if (temp == null)
                    {
                        OnComplete?.Invoke();
                        return;
                    }
                    temp.localEulerAngles = open_eulerAngles;
                    // The pivot is removed only when the tween finishes. The tweener is handed to
                    // the target through SetPlayOpenDoorTweener.
                    var tweener = temp.DOLocalRotate(close_eulerAngles, time).OnComplete(delegate (){
                        RemoveAndDestoryTemp(target, temp);
                        OnComplete?.Invoke();
                    }).OnUpdate(() =>
                    {
                        OnUpdate?.Invoke();
                    });
                    target.SetPlayOpenDoorTweener(tweener);
                    return;
                }
                else
                {
                    Transform temp = CreateTempTransform(target, pos);
                    if (temp == null)
                    {
                        OnComplete?.Invoke();
                        return;
                    }
                    // Closing starts from the turned angle and rotates back to zero, which is the
                    // reverse of the branch above.
                    temp.localEulerAngles = close_eulerAngles;
                    var tweener = temp.DOLocalRotate(open_eulerAngles, time).OnComplete(delegate (){
                        RemoveAndDestoryTemp(target, temp);
                        OnComplete?.Invoke();
                    }).OnUpdate(()=> {
                        OnUpdate?.Invoke();
                    });
                    target.SetPlayOpenDoorTweener(tweener);
                    return;
                }
            }
        }
        else if (dow == AttributeDoorOpenWayType.e_tuila)
        {
            // dpos1 is the move along the plane normal and dpos2 the sideways or vertical move,
            // both from GetTuiLaInfo. They are applied as local moves of the temporary transform.
            Vector3 dpos1 = Vector3.zero;
            Vector3 dpos2 = Vector3.zero;
            //向前移动墙体 然后再移动到指定位置
            GetTuiLaInfo(leftdown3, leftup3, rightup3, rightdown3, back_offset, forward_offset, ref dpos1, ref dpos2);
            if (b_open)
            {
                // Opening begins from the rest position. The pivot sits at leftdown3, so it
                // carries the door as it moves.
                target.transform.localPosition = Vector3.zero;

                //向前移动
                Transform temp = CreateTempTransform(target, leftdown3);
                if (temp == null)
                {
                    OnComplete?.Invoke();
                    return;
                }
                // Both targets are taken from the pivot's starting local position: p1 is one step
                // out along the normal, and p2 adds the slide on top of p1.
                Vector3 p1 = dpos1 + temp.localPosition;
                
                Vector3 p2 = dpos2 + p1;

                // The two stages take 0.3 and 0.8 of the duration, so the whole motion lasts 1.1
                // times time. Example: time 1 gives 0.3 s out and then 0.8 s across. The second
                // tweener is created only when the first ends, and it replaces the first one
                // registered on the target.
                var tweener1 = temp.DOLocalMove(p1, time * 0.3f).OnComplete(delegate () { 
                    var tweener2 = temp.DOLocalMove(p2, time * 0.8F).OnComplete(delegate ()
                    {
                        RemoveAndDestoryTemp(target, temp);
                        OnComplete?.Invoke();
                    }).OnUpdate(()=> {
                        OnUpdate?.Invoke();
                    });
                    target.SetPlayOpenDoorTweener(tweener2);
                }).OnUpdate(() => {
                    OnUpdate?.Invoke();
                });
                target.SetPlayOpenDoorTweener(tweener1);
                return;
            }
            else
            {
                // Closing first places the door at its fully open offset, so the motion starts
                // from where opening ends.
                target.transform.localPosition = dpos1 + dpos2;
                //从当前位置向指定位置移动 然后向后移动
                Transform temp = CreateTempTransform(target, leftdown3);
                if (temp == null)
                {
                    OnComplete?.Invoke();
                    return;
                }
                // The opening path in reverse: first undo the slide (node), then undo the normal
                // step (p2). The durations run in the order 0.8 then 0.3.
                Vector3 node = temp.localPosition - dpos2;
                Vector3 p2 = node - dpos1;

                var tweener2 = temp.DOLocalMove(node, time*0.8F).OnComplete(delegate () {
                    var tweener1 = temp.DOLocalMove(p2, time*0.3f).OnComplete(delegate ()
                    {
                        RemoveAndDestoryTemp(target, temp);
                        OnComplete?.Invoke();
                    }).OnUpdate(()=> {
                        OnUpdate?.Invoke();
                    });
                    target.SetPlayOpenDoorTweener(tweener1);
                }).OnUpdate(() => {
                    OnUpdate?.Invoke();
                });
                target.SetPlayOpenDoorTweener(tweener2);
                return;
            }
        }

        // Open-way values other than swinging and sliding cause no motion, and only complete at
        // once.
        OnComplete?.Invoke();
    }

    /// <summary>
    /// The anchor picks the pivot and axis. Left, right, top and bottom anchors use the midpoint of
    /// that edge, and both centre anchors use the midpoint of the leftdown–rightup diagonal.
    /// Vertical anchors turn about Y and horizontal ones about X.
    /// </summary>
    private void GetFunInfo(Vector3 leftdown3, Vector3 leftup3, Vector3 rightup3, Vector3 rightdown3, float back_offset, float forward_offset, ref Vector3 pos, ref Vector3 end_eulerAngles)
    {
        int anchor_pos = FindAttributeDoorAnchorPosType(dic_par);
        AttributeDoorForwardType forward = (AttributeDoorForwardType)FindAttributeDoorForwardType(dic_par);
        AttributeDoorAnchorPosFunType AnchorPos = (AttributeDoorAnchorPosFunType)anchor_pos;
        int rotate_angle = 1;
        switch (AnchorPos)
        {
            case AttributeDoorAnchorPosFunType.e_v_left:
                pos = (leftdown3 + leftup3) * 0.5f;
                rotate_angle = 1;
                end_eulerAngles = new Vector3(0,1,0);
                break;
            case AttributeDoorAnchorPosFunType.e_v_center:
                pos = (leftdown3 + rightup3) * 0.5f;
                rotate_angle = 1;
                end_eulerAngles = new Vector3(0, 1, 0);
                break;
            case AttributeDoorAnchorPosFunType.e_v_right:
                pos = (rightdown3 + rightup3) * 0.5f;
                rotate_angle = -1;
                end_eulerAngles = new Vector3(0, 1, 0);
                break;
            case AttributeDoorAnchorPosFunType.e_h_up:
                pos = (leftup3 + rightup3) * 0.5f;
                rotate_angle = 1;
                end_eulerAngles = new Vector3(1, 0, 0);
                break;
            case AttributeDoorAnchorPosFunType.e_h_center:
                pos = (leftdown3 + rightup3) * 0.5f;
                rotate_angle = 1;
                end_eulerAngles = new Vector3(1, 0, 0);
                break;
            case AttributeDoorAnchorPosFunType.e_h_down:
                pos = (leftdown3 + rightdown3) * 0.5f;
                rotate_angle = -1;
                end_eulerAngles = new Vector3(1, 0, 0);
                break;
            default:
                pos = (leftdown3 + leftup3) * 0.5f;
                rotate_angle = 1;
                end_eulerAngles = new Vector3(0, 1, 0);
                break;
        }

        // The plane normal comes from the up edge crossed with the right edge. Example: leftdown
        // (0,0,0), leftup (0,1,0) and rightdown (1,0,0) give (0,0,-1).
        Vector3 normal1 = Vector3.Cross(leftup3 - leftdown3, rightdown3 - leftdown3).normalized;

        // Forward turns +80 degrees and moves the pivot by forward_offset along the normal. Back
        // turns −80 and moves it by back_offset. Centre turns −80 with no shift.
        switch (forward)
        {
            case AttributeDoorForwardType.e_forward:
                end_eulerAngles *= 80;
                pos += normal1 * forward_offset;
                break;
            case AttributeDoorForwardType.e_center:
                end_eulerAngles *= -80;
                break;
            case AttributeDoorForwardType.e_back:
                end_eulerAngles *= -80;
                pos += normal1 * back_offset;
                break;
            default:
                end_eulerAngles *= 80;
                pos += normal1 * forward_offset;
                break;
        }
        // The right and bottom anchors flip the sign. Example: e_v_right with e_back gives
        // (0,1,0)·−80·−1 = (0,80,0).
        end_eulerAngles *= rotate_angle;
    }

    /// <summary>
    /// The width is the leftdown–rightdown distance and the height is the leftdown–leftup distance.
    /// The slide dpos2 is along a fixed axis of the parent space, not along the plane edges.
    /// </summary>
    private void GetTuiLaInfo(Vector3 leftdown3, Vector3 leftup3, Vector3 rightup3, Vector3 rightdown3, float back_offset, float forward_offset, ref Vector3 dpos1, ref Vector3 dpos2)
    {
        int anchor_pos = FindAttributeDoorAnchorPosType(dic_par);
        Vector3 normal1 = Vector3.Cross(leftup3 - leftdown3, rightdown3 - leftdown3).normalized;
        float width = Vector3.Distance(leftdown3, rightdown3);
        float height = Vector3.Distance(leftdown3, leftup3);
        AttributeDoorForwardType forward = (AttributeDoorForwardType)FindAttributeDoorForwardType(dic_par);
        AttributeDoorAnchorPosTuiLaType AnchorPosTuiLa = (AttributeDoorAnchorPosTuiLaType)anchor_pos;
        // Example: width 2 with e_left gives dpos2 (−2,0,0), and height 3 with e_up gives (0,3,0).
        switch (AnchorPosTuiLa)
        {
            case AttributeDoorAnchorPosTuiLaType.e_left:
                dpos2 = new Vector3(-width, 0f, 0);
                break;
            case AttributeDoorAnchorPosTuiLaType.e_right:
                dpos2 = new Vector3(width, 0, 0);
                break;
            case AttributeDoorAnchorPosTuiLaType.e_up:
                dpos2 = new Vector3(0, height, 0);
                break;
            case AttributeDoorAnchorPosTuiLaType.e_down:
                dpos2 = new Vector3(0, -height, 0);
                break;
            default:
                dpos2 = new Vector3(-width, 0f, 0);
                break;
        }

        // Only e_back uses back_offset. e_forward, e_center and any other value step out by
        // forward_offset.
        switch (forward)
        {
            case AttributeDoorForwardType.e_forward:
                dpos1 = normal1 * forward_offset;
                break;
            case AttributeDoorForwardType.e_back:
                dpos1 = normal1 * back_offset;
                break;
            default:
                dpos1 = normal1 * forward_offset;
                break;
        }
    }

    /// <summary>
    /// The target must be reparented before the destroy, because destroying the temporary object
    /// also destroys its children. If either argument is null, nothing is done.
    /// </summary>
    private void RemoveAndDestoryTemp(SpellPlateAreaMng target, Transform temp)
    {
        if(temp == null)
        {
            return;
        }
        if(target == null)
        {
            return;
        }
        target.transform.SetParent(target.belong.transform);
        GameObject.Destroy(temp.gameObject);
    }

    /// <summary>
    /// Creates an object named "temp" under target.belong, at the world point pos, with the
    /// target's world rotation. It then makes that object the target's parent while keeping the
    /// target's world pose. Moving or rotating the returned transform then carries the door.
    /// </summary>
    private Transform CreateTempTransform(SpellPlateAreaMng target, Vector3 pos)
    {
        if (target == null)
        {
            return null;
        }
        GameObject temp = new GameObject("temp");
        temp.transform.SetParent(target.belong.transform);

        temp.transform.position = pos;
        // When the target's parent is belong and its local rotation was just zeroed, this gives
        // temp a zero local rotation. The angles PlayOpenDoor sets on temp are then offsets from
        // the door's rest pose.
        temp.transform.eulerAngles = target.transform.eulerAngles;
        target.transform.SetParent(temp.transform, true);
        return temp.transform;
    }


    /// <summary>
    /// Maps a local offset dpos onto the plane axes found by the overload below. Example: anchor
    /// e_h_down gives dir_x down and dir_y right, so dpos (2,1) becomes (0,−2)+(1,0) = (1,−2).
    /// </summary>
    public void FindDoorLookPos(Data.SpellPlate.DoorLockAnchor t,float minx, float maxx, float miny, float maxy, Vector2 dpos,ref bool mirror_x,ref bool mirror_y,ref Vector2 anchor,ref Vector2 lastdpos)
    {
        Vector2 dir_x = Vector2.left;
        Vector2 dir_y = Vector2.up;
        FindDoorLookPos(t, minx, maxx, miny, maxy,ref mirror_x, ref mirror_y, ref anchor, ref dir_x, ref dir_y);
        lastdpos = dir_x * dpos.x + dir_y * dpos.y;
    }

    /// <summary>
    /// Starts from the rectangle's centre, with a left/up axis pair and no mirroring. Anchor values
    /// outside 0..5 keep these defaults, and mirror_y stays false on every path.
    /// </summary>
    public void FindDoorLookPos(Data.SpellPlate.DoorLockAnchor t, float minx, float maxx, float miny, float maxy, ref bool mirror_x,ref bool mirror_y,ref Vector2 anchor,ref Vector2 dir_x,ref Vector2 dir_y)
    {
        mirror_x = false;
        mirror_y = false;
        anchor = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);
        dir_x = Vector2.left;
        dir_y = Vector2.up;
        AttributeDoorAnchorPosFunType anchor_pos = (AttributeDoorAnchorPosFunType)FindAttributeDoorAnchorPosType(dic_par);
        // For vertical hinges, the lock goes on the edge opposite the hinge (maxx for the left
        // hinge, minx for the right hinge, mid-x for the centre), and the lock anchor t chooses
        // maxy, mid-y or miny.
        if (anchor_pos == AttributeDoorAnchorPosFunType.e_v_left || anchor_pos == AttributeDoorAnchorPosFunType.e_v_center || anchor_pos == AttributeDoorAnchorPosFunType.e_v_right)
        {
            if(anchor_pos == AttributeDoorAnchorPosFunType.e_v_left)
            {
                mirror_x = true;
                dir_x = Vector2.left;
                dir_y = Vector2.up;
                switch (t)
                {
                    case Data.SpellPlate.DoorLockAnchor.up:
                        anchor = new Vector2(maxx, maxy);
                        break;
                    case Data.SpellPlate.DoorLockAnchor.center:
                        anchor = new Vector2(maxx, (miny + maxy) * 0.5f);
                        break;
                    case Data.SpellPlate.DoorLockAnchor.down:
                        anchor = new Vector2(maxx, miny);
                        break;
                    default:
                        break;
                }
            }
            else if (anchor_pos == AttributeDoorAnchorPosFunType.e_v_center)
            {
                mirror_x = true;
                dir_x = Vector2.left;
                dir_y = Vector2.up;
                switch (t)
                {
                    case Data.SpellPlate.DoorLockAnchor.up:
                        anchor = new Vector2((minx + maxx) * 0.5f, maxy);
                        break;
                    case Data.SpellPlate.DoorLockAnchor.center:
                        anchor = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);
                        break;
                    case Data.SpellPlate.DoorLockAnchor.down:
                        anchor = new Vector2((minx + maxx) * 0.5f, miny);
                        break;
                    default:
                        break;
                }
            }
            else if(anchor_pos == AttributeDoorAnchorPosFunType.e_v_right)
            {
                // The right hinge keeps the x axis unmirrored and points it right, the reverse of
                // the left-hinge case.
                dir_x = Vector2.right;
                dir_y = Vector2.up;
                switch (t)
                {
                    case Data.SpellPlate.DoorLockAnchor.up:
                        anchor = new Vector2(minx, maxy);
                        break;
                    case Data.SpellPlate.DoorLockAnchor.center:
                        anchor = new Vector2(minx, (miny + maxy) * 0.5f);
                        break;
                    case Data.SpellPlate.DoorLockAnchor.down:
                        anchor = new Vector2(minx, miny);
                        break;
                    default:
                        break;
                }
            }
        }
        else if (anchor_pos == AttributeDoorAnchorPosFunType.e_h_up || anchor_pos == AttributeDoorAnchorPosFunType.e_h_center || anchor_pos == AttributeDoorAnchorPosFunType.e_h_down)
        {
            if(anchor_pos == AttributeDoorAnchorPosFunType.e_h_up)
            {
                dir_x = Vector2.up;
                dir_y = Vector2.right;

                switch (t)
                {
                    case Data.SpellPlate.DoorLockAnchor.up:
                        anchor = new Vector2(maxx, miny);
                        break;
                    case Data.SpellPlate.DoorLockAnchor.center:
                        anchor = new Vector2((minx + maxx) * 0.5f, miny);
                        break;
                    case Data.SpellPlate.DoorLockAnchor.down:
                        anchor = new Vector2(minx, miny);
                        break;
                    default:
                        break;
                }
            }
            else if (anchor_pos == AttributeDoorAnchorPosFunType.e_h_center)
            {
                dir_x = Vector2.up;
                dir_y = Vector2.right;
                switch (t)
                {
                    case Data.SpellPlate.DoorLockAnchor.up:
                        anchor = new Vector2(maxx, (miny + maxy) * 0.5f);
                        break;
                    case Data.SpellPlate.DoorLockAnchor.center:
                        anchor = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);
                        break;
                    case Data.SpellPlate.DoorLockAnchor.down:
                        anchor = new Vector2(minx, (miny + maxy) * 0.5f);
                        break;
                    default:
                        break;
                }
            }
            else if(anchor_pos == AttributeDoorAnchorPosFunType.e_h_down)
            {
                dir_x = Vector2.down;
                dir_y = Vector2.right;
                switch (t)
                {
                    case Data.SpellPlate.DoorLockAnchor.up:
                        anchor = new Vector2(maxx, maxy);
                        break;
                    case Data.SpellPlate.DoorLockAnchor.center:
                        anchor = new Vector2((minx + maxx) * 0.5f, maxy);
                        break;
                    case Data.SpellPlate.DoorLockAnchor.down:
                        anchor = new Vector2(minx, maxy);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Anchors for swinging doors, stored as the dp number. max is the bound CheckParDic uses for
    /// clamping.
    /// </summary>
    private enum AttributeDoorAnchorPosFunType
    {
        e_v_left = 0,
        e_v_center = 1,
        e_v_right = 2,
        e_h_up = 3,
        e_h_center = 4,
        e_h_down = 5,
        max = 6,
    }

    /// <summary>
    /// Anchors for sliding doors share the same dp key, so one number means different things
    /// depending on the open way. Example: dp=2 is e_v_right when swinging and e_up when sliding.
    /// </summary>
    private enum AttributeDoorAnchorPosTuiLaType
    {
        e_left = 0,
        e_right = 1,
        e_up = 2,
        e_down = 3,
        max = 4,
    }

    /// <summary>
    /// Stored as df. e_center changes the swing only: a sliding door treats it like e_forward.
    /// </summary>
    private enum AttributeDoorForwardType
    {
        e_forward = 0,
        e_center = 1,
        e_back = 2,
        max = 3,
    }

    /// <summary>
    /// Stored as dow, and chooses which anchor enum applies and which branch PlayOpenDoor takes.
    /// </summary>
    private enum AttributeDoorOpenWayType
    {
        e_fan = 0,
        e_tuila = 1,
        max = 2,
    }
}
