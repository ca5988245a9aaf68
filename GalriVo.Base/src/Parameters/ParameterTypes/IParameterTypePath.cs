using GalriVo.Base.Types;
using System.Collections.Generic;
using System.Reflection;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    /// <summary>
    /// Parameter Reference class
    /// </summary>
    public partial interface IParameterTypePath : IParameterType
    {
        /// <summary>
        /// Underlying parameter type this path refers to.
        /// </summary>
        IParameterType ParameterType { get; }

        /// <summary>
        /// True when the property is nested in a sub-property of the owner.
        /// </summary>
        bool IsFromSubProperty { get; }

        /// <summary>
        /// Get the deep property info tree
        /// </summary>
        /// <returns></returns>
        IList<PropertyInfo> GetPropertyInfoTree(bool inFromDeepestProperty);

        /// <summary>
        /// Get the type of the owner.
        /// Owns the property info and contains it.
        /// If the owner is a sub property, recursively retrieves the owner type until the property info is not in a sub property.
        /// </summary>
        System.Type OwnerType { get; }

        /// <summary>
        /// Get the deepest parameter owner
        /// </summary>
        /// <param name="inOwner"></param>
        /// <returns></returns>
        object GetDeepestOwner(object inOwner);

        /// <summary>
        /// Get the value from the deepest reflection info
        /// </summary>
        /// <param name="inOwner"></param>
        /// <returns></returns>
        object GetValue(object inOwner);

        /// <summary>
        /// Set the value from the deepest reflection info
        /// </summary>
        /// <param name="inOwner"></param>
        /// <param name="inValue"></param>
        void SetValue(object inOwner, object inValue);

        #region Paths

        /// <summary>
        /// Dotted property path, a name derived from it, and its localised form.
        /// </summary>
        string PropertyPath { get; }
        string GeneratedPropertyName { get; }
        string LocalizedPropertyPath { get; }

        #endregion Paths
    }
}
