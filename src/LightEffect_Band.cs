/*
 * Lighting component that inherits all of LightEffectBase's behaviour and adds nothing.
 */
using UnityEngine;
using HighlightPlus;
using ZalreRen;

public class LightEffect_Band : LightEffectBase
{
}
