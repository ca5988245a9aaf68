using System;
using GalriVo.Base.Attributes;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Geometry.Parameters;
using Resources = GalriVo.Geometry.Properties.Resources;

namespace GalriVo.Geometry.Attributes
{
    /// <summary>
    /// Defines a plane parameter type attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class PlaneParameterTypeAttribute : ParameterTypeAttribute
    {
        /// <summary>
        /// Gets the attached parameter type.
        /// </summary>
        public PlaneParameterType PlaneParameterType
        {
            get { return parameterType; }
        }

        /// <summary>
        /// Created once for each attribute instance and handed out by both the property and
        /// GetParameter.
        /// </summary>
        readonly PlaneParameterType parameterType;
        /// <summary>
        /// Initializes a new instance of the <see cref="PlaneParameterTypeAttribute"/> class.
        /// </summary>
        public PlaneParameterTypeAttribute()
            : base()
        {
            // Uses a default plane type with no settings taken from the attribute.
            this.parameterType = new PlaneParameterType();
        }
        /// <summary>
        /// Gets the attached parameter type.
        /// </summary>
        /// <returns></returns>
        protected override IParameterType GetParameter()
        {
            // Returns the same instance every time, so changes made through PlaneParameterType
            // show here too.
            return parameterType;
        }
    }

    /// <summary>
    /// Defines an axis parameter type attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class AxisParameterTypeAttribute : ParameterTypeAttribute
    {
        /// <summary>
        /// Gets the attached parameter type.
        /// </summary>
        public AxisParameterType AxisParameterType
        {
            get { return parameterType; }
        }

        /// <summary>
        /// One axis type for each attribute instance, shared by the property and GetParameter.
        /// </summary>
        readonly AxisParameterType parameterType;
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisParameterTypeAttribute"/> class.
        /// </summary>
        public AxisParameterTypeAttribute()
            : base()
        {
            // Created with default settings; the attribute has no arguments that could change
            // them.
            this.parameterType = new AxisParameterType();
        }
        /// <summary>
        /// Gets the attached parameter type.
        /// </summary>
        /// <returns></returns>
        protected override IParameterType GetParameter()
        {
            return parameterType;
        }
    }

    /// <summary>
    /// Defines a frame parameter type attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class FrameParameterTypeAttribute : ParameterTypeAttribute
    {
        /// <summary>
        /// Gets the attached parameter type.
        /// </summary>
        public FrameParameterType FrameParameterType
        {
            get { return parameterType; }
        }

        /// <summary>
        /// One frame type for each attribute instance, returned by both accessors.
        /// </summary>
        readonly FrameParameterType parameterType;
        /// <summary>
        /// Initializes a new instance of the <see cref="FrameParameterTypeAttribute"/> class.
        /// </summary>
        public FrameParameterTypeAttribute()
            : base()
        {
            this.parameterType = new FrameParameterType();
        }
        /// <summary>
        /// Gets the attached parameter type.
        /// </summary>
        /// <returns></returns>
        protected override IParameterType GetParameter()
        {
            return parameterType;
        }
    }

    /// <summary>
    /// Defines a 1D range parameter type attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class Range1DParameterTypeAttribute : ParameterTypeAttribute
    {
        /// <summary>
        /// Gets the attached parameter type.
        /// </summary>
        public Range1DParameterType Range1DParameterType
        {
            get { return parameterType; }
        }

        /// <summary>
        /// One range type for each attribute instance; the attribute only allows fields and
        /// properties.
        /// </summary>
        readonly Range1DParameterType parameterType;
        /// <summary>
        /// Initializes a new instance of the <see cref="Range1DParameterTypeAttribute"/> class.
        /// </summary>
        public Range1DParameterTypeAttribute()
            : base()
        {
            // Uses a default range with no bounds coming from the attribute.
            this.parameterType = new Range1DParameterType();
        }
        /// <summary>
        /// Gets the attached parameter type.
        /// </summary>
        /// <returns></returns>
        protected override IParameterType GetParameter()
        {
            return parameterType;
        }
    }
}
