/*
 * Builds a list of animation groups from a map of animation lists to labels, creating one
 * UIVideoRecordAniListGroup per entry through the UIList base and routing each group's control and
 * title events back through this object. Subclasses set data and con, build the map, and call
 * InitUI. InitUIList clears the shared title and group lists, fills them, and reports through
 * action_show whether the map had any entry. Control events are forwarded only while b_init_ok is
 * true, and NotifiChoose passes a selection to every created group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIVideoRecordAniGroup : UIList
{
    public Action ActionOpenCloseTitle;
    public Action<UIVideoRecordCustom.RecordCtrl,List<object>> ActionCtrl;

    protected bool b_init_ok = false;

    /// <summary>
    /// Keys are lists compared by reference, so two entries may carry the same label string.
    /// </summary>
    Dictionary<List<VideoRecord.RecordDataAni>, string> dic_fenlei;
    protected VideoRecord.RecordData data;
    protected EditorControlMng con;

    void OnDestroy()
    {
        ActionCtrl = null;
        ActionOpenCloseTitle = null;
    }

    public void InitUI(Dictionary<List<VideoRecord.RecordDataAni>, string> dic_fenlei, Action<bool> action_show)
    {
        this.dic_fenlei = dic_fenlei;

        InitUIList(action_show);
    }

    void InitUIList(Action<bool> action_show)
    {
        b_init_ok = false;

        int count = 0;
        List<List<VideoRecord.RecordDataAni>> list_anis = null;
        if(dic_fenlei != null)
        {
            count = dic_fenlei.Count;
            list_anis = dic_fenlei.Keys.ToList();
        }

        borthers.Clear();
        templist.Clear();
        // Items without a UIVideoRecordAniListGroup component are skipped and never enter templist
        // or borthers.
        InitUIList(count, (index, rt) =>
        {
            if(rt != null)
            {
                UIVideoRecordAniListGroup group = rt.GetComponent<UIVideoRecordAniListGroup>();
                if(group != null)
                {
                    templist.Add(group);
                    // b_first is cleared after the first group handled, so only that group gets
                    // InitFirst, and it passes true only when its index is 0.
                    if(b_first)
                    {
                        group.InitFirst(index == 0);
                        b_first = false;
                    }

                    // Every group receives the same borthers list, and its own title is appended
                    // only after Init, so each group sees titles later groups add.
                    group.Init(dic_fenlei[list_anis[index]], data, con, list_anis[index], borthers);
                    group.ActionCtrl = FunActionCtrl;
                    group.ActionOpenCloseTitle = () =>
                    {
                        ActionOpenCloseTitle?.Invoke();                        
                    };

                    borthers.Add(group.GetBoxTitle());
                }
            }            
        }, 0);

        if (action_show != null)
        {
            // True whenever the map had an entry, even if that entry's list is empty.
            action_show(count != 0);
        }

        b_init_ok = true;
    }

    /// <summary>
    /// Removes null entries and groups whose mesh bounds, on the object or any descendant, fall
    /// outside con's camera frustum; stepping i back after RemoveAt keeps the next element from
    /// being skipped.
    /// </summary>
    void TestPlanesAABB(ref List<ModelGroupCtl> listall)
    {
        if (listall == null || listall.Count == 0)
        {
            return;
        }

        if (con == null)
        {
            return;
        }

        Camera camera = con.GetComponent<Camera>();
        if (camera == null)
        {
            return;
        }

        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        if (planes == null)
        {
            return;
        }

        bool check = false;
        for (int i = 0; i < listall.Count; i++)
        {
            check = false;
            if(listall[i] == null)
            {
                check = true;
            }
            else
            {
                check = !TestPlanesAABB(listall[i].gameObject, planes);
            }

            if (check)
            {
                listall.RemoveAt(i);
                i--;
                continue;
            }
        }
    }

    /// <summary>
    /// Depth-first search that returns true at the first mesh bounds inside the planes.
    /// </summary>
    bool TestPlanesAABB(GameObject target, Plane[] planes)
    {
        if(target == null)
        {
            return false;
        }

        MeshFilter filter = target.GetComponent<MeshFilter>();
        if(filter != null && filter.mesh != null)
        {
            if(GeometryUtility.TestPlanesAABB(planes, filter.mesh.bounds))
            {
                return true;
            }
        }

        Transform t = target.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform t_child = t.GetChild(i);
            if(t_child == null)
            {
                continue;
            }

            if(TestPlanesAABB(t_child.gameObject, planes))
            {
                return true;
            }
        }

        return false;
    }

    List<UICheckBoxTitle> borthers = new List<UICheckBoxTitle>();
    List<UIVideoRecordAniListGroup> templist = new List<UIVideoRecordAniListGroup>();

    void FunActionCtrl(UIVideoRecordCustom.RecordCtrl t, List<object> pars)
    {
        // Drops control events raised while the list is being rebuilt.
        if(!b_init_ok)
        {
            return;
        }

        ActionCtrl?.Invoke(t, pars);
    }

    public bool NotifiChoose(VideoRecord.RecordDataAni data)
    {
        if(templist == null)
        {
            return false;
        }

        bool check = false;
        // There is no early exit, so every group is notified; the result is true if any group
        // matched.
        for (int i = 0; i < templist.Count; i++)
        {
            if(templist[i] == null)
            {
                continue;
            }

            if(templist[i].NotifiChoose(data))
            {
                check = true;
            }            
        }

        return check;
    }

    bool b_first = true;
}
