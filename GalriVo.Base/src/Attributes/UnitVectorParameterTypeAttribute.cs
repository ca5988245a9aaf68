/*
 * Attaches a UnitVectorParameterType to a field or property; with no settings of its own, only the
 * ParameterTypeAttribute members, forwarded through GetParameter, configure it.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class UnitVectorParameterTypeAttribute : ParameterTypeAttribute
    {
        private readonly UnitVectorParameterType parameterType;

        public UnitVectorParameterType UnitVectorParameterType => this.parameterType;

        #region Constructors

        public UnitVectorParameterTypeAttribute()
        {
            // Created before any named argument is applied.
            this.parameterType = new UnitVectorParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
