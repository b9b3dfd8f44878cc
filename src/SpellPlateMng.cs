/*
 * Builds and keeps in step a plate's scene objects: a root area, open line cuts, open and closed
 * area cuts, and sub plates, each mirroring an entry in the plate's info data. SetData stores the
 * info, and Init then runs an asynchronous chain. Each stage destroys managers whose data has left
 * info, creates managers for new data entries, and calls Init on them before the next stage
 * starts. The other methods either read from or act on every part at once, such as textures, UVs,
 * thickness and door animations, or hand edits such as cuts, mirrors and rotations to the info
 * object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns one manager list per kind of cut plus the root manager. Init keeps these lists in
/// one-to-one step with the matching lists in info.
/// </summary>
public class SpellPlateMng : SpellPlateComBase
{
    /// <summary>
    /// Data model for the plate. Most queries and edits go to it and return a neutral value (false,
    /// null, 0 or a zero vector) while it is null.
    /// </summary>
    public SpellPlateInfo info
    {
        get; protected set;
    }
    /// <summary>
    /// Manager for the plate's base area. It is rebuilt when info.root no longer matches the
    /// reference it was made with.
    /// </summary>
    public SpellPlateAreaRootMng root 
    { 
        get; protected set; 
    }
    /// <summary>
    /// Line cut managers, matched by reference to info.ls_open_cut. The list is created empty by
    /// __InitCutAllInfo on the first Init.
    /// </summary>
    public List<SpellPlateLineCutOpenMng> ls_open_cut
    {
        get; protected set;
    }
    /// <summary>
    /// Open area managers, matched by reference to info.as_open_cut.
    /// </summary>
    public List<SpellPlateAreaOpenMng> as_open_cut
    {
        get;protected set;
    }
    /// <summary>
    /// Closed area managers, matched by reference to info.as_close_cut. They also own gt objects
    /// that InitCutGT initialises.
    /// </summary>
    public List<SpellPlateAreaCloseMng> as_close_cut
    {
        get; protected set;
    }
    /// <summary>
    /// Sub plate managers, one per entry of info.subs, each of which is itself a SpellPlateMng.
    /// </summary>
    public List<SpellPlateSubMng> subs
    {
        get; protected set;
    }
    /// <summary>
    /// Stores the data only; no managers are created or changed until Init runs.
    /// </summary>
    public void SetData(SpellPlateInfo info)
    {
        this.info = info;
    }
    /// <summary>
    /// The callback fires once the last stage of the chain, the gt init of closed areas, reports
    /// done. If any child Init never calls back, neither does this.
    /// </summary>
    public void Init(Action callback=null)
    {
        __InitSpellPlateCutGroupMngMng(callback);  
    }
    private void __InitSpellPlateCutGroupMngMng(Action callback)
    {
        // Must run first, because every later stage reads Count on these lists without a null
        // check.
        __InitCutAllInfo();
        __InitSpellPlateCutAreaRootMng(()=> {
            __InitSpellPlateCutLineOpenMngRemoveOld();
            __InitSpellPlateCutLineOpenMngCreateNew();
            __InitSpellPlateCutLineOpenMngInit(()=> {
                __InitSpellPlateCutAreaOpenMngRemoveOld();
                __InitSpellPlateCutAreaOpenMngCreateNew();
                __InitSpellPlateCutAreaOpenMngInit(()=> {
                    __InitSpellPlateCutAreaCloseMngRemoveOld();
                    __InitSpellPlateCutAreaCloseMngCreateNew();
                    __InitSpellPlateCutAreaCloseMngInit(()=> {
                        __InitSubPlates(() => {
                            InitCutGT(callback);
                        });
                    });
                }); 
            });
        });
    }
    /// <summary>
    /// Calls Init on every list item and fires the callback once a counter reaches the list length.
    /// Null items count as done straight away. Example with three items where the middle one is
    /// null and the child callbacks run at once: the first callback sets cur to 1, the null sets it
    /// to 2, and the third callback sets it to 3 and fires. An empty or null list fires at once, so
    /// a stage with nothing to do does not stall the chain.
    /// </summary>
    private static void InitListLineMng<T>(List<T> list,Action callback) where T:SpellPlateLineMng
    {
        if(list == null || list.Count == 0)
        {
            callback?.Invoke();
            return;
        }
        int alln = list.Count;
        int cur = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if(list[i] == null)
            {
                // The break only ends the loop when the null is the last pending item. Later items
                // would still be started if the count were reached early.
                if (alln == ++cur)
                {
                    callback?.Invoke();
                    break;
                }
            }
            else
            {
                // Each closure shares alln and cur, so the callback fires on whichever completion,
                // from a child or from a null, comes last.
                list[i].Init(()=> {
                    if(alln == ++cur)
                    {
                        callback?.Invoke();
                    }
                });
            }
        }
    }
    /// <summary>
    /// Same counting scheme as InitListLineMng, applied to area meshes. It is used for both open
    /// and closed area lists.
    /// </summary>
    private static void InitListMesh<T>(List<T> list,Action callback) where T:SpellPlateMeshBase
    {
        if (list == null || list.Count == 0)
        {
            callback?.Invoke();
            return;
        }
        int alln = list.Count;
        int cur = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                if (alln == ++cur)
                {
                    callback?.Invoke();
                    break;
                }
            }
            else
            {
                list[i].Init(()=> {
                    if(++cur == alln)
                    {
                        callback?.Invoke();
                    }
                });
            }
        }
    }
    /// <summary>
    /// Same counting scheme, used for the sub plate managers. Each of their Init calls runs that
    /// sub plate's whole chain.
    /// </summary>
    private static void InitListMng<T>(List<T> list,Action callback) where T : SpellPlateMng
    {
        if (list == null || list.Count == 0)
        {
            callback?.Invoke();
            return;
        }
        int alln = list.Count;
        int cur = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                if (alln == ++cur)
                {
                    callback?.Invoke();
                    break;
                }
            }
            else
            {
                list[i].Init(()=> {
                    if(++cur == alln)
                    {
                        callback?.Invoke();
                    }
                });
            }
        }
    }
    /// <summary>
    /// Same counting scheme, but it calls InitGT, the second-phase init of each line's gt object,
    /// rather than Init.
    /// </summary>
    private static void InitGTListLine<T>(List<T> list,Action callback) where T : SpellPlateLineCutOpenMng
    {
        if (list == null || list.Count == 0)
        {
            callback?.Invoke();
            return;
        }
        int alln = list.Count;
        int cur = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                if (alln == ++cur)
                {
                    callback?.Invoke();
                    break;
                }
            }
            else
            {
                list[i].InitGT(()=> {
                    if(++cur == alln)
                    {
                        callback?.Invoke();
                    }
                });
            }
        }
    }
    /// <summary>
    /// Same counting scheme as InitGTListLine, applied to closed areas' gt objects.
    /// </summary>
    private static void InitGTListAreaClose<T>(List<T> list,Action callback) where T : SpellPlateAreaCloseMng
    {
        if (list == null || list.Count == 0)
        {
            callback?.Invoke();
            return;
        }
        int alln = list.Count;
        int cur = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                if (alln == ++cur)
                {
                    callback?.Invoke();
                    break;
                }
            }
            else
            {
                list[i].InitGT(()=> {
                    if(++cur == alln)
                    {
                        callback?.Invoke();
                    }
                });
            }
        }
    }
    /// <summary>
    /// Lazily creates the four manager lists. Existing lists keep their contents so the RemoveOld
    /// and CreateNew stages can diff against them.
    /// </summary>
    private void __InitCutAllInfo()
    {
        if(ls_open_cut == null)
        {
            ls_open_cut = new List<SpellPlateLineCutOpenMng>();
        }
        if (as_open_cut == null)
        {
            as_open_cut = new List<SpellPlateAreaOpenMng>();
        }
        if (as_close_cut == null)
        {
            as_close_cut = new List<SpellPlateAreaCloseMng>();
        }
        if (subs == null)
        {
            subs = new List<SpellPlateSubMng>();
        }
    }
    /// <summary>
    /// With no info, the stage is skipped and the chain goes on. Later stages then treat every
    /// existing manager as absent from info and destroy it.
    /// </summary>
    private void __InitSpellPlateCutAreaRootMng(Action callback)
    {
        if(info == null)
        {
            callback?.Invoke();
            return;
        }
        // The check is by reference, so replacing info.root with a new object forces a rebuild
        // even when its contents match.
        if(root == null || root.info != info.root)
        {
            if(root != null && root.gameObject != null)
            {
                // DestroyImmediate removes the old object at once, so it does not coexist with the
                // new root until the end of the frame.
                GameObject.DestroyImmediate(root.gameObject);
            }
            root = CreateGameObject().AddComponent<SpellPlateAreaRootMng>();
            root.SetData(info.root, this);
            root.Init(callback);
        }
        else
        {
            root.Init(callback);
        }
    }
    /// <summary>
    /// Drops managers whose data no longer appears in info.ls_open_cut, including null entries,
    /// since CheckContainsAtInfo returns false for them.
    /// </summary>
    private void __InitSpellPlateCutLineOpenMngRemoveOld()
    {
        for (int i = 0; i < ls_open_cut.Count; i++)
        {
            if (!CheckContainsAtInfo(ls_open_cut[i]))
            {
                if(ls_open_cut[i] != null && ls_open_cut[i].gameObject!=null)
                {
                    GameObject.DestroyImmediate(ls_open_cut[i].gameObject);
                }
                // After RemoveAt the next element shifts into slot i, so i-- makes the loop look
                // at it rather than skip it.
                ls_open_cut.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// Adds a manager for each data entry that no existing manager holds. Running it twice creates
    /// nothing new, because CheckContainsAtMng finds the ones made on the first pass.
    /// </summary>
    private void __InitSpellPlateCutLineOpenMngCreateNew() 
    {
        if (info == null)
        {
            return;
        }
        for (int i = 0; i < info.ls_open_cut.Count; i++)
        {
            if (info.ls_open_cut[i]!=null)
            {
               if(!CheckContainsAtMng(info.ls_open_cut[i]))
               {
                    // The new manager is added to the list before Init. The Init stage that
                    // follows picks it up together with the surviving ones.
                    var mng = CreateGameObject().AddComponent<SpellPlateLineCutOpenMng>();
                    mng.SetData(info.ls_open_cut[i],this);
                    ls_open_cut.Add(mng);
               }
            }
            else//删除一个空的info
            {
                // Null entries are removed from the data list itself, so info is changed as a side
                // effect, and i-- keeps the scan on the shifted element.
                info.ls_open_cut.RemoveAt(i);
                i--;
            }
        }
    }
    private void __InitSpellPlateCutLineOpenMngInit(Action callback)
    {
        InitListLineMng(ls_open_cut,callback);
    }
    /// <summary>
    /// Same reconciliation as for line cuts, against info.as_open_cut.
    /// </summary>
    private void __InitSpellPlateCutAreaOpenMngRemoveOld()
    {
        for (int i = 0; i < as_open_cut.Count; i++)
        {
            if (!CheckContainsAtInfo(as_open_cut[i]))
            {
                if(as_open_cut[i] != null && as_open_cut[i].gameObject != null)
                {
                    GameObject.DestroyImmediate(as_open_cut[i].gameObject);
                }
                as_open_cut.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// Mirrors __InitSpellPlateCutLineOpenMngCreateNew for open areas, including the removal of
    /// null data entries.
    /// </summary>
    private void __InitSpellPlateCutAreaOpenMngCreateNew() 
    {
        if (info == null)
        {
            return;
        }
        for (int i = 0; i < info.as_open_cut.Count; i++)
        {
            if (info.as_open_cut[i]!=null)
            {
               if(!CheckContainsAtMng(info.as_open_cut[i]))
               {
                    var mng = CreateGameObject().AddComponent<SpellPlateAreaOpenMng>();
                    mng.SetData(info.as_open_cut[i],this);
                    as_open_cut.Add(mng);
               }
            }
            else//删除一个空的Areainfo
            {
                info.as_open_cut.RemoveAt(i);
                i--;
            }
        }
    }
    private void __InitSpellPlateCutAreaOpenMngInit(Action callback)
    {
        InitListMesh(as_open_cut, callback);
    }
    /// <summary>
    /// Same reconciliation against info.as_close_cut.
    /// </summary>
    private void __InitSpellPlateCutAreaCloseMngRemoveOld()
    {
        for (int i = 0; i < as_close_cut.Count; i++)
        {
            if (!CheckContainsAtInfo(as_close_cut[i]))
            {
                if(as_close_cut[i]!=null && as_close_cut[i].gameObject != null)
                {
                    GameObject.DestroyImmediate(as_close_cut[i].gameObject);
                }
                as_close_cut.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// Mirrors the other CreateNew stages for closed areas.
    /// </summary>
    private void __InitSpellPlateCutAreaCloseMngCreateNew() 
    {
        if (info == null)
        {
            return;
        }
        for (int i = 0; i < info.as_close_cut.Count; i++)
        {
            if (info.as_close_cut[i]!=null)
            {
               if(!CheckContainsAtMng(info.as_close_cut[i]))
               {
                    var mng = CreateGameObject().AddComponent<SpellPlateAreaCloseMng>();
                    mng.SetData(info.as_close_cut[i], this);
                    as_close_cut.Add(mng);
               }
            }
            else//删除一个空的Areainfo
            {
                info.as_close_cut.RemoveAt(i);
                i--;
            }
        }
    }
    private void __InitSpellPlateCutAreaCloseMngInit(Action callback)
    {
        InitListMesh(as_close_cut, callback);
    }
    /// <summary>
    /// Sub plates are reconciled last among the data-driven managers. They go after this plate's
    /// own areas and before the gt stage.
    /// </summary>
    private void __InitSubPlates(Action callback)
    {
        InitSubPlateMngsRemoveOld(); 
        InitSubPlateMngsCreateNew();
        InitSubPlateMngsInit(callback);
    }
    /// <summary>
    /// Destroys sub plate managers whose entry is gone from info.subs, using the same index-back
    /// step after each RemoveAt.
    /// </summary>
    private void InitSubPlateMngsRemoveOld()
    {
        for (int i = 0; i < subs.Count; i++)
        {
            if (!CheckContainsAtInfo(subs[i]))
            {
                if(subs[i] != null && subs[i].gameObject != null)
                {
                    GameObject.DestroyImmediate(subs[i].gameObject);
                }
                subs.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// Creates a SpellPlateSubMng for each new, non-null entry of info.subs, and drops null entries
    /// from info.subs.
    /// </summary>
    private void InitSubPlateMngsCreateNew()
    {
        if (info == null)
        {
            return;
        }
        for (int i = 0; i < info.subs.Count; i++)
        {
            if (info.subs[i]!=null)
            {
               if(!CheckContainsAtMng(info.subs[i]))
               {
                    var mng = CreateGameObject().AddComponent<SpellPlateSubMng>();
                    mng.SetData(info.subs[i],this);
                    subs.Add(mng);
               }
            }
            else//删除一个空的子地板
            {
                info.subs.RemoveAt(i);
                i--;
            }
        }
    }
    private void InitSubPlateMngsInit(Action callback)
    {
        InitListMng(subs,callback);
    }
    /// <summary>
    /// Only line cuts and closed areas have gt objects set up here; lines go first, then closed
    /// areas, then the caller's callback.
    /// </summary>
    private void InitCutGT(Action callback)
    {
        InitGTListLine(ls_open_cut, () => {
            InitGTListAreaClose(as_close_cut, callback);
        });
    }
    /// <summary>
    /// For a sub plate, the membership test uses arg2.info_sub while the null guard checks
    /// arg2.info.
    /// </summary>
    public bool CheckContainsAtInfo(SpellPlateSubMng arg2)
    {
        if (info == null)
        {
            return false;
        }
        if (arg2 == null)
        { 
            return false;
        }
        if(arg2.info == null)
        {
            return false;
        }
        if(info.subs == null)
        {
            return false;
        }
        return info.subs.Contains(arg2.info_sub);
    }
    /// <summary>
    /// True only when this plate has data, the manager and its info exist, and that exact info
    /// object, by reference unless its type overrides Equals, is still in info.ls_open_cut.
    /// </summary>
    public bool CheckContainsAtInfo(SpellPlateLineCutOpenMng arg2)
    {
        if (info == null)
        {
            return false;
        }
        if (arg2 == null)
        {
            return false;
        }
        if (arg2.info == null)
        {
            return false;
        }
        if (info.ls_open_cut == null)
        {
            return false;
        }
        return info.ls_open_cut.Contains(arg2.info);
    }
    public bool CheckContainsAtInfo(SpellPlateAreaOpenMng arg2)
    {
        if(info == null)
        {
            return false;
        }
        if(arg2 == null)
        {
            return false;
        }
        if(arg2.info == null)
        {
            return false;
        }
        if (info.as_open_cut == null)
        {
            return false;
        }
        return info.as_open_cut.Contains(arg2.info);
    }
    public bool CheckContainsAtInfo(SpellPlateAreaCloseMng arg2)
    {
        if (info == null)
        {
            return false;
        }
        if (arg2 == null)
        {
            return false;
        }
        if (arg2.info == null)
        {
            return false;
        }
        if (info.as_close_cut == null)
        {
            return false;
        }
        return info.as_close_cut.Contains(arg2.info);
    }
    /// <summary>
    /// Linear scan by reference over the existing managers. Null managers are skipped, and a null
    /// argument is never treated as contained.
    /// </summary>
    public bool CheckContainsAtMng(SpellPlateInfo winfo)
    {
        if(winfo == null)
        {
            return false;
        }
        for (int i = 0; i < subs.Count; i++)
        {
            if(subs[i] == null)
            {
                continue;
            }
            if(subs[i].info == winfo)
            {
                return true;
            }
        }
        return false;
    }
    public bool CheckContainsAtMng(SpellPlateLineCutOpenInfo winfo)
    {
        if(winfo == null)
        {
            return false;
        }
        for (int i = 0; i < ls_open_cut.Count; i++)
        {
            if(ls_open_cut[i] == null)
            {
                continue;
            }
            if(ls_open_cut[i].info == winfo)
            {
                return true;
            }
        }
        return false;
    }
    public bool CheckContainsAtMng(SpellPlateAreaOpenInfo winfo)
    {
        if (winfo == null)
        {
            return false;
        }
        for (int i = 0; i < as_open_cut.Count; i++)
        {
            if (as_open_cut[i] == null)
            {
                continue;
            }
            if (as_open_cut[i].info == winfo)
            {
                return true;
            }
        }
        return false;
    }
    public bool CheckContainsAtMng(SpellPlateAreaCloseInfo winfo)
    {
        if (winfo == null)
        {
            return false;
        }
        for (int i = 0; i < as_close_cut.Count; i++)
        {
            if (as_close_cut[i] == null)
            {
                continue;
            }
            if (as_close_cut[i].info == winfo)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// A plate with no data counts as clear. Otherwise the answer comes from the data.
    /// </summary>
    public bool CheckIsClear()
    {
        if(info == null)
        {
            return true;
        }
        return info.CheckIsClear();
    }
    /// <summary>
    /// Converts the managers to their area data through ToInfo before asking the data model, so
    /// null managers or managers without data are left out.
    /// </summary>
    public bool CheckHaveOneGroups(List<SpellPlateAreaOpenMng> target)
    {
        if(info == null)
        {
            return false;
        }
        List<SpellPlateAreaOpenInfo> infos = ToInfo<SpellPlateAreaOpenInfo, SpellPlateAreaOpenMng>(target);
        return info.CheckHaveOneGroups(infos);
    }
    /// <summary>
    /// Returns false when there is no data, so callers cannot tell "no plate" from "inside".
    /// </summary>
    public bool CheckIsAtRootOut(Vector2 v)
    {
        if(info == null)
        {
            return false;
        }
        return info.CheckIsAtRootOut(v);
    }
    /// <summary>
    /// Returns false as soon as any part, whether the root, an open area or a closed area, does not
    /// have default UVs. A null root is skipped and counts as default.
    /// </summary>
    public bool CheckDefaultUV()
    {
        if(root != null)
        {
            if(!root.CheckDefaultUV())
            {
                return false;
            }
        }
        if(!SpellPlateAreaMng.CheckDefaultUV(as_open_cut))
        {
            return false;
        }
        if(!SpellPlateAreaMng.CheckDefaultUV(as_close_cut))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// True if the root or any open or closed area reports itself as a door area.
    /// </summary>
    public bool CheckCanPlayOpenDoor()
    {
        if (CheckCanPlayOpenDoor(root))
        {
            return true;
        }
        if (CheckCanPlayOpenDoor(as_open_cut))
        {
            return true;
        }
        if (CheckCanPlayOpenDoor(as_close_cut))
        {
            return true;
        }
        return false;
    }
    public static bool CheckCanPlayOpenDoor<T>(T item) where T : SpellPlateAreaMng
    {
        if(item == null)
        {
            return false;
        }
        return item.CheckIsDoorArea();
    }
    /// <summary>
    /// An empty or null list gives false. Null items are skipped, and the scan stops at the first
    /// door area.
    /// </summary>
    public static bool CheckCanPlayOpenDoor<T>(List<T> list) where T : SpellPlateAreaMng
    {
        if(list == null || list.Count == 0 )
        {
            return false;
        }
        for (int i = 0; i < list.Count; i++)
        {
            var item = list[i];
            if(item == null)
            {
                continue;
            }
            if (item.CheckIsDoorArea())
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Searches open areas first, then closed areas, and returns the first manager whose CheckIsMe
    /// matches the data, or null.
    /// </summary>
    public SpellPlateAreaMng FindMngByData(Data.SpellPlate.CSpellPlateArea database)
    {
        if(as_open_cut!= null)
        {
            for (int i = 0; i < as_open_cut.Count; i++)
            {
                if (as_open_cut[i] == null)
                {
                    continue;
                }
                if (as_open_cut[i].CheckIsMe(database))
                {
                    return as_open_cut[i];
                }
            }
        }
        if (as_close_cut != null)
        {
            for (int i = 0; i < as_close_cut.Count; i++)
            {
                if(as_close_cut[i] == null)
                {
                    continue;
                }
                if(as_close_cut[i].CheckIsMe(database))
                {
                    return as_close_cut[i];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Collects each manager's infobase cast with `as`. An infobase of another type yields a null
    /// entry in the result rather than being skipped. A null or empty target gives an empty list,
    /// never null.
    /// </summary>
    public List<T1> ToInfo<T1,T2>(List<T2> target) where T1:SpellPlateAreaOpenInfo where T2:SpellPlateAreaOpenMng
    {
        List<T1> infos = new List<T1>();
        if (target == null || target.Count == 0)
        {
            return infos;
        }
        for (int i = 0; i < target.Count; i++)
        {
            T2 item = target[i];
            if(item == null)
            {
                continue;
            }
            if(item.infobase == null)
            {
                continue;
            }
            infos.Add(item.infobase as T1);
        }
        return infos;
    }
    /// <summary>
    /// Delegates the point lookup to the data, and gives null without data.
    /// </summary>
    public SpellPlatePointCutInfo FindCutCham(Vector2 p)
    {
        if(info == null)
        {
            return null;
        }
        return info.FindCutCham(p);
    }
    /// <summary>
    /// Result is the largest thickness over the root, open areas and closed areas. With no root it
    /// starts at 0, so only positive area values can raise it. Example: root 18, an open area 25, a
    /// closed area 12 gives 25.
    /// </summary>
    public int GetPlateMeshThickness()
    {
        int result = 0;
        if(root!= null)
        {
            result = root.GetPlateMeshThickness();
        }
        if (as_open_cut != null)
        {
            for (int i = 0; i < as_open_cut.Count; i++)
            {
                if(as_open_cut[i] == null)
                {
                    continue;
                }
                int temp= as_open_cut[i].GetPlateMeshThickness();
                if(temp > result)
                {
                    result = temp;
                }
            }
        }
        if (as_close_cut != null)
        {
            for (int i = 0; i < as_close_cut.Count; i++)
            {
                if (as_close_cut[i] == null)
                {
                    continue;
                }
                int temp = as_close_cut[i].GetPlateMeshThickness();
                if (temp > result)
                {
                    result = temp;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// The following getters read straight from the data and return zero values when there is none.
    /// </summary>
    public Vector3 GetForward()
    {
        if(info == null)
        {
            return Vector3.zero;
        }
        return info.GetForward();
    }
    public Vector3 GetCurentWorldCenterMM()
    {
        if(info == null)
        {
            return Vector3.zero;
        }
        return info.GetCurentWorldCenterMM();
    }
    public Vector3 GettCurentWorldSizeMM()
    {
        if(info == null)
        {
            return Vector3.zero;
        }
        return info.GettCurentWorldSizeMM();
    }
    public int GetPlateThickness()
    {
        if(info == null)
        {
            return 0;
        }
        return info.GetPlateThickness();
    }
    public int GetWidth()
    {
        if(info == null)
        {
            return 0;
        }
        return info.GetWidth();
    }
    public int GetHeight()
    {
        if(info == null)
        {
            return 0;
        }
        return info.GetHeight();
    }
    /// <summary>
    /// Line cuts are matched on their own info. Closed areas are matched on info.lineinfo, skipping
    /// any whose info is null. The first match's gt is returned.
    /// </summary>
    public SpellPlateLineCutGTMng FindGTByLine(SpellPlateLineInfo line)
    {
        if (ls_open_cut != null)
        {
            for (int i = 0; i < ls_open_cut.Count; i++)
            {
                if (ls_open_cut[i] == null)
                {
                    continue;
                }
                if (ls_open_cut[i].info == line)
                {
                    return ls_open_cut[i].gt;
                }
            }
        }
        if (as_close_cut != null)
        {
            for (int i = 0; i < as_close_cut.Count; i++)
            {
                if (as_close_cut[i] == null)
                {
                    continue;
                }
                if(as_close_cut[i].info == null)
                {
                    continue;
                }
                if (as_close_cut[i].info.lineinfo == line)
                {
                    return as_close_cut[i].gt;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Grows ls with line cuts whose template line touches, end to end, a line already in ls,
    /// within a tolerance of 1 on each endpoint pair. The list must be seeded by the caller, since
    /// with an empty ls the inner loop has nothing to compare and no line is ever added. Each
    /// addition restarts the whole scan recursively, so a chain such as A-B-C seeded with A gains
    /// B, then C, and stops when a full pass adds nothing.
    /// </summary>
    public void FindLinesXL(ref List<SpellPlateLineCutOpenMng> ls)
    {
        if(ls == null)
        {
            ls = new List<SpellPlateLineCutOpenMng>();    
        }
        for (int i = 0; i < ls_open_cut.Count; i++)
        {
            var l = ls_open_cut[i];
            if(l == null )
            {
                continue;
            }
            if(l.info == null)
            {
                continue;
            }
            if(l.info.template_line == null)
            {
                continue;
            }
            // Lines already collected are skipped. This keeps the recursion from adding the same
            // line again and makes it end.
            if(ls.Contains(l))
            {
                continue;
            }
            for (int j = 0; j < ls.Count; j++)//看看有没首尾连在一起的
            {
                SpellPlateLineCutOpenMng item = ls[j];
                if (item == null)
                {
                    continue;
                }
                if(item.info == null)
                {
                    continue;
                }
                if(item.info.template_line == null)
                {
                    continue;
                }
                // All four endpoint pairings are tried, so line direction does not matter.
                if (GeometryHelper.CheckEqual(l.info.template_line.start, item.info.template_line.start, 1f) ||
                    GeometryHelper.CheckEqual(l.info.template_line.start,item.info.template_line.end, 1f) ||
                    GeometryHelper.CheckEqual(l.info.template_line.end,item.info.template_line.start, 1f) ||
                    GeometryHelper.CheckEqual(l.info.template_line.end , item.info.template_line.end, 1f))
                {
                    ls.Add(l);//如果有首尾连在一起的，则加入列表
                    FindLinesXL(ref ls);//递归继续执行一次，从头开始遍历
                    return;//退出当前递归
                }
            }
        }
    }
    /// <summary>
    /// Turns managers into their area data with duplicates and nulls removed, for UnionArea. It
    /// returns null only when the list itself is null.
    /// </summary>
    public List<SpellPlateAreaOpenInfo> Find(List<SpellPlateAreaOpenMng> ms)
    {
        if(ms == null)
        {
            return null;
        }
        var result = new List<SpellPlateAreaOpenInfo>();
        for (int i = 0; i < ms.Count; i++)
        {
            if(ms[i] == null)
            {
                continue;
            }
            if(ms[i].info == null)
            {
                continue;
            }
            if(result.Contains(ms[i].info))
            {
                continue;
            }
            result.Add(ms[i].info);
        }
        return result;
    }
    /// <summary>
    /// Gathers the distinct product texture IDs used by area and line-gt components found by
    /// GetComponentsInChildren, which by default covers active objects on this object and its
    /// descendants. Areas count only above an area of 0.0002, while lines count at any non-zero
    /// area. all_area is the area of info.template_list2 divided by 1000000, so 2500000 becomes
    /// 2.5.
    /// </summary>
    public CustomPlaneDrawInfo FindSpellPlateProductsDrawInfo()
    {
        CustomPlaneDrawInfo result = new CustomPlaneDrawInfo();
        Dictionary<long, CustomPlaneDrawBrickInfo> dic = new Dictionary<long, CustomPlaneDrawBrickInfo>();
        result.dic_brick_use_num = dic;
        var areas = GetComponentsInChildren<SpellPlateAreaMng>();
        if(areas!=null)
        {
            for (int i = 0; i < areas.Length; i++)
            { 
                if(areas[i] == null)
                {
                    continue;
                }
                var temparea = areas[i].GetArea();
                var tempproid = areas[i].GetProductTextureID();
                // A null texture ID or a near-zero area leaves the part out of the texture list.
                if (tempproid != null && temparea > 0.0002f)
                {
                    if (!result.texs.Contains(tempproid.Value))
                    {
                        result.texs.Add(tempproid.Value);
                    } 
                } 
            }
        }

        var alllines =GetComponentsInChildren<SpellPlateLineCutOpenGTMng>();
        if(alllines!=null)
        {
            for (int i = 0; i < alllines.Length; i++)
            {
                if(alllines[i] == null)
                {
                    continue;
                }
                var temparea = alllines[i].GetArea();
                var tempproid = alllines[i].GetProductTextureID();
                if (tempproid != null && temparea != 0)
                {
                    if (!result.texs.Contains(tempproid.Value))
                    {
                        result.texs.Add(tempproid.Value);
                    } 
                } 
            }
        }
        float allarea = GeometryHelper.GetArea(info.template_list2)/1000000f;
        result.all_area = allarea;
        return result;
    }
    /// <summary>
    /// The conversion overloads delegate to the data. Single values fall back to zero vectors and
    /// lists fall back to null when there is no data.
    /// </summary>
    public Vector2 Vector3ToVector2(Vector3 target)
    {
        if(info == null)
        {
            return Vector2.zero;
        }
        return info.Vector3ToVector2(target);
    }
    public List<Vector2> Vector3ToVector2(List<Vector3> target)
    {
        if(info == null)
        {
            return null;
        }
        return info.Vector3ToVector2(target);
    }
    public List<List<Vector2>> Vector3ToVector2(List<List<Vector3>> target)
    {
        if(info == null)
        {
            return null;
        }
        return info.Vector3ToVector2(target);
    }
    public virtual Vector3 Vector2ToVector3(Vector2 target)
    {
        if(info == null)
        {
            return Vector3.zero;
        }
        return info.Vector2ToVector3(target);
    }
    public List<Vector3> Vector2ToVector3(List<Vector2> target)
    {
        if(info == null)
        {
            return null;
        }
        return info.Vector2ToVector3(target);
    }
    public List<List<Vector3>> Vector2ToVector3(List<List<Vector2>> target)
    {
        if(info == null)
        {
            return null;
        }
        return info.Vector2ToVector3(target);
    }
    /// <summary>
    /// Starts the open-door animation on the root, the open areas and the closed areas at once, and
    /// fires OnComplete when all three groups have reported. Each group reports exactly once
    /// through its own counter. A null root or an empty list reports at once, so with only open
    /// areas present OnComplete waits just for them. OnUpdate and time go unchanged to every area.
    /// </summary>
    public void PlayOpenDoor(Action OnComplete,Action OnUpdate,float time=1)
    {
        // Three equals the number of groups started below. Adding or removing a group means
        // changing this count, or OnComplete fires early or never.
        int all_n = 3;
        int cur_n = 0;
        PlayOpenDoor(root, () => {
            if(all_n == ++cur_n)
            {
                OnComplete?.Invoke();
            }
        },OnUpdate,time);
        PlayOpenDoor(as_open_cut, () => {
            if(all_n == ++cur_n)
            {
                OnComplete?.Invoke();
            }
        },OnUpdate,time);
        PlayOpenDoor(as_close_cut, () => {
            if(all_n == ++cur_n)
            {
                OnComplete?.Invoke();
            }
        },OnUpdate,time);
    }
    /// <summary>
    /// A null item completes at once, so the caller's group counter still advances.
    /// </summary>
    public static void PlayOpenDoor<T>(T item, Action OnComplete,Action OnUpdate,float time = 1) where T : SpellPlateAreaMng
    {
        if(item == null)
        {
            OnComplete?.Invoke();
            return;
        }
        item.PlayOpenDoor(OnComplete,OnUpdate,time);
    }
    /// <summary>
    /// Counts every entry, null ones included, and reports to OnComplete when the count reaches the
    /// list length, as the init helpers do.
    /// </summary>
    public static void PlayOpenDoor<T>(List<T> list, Action OnComplete,Action OnUpdate,float time = 1) where T : SpellPlateAreaMng
    {
        if(list == null || list.Count == 0)
        {
            OnComplete?.Invoke(); 
            return;
        }
        int all_n = list.Count;
        int cur_n = 0;
        for (int i = 0; i < list.Count; i++)
        {
            T item = list[i];
            if(item == null)
            {
                if(all_n == ++cur_n)
                {
                    OnComplete?.Invoke();
                }
            }
            else
            {
                item.PlayOpenDoor(() => {
                    if (all_n == ++cur_n)
                    {
                        OnComplete?.Invoke();
                    }
                },OnUpdate,time);
            }
        }
    }
    /// <summary>
    /// Reverse of PlayOpenDoor, with the same three-group counting and the same null and empty
    /// shortcuts.
    /// </summary>
    public void PlayOpenDoorBackPlay(Action OnComplete, Action OnUpdate, float time = 1)
    {
        int all_n = 3;
        int cur_n = 0;
        PlayOpenDoorBackPlay(root, () => {
            if (all_n == ++cur_n)
            {
                OnComplete?.Invoke();
            }
        }, OnUpdate, time);
        PlayOpenDoorBackPlay(as_open_cut, () => {
            if (all_n == ++cur_n)
            {
                OnComplete?.Invoke();
            }
        }, OnUpdate, time);
        PlayOpenDoorBackPlay(as_close_cut, () => {
            if (all_n == ++cur_n)
            {
                OnComplete?.Invoke();
            }
        }, OnUpdate, time);
    }
    /// <summary>
    /// Null item completes at once so the group count still reaches its total.
    /// </summary>
    public static void PlayOpenDoorBackPlay<T>(T item, Action OnComplete, Action OnUpdate, float time = 1) where T : SpellPlateAreaMng
    {
        if (item == null)
        {
            OnComplete?.Invoke();
            return;
        }
        item.PlayOpenDoorBackPlay(OnComplete, OnUpdate, time);
    }
    /// <summary>
    /// Per-list counter matching PlayOpenDoor's list version, calling each area's reverse
    /// animation.
    /// </summary>
    public static void PlayOpenDoorBackPlay<T>(List<T> list, Action OnComplete, Action OnUpdate, float time = 1) where T : SpellPlateAreaMng
    {
        if (list == null || list.Count == 0)
        {
            OnComplete?.Invoke();
            return;
        }
        int all_n = list.Count;
        int cur_n = 0;
        for (int i = 0; i < list.Count; i++)
        {
            T item = list[i];
            if (item == null)
            {
                if (all_n == ++cur_n)
                {
                    OnComplete?.Invoke();
                }
            }
            else
            {
                item.PlayOpenDoorBackPlay(() => {
                    if (all_n == ++cur_n)
                    {
                        OnComplete?.Invoke();
                    }
                }, OnUpdate, time);
            }
        }
    }
    #region 外部输入(计算)
    /// <summary>
    /// 向当前地板添加线段
    /// </summary>
    public void AddCutLine(List<LineOpen> newls,int sh=0,int sv=0)
    {
        // Edits in this region change only the data. Bringing the manager lists back in step with
        // the changed data is done by running Init again.
        if(info == null)
        {
            return;
        }
        info.AddCutLine(newls,sh,sv);
    }
    /// <summary>
    /// 向当前地板添加线段
    /// </summary>
    public void AddCutLine(LineClose line)
    {
        if(info == null)
        {
            return;
        }
        info.AddCutLine(line);
    }
    /// <summary>
    /// Returns the created sub plate data from the data model, or null when this plate has no data.
    /// </summary>
    public Data.SpellPlate.CSpellPlateSub AddSubPlate(Data.SpellPlate.CSpellPlate sub,int minx_rect,int maxx_rect,int miny_rect,int maxy_rect)
    {
        if(info == null)
        {
            return null;
        }
        return info.AddSubPlate(sub, minx_rect, maxx_rect, miny_rect, maxy_rect);
    }
    /// <summary>
    /// A null dictionary or missing data gives false without calling into the data.
    /// </summary>
    public bool MoveOpenLinePoint(Dictionary<SpellPlateLineCutOpenInfo,bool> dic,Vector2 last_p)
    {
        if(dic == null)
        {
            return false;
        }
        if(info == null)
        {
            return false;
        }
        return info.MoveOpenLinePoint(dic, last_p);
    }
    public bool StretchArea(List<SpellPlateLineInfo> lines, float min, float max, Vector2 dpos, float pos, bool b_close)
    {
        if(info == null)
        {
            return false;
        }
        return info.StretchArea(lines, min, max, dpos, pos, b_close);
    }
    /// <summary>
    /// Collects the data of the given line managers, skipping nulls, and asks the data model to
    /// delete them. An empty target returns before info is checked.
    /// </summary>
    public void DeleteLine(List<SpellPlateLineCutOpenMng> target)
    {
        if(target == null || target.Count == 0)
        {
           return;
        }
        if(info == null)
        {
            return;
        }
        List<SpellPlateLineCutOpenInfo> infos = new List<SpellPlateLineCutOpenInfo>();
        for (int i = 0; i < target.Count; i++)
        {
            if(target[i] == null)
            {
                continue;
            }
            if(target[i].info == null)
            {
                continue;
            }
            infos.Add(target[i].info);
        }
        info.DeleteLine(infos);
    }
    public void Clear()
    {
        if(info == null)
        {
            return;
        }
        info.Clear();
    }
    public void MirrorX()
    {
        if(info == null)
        {
            return;
        }
        info.MirrorX();
    }
    public void MirrorY()
    {
        if(info == null)
        {
            return;
        }
        info.MirrorY();
    }
    public void Rotate(bool keep_out_size)
    {
        if(info == null)
        {
            return;
        }
        info.Rotate(keep_out_size);
    }
    public void Rotate(Vector2 c,int angle)
    {
        if(info == null)
        {
            return;
        }
        info.Rotate(c, angle);
    }
    public void MirrorX(int center)
    {
        if(info == null)
        {
            return;
        }
        info.MirrorX(center);
    }
    public void MirrorY(int center)
    {
        if(info == null)
        {
            return;
        }
        info.MirrorY(center);
    }
    public void MirrorXSubPlanes(List<SpellPlateSubInfo> ps)
    {
        if(info == null)
        {
            return;
        }
        info.MirrorXSubPlanes(ps);
    }
    public void MirrorYSubPlanes(List<SpellPlateSubInfo> ps)
    {
        if(info == null)
        {
            return;
        }
        info.MirrorYSubPlanes(ps);
    }
    /// <summary>
    /// Deduplicates the managers' area data through Find before asking the data model to merge
    /// them.
    /// </summary>
    public bool UnionArea(List<SpellPlateAreaOpenMng> ms)
    {
        if(info == null)
        {
            return false;
        }
        List<SpellPlateAreaOpenInfo> infos = Find(ms); 
        return info.UnionArea(infos);
    }
    /// <summary>
    /// Applies the texture to the root, both area lists and both gt lists. Every call runs, since
    /// none short-circuits, and the result is true if any part reported a change.
    /// </summary>
    public bool SetAllTextureID(long tid)
    {
        bool flag = false;
        if(root!= null)
        {
            if(root.SetTextureID(tid))
            {
                flag = true;
            }
        }
        if (SpellPlateAreaMng.SetTextureID(as_open_cut, tid))
        {
            flag = true;
        }
        if (SpellPlateAreaMng.SetTextureID(as_close_cut, tid))
        {
            flag = true;
        }
        if (SpellPlateLineCutOpenMng.SetGTTextureID(ls_open_cut, tid))
        {
            flag = true;
        }
        if (SpellPlateAreaCloseMng.SetGTTextureID(as_close_cut, tid))
        {
            flag = true;
        }
        return flag;
    }
    /// <summary>
    /// Same pattern as SetAllTextureID, for the material name. Every part is visited, and the
    /// result is true if any part changed.
    /// </summary>
    public bool SetAllMaterialName(string mat_name)
    {
        bool flag = false;
        if (root != null)
        {
            if (root.SetMaterialName(mat_name))
            {
                flag = true;
            }
        }
        if (SpellPlateAreaMng.SetMaterialName(as_open_cut, mat_name))
        {
            flag = true;
        }
        if (SpellPlateAreaMng.SetMaterialName(as_close_cut, mat_name))
        {
            flag = true;
        }
        if (SpellPlateLineCutOpenMng.SetGTMaterialName(ls_open_cut, mat_name))
        {
            flag = true;
        }
        if (SpellPlateAreaCloseMng.SetGTMaterialName(as_close_cut, mat_name))
        {
            flag = true;
        }
        return flag;
    }
    /// <summary>
    /// Rotates UVs of the root and both area lists. gt objects are not touched. The result is true
    /// if any part changed.
    /// </summary>
    public bool RotateAllUV45()
    {
        bool flag = false;
        if (root != null)
        {
            if (root.RotateUV45())
            {
                flag = true;
            }
        }
        if (SpellPlateAreaMng.RotateUV45<SpellPlateAreaOpenMng>(as_open_cut))
        {
            flag = true;
        }
        if (SpellPlateAreaMng.RotateUV45(as_close_cut))
        {
            flag = true;
        }
        return flag;
    }
    /// <summary>
    /// Unlike the other UV methods, this passes the root and both area lists together in one list
    /// to ChangeFillUV, so that one call sees every area at once.
    /// </summary>
    public bool ChangeAllFillUV()
    {
        List<SpellPlateAreaMng> list = new List<SpellPlateAreaMng>();
        if(root!= null)
        {
            list.Add(root);
        }
        if (as_open_cut != null)
        {
            list.AddRange(as_open_cut);
        }
        if (as_close_cut != null)
        {
            list.AddRange(as_close_cut);
        }
        bool flag = SpellPlateAreaMng.ChangeFillUV(list);
        list.Clear();
        list = null;
        return flag;
    }
    /// <summary>
    /// Per-part counterpart of ChangeAllFillUV. Each part is handled separately, and the result is
    /// true if any part changed.
    /// </summary>
    public bool ChangeAllUnFillUV()
    {
        bool flag = false;
        if (root != null)
        {
            if (root.ChangeUnFillUV())
            {
                flag = true;
            }
        }
        if (SpellPlateAreaMng.ChangeUnFillUV(as_open_cut))
        {
            flag = true;
        }
        if (SpellPlateAreaMng.ChangeUnFillUV(as_close_cut))
        {
            flag = true;
        }
        return flag;
    }
    /// <summary>
    /// Sets the fill type on the root and both area lists, but not on gt objects. The result is
    /// true if any part changed.
    /// </summary>
    public bool SetFillWayType(long id)
    {
        bool flag = false;
        if (root != null)
        {
            if (root.SetFillWayType(id))
            {
                flag = true;
            }
        }
        if (SpellPlateAreaMng.SetFillWayType(as_open_cut, id))
        {
            flag = true;
        }
        if (SpellPlateAreaMng.SetFillWayType(as_close_cut, id))
        {
            flag = true;
        }
        return flag;
    }
    #endregion
}
