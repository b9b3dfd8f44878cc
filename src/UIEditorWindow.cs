/*
 * Connects editor-controller state to a single ditu sub-window. It creates a UISubMng when one is
 * first needed, gets or reuses one Sub_DituWindowHouse through it, and wires this window's actions
 * into that sub-window. The sub-window arrives through the callback passed to Show, so every
 * public entry point reports its result through a callback instead of a return value. Only
 * HouseEditorControlMng controllers reach the sub-window. For other controller types, InitUI
 * closes all sub-UIs and the remaining methods do nothing. HideSetData only acts on a sub-window
 * that an earlier call has already cached, so a show path has to run before it.
 */
using uisub;
using MediationHouse;
using UnityEngine;

public class UIEditorWindow : MonoBehaviour
{
    public System.Action ActionClose;
    public System.Action<MHouse> ActionAutoImgDistinguish;
    public System.Action ActionDrawByHand;
    public System.Action ActionDituClearHouse;

    public System.Action<bool, float, Vector3> ActionDituObserveShowHide;

    /// <summary>
    /// Created on demand by Check, and every path that uses it calls Check first.
    /// </summary>
    private UISubMng uimng;
    /// <summary>
    /// Cached sub-window. It stays null until the first Show callback delivers it; after that,
    /// FindSub_DituWindowHouse returns it directly.
    /// </summary>
    private Sub_DituWindowHouse ditu_house;

    /// <summary>
    /// Clears this window's callbacks only. The sub-window keeps the copies it was given in InitUI.
    /// </summary>
    private void OnDestroy()
    {
        ActionClose = null;
        ActionAutoImgDistinguish = null;
        ActionDrawByHand = null;
        ActionDituClearHouse = null;
        ActionDituObserveShowHide = null;
    }

    private void Check()
    {
        if (uimng == null) 
        {
            uimng = UISubMng.Create();
        }
    }

    /// <summary>
    /// Chooses a path by runtime type: house controllers go to the private overload, and anything
    /// else closes all sub-UIs. A null con also closes them, because the is test fails on null.
    /// </summary>
    public void InitUI(EditorControlMng con)
    {
        Check();
        if (con is HouseEditorControlMng)
        {
            InitUI(con as HouseEditorControlMng);
        }
        else
        {
            uimng.CloseAll();
        }
    }

    /// <summary>
    /// Passes the cached sub-window to the callback. Otherwise it asks uimng to show the sub-window
    /// under this transform, then caches the result before invoking the callback.
    /// </summary>
    private void FindSub_DituWindowHouse(System.Action<Sub_DituWindowHouse> callback)
    {
        if(ditu_house != null)
        {
            callback?.Invoke(ditu_house);
        }
        else
        {
            Check();
            uimng.Show<Sub_DituWindowHouse>(transform, SubUIName.Sub_DituWindowHouse, (t) =>
            {
                ditu_house = t;
                callback?.Invoke(ditu_house);
            });
        }
    }
    
    private void InitUI(HouseEditorControlMng con)
    {
        Check();
        if (con == null)
        {
            uimng.CloseAll();
            return;
        }
        // Only the e_ditu editor type opens the sub-window; any other type closes all sub-UIs.
        if (con.editor_editor_type == EditorEditorType.e_ditu)
        {
            FindSub_DituWindowHouse((t) =>
            {
                Sub_DituWindowHouse ditu_house = t;
                if (ditu_house != null)
                {
                    // The actions are copied at this moment. Reassigning this window's actions
                    // later does not reach the sub-window until InitUI runs again.
                    ditu_house.ActionClose = ActionClose;
                    ditu_house.ActionAutoImgDistinguish = ActionAutoImgDistinguish;
                    ditu_house.ActionDrawByHand = ActionDrawByHand;
                    ditu_house.ActionDituClearHouse = ActionDituClearHouse;
                    ditu_house.ActionDituObserveShowHide = ActionDituObserveShowHide;
                    ditu_house.Open();
                }
            });
        }
        else
        {
            uimng.CloseAll();
        }
    }

