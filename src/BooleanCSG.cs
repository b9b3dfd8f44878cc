/*
 * Performs a mesh boolean between Target1 and one brush mesh built from every Transform in
 * Target2s, using the CSG class. AddBrush and RemoveBrush edit the brush list and the related
 * chamfer controllers. Init then rebuilds the Target2 child, combines the brushes into its mesh
 * and runs PerformCSG, which stores the result object in newObject. Execute reuses that setup: it
 * recombines the brushes, recomputes the result mesh into newObject and the MeshCollider, and
 * notifies the chamfer controllers. Exceptions inside Init and the multi-brush union are logged
 * and swallowed.
 */
using System;
using System.Collections.Generic;
using MeshMakerNamespace;
using UnityEngine;
public class BooleanCSG : MonoBehaviour
{
    public Transform Target1;         /* 原模型 */
    public Transform Target2;
    public List<Transform> Target2s = new List<Transform>();         /* 背景模型 */     
    public CSG.Operation type;

    private CSG csg;
    private GameObject newObject;

    private MeshFilter mFTmesh;

    private MeshCollider meshCollider;
    /// <summary>
    /// 模型组件
    /// </summary>
    private ModelGroupCtl mgcRoot;

    private List<ModelChamferCtl> modelChamferCtls = new List<ModelChamferCtl>();


    private void Awake()
    {

        // CombineMesh uses mgcRoot to choose how several brushes are joined; it stays null when no
        // ModelGroupCtl sits above this object.
        mgcRoot = transform.GetComponentInParent<ModelGroupCtl>()?.GetHaveIDModelGroupCtl();
    }

    public void AddBrush(Transform tran)
    {
        // A transform already in the list is not added twice, but Init still runs on every call,
        // so the boolean is rebuilt each time.
        if (!Target2s.Contains(tran))
        {
            Target2s.Add(tran);
        }
        ModelChamferCtl mcc = null;
        // GetComponentInParent also checks the brush's own object before its ancestors.
        if ((mcc = tran.GetComponentInParent<ModelChamferCtl>())!=null)
        {
            modelChamferCtls.Add(mcc);
        }
        Init();
    }

    public void RemoveBrush(Transform tran)
    {
        if(Target2s.Contains(tran))
        {
            Target2s.Remove(tran);
        }

        // Destroy takes effect only at the end of the frame, so Init below can still find the
        // Target2 child by name during this call.
        if(Target2s.Count==0)
        {
            Destroy(Target2.gameObject);
        }

        ModelChamferCtl mcc = null;
        // Only the brush's direct parent is searched here.
        if ((mcc = tran.parent.GetComponent<ModelChamferCtl>()) != null)
        {
            modelChamferCtls.Remove(mcc);
        }
        Init();
    }

    private void Init()
    {
        try
        {
            //csg初始化
            if (csg==null)
            {
                csg = new CSG();
                csg.Target = Target1.gameObject;
            }
           
            // A child named Target2 is reused when present; otherwise one is created on this
            // object's layer.
            Target2 = transform.Find("Target2");
            if (Target2 == null)
            {
                Target2 = new GameObject("Target2").transform;
                Target2.SetParent(transform);
                Target2.gameObject.layer = gameObject.layer;
            }
            // The brushes must be combined into Target2's mesh before Target2 is handed to csg as
            // the Brush.
            mFTmesh = ZalreRen.UITools.AddMissingComponent<MeshFilter>(Target2.gameObject);
            CombineMesh();
            csg.Brush = Target2.gameObject;

            meshCollider = gameObject.GetComponent<MeshCollider>();
            csg.OperationType = type;
            csg.customMaterial = Target1.GetComponent<Renderer>().material;
            csg.useCustomMaterial = false;
            csg.hideGameObjects = false;
            csg.keepSubmeshes = false;
            // newObject is replaced with whatever PerformCSG returns, and Execute later updates
            // that object's mesh.
            newObject = csg.PerformCSG(gameObject);
        }
        catch(Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    private void CombineMesh()
    {
        if(transform == null) {
            return;
        }
        // With no brushes, Target2 gets an empty mesh.
        if (Target2s.Count <= 0)
        {
            CombineInstance[] combineInstances0 = new CombineInstance[0];
            Mesh meshCombine = new Mesh();
            meshCombine.CombineMeshes(combineInstances0);
            mFTmesh.mesh = meshCombine;
        }
        else if(Target2s.Count < 2 || (mgcRoot!=null&& mgcRoot.componentType!= ModelClass.ComponentType.外框))
        {
            // A single brush, or several brushes under a group whose type is not 外框, are merged as
            // plain meshes. Each is brought into this object's local space by worldToLocal ×
            // localToWorld, and Target2 is reset to the identity local transform so the combined
            // vertices line up.
            CombineInstance[] combineInstances = new CombineInstance[Target2s.Count];
            Matrix4x4 thisMatrix = transform.worldToLocalMatrix;
            for (int i = 0; i < Target2s.Count; i++)
            {
                combineInstances[i].mesh = Target2s[i].GetComponent<MeshFilter>().sharedMesh;
                combineInstances[i].transform = thisMatrix * Target2s[i].transform.localToWorldMatrix;
            }
            Target2.transform.localPosition = Vector3.zero;
            Target2.transform.localScale = Vector3.one;
            Target2.transform.localEulerAngles = Vector3.zero;
            Mesh meshCombine = new Mesh();
            meshCombine.CombineMeshes(combineInstances);
            mFTmesh.mesh = meshCombine;
        }
        else
        {
            try
            {
                CSG _csg=new CSG();
          
                // Several brushes in a 外框 group are unioned instead. A temporary object placed at
                // the first brush's world pose absorbs each further brush in turn; its mesh is
                // then copied to Target2, which takes the same pose, and the temporary object is
                // destroyed.
                GameObject brush = _csg.CreateNewObject();
                if (transform == null)
                {
                    return;
                }
                brush.transform.SetParent(transform);
                brush.layer = gameObject.layer;

                _csg.Target = Target2s[0].gameObject;
                brush.transform.position = Target2s[0].transform.position;
                brush.transform.localScale = Target2s[0].transform.localScale;
                brush.transform.eulerAngles = Target2s[0].transform.eulerAngles;
                _csg.OperationType = CSG.Operation.Union;
                _csg.useCustomMaterial = false;
                _csg.hideGameObjects = false;
                _csg.keepSubmeshes = false;

                for (int i = 1; i < Target2s.Count; i++)
                {
                    _csg.Brush = Target2s[i].gameObject;
                    brush = _csg.PerformCSG(brush);
                    _csg.Target = brush;
                }
                Target2.transform.position = Target2s[0].transform.position;
                Target2.transform.localScale = Target2s[0].transform.localScale;
                Target2.transform.eulerAngles = Target2s[0].transform.eulerAngles;
                mFTmesh.mesh =  brush.GetComponent<MeshFilter>().mesh;
                Destroy(brush);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    public void Execute()
    {
        // Does nothing until Init has produced newObject.
        if (newObject != null)
        {
            CombineMesh();
            newObject.GetComponent<MeshFilter>().sharedMesh = csg.Execute();
            if(meshCollider!=null)
            {
                // csg.Execute is called a second time to give the collider its mesh.
                meshCollider.sharedMesh = csg.Execute();
            }
            foreach (var item in modelChamferCtls)
            {
                // Destroyed chamfer controllers compare equal to null in Unity and are skipped.
                if (item!=null && item.transform!=null)
                {
                    item.OnChange();
                }
            }
        }
    }

}
