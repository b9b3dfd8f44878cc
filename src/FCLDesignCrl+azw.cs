/*
 * Handles a component from compontentConfig being dropped onto a raycast hit. OnDragHit first
 * resolves the hit object to its ModelAttrModifier. When that modifier belongs to a group, it also
 * finds the target group and the modifiers to act on. It then branches on classifyType. Textures
 * and materials are applied to the chosen modifiers. Models, column cabinets, sliding doors and
 * shaped plates go through the ljh designer, and custom models load asynchronously before being
 * added at the hit. Texture, material and plate edits call RecordUndo only after a change is made.
 */
using System;
using System.Collections.Generic;
using Config;
using CommFun;
using ZalreRen;
using BelraDor;
using ModelClass;
using static ModelViewer;
using UnityEngine;
public partial class FCLDesignCrl{private sealed partial class azw{public FCLDesignCrl ljh;public BasicComponent compontentConfig;public ClassifyType classifyType;internal void OnDragHit(RaycastHit hit){if(hit.transform==null)return;
string logText=@"拖拽的点的坐标:";
ModelAttrModifier hitMam;
ModelGroupCtl groupCtl;
List<ModelGroupCtl>groupList;
// Scaled by 1000 for the log line, so a hit at (0.5, 0, 1.2) is logged as (500, 0, 1200).
Vector3 point=hit.point*1000;
Debug.Log(logText+point.ToString());
hitMam=hit.transform.GetComponent<ModelAttrModifier>();
// With no ModelAttrModifier on the hit object, the drop is ignored and nothing is selected or
// changed.
if(hitMam==null)return;
List <ModelAttrModifier>selectMams=new List<ModelAttrModifier>();
groupCtl=hitMam.modelGroupCtl;
groupList=new List <ModelGroupCtl>();
// The target is lifted to the group that carries an ID only for 模型 drops onto groups that are not
// 墙体. If that group is a 台面 and the dragged component is not, the target moves on to the group
// GetCoumnArk returns.
if(groupCtl!=null){if(groupCtl.componentType!=ComponentType.墙体&&classifyType==ClassifyType.模型){
groupCtl=groupCtl.GetHaveIDModelGroupCtl();
if(groupCtl.componentType==ComponentType.台面&&compontentConfig.GetComponentType()!=ComponentType.台面){
groupCtl=groupCtl.GetCoumnArk();}}
// A 芯板 target is replaced by its parent and selected at once for 模型 and 移门DIY drops, so those
// branches act on the enclosing group.
if(groupCtl.componentType==ComponentType.芯板){
if(classifyType==ClassifyType.模型||classifyType==ClassifyType.移门DIY){
groupCtl=groupCtl.parentModelGroupCtl;
ActivateModelViewer.modelCtrl.Select(groupCtl, true);}
}
groupList.Add(groupCtl);
// From here on, groupList holds exactly one target group. Without a group, selectMams holds only
// the hit modifier and groupList stays empty.
selectMams=groupCtl.GetHaveIDModelGroupCtl().GetMAMGroup(hitMam);
}else{selectMams.Add(hitMam);}
List <ModelAttrModifier>selectgrouplist=ActivateModelViewer.modelCtrl.selectMgr.SelectList;
switch(classifyType){
default:
// Among the kinds not listed as cases, only 自定义模型 does anything. Its load finishes in the
// callback, which adds the model at this hit unless the load returned null.
if(classifyType==ClassifyType.自定义模型){ZalreRen.SingletonMono<CustomModelManager>.Instance.LoadModelFromBC(compontentConfig,delegate(string path,GameObject obj1){
if(obj1!=null){
ljh.AddCustomModel(compontentConfig,obj1,ljh.rootMgc,hit);}
});return;}break;case ClassifyType.纹理:
MaterialManager.Instance.GetTexture2D(compontentConfig.id,delegate(List<ZalrerenTexture2D> tex){if(tex!=null&&tex.Count>0){if(FCLComm.ChangTexture(tex[0],compontentConfig,selectMams)){ljh.RecordUndo();}}});break;case ClassifyType.模型:
if(groupCtl==null){break;}ActivateModelViewer.modelCtrl.ClearSelected();
// On a wall, the catalogue identity is parsed as a ComponentType name, and any identity that does
// not parse becomes None.
if(groupCtl.componentType==ComponentType.墙体){
Catalogue cl=compontentConfig.GetCatalogue();
ComponentType componentType=ComponentType.None;
if(!Enum.TryParse(cl.identity,out componentType)){
componentType=ComponentType.None;}
// Only these six kinds keep the wall as target and select it. Any other component is passed on
// with an empty groupList.
if(componentType==ComponentType.套装门||componentType==ComponentType.窗户||componentType==ComponentType.横梁||componentType==ComponentType.柱子||componentType==ComponentType.吊顶||componentType==ComponentType.墙体){
ActivateModelViewer.modelCtrl.Select(groupList, true);
}else{
groupList.Clear();}
}else{
// When the target sits inside a 移门框 or 套装门 group, that parent's group replaces it as the single
// target.
if(groupCtl.parentModelGroupCtl!=null){if(groupCtl.parentModelGroupCtl.GetModelGroup().componentType==ComponentType.移门框||groupCtl.parentModelGroupCtl.GetModelGroup().componentType==ComponentType.套装门){
groupList.Clear();groupList.Add(groupCtl.parentModelGroupCtl.GetModelGroup());}
}ActivateModelViewer.modelCtrl.Select(groupList, true);
}
// For a .json path, the same file is read as SchemeDataType and as ModelEdit. For types -1, 7 and
// 9, the component found by the first componentID is added with the first component model. Other
// types are only logged, and a missing lookup or an empty model list adds nothing. Non-json paths
// add compontentConfig itself.
if(compontentConfig.storage_path.Contains(".json")){
SchemeDataType schemeDataType=JsonHelper.ConvertClass<SchemeDataType>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig))));
ModelEdit cf=JsonHelper.ConvertClass <ModelEdit>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig))));
if(cf==null||cf.componentModels.Count<=0){break;}
var btn=ConfigDataManger.Instance.GetLocalComponentDicForID(cf.componentIDs[0]);
switch(schemeDataType.type){case -1:case 7:
if(btn==null){break;}
ljh.AddComponent(btn,groupList,ljh.rootMgc,null,cf.componentModels[0],hit);return;case 9:
if(btn==null){break;}
ljh.AddComponent(btn,groupList,ljh.rootMgc,null,cf.componentModels[0],hit);return;default:
Debug.Log(@"未处理当前type="+schemeDataType.type);return;}break;}ljh.AddComponent(compontentConfig,groupList,ljh.rootMgc,null,null,hit);break;case ClassifyType.列柜:
if(groupCtl==null){break;}
string ct=compontentConfig.GetCatalogue().identity;
// An identity equal to the text of 组合柜's hash code takes the combination path and returns. For an
// int-backed enum, that text is the member's numeric value.
if(ct==ColumuArkType.组合柜.GetHashCode().ToString()){
ljh.AddCombineArk(compontentConfig,hit);return;}
// The hit point in groupCtl's local space, times 1000, is only logged here, while AddColumnArk
// receives the raw hit.
var length=groupCtl.thisTran.InverseTransformPoint(hit.point)*1000;
string cs=@"拖拽的点的坐标:";
point=length;
Debug.Log(cs+point.ToString());
ActivateModelViewer.modelCtrl.ClearSelected();
// Only a 外框 target is reselected, so other targets leave the selection cleared.
if(groupCtl.componentType==ComponentType.外框){
ActivateModelViewer.modelCtrl.Select(groupList, true);}
ljh.AddColumnArk(compontentConfig,hit);break;case ClassifyType.移门DIY:
if(groupCtl==null){break;}
ActivateModelViewer.modelCtrl.ClearSelected();ActivateModelViewer.modelCtrl.Select(groupList, true);
ljh.AddSlidingDoor(compontentConfig);break;case ClassifyType.材质:
if(FCLComm.ChangMaterials(compontentConfig,selectMams)){ljh.RecordUndo();}break;case ClassifyType.异形板件:
if(groupCtl==null){break;}Data.Plate.CPlate CPlate=JsonHelper.ConvertClass<Data.Plate.CPlate>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig))));
// 叉框 and 外框 targets edit one board, chosen by the hit board's direction. Every other target edits
// each group in groupList.
BoardDirection boardDirection;
ModelAttrModifier ama;
switch(groupCtl.componentType){
case ComponentType.叉框:
case ComponentType.外框:
boardDirection=hitMam.GetBoardDirection();
// A null result means no board facing that direction can be edited, so the text with ID 158 is
// shown and nothing changes.
ama=FCLComm.IsCanPlateEdit(groupCtl.GetBoardMAMs(boardDirection,false));
if(ama==null){Debug.Log(@"不能进行异形编辑");
UIMgr.Instance.Open(@"HintInfoView",false,delegate(GameObject obj){obj.gameObject.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(@"158"),3);});break;}
groupCtl.SetCPlate(ama,CPlate);
ljh.RecordUndo();break;default:
if(FCLComm.IsCanPlateEdit(groupList)){foreach(ModelGroupCtl mgc in groupList){var item=mgc.GetCanPlateEditor()?[0];if(item==null){continue;}
mgc.SetCPlate(item,CPlate);}
ljh.RecordUndo();}else{
UIMgr.Instance.Open(@"HintInfoView",false,delegate(GameObject obj){obj.gameObject.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(@"158"),3);});
}break;}
break;
}
}}}
