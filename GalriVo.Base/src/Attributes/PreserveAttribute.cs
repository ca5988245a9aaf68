/*
 * Member-less marker for methods, properties, fields and parameters; only its presence matters.
 */
using System;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class PreserveAttribute : Attribute
    {
    }
}
