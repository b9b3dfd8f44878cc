/*
 * Derives from the size label base without adding any members.
 */
using Custom.Data.Board;
using UnityEngine;

public class UIEditorLabelSizeInput2DBase : UIEditorLabelSize2DBase
{
}
