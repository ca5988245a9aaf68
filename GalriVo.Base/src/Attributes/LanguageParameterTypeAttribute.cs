/*
 * Attaches a LanguageParameterType to a field or property; with no typed accessor, callers reach
 * it through ParameterType or GetParameter<LanguageParameterType>().
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class LanguageParameterTypeAttribute : ParameterTypeAttribute
    {
        private readonly LanguageParameterType parameterType;

        #region Constructors

        public LanguageParameterTypeAttribute()
        {
            this.parameterType = new LanguageParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
