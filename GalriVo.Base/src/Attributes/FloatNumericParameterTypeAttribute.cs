/*
 * Abstract base for attributes whose parameter type is a FloatNumericParameterType, exposing float
 * bounds and their Minimum/Maximum settings; it holds no field and resolves the object through the
 * subclass's GetParameter on every access.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public abstract class FloatNumericParameterTypeAttribute : ParameterTypeAttribute
    {
        /// <summary>
        /// GetParameter&lt;T&gt; casts with as, so a subclass whose GetParameter returns any other
        /// type yields null here and every bound property below throws NullReferenceException.
        /// </summary>
        public FloatNumericParameterType FloatNumericParameterType => GetParameter<FloatNumericParameterType>();

        public virtual Minimum Min
        {
            get => FloatNumericParameterType.Min;
            set => FloatNumericParameterType.Min = value;
        }

        public virtual float MinValue
        {
            get => FloatNumericParameterType.MinValue;
            set => FloatNumericParameterType.MinValue = value;
        }

        public virtual Maximum Max
        {
            get => FloatNumericParameterType.Max;
            set => FloatNumericParameterType.Max = value;
        }

        public virtual float MaxValue
        {
            get => FloatNumericParameterType.MaxValue;
            set => FloatNumericParameterType.MaxValue = value;
        }

        #region Constructors

        protected FloatNumericParameterTypeAttribute()
        {
        }

        #endregion
    }
}
