/*
 * Declares a JigsawBase subclass that adds no members of its own.
 */
using UnityEngine;

public class JigsawThreeProduct_JiaoCuoA : JigsawBase
{
}
