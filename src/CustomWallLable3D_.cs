/*
 * A 3D label slot whose Draw only reads the controller's active flag.
 */
using UnityEngine;
public class CustomWallLable3D_ : CustomWallLableBase_
{
    [SerializeField]
    private CustomWallController_ drawController;

    public override void Draw()
    {
        _ = drawController.control2d.b_active;
    }
}
