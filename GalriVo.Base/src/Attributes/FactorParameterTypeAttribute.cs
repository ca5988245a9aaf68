/*
 * Attaches a FactorParameterType to a field or property; through GetParameter the numeric base
 * class and ParameterTypeAttribute apply every setting and validation call to that one object.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class FactorParameterTypeAttribute : NumericParameterTypeAttribute
    {
        private readonly FactorParameterType parameterType;

        public FactorParameterType FactorParameterType => this.parameterType;

        #region Constructors

        public FactorParameterTypeAttribute()
        {
            this.parameterType = new FactorParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
