using System.Security;

namespace Autodesk.Fbx
{
    public static class FbxConnection
    {
        /// <summary>
        /// Bit flags that combine with |. eLinkType masks eReference, eContains and eData
        /// (0x4|0x8|0x10 = 0x1C), and eDefault is 0x2|0x4 = 0x6.
        /// </summary>
        public enum EType
        {
            eNone              = 0,
            eSystem            = 0x00000001,
            eUser              = 0x00000002,
            eSystemOrUser      = eSystem | eUser,
            eReference         = 0x00000004,   // Relation is the reference of a pointer
            eContains          = 0x00000008,   // Relation is from container to containee
            eData              = 0x00000010,   // Relation is from data to data element
            eLinkType          = 0x0000001C,
            eDefault           = eUser | eReference,
            eUnidirectional    = 0x00000080
        };

    }
}
