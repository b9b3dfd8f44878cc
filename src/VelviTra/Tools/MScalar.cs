/*
 * Thin subclass of OpenCV's Scalar that adds static factories. Create mirrors each constructor,
 * All fills all four channels with one value, and CreateRandom builds a scalar with one to four
 * random channel values. The parameterless form is (0, 0, 0, 1).
 */
using OpenCVForUnity.CoreModule;
using UnityEngine;

namespace VelviTra.Tools
{
    public class MScalar : Scalar
    {
        public MScalar(int r, int g, int b, int a) : base(r, g, b, a){}
        public MScalar(int r, int g, int b) : base(r, g, b) {}
        public MScalar(int r, int g) : base(r, g) {}
        public MScalar(int r) : base(r){}
        public MScalar() : base(0, 0, 0, 1){}

        public static MScalar Create(int r, int g, int b, int a)
        {
            return new MScalar(r, g, b, a);
        }
        public static MScalar Create(int r, int g, int b)
        {
            return new MScalar(r, g, b);
        }
        public static MScalar Create(int r, int g)
        {
            return new MScalar(r, g);
        }
        public static MScalar Create(int r)
        {
            return new MScalar(r);
        }
        public static MScalar Create()
        {
            return new MScalar();
        }

        public static MScalar All(int v)
        {
            return new MScalar(v, v, v, v);
        }
       
        //根据通道数创建scalar
        public static MScalar CreateRandom(int min, int max, int channels)
        {
            // Inputs are clamped first: channels to 1..4 and both bounds to 0..255. Unity's
            // integer Random.Range excludes max, so CreateRandom(10, 300, 5) gives four values in
            // 10..254, and equal bounds return that bound.
            channels = Mathf.Clamp(channels, 1, 4);
            min = Mathf.Clamp(min, 0, 255);
            max = Mathf.Clamp(max, 0, 255);
    
            switch (channels)
            {
                case 1:
                    return new MScalar(Random.Range(min, max));
                case 2:
                    return new MScalar(Random.Range(min, max), Random.Range(min, max));
                case 3:
                    return new MScalar(Random.Range(min, max), Random.Range(min, max), Random.Range(min, max));
                case 4:
                    return new MScalar(Random.Range(min, max), Random.Range(min, max), Random.Range(min, max), Random.Range(min, max));
                default:
                    return new MScalar();
            }
        }
    }
}
