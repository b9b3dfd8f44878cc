/*
 * Turns its object into an invisible subtraction brush for mesh booleans. Init makes it a convex
 * trigger with a gravity-free rigidbody and picks its layer. OnTriggerEnter filters overlapping
 * models by component type. For each accepted model, it adds a hidden "MeshFilter" child holding
 * the model's mesh, attaches or reuses a BooleanCSG with this transform as a brush, and registers
 * it with the active ModelViewer. OnTriggerExit and OnDestroy remove the brush through MeshRest,
 * which restores the mesh from that child once no brushes remain.
 */
using System.Collections.Generic;
using UnityEngine;
using PELDALIA.RoomScene;
using void_CommFun = CommFun.CommFuns;
using void_UI = UITools;
using ZalreRen;

/// <summary>
/// 挂载在布尔参考物体上
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class BooleanRTCtl : MonoBehaviour
{
    Transform thisTrans;
    MeshCollider meshCollider;
    MeshRenderer thisRender;
    MeshFilter thisMeshFilter;

    Rigidbody rigidBody;
    ModelGroupCtl thisMGC;
    bool isInit;

    /// <summary>
    /// Must run first; both trigger handlers return until isInit is set.
    /// </summary>
    public void Init()
    {
        thisTrans = transform;

        meshCollider = thisTrans.AddMissingComponent<MeshCollider>();
        thisMeshFilter = thisTrans.AddMissingComponent<MeshFilter>();
        // A trigger MeshCollider must be convex, and the rigidbody added next lets this trigger
        // receive events.
        meshCollider.convex = true;
        meshCollider.isTrigger = true;


        rigidBody = thisTrans.AddMissingComponent<Rigidbody>();
        rigidBody.useGravity = false;


        thisRender = this.gameObject.GetComponent<MeshRenderer>();
        thisMGC = thisTrans.GetComponentInParent<ModelGroupCtl>();
        if (thisRender != null)
        {
            // The brush is never drawn; only its volume matters.
            thisRender.enabled = false;
            thisRender.sharedMaterial.mainTextureScale = Vector2.one;
            thisRender.sharedMaterial.mainTextureOffset = Vector2.zero;
        }
        else
        {
            Debug.LogError(thisMGC.gameObject.name + " 模型有问题:" + thisMGC.GetHaveIDModelGroupCtl()?.componentId);
        }

        // Brushes owned by a 套装门 or 窗户 go on "BooleanRT_Wall", all others on "BooleanRT"; which
        // colliders each can meet follows the project's layer settings.
        if (thisMGC.componentType == ModelClass.ComponentType.套装门 || thisMGC.componentType == ModelClass.ComponentType.窗户)
        {
            thisTrans.gameObject.layer = LayerMask.NameToLayer("BooleanRT_Wall");
        }
        else
        {
            thisTrans.gameObject.layer = LayerMask.NameToLayer("BooleanRT");
        }
        isInit = true;
    }

    bool isFirst = true;
    /// <summary>
    /// Helper "MeshFilter" children this brush has cut into, without duplicates; used to undo the
    /// cuts when this object is destroyed.
    /// </summary>
    List<GameObject> colliders = new List<GameObject>();
    //绑定到悬挂引用其他模型的MeshCollider组件上
    private void OnTriggerEnter(Collider collision)
    {
        if (!isInit || FCLComm.IsAnimation)
            return;
        if (collision.GetComponent<MeshFilter>() == null)
            return;
        if (collision.gameObject.GetComponent<ComMngBase>() != null)
            return;
        if (collision.gameObject != null)
        {
            // Objects sharing this brush's parent are never cut.
            if (collision.transform.parent != thisTrans.parent)
            {
                // Skips the helper children created below so a brush never cuts a backup mesh.
                if (collision.gameObject.name == "MeshFilter")
                {
                    return;
                }
                //如果是矩形boolean模型且布尔只在同一个物体族群里进行
                ModelAttrModifier temp = collision.GetComponent<ModelAttrModifier>();
                if (temp != null && temp.modelGroupCtl != null)
                {
                    //引发boolean 的物体类型为抽面、芯板、横板、竖板、酒格、外框才引发boolean
                    ModelGroupCtl temp_modelGroupCtl = temp.modelGroupCtl.GetHaveIDModelGroupCtl();
                    // If the target has no ID-bearing group, none of the type rules apply and the
                    // cut proceeds.
                    if (temp_modelGroupCtl != null)
                    {
                        // Only the 13 listed component types can be cut; anything else returns
                        // here.
                        if (temp_modelGroupCtl.componentType != ModelClass.ComponentType.叉框 &&
                            temp_modelGroupCtl.componentType != ModelClass.ComponentType.台面 &&
                            temp_modelGroupCtl.componentType != ModelClass.ComponentType.外框 &&
                            temp_modelGroupCtl.componentType != ModelClass.ComponentType.平竖 &&
                            temp_modelGroupCtl.componentType != ModelClass.ComponentType.横板 &&
                            temp_modelGroupCtl.componentType != ModelClass.ComponentType.竖板 &&
                            temp_modelGroupCtl.componentType != ModelClass.ComponentType.酒格 &&
                            temp_modelGroupCtl.componentType != ModelClass.ComponentType.芯板 &&
                            temp_modelGroupCtl.componentType != ModelClass.ComponentType.柱子 &&
                            temp_modelGroupCtl.componentType != ModelClass.ComponentType.横梁 &&
                            temp_modelGroupCtl.componentType != ModelClass.ComponentType.墙体 &&
                            temp_modelGroupCtl.componentType != ModelClass.ComponentType.平开门 &&
                            temp_modelGroupCtl.componentType != ModelClass.ComponentType.抽面
                            )//墙体
                        {
                            return;
                        }
                        //当boolean 物体类型为抽面时 主引用类型不为柱子、横梁、墙体时不相应boolean
                        ModelGroupCtl t = thisTrans.GetComponentInParent<ModelGroupCtl>();
                        if (t != null)
                        {
                            // Rules keyed on the brush owner's type; a null owner group makes each
                            // comparison false and skips them. For 套装门 and 窗户, a RoomCtrl target
                            // is cut unless its parent is named "Down" or "Up"; any other target
                            // must be 墙体, 横梁 or 柱子.
                            if (t.GetHaveIDModelGroupCtl()?.componentType == ModelClass.ComponentType.套装门 || t.GetHaveIDModelGroupCtl()?.componentType == ModelClass.ComponentType.窗户)
                            {
                                //如果是套装门或者窗户只能紫家具柜子
                                if (temp_modelGroupCtl.GetComponent<RoomCtrl>() != null)
                                {
                                    //上下墙不能被boolean
                                    if (temp.transform.parent.name == "Down" || temp.transform.parent.name == "Up")
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    //其他物体不能被boolean
                                    if (temp_modelGroupCtl.componentType != ModelClass.ComponentType.墙体 && temp_modelGroupCtl.componentType != ModelClass.ComponentType.横梁 && temp_modelGroupCtl.componentType != ModelClass.ComponentType.柱子)
                                    {
                                        return;
                                    }
                                }
                            }
                            if (t.GetHaveIDModelGroupCtl()?.componentType == ModelClass.ComponentType.免拉手)
                            {
                                //免拉手分缝槽只能boolean外框，Boolean类型为外框、竖板、平竖而且属于同一个外框族群
                                if (temp_modelGroupCtl.componentType != ModelClass.ComponentType.外框 && temp_modelGroupCtl.componentType != ModelClass.ComponentType.竖板 && temp_modelGroupCtl.componentType != ModelClass.ComponentType.平竖 || t.GetHaveIDModelGroupCtl()?.GetCoumnArk() != temp_modelGroupCtl.GetCoumnArk())
                                {
                                    return;
                                }
                            }
                            if (t.GetHaveIDModelGroupCtl()?.componentType == ModelClass.ComponentType.切角)
                            {
                                // For id 3050 the target's column group must be of type 外框 and be
                                // the brush's own; other 切角 brushes reject targets whose column
                                // group is not 外框 or whose CheckAbnormalFrame returns true.
                                if (t.GetHaveIDModelGroupCtl()?.componentId == 3050L)
                                {
                                    if (temp_modelGroupCtl.GetCoumnArk().componentType != ModelClass.ComponentType.外框 || temp_modelGroupCtl.GetCoumnArk() != t.GetCoumnArk())
                                    {
                                        return;
                                    }
                                }
                                //切角虚线防止侧立面是小门区域开槽影响典型部件的显示
                                else if(temp_modelGroupCtl.GetCoumnArk().componentType != ModelClass.ComponentType.外框 || temp_modelGroupCtl.GetCoumnArk().CheckAbnormalFrame())
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
                else
                {
                    Debug.Log("当前物体没有 ModelAttrModifier组件:" + collision.gameObject.name);
                    return;
                }
                // The helper is created once per target and shared by every brush that touches it;
                // it keeps the uncut mesh so MeshRest can put it back.
                Transform temp1 = collision.transform.Find("MeshFilter");
                if (temp1 == null)
                {
                    Debug.Log("创建MeshFilter物体:" + collision.gameObject.name);
                    //为collision 创建一个新的 MeshFilter 收集xRay 顶点信息
                    temp1 = new GameObject("MeshFilter").transform;
                    temp1.gameObject.layer = this.gameObject.layer;

                    temp1.gameObject.AddComponent<MeshFilter>().mesh = collision.GetComponent<MeshFilter>().mesh;
                    temp1.transform.SetParent(collision.transform);
                    temp1.transform.localScale = Vector3.one;
                    temp1.transform.localEulerAngles = Vector3.zero;
                    temp1.transform.localPosition = Vector3.zero;
                    MeshCollider tempMeshCollider = temp1.gameObject.AddMissingComponent<MeshCollider>();
                    tempMeshCollider.convex = true;
                    tempMeshCollider.isTrigger = false;
                }

                MeshRenderer meshRenderer = (MeshRenderer)temp1.gameObject.AddMissingComponent<MeshRenderer>();

                meshRenderer.sharedMaterial = collision.GetComponent<MeshRenderer>().sharedMaterial;
                meshRenderer.sharedMaterial.mainTexture = collision.GetComponent<MeshRenderer>()?.sharedMaterial.mainTexture;
                // Takes the target's shared material but is never drawn.
                meshRenderer.enabled = false;
                // One BooleanCSG per target collects every brush touching it, with the helper as
                // the mesh operand.
                BooleanCSG csg = collision.gameObject.AddMissingComponent<BooleanCSG>();
                csg.type = MeshMakerNamespace.CSG.Operation.Subtract;//差集操作
                csg.Target1 = temp1.transform;

                csg.AddBrush(this.transform);
                // Repeated enters must not track the same helper twice.
                if (!colliders.Contains(temp1.gameObject))
                {
                    colliders.Add(temp1.gameObject);
                }
                ModelViewer.ActivateModelViewer.AddBooleanRT(csg);
            }
        }
    }
    private void OnDestroy()
    {
        DestroyModel();
    }

    /// <summary>
    /// Undoes each cut this brush still tracks; MeshRest restores a mesh only when this was the
    /// target's last brush.
    /// </summary>
    public void DestroyModel()
    {
        if (colliders.Count > 0)
        {
            for (int i = colliders.Count - 1; i >= 0; i--)
            {
                if (colliders[i] != null)
                {
                    MeshRest(colliders[i]);
                }
            }
        }
    }
    //移除布尔参考，无参考时恢复模型网格
    private void MeshRest(GameObject obj)
    {
        // The helper's parent is the cut model holding the BooleanCSG.
        BooleanCSG mask = obj.transform.parent.GetComponent<BooleanCSG>();//主体物体

        if (mask != null)//删除brush
        {
            mask.RemoveBrush(this.transform);

                // While other brushes remain, the cut result stays; restoring waits until Target2s
                // is empty.
                if (mask.Target2s.Count == 0)
                {
                    ModelViewer.ActivateModelViewer?.RemoveBooleanRT(mask);
                    MeshFilter temp = obj.gameObject.GetComponent<MeshFilter>();

                    var temp1 = mask.gameObject.GetComponent<MeshFilter>();

                    MeshCollider tempCollider = temp1.GetComponent<MeshCollider>();
                    if (tempCollider != null)
                    {
                        // Collider and filter both get the saved mesh so picking and rendering
                        // match again.
                        tempCollider.sharedMesh = temp.mesh;
                    }
                    temp1.mesh = temp.mesh;
                    // Keeps only the first element GetListForStrSpace returns for the mesh name.
                    temp1.mesh.name = void_CommFun.GetListForStrSpace(temp1.mesh.name)[0];
                
                    // Removing both lets a later overlap start over with a fresh helper.
                    Destroy(mask);

                    Destroy(obj);
                }
        }
    }



    //触发函数
    private void OnTriggerExit(Collider collision)
    {
        if (!isInit || FCLComm.IsAnimation)
            return;
        if (collision.GetComponent<MeshFilter>() == null)
            return;
        if (collision.gameObject.GetComponent<ComMngBase>() != null)
            return;
        if (collision.gameObject != null)
        {
            // Unlike entry, exits from parentless objects are also handled.
            if (collision.transform.parent == null || collision.transform.parent != thisTrans.parent)
                {
                    GameObject go = null;
                    // The exiting collider may be the helper itself or the model owning one;
                    // either way the helper is resolved and its cut undone.
                    if (collision.gameObject.name == "MeshFilter")
                    {
                        go = collision.gameObject;
                    }
                    else
                    {
                        go = collision.transform.Find("MeshFilter")?.gameObject;
                    }
                    if (go != null)
                    {

                        if (colliders.Contains(go))
                        {
                            colliders.Remove(go);
                        }
                        MeshRest(go);
                    }
                }
        }
    }

}
