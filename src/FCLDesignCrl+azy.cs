/*
 * Provides the same two load callbacks, but bound to the designer directly and holding no hit, so
 * AddCustomModel gets no hit argument; an empty load result does nothing.
 */
using System.Collections.Generic;
using Config;
using CommFun;
using ZalreRen;
using BelraDor;
using ModelClass;
using static ModelViewer;
using UnityEngine;
public partial class FCLDesignCrl{private sealed class CustomModelContext{public FCLDesignCrl designer;public BasicComponent compontentConfig;public List<ModelAttrModifier>select;internal void OnCustomModelLoaded(string path,GameObject obj1){if(obj1!=null){designer.AddCustomModel(compontentConfig,obj1,designer.rootMgc);}}
internal void OnTextureLoaded(List<ZalrerenTexture2D> tex){if(tex!=null&&tex.Count>0){if(FCLComm.ChangTexture(tex[0],compontentConfig,select)){designer.RecordUndo();}}}}}
