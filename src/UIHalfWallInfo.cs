/*
 * Declares no members; it inherits everything from UIStraightPrismInfo.
 */
using Data.House.Client;
using DG.Tweening;
using DrawObjs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIHalfWallInfo : UIStraightPrismInfo
{
}
