using System;

namespace GalriVo.Base.ComponentModel
{
    /// <summary>
    /// Marks a class as an application command.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CommandAttribute : Attribute
    {
    }
}
