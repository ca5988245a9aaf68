/*
 * Binds a BooleanParameterType to a field or property and exposes it both typed and, via
 * GetParameter, to the base members that read, write and validate through it.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class BooleanParameterTypeAttribute : ParameterTypeAttribute
    {
        private readonly BooleanParameterType parameterType;

        public BooleanParameterType BooleanParameterType => this.parameterType;

        #region Constructors

        public BooleanParameterTypeAttribute()
        {
            this.parameterType = new BooleanParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
