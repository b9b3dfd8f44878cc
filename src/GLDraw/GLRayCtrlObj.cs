namespace GLDraw
{
    /// <summary>
    /// 控制柄射线对象: a GLRayObj that also names the kind of handle it is.
    /// </summary>
    public class GLRayCtrlObj : GLRayObj
    {
        public GLDrawObjCtrlType type { get; protected set; }

        public GLRayCtrlObj(GLDrawObjCtrlType type) : base()
        {
            this.type = type;
        }
    }
}
