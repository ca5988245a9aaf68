using System.Security;

namespace Autodesk.Fbx
{
    public static class FbxTransform
    {
        /// <summary>
        /// Implicit values 0, 1 and 2 follow declaration order; reordering or inserting a member
        /// changes the number each name maps to.
        /// </summary>
        public enum EInheritType
        {
            /** Inherit like the augmented Maya DAG. 
                * Scaling the parent of an object changes its translation, but not
                * its local axes. With this mode, applications that are strictly 
                * compliant to the augmented Maya DAG are able to import FBX files. 
                */
            eInheritRrSs,

            /** Inherit like the legacy FBX SDK. 
                * Take node's local rotate into account when processing node's global position.
                */
            eInheritRSrs,

            /** Inherit like XSI. 
                * Ignore the parent scaling.
                */
            eInheritRrs
        };
    }
}
