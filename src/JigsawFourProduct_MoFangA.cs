/*
 * Declares a JigsawBase subclass with an empty body, adding no members.
 */
using UnityEngine;


public class JigsawFourProduct_MoFangA : JigsawBase
{

}
