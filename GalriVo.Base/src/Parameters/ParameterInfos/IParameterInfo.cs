using GalriVo.Base.Types;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Parameters.ParameterInfos
{
    /// <summary>
    /// Parameter info class. Contains the reference and the value of a parameter.
    /// </summary>
    public interface IParameterInfo : ICloneable, IKnownObject
    {
        /// <summary>
        /// Get the reference of the parameter
        /// </summary>
        IParameterTypePath Path { get; set; }

        /// <summary>
        /// Rebuilds a live parameter of the given type, attached to inOwner at inPath.
        /// </summary>
        IParameter GenerateParameter<T>(ParameterType<T> inParameterType, IParametersContainer inOwner, IParameterTypePath inPath);
    }
}
