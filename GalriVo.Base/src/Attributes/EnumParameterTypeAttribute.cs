/*
 * Attaches an EnumParameterType to a field or property, passing through an enum Type and an int
 * array of values to skip, plus the inherited naming and validation members.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class EnumParameterTypeAttribute : ParameterTypeAttribute
    {
        private readonly EnumParameterType parameterType;

        public EnumParameterType EnumParameterType => this.parameterType;

        public Type EnumType
        {
            get => this.parameterType.EnumType;
            set => this.parameterType.EnumType = value;
        }

        /// <summary>
        /// Takes int values, whereas the byte-based enum attribute takes byte; both hand the array
        /// straight to the wrapped parameter type.
        /// </summary>
        public int[] SkippedValues
        {
            get => this.parameterType.SkippedValues;
            set => this.parameterType.SkippedValues = value;
        }
        
        #region Constructors

        public EnumParameterTypeAttribute()
        {
            this.parameterType = new EnumParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
