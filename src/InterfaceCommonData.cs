/*
 * Declares the interfaces that scene, board, manager, stage and UI objects implement, so callers
 * can use them without knowing their classes. The methods that take screenshots hand their
 * textures back through callbacks rather than return values, so a result can arrive after the call
 * returns. The board area, line and point interfaces share the same pattern of chamfer and
 * parameter getters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Custom.Data.Board;
using Data.Common;
using static HelperClass.Curved;
using UnityEngine;

public interface IAIScene
{
    bool IAICheckShowAI();
    List<ModelGroupCtl> IAIGetChooseModel();
    void IAIShotScreenTex(Action<Texture2D> CallBack);
    void IAIShotGuiTiTex(Action<Texture2D, Texture2D, Texture2D> CallBack);
    bool IAICheckIsClickIconToScene();
    void IAIClickIconToScene();
    string IAIGetMaterialID();
    bool IAICheckIsSingle();
    Camera IAIGetCamera();
}

/// <summary>
/// This is internal, so only code in the same assembly can implement or use it.
/// </summary>
internal interface IBoard
{
    void SetText(string str);
    string GetText();
}

public interface ICurved
{
    CurvedData GetCurvedData();
    void SetCurvedData(CurvedData curvedData);
    bool CheckCanParent();
}

public interface IGLDrawObjBoardAre
{
    CustomBoradAreaFillType GetBoardOffsetFillType();
    List<DataBoardSingleParDescribe> GetBoardOffsetFillPars();
    bool CheckIsLineClose();
    EnumLineType GetLineCloseType();
    List<DataBoardSingleParDescribe> GetLineClosePars();
    bool CheckCanChamfierType();
    ChamferingType GetChamfierType();
    List<DataBoardSingleParDescribe> GetChamferPars();
    bool CheckHaveAreaCli();
    Dictionary<string, float> GetBoardParsDic();
}

public interface IGLDrawObjBoardLineOpen
{
    EnumLineType GetLineOpenType();
    List<DataBoardSingleParDescribe> GetLineOpenPars();
    Dictionary<string, float> GetBoardParsDic();
}

public interface IGLDrawObjBoardPoint
{
    bool CheckCanChamfierType();
    ChamferingType GetChamfierType();
    List<DataBoardSingleParDescribe> GetChamferPars();
    Dictionary<string, float> GetBoardParsDic();
}

public interface IMngInit
{
    void Init();
}

public interface IMngInitIE
{
    /// <summary>
    /// This returns an IEnumerator, so callers can run it as a Unity coroutine. Completion and
    /// progress are reported through the two callbacks rather than through a return value.
    /// </summary>
    IEnumerator InitIE(MonoBehaviour mono, Action callback_complete, Action<float> callback_progress);
}

public interface IPointCham
{
    ChamferingType IGetChamType();
    string IGetChamParameterString();
    bool ICheckIsNone();
    bool ICheckIsArc();
    bool ICheckIsUnArc();
    bool ICheckIsCut();
    bool ICheckIsOrthogonal();
    bool ICheckCanCham();
}

public interface IResizeObject
{
    /// <summary>
    /// A class deriving from Component already has a public gameObject property, which satisfies
    /// this member with no extra code.
    /// </summary>
    GameObject gameObject { get; }
    void SetSetWidth();
    void ToMin();
    void ToMax();
    void HideOrShow();
}

public interface IStage
{
    void OnEnter();
    void OnStay();
    void OnExit();
    EStage Stage();
}

public interface IYJXMesh
{
    bool SetJXType(long id);
    bool SetJXParString(string str);
    bool SetJXWidth(int v);
    bool SetJXHeight(int v);
    Transform GetTransform();
}
