/*
 * Attaches a UintParameterType to a field or property and passes unsigned bounds, their
 * Minimum/Maximum settings and an increment through to it; the inherited members act on the same
 * object.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class UintParameterTypeAttribute : ParameterTypeAttribute
    {
        private readonly UintParameterType parameterType;

        public UintParameterType UintParameterType => this.parameterType;

        public Minimum Min
        {
            get => this.parameterType.Min;
            set => this.parameterType.Min = value;
        }

        /// <summary>
        /// uint is a valid attribute argument type, so usages can write MinValue = 1, MaxValue =
        /// 100, Increment = 5 directly; each value is forwarded unchanged.
        /// </summary>
        public uint MinValue
        {
            get => this.parameterType.MinValue;
            set => this.parameterType.MinValue = value;
        }

        public Maximum Max
        {
            get => this.parameterType.Max;
            set => this.parameterType.Max = value;
        }

        public uint MaxValue
        {
            get => this.parameterType.MaxValue;
            set => this.parameterType.MaxValue = value;
        }

        public uint Increment
        {
            get => this.parameterType.Increment;
            set => this.parameterType.Increment = value;
        }

        #region Constructors

        public UintParameterTypeAttribute()
        {
            this.parameterType = new UintParameterType();
        }

        #endregion

        /// <summary>
        /// Same instance every time, so the values set above sit on the object the inherited
        /// Validate delegates to.
        /// </summary>
        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
