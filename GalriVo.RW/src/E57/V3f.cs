/*
 * Single-precision 3D vector holding X, Y and Z, with no operations.
 */
namespace GalriVo.RW.E57
{
    internal struct V3f
    {
        public float X;
        public float Y;
        public float Z;

        public V3f(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
