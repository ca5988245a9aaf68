/*
 * Names seven Euler rotation orders. Members have no explicit values, so they number 0 to 6 in
 * order: eOrderZYX is 5 and eOrderSphericXYZ is 6.
 */
using System.Security;

namespace Autodesk.Fbx
{
    public static class FbxEuler
         {
          public enum EOrder
            {
                        eOrderXYZ,

                        eOrderXZY,

                        eOrderYZX,

                        eOrderYXZ,

                        eOrderZXY,

                        eOrderZYX,

                        eOrderSphericXYZ    // Currently unsupported order.
          };

         }
}