    /// <summary>
    /// Initialises the sub-window with the controller's Camera, its mng and the given picture. It
    /// reports true after Init, and false when the controller or sub-window is null. For a non-null
    /// controller that is not a house controller, the callback is not invoked.
    /// </summary>
    public void InitSub_DituWindow(EditorControlMng con, Texture2D pic, System.Action<bool> callback)
    {
        if (con == null)
        {
            callback?.Invoke(false);


            return;
        }
        if (con is HouseEditorControlMng)
        {
            HouseEditorControlMng c = con as HouseEditorControlMng;
            if (c == null)
            {
                callback?.Invoke(false);
                return;
            }
            FindSub_DituWindowHouse((t) =>
            {
                Sub_DituWindowHouse ditu_house = t;
                if (ditu_house != null)
                {
                   
                    ditu_house.Init(con.GetComponent<Camera> (), c.mng, pic);
                    callback?.Invoke(true);
                }
                else
                {
                    callback?.Invoke(false);
                }
            });
        }
    }

    /// <summary>
    /// Works like the picture overload, except for where the picture comes from. If CheckHaveData
    /// is true, Init runs without a picture. Otherwise a photo is requested through SDKCall, and a
    /// null photo reports false.
    /// </summary>
    public void InitSub_DituWindow(EditorControlMng con, System.Action<bool> callback)
    {
        if (con == null)
        {
            callback?.Invoke(false);
            return;
        }
        if (con is HouseEditorControlMng)
        {
            HouseEditorControlMng c = con as HouseEditorControlMng;
            if (c == null)
            {
                callback?.Invoke(false);
                return;
            }
            FindSub_DituWindowHouse((t) =>
            {
                Sub_DituWindowHouse info = t;
                // If the sub-window comes back null, this path leaves the callback uninvoked.
                if (info != null)
                {
                    if (info.CheckHaveData())
                    {
                        info.Init(con.GetComponent<Camera>(), c.mng);
                        callback?.Invoke(true);
                    }
                    else
                    {
                        SDKCall.instance.CallPhoto((pic) =>
                        {
                            if (pic != null)
                            {
                                info.Init(con.GetComponent<Camera>(), c.mng, pic);
                                callback?.Invoke(true);
                            }
                            else
                            {
                                callback?.Invoke(false);
                            }
                        }, true);
                    }
                }
            });
        }
    }

    /// <summary>
    /// 控制底图显示隐藏
    /// </summary>
    /// <param name="con"></param>
    /// <param name="b"></param>
    /// <param name="callback"></param>
    public void ShowDitu(EditorControlMng con, bool b, System.Action callback)
    {    
        // The callback runs on every path except a non-null controller that is not a house
        // controller. It runs whether or not the sub-window exists.
        if (con == null)
        {
            callback?.Invoke();
            return;
        }
        if (con is HouseEditorControlMng)
        {
            HouseEditorControlMng c = (con as HouseEditorControlMng);
            if(c == null)
            {
                callback?.Invoke();
                return;
            }
            FindSub_DituWindowHouse((t) =>
            {
                Sub_DituWindowHouse ditu_house = t;
                if (ditu_house != null)
                {
                    ditu_house.ShowDitu(b);
                    callback?.Invoke();
                }
                else
                {
                    callback?.Invoke();
                }
            });
        }
    }

    /// <summary>
    /// Only house controllers are handled here; other types are ignored.
    /// </summary>
    public void HideSetData(EditorControlMng con)
    {
        if (con is HouseEditorControlMng)
        {
            HideSetData(con as HouseEditorControlMng);
        }
    }
    private void HideSetData(HouseEditorControlMng con)
    {
        // Returns unless the sub-window is already cached, so this method never creates the UI.
        if (con == null || ditu_house == null)
        {
            return;
        }
        // The base map is shown only while the active control is an EditorControl2D. Any other
        // control hides it.
        if (con.curent_control is EditorControl2D)
        {
            ditu_house.ShowDitu(true);
        }
        else
        {
            ditu_house.ShowDitu(false);
        }
    }
}
