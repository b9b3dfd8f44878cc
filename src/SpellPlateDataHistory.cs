/*
 * Packs the spell plate editor's state into one history record: model type, tab, draw state, plate
 * data and camera info. One factory serves the 2D state and also converts open lines; the other
 * serves the 3D state.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellPlateDataHistory
{
  public EditorModelType m_type;
  public EditorTabType tab_type;
  /// <summary>
  /// Holds a SpellPlate2DState or a SpellPlate3DState cast to int, depending on which factory built
  /// the record.
  /// </summary>
  public int drawstate;

  public Data.SpellPlate.CSpellPlate data;
  public ModelClass.CameraInfo camerainfo;
  public List<CPTLine> templines_2d;

  public static SpellPlateDataHistory ToHistoryData(EditorModelType m_type, EditorTabType tab_type, SpellPlate2DState drawstate, Data.SpellPlate.CSpellPlate data, ModelClass.CameraInfo camerainfo, List<LineOpen> templines)
  {
    return new SpellPlateDataHistory()
    {
      m_type = m_type,
      tab_type = tab_type,
      drawstate = (int)drawstate,

      data = data,
      camerainfo = camerainfo,
      templines_2d = CPTLine.ToLine(templines)
    };
  }

  /// <summary>
  /// templines_2d is not set here, so it stays null.
  /// </summary>
  public static SpellPlateDataHistory ToHistoryData(EditorModelType m_type, EditorTabType tab_type, SpellPlate3DState drawstate, Data.SpellPlate.CSpellPlate data, ModelClass.CameraInfo camerainfo)
  {
    return new SpellPlateDataHistory()
    {
      m_type = m_type,
      tab_type = tab_type,
      drawstate = (int)drawstate,

      data = data,
      camerainfo = camerainfo
    };
  }
}
