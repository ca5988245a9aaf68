using GalriVo.Base;
using GalriVo.Base.Editables;
using System;

namespace GalriVo.Geometry.UI
{
    //--------------------------------------------------------------------------
    // Définition des filtres de sélection
    //--------------------------------------------------------------------------

    /// <summary>
    /// Les filtres des mains
    /// </summary>
    [Flags]
    public enum Hand : byte
    {
        /// <summary>
        /// Bit flags: Both is Left | Right (1 | 2 = 3). Any is Left | Right | Other (1 | 2 | 4 =
        /// 7).
        /// </summary>
        None = 0,
        Left = 1,
        Right = 2,
        Both = 3,
        /// <summary>
        /// Other is a separate bit, so Both does not include it. A filter of Both rejects Other.
        /// </summary>
        Other = 4,
        Any = 7
    }
}
