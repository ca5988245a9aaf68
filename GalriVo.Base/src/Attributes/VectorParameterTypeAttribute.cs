/*
 * Attaches a VectorParameterType to a field or property and returns it from GetParameter, so the
 * base class's naming, icon, ordering and Validate members all operate on it.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class VectorParameterTypeAttribute : ParameterTypeAttribute
    {
        private readonly VectorParameterType parameterType;

        public VectorParameterType VectorParameterType => this.parameterType;

        #region Constructors

        public VectorParameterTypeAttribute()
        {
            this.parameterType = new VectorParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
