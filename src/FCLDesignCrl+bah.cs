/*
 * Backs a confirm dialog for adding a model. OnConfirmViewOpened fills the AffirmFrameView with
 * text ID 105 and 添加/取消 buttons, creating the OnConfirmResult delegate once and caching it in
 * confirmHandler. On confirmation, a clone of _obj is placed under rootMgc and initialised. It is
 * then queued in willBeSelectModelGroupCtl before AddColumnArkOrComponentFinish runs, and
 * declining does nothing.
 */
using System;
using Config;
using CommFun;
using ZalreRen;
using BelraDor;
using ModelClass;
using static ModelViewer;
using UnityEngine;
public partial class FCLDesignCrl{private sealed class AddModelConfirmContext{public FCLDesignCrl designer;public object _obj;public BasicComponent componentModel;public ComponentModel cm;public ComponentType componentType;public RaycastHit?hit;public Action<bool>confirmHandler;internal void OnConfirmViewOpened(GameObject obj){obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(@"105"),@"添加",@"取消",confirmHandler??(confirmHandler=OnConfirmResult));}
internal void OnConfirmResult(bool isOK){if(isOK){ModelGroupCtl mgc=designer.rootMgc;GameObject modelGroup=UnityEngine.Object.Instantiate(_obj as GameObject);ModelGroupCtl mgcScript=modelGroup.GetComponent<ModelGroupCtl>();
ActivateModelViewer.AddModel(modelGroup,mgc.transform);
mgcScript.InitInfo(componentModel);
// With a ComponentModel, its size, position (times 1000) and rotation are reset to defaults before
// init, and hit is ignored.
if(cm!=null){mgcScript.componentType=componentType;cm.SetSize(FCLComm.GetDefaultSize(null,mgcScript));
cm.SetPos(FCLComm.GetDefaultPoint(null,mgcScript)*1000);
cm.SetRot(FCLComm.GetDefaultRot(null,mgcScript));
JsonConvertModel.Instance.ModelGroupInit(modelGroup,cm);}else{
JsonConvertModel.Instance.ModelGroupInit(modelGroup,componentModel,null,null,null,Vector3.zero,1,1);
if(hit.HasValue){Vector3 normal=hit.Value.normal;
// The model faces against the surface normal with y dropped, so a normal of (1, 0.3, 0) gives
// forward (-1, 0, 0).
mgcScript.thisTran.forward=new Vector3(-normal.x,0,-normal.z);
// The offset is pivot.y * ZoomHigh / 1000. If the hit height minus that offset is below zero, y
// becomes the offset itself. For example, pivot.y 0.5, ZoomHigh 1000 and hit y 0.2 give y 0.5.
if(hit.Value.point.y-mgcScript.GetLocalPivot().y*mgcScript.ZoomHigh/1000<0){mgcScript.SetPosition(new Vector3(hit.Value.point.x,mgcScript.GetLocalPivot().y*mgcScript.ZoomHigh/1000,hit.Value.point.z));}else{mgcScript.SetPosition(hit.Value.point);}}}
designer.willBeSelectModelGroupCtl.Add(mgcScript);designer.AddColumnArkOrComponentFinish();}}}}
