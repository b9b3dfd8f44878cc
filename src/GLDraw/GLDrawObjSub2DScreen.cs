using HelperClass;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 2D描画データ(スクリーンデータ)
    /// </summary>
    public class GLDrawObjSub2DScreen : GLDrawObjSub2D
    {
        //センター(mm)
        public Vector2 center_mm = Vector2.zero;
    }
}
