/*
 * Attaches an IntegerParameterType to a field or property, forwarding its bounds and increment
 * settings; the same object, returned by GetParameter, also backs the inherited names, icons,
 * ordering and validation.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class IntegerParameterTypeAttribute : ParameterTypeAttribute
    {
        private readonly IntegerParameterType parameterType;

        public IntegerParameterType IntegerParameterType => this.parameterType;

        public Minimum Min
        {
            get => this.parameterType.Min;
            set => this.parameterType.Min = value;
        }

        public int MinValue
        {
            get => this.parameterType.MinValue;
            set => this.parameterType.MinValue = value;
        }

        public Maximum Max
        {
            get => this.parameterType.Max;
            set => this.parameterType.Max = value;
        }

        public int MaxValue
        {
            get => this.parameterType.MaxValue;
            set => this.parameterType.MaxValue = value;
        }

        /// <summary>
        /// Forwarded as-is; e.g. Increment = 5 writes 5 to the wrapped object, and the attribute
        /// stores nothing itself.
        /// </summary>
        public int Increment
        {
            get => this.parameterType.Increment;
            set => this.parameterType.Increment = value;
        }

        #region Constructors

        /// <summary>
        /// Named arguments such as MinValue = 1 are applied after this runs, so the object exists
        /// before their setters touch it.
        /// </summary>
        public IntegerParameterTypeAttribute()
        {
            this.parameterType = new IntegerParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
