/*
 * Declares HouseEditorTargetMng as an empty class with no members.
 */
using ModelClass;
using static GLDraw.GLDrawObjColors;

public class HouseEditorTargetMng
{

}
