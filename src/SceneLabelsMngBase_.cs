/*
 * Base label manager whose Draw, Check and Clear do nothing unless overridden.
 */
using UnityEngine;

public class SceneLabelsMngBase_ : GLBase
{
    public virtual void Draw()
    {
    }
    public virtual void Check()
    {
    }

    public virtual void Clear()
    {
    }
}
