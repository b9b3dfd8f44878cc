/*
 * Shared numeric constants: a metres-to-millimetres factor and a 0.01 tolerance.
 */
namespace Custom.Const
{
    public static class Unit
    {
        //米转毫米
        public const float M_TO_MM = 1000f;
        //精度
        public const float jd_0_01f = 0.01f;
    }
}
