// Stand-in for netDxf: the double-precision Vector2 and Vector3 of drawing coordinates.
namespace netDxf
{
    public partial struct Vector2
    {
        public double X;
        public double Y;

        public Vector2(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    public partial struct Vector3
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
