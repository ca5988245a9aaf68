/*
 * Attaches a VolumeParameterType to a field or property and forwards a Volume unit to it, on top
 * of the numeric base class's settings.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Units;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class VolumeParameterTypeAttribute : NumericParameterTypeAttribute
    {
        private readonly VolumeParameterType parameterType;

        public VolumeParameterType VolumeParameterType => this.parameterType;

        /// <summary>
        /// No local copy: both get and set go straight to the wrapped object.
        /// </summary>
        public Volume Unit
        {
            get => this.parameterType.Unit;
            set => this.parameterType.Unit = value;
        }

        #region Constructors

        public VolumeParameterTypeAttribute()
        {
            this.parameterType = new VolumeParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
