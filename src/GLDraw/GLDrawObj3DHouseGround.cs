namespace GLDraw
{
    /// <summary>
    /// The shape of a floor kit (NewPlaneMeshKitUpDownGround): a kit shape that is never tagged
    /// as deletable.
    /// </summary>
    public class GLDrawObj3DHouseGround : GLDrawObj3DHouseKit
    {
        public GLDrawObj3DHouseGround(EditorControlPerspective cam, NewPlaneMeshKit mng) : base(cam, mng)
        {
        }
    }
}
