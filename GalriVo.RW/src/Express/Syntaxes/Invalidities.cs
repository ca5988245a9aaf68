using System;

namespace GalriVo.RW.Express.Syntaxes
{
    /// <summary>
    /// Flags naming what is invalid in a syntax.
    /// </summary>
    [Flags]
    public enum Invalidities
    {
        None = 0
    }
}
