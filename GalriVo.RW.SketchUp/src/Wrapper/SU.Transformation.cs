using System;

namespace GalriVo.RW.SketchUp.Wrapper
{
   internal static partial class SU
   {
      /// <summary>
      /// A SketchUp transformation (SUTransformation): a 4x4 matrix stored by columns, as the API lays it out.
      /// Values 0-2, 4-6 and 8-10 are the X, Y and Z axes, 12-14 the origin, 15 the homogeneous scale.
      /// </summary>
      public unsafe struct Transformation
      {
         private const double Tolerance = 1e-6;

         private fixed double values[16];

         /// <summary>
         /// The value at inIndex, column by column.
         /// </summary>
         public double this[int inIndex]
         {
            get { return values[inIndex]; }
            set { values[inIndex] = value; }
         }

         /// <summary>
         /// The transformation that leaves every point in place.
         /// </summary>
         public static Transformation Identity
         {
            get
            {
               var t = new Transformation();
               t[0] = t[5] = t[10] = t[15] = 1.0;
               return t;
            }
         }

         /// <summary>
         /// The transformation of the model's root entities: they are given in the model's own axes, so none.
         /// </summary>
         public static Transformation BuildRootTransform()
         {
            return Identity;
         }

         /// <summary>
         /// inPoint transformed, with the homogeneous scale divided out.
         /// </summary>
         public Point3D TransformPoint(Point3D inPoint)
         {
            double x = values[0] * inPoint.x + values[4] * inPoint.y + values[8] * inPoint.z + values[12];
            double y = values[1] * inPoint.x + values[5] * inPoint.y + values[9] * inPoint.z + values[13];
            double z = values[2] * inPoint.x + values[6] * inPoint.y + values[10] * inPoint.z + values[14];
            double w = values[3] * inPoint.x + values[7] * inPoint.y + values[11] * inPoint.z + values[15];
            if (w != 0.0 && w != 1.0)
            {
               x /= w;
               y /= w;
               z /= w;
            }
            return new Point3D { x = x, y = y, z = z };
         }

         /// <summary>
         /// inNormal transformed as a normal (by the inverse transpose of the linear part), then made unit
         /// length; a transformation without an inverse leaves it as is.
         /// </summary>
         public Vector3D TransformNormal(Vector3D inNormal)
         {
            double det = Determinant();
            if (det == 0.0)
            {
               return inNormal;
            }
            // The inverse transpose is the cofactor matrix divided by the determinant.
            double a = values[0], b = values[4], c = values[8];
            double d = values[1], e = values[5], f = values[9];
            double g = values[2], h = values[6], k = values[10];
            double x = ((e * k - f * h) * inNormal.x + (f * g - d * k) * inNormal.y + (d * h - e * g) * inNormal.z) / det;
            double y = ((c * h - b * k) * inNormal.x + (a * k - c * g) * inNormal.y + (b * g - a * h) * inNormal.z) / det;
            double z = ((b * f - c * e) * inNormal.x + (c * d - a * f) * inNormal.y + (a * e - b * d) * inNormal.z) / det;
            double length = Math.Sqrt(x * x + y * y + z * z);
            if (length == 0.0)
            {
               return inNormal;
            }
            return new Vector3D { x = x / length, y = y / length, z = z / length };
         }

         /// <summary>
         /// True when the transformation is no placement (rotation and translation only), so it cannot be
         /// kept as a frame and has to be applied to the mesh: a scale, a shear, a mirror or a projective part.
         /// </summary>
         public bool RequiresMeshTransform()
         {
            if (Math.Abs(values[3]) > Tolerance || Math.Abs(values[7]) > Tolerance || Math.Abs(values[11]) > Tolerance
                || Math.Abs(values[15] - 1.0) > Tolerance)
            {
               return true;
            }
            for (int i = 0; i < 3; i++)
            {
               for (int j = 0; j < 3; j++)
               {
                  double dot = values[4 * i] * values[4 * j] + values[4 * i + 1] * values[4 * j + 1] + values[4 * i + 2] * values[4 * j + 2];
                  if (Math.Abs(dot - (i == j ? 1.0 : 0.0)) > Tolerance)
                  {
                     return true;
                  }
               }
            }
            return Determinant() < 0.0;
         }

         /// <summary>
         /// True when the transformation mirrors (its linear part has a negative determinant), which turns the
         /// winding of every triangle around.
         /// </summary>
         public bool RequiresInverseWindingOrder()
         {
            return Determinant() < 0.0;
         }

         /// <summary>
         /// The transformation applying inRight first, then inLeft.
         /// </summary>
         public static Transformation operator *(Transformation inLeft, Transformation inRight)
         {
            var result = new Transformation();
            for (int column = 0; column < 4; column++)
            {
               for (int row = 0; row < 4; row++)
               {
                  double sum = 0.0;
                  for (int k = 0; k < 4; k++)
                  {
                     sum += inLeft[4 * k + row] * inRight[4 * column + k];
                  }
                  result[4 * column + row] = sum;
               }
            }
            return result;
         }

         private double Determinant()
         {
            return values[0] * (values[5] * values[10] - values[9] * values[6])
                 - values[4] * (values[1] * values[10] - values[9] * values[2])
                 + values[8] * (values[1] * values[6] - values[5] * values[2]);
         }
      }
   }
}
