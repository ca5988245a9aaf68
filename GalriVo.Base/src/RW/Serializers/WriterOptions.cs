using System;

namespace GalriVo.Base.RW.Serializers
{
    /// <summary>
    /// Writer options.
    /// </summary>
    [Flags]
    public enum WriterOptions
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Write diagnostic informations on writables.
        /// </summary>
        Diagnostic = 1 << 0,

        /// <summary>
        /// Does not write rendering memory.
        /// </summary>
        DoNotWriteRendering = 1 << 1,

        /// <summary>
        /// Same as DoNotWriteRendering.
        /// </summary>
        NoRenderings = DoNotWriteRendering,

        /// <summary>
        /// Same as None: the default options.
        /// </summary>
        Default = None,

        /// <summary>
        /// The writing exports an imported file.
        /// </summary>
        ExportFile = 1 << 2,
    }
}
