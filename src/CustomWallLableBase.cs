/*
 * Base label with empty virtual Draw and Check hooks for subclasses.
 */
using UnityEngine;

public class CustomWallLableBase : GLBase
{
    public virtual void Draw()
    {

    }

    public virtual void Check()
    {
        
    }
}
