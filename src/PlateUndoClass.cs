/*
 * Holds a single BasicComponent config, set by the constructor and publicly writable.
 */
using UnityEngine;

public class PlateUndoClass 
{
    public BelraDor.BasicComponent fclConfig;

    public PlateUndoClass(BelraDor.BasicComponent fclConfig)
    {
        this.fclConfig = fclConfig;
    }
}
