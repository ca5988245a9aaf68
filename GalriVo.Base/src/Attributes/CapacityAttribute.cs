/*
 * Holds one double on any target, given to the constructor and writable later; Inherited = false
 * hides it from derived types.
 */
using System;
namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class CapacityAttribute : Attribute
    {   
        public double Capacity
        {
            get;
            set;
        }

        public CapacityAttribute(double inCapacity)
        {
            Capacity = inCapacity;
        }
    }
}
