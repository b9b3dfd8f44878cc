/*
 * Holds a drop's hit, its selected modifiers and the azw handler for the asynchronous custom-model
 * and texture load callbacks.
 */
using System.Collections.Generic;
using Config;
using CommFun;
using ZalreRen;
using BelraDor;
using ModelClass;
using static ModelViewer;
using UnityEngine;
public partial class FCLDesignCrl{private sealed class HitDropContext{public RaycastHit hit;public List<ModelAttrModifier>selectMams;public azw dropHandler;internal void OnCustomModelLoaded(string path,GameObject obj1){if(obj1!=null){
dropHandler.ljh.AddCustomModel(dropHandler.compontentConfig,obj1,dropHandler.ljh.rootMgc,hit);}}
/// <summary>
/// Only the first loaded texture is applied, and undo is recorded only when ChangTexture reports a
/// change.
/// </summary>
internal void OnTextureLoaded(List<ZalrerenTexture2D> tex){if(tex!=null&&tex.Count>0){if(FCLComm.ChangTexture(tex[0],dropHandler.compontentConfig,selectMams)){dropHandler.ljh.RecordUndo();}}}}}
