/*
 * Attaches a ParameterTypePathParameterType to a field or property and forwards a
 * ParameterTypeFilters value to it, together with the shared settings inherited from
 * ParameterTypeAttribute.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ParameterTypePathParameterTypeAttribute : ParameterTypeAttribute
    {
        private readonly ParameterTypePathParameterType parameterType;

        public ParameterTypePathParameterType ParameterTypePathParameterType => this.parameterType;

        /// <summary>
        /// Pass-through with no local copy; reading it returns the wrapped object's current filter.
        /// </summary>
        public ParameterTypeFilters ParameterTypeFilter
        {
            get => this.parameterType.ParameterTypeFilter;
            set => this.parameterType.ParameterTypeFilter = value;
        }

        #region Constructors

        public ParameterTypePathParameterTypeAttribute()
        {
            this.parameterType = new ParameterTypePathParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
