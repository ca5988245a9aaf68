/*
 * Ties an AngularSpeedParameterType to a field or property; the constructor builds it once, and
 * GetParameter hands it to the numeric and base attribute classes, whose members read and write
 * through it.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class AngularSpeedParameterTypeAttribute : NumericParameterTypeAttribute
    {
        private readonly AngularSpeedParameterType parameterType;

        public AngularSpeedParameterType AngularSpeedParameterType => this.parameterType;

        #region Constructors

        public AngularSpeedParameterTypeAttribute()
        {
            this.parameterType = new AngularSpeedParameterType();
        }

        #endregion

        /// <summary>
        /// Returns the same field every time, so a setting made through an inherited property stays
        /// visible on later reads.
        /// </summary>
        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
