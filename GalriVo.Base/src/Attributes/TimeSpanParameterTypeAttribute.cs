/*
 * Attaches a TimeSpanParameterType to a field or property and forwards a format string to it,
 * alongside the inherited naming and validation members.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class TimeSpanParameterTypeAttribute : ParameterTypeAttribute
    {
        private readonly TimeSpanParameterType parameterType;

        public TimeSpanParameterType TimeSpanParameterType => this.parameterType;

        public string Format
        {
            get => this.parameterType.Format;
            set => this.parameterType.Format = value;
        }

        #region Constructors

        /// <summary>
        /// The object must exist here because named arguments such as Format are assigned only
        /// after the constructor.
        /// </summary>
        public TimeSpanParameterTypeAttribute()
        {
            this.parameterType = new TimeSpanParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
