/*
 * Declares a JigsawBase subclass with no fields, overrides or methods.
 */
using UnityEngine;

public class JigsawThreeProduct_MoFangD : JigsawBase
{
}
