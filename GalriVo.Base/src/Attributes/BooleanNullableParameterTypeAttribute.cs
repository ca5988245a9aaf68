/*
 * Binds a BooleanNullableParameterType to a field or property; as a direct ParameterTypeAttribute
 * subclass it offers only the shared naming, icon, ordering and validation members, each forwarded
 * to this object.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class BooleanNullableParameterTypeAttribute : ParameterTypeAttribute
    {
        private readonly BooleanNullableParameterType parameterType;

        /// <summary>
        /// Gives callers the concrete type without casting the ParameterType result.
        /// </summary>
        public BooleanNullableParameterType BooleanParameterType => this.parameterType;

        #region Constructors

        public BooleanNullableParameterTypeAttribute()
        {
            this.parameterType = new BooleanNullableParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
