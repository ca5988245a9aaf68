/*
 * Sealed integer attribute wrapping a YearParameterType; its GetParameter override makes the
 * inherited ParameterTypeAttribute members act on that object rather than on the
 * IntegerParameterType the base constructor builds.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class YearParameterTypeAttribute : IntegerParameterTypeAttribute
    {
        private readonly YearParameterType parameterType;

        public YearParameterType YearParameterType => this.parameterType;

        #region Constructors

        public YearParameterTypeAttribute()
        {
            this.parameterType = new YearParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
