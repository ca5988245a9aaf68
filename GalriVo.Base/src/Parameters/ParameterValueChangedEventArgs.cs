/*
 * Event data for a parameter value change: the owner object and the parameter, stored in readonly
 * fields that are set once in the constructor.
 */
using System;

namespace GalriVo.Base.Parameters
{
    public class ParameterValueChangedEventArgs : EventArgs
    {
        public readonly object Owner;
        public readonly IParameter Parameter;

        public ParameterValueChangedEventArgs(object inOwner, IParameter inParameter)
        {
            this.Owner = inOwner;
            this.Parameter = inParameter;
        }
    }
}
