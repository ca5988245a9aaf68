/*
 * Attaches an EnumByteParameterType to a field or property and forwards an enum type and a byte
 * array of skipped values to it, along with the shared metadata members.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class EnumByteParameterTypeAttribute : ParameterTypeAttribute
    {
        private readonly EnumByteParameterType parameterType;

        public EnumByteParameterType EnumByteParameterType => this.parameterType;

        public Type EnumType
        {
            get => this.parameterType.EnumType;
            set => this.parameterType.EnumType = value;
        }

        /// <summary>
        /// Settable as named arguments, e.g. EnumType = typeof(X), SkippedValues = new byte[] { 0
        /// }; both are assigned after the constructor has created the target object.
        /// </summary>
        public byte[] SkippedValues
        {
            get => this.parameterType.SkippedValues;
            set => this.parameterType.SkippedValues = value;
        }

        #region Constructors

        public EnumByteParameterTypeAttribute()
        {
            this.parameterType = new EnumByteParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
