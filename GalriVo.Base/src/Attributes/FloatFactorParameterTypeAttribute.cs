/*
 * Tags a field or property as a float factor setting, building one FloatFactorParameterType when
 * the attribute is created and exposing it both publicly and through the GetParameter override.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    /// <summary>
    /// Marks a float factor setting; the numeric limits come from the
    /// FloatNumericParameterTypeAttribute base.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class FloatFactorParameterTypeAttribute : FloatNumericParameterTypeAttribute
    {
        /// <summary>
        /// Created once in the constructor; the property and GetParameter both return this same
        /// instance.
        /// </summary>
        private readonly FloatFactorParameterType parameterType;

        public FloatFactorParameterType FloatFactorParameterType => this.parameterType;

        #region Constructors

        public FloatFactorParameterTypeAttribute()
        {
            this.parameterType = new FloatFactorParameterType();
        }

        #endregion

        /// <summary>
        /// Returns the stored instance, not a new one per call.
        /// </summary>
        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
