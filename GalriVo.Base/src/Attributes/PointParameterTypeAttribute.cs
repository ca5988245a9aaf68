/*
 * Attaches a PointParameterType to a field or property; it adds no settings of its own, so
 * configuration comes only from the ParameterTypeAttribute members forwarded to that object.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class PointParameterTypeAttribute : ParameterTypeAttribute
    {
        private readonly PointParameterType parameterType;

        public PointParameterType PointParameterType => this.parameterType;

        #region Constructors

        public PointParameterTypeAttribute()
        {
            this.parameterType = new PointParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
