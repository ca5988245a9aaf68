using System;
using GalriVo.Base.Parameters.ParameterTypes;
using System.Collections.Generic;
using System.ComponentModel;
using GalriVo.Base.Parameters.ParameterInfos;
using GalriVo.Base.Parameters.Validation;
using System.Reflection;

namespace GalriVo.Base.Parameters
{
    /// <summary>
    /// Typed value bound to a property of its owning container; equality is through IEquatable.
    /// </summary>
    public interface IParameter : ILocalisableDescription, INotifyPropertyChanged, IEquatable<IParameter>
    {
        /// <summary>
        /// Identifier
        /// </summary>
        Guid Identifer { get; }

        /// <summary>
        /// Container of this parameter
        /// </summary>
        IParametersContainer Owner { get; }

        /// <summary>
        /// Get the type of this parameter
        /// </summary>
        Type ParameterValueType { get; }

        /// <summary>
        /// Parameter type associated to this parameter
        /// </summary>
        IParameterType ParameterType { get; }

        /// <summary>
        /// Parameter path associated to this parameter
        /// </summary>
        IParameterTypePath Path { get; }

        /// <summary>
        /// Get or set the reflection info on container's property
        /// </summary>
        PropertyInfo Property { get; set; }

        /// <summary>
        /// Get or set this parameter category
        /// </summary>
        string Category { get; set; }

        /// <summary>
        /// Get whether error is to be fired if this parameter is null or empty
        /// </summary>
        bool ErrorIfNullOrEmpty { get; set; }

        /// <summary>
        /// Get or set the value of this parameter
        /// </summary>
        object CurrentValue { get; set; }

        /// <summary>
        /// Get the deepest owner of this parameter
        /// </summary>
        /// <returns></returns>
        object GetDeepestOwner();

        /// <summary>
        /// Indicates whether the Value of this parameter is null or empty
        /// </summary>
        /// <returns></returns>
        /// <remarks>If Value is of structure type, default structure is not considered as empty and will return false</remarks>
        bool IsNullOrEmpty();

        /// <summary>
        /// Validate with ```Limits``` constraint
        /// </summary>
        /// <returns></returns>
        bool Validate();

        /// <summary>
        /// Raised when CurrentValue changes.
        /// </summary>
        event ParameterValueChangedEventHandler ParameterValueChanged;

        /// <summary>
        /// Get the validation results of this parameter
        /// </summary>
        List<ValidationResult> ValidationResults { get; }

        /// <summary>
        /// Event called when a ValidationResults is changed
        /// </summary>
        event ValidationResultsChangedEventHandler ValidationResultsChanged;

        /// <summary>
        /// Get the parameter info of this parameter
        /// </summary>
        /// <returns></returns>
        IParameterInfo GetInfo();
    }
}
