using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    /// <summary>
    /// Marks a field or property as a linear speed setting; the numeric limits come from the
    /// NumericParameterTypeAttribute base.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class LinearSpeedParameterTypeAttribute : NumericParameterTypeAttribute
    {
        private readonly LinearSpeedParameterType parameterType;

        public LinearSpeedParameterType LinearSpeedParameterType => this.parameterType;

        #region Constructors

        public LinearSpeedParameterTypeAttribute()
        {
            this.parameterType = new LinearSpeedParameterType();
        }

        #endregion

        /// <summary>
        /// Returns the instance built in the constructor, so every base property reads and writes
        /// this object.
        /// </summary>
        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
