/*
 * Empty subclass of EditorLabelMY with no added behaviour.
 */
using BelraDor;
using GLDraw;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using CustomCombination;
using static GLDraw.GLDrawObj3DHouseModel;

public class HouseEditorLabelMY : EditorLabelMY
{
}
