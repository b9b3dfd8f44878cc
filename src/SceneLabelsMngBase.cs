/// <summary>
/// Base for label managers; Draw, Check and Clear do nothing unless overridden, and SetInRender
/// sets b_in_render.
/// </summary>
public class SceneLabelsMngBase : GLBase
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
    public bool b_in_render { get; protected set; }
    public void SetInRender(bool b)
    {
        b_in_render = b;
    }
}
