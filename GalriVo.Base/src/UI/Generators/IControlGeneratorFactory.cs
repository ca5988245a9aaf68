using GalriVo.Core.Types;
using System;
using System.Collections.Generic;

namespace GalriVo.Base.UI.Generators
{
    /// <summary>   Values that represent ControlGeneratorOptions. </summary>
    [Flags]
    public enum ControlGeneratorOptions
    {
        /// <summary>
        /// None is 0, so an unset options value means no option is applied.
        /// </summary>
        None = 0,
        /// <summary>
        /// Each option is a power of two, so options combine with the | operator. Template |
        /// ReadOnly gives 3.
        /// </summary>
        Template = 1,
        /// <summary>
        /// ReadOnly | AddLabel gives 6.
        /// </summary>
        ReadOnly = 2,
        /// <summary>
        /// AddLabel is bit 4.
        /// </summary>
        AddLabel = 4,
        /// <summary>
        /// IsCell is bit 8.
        /// </summary>
        IsCell = 8,
        /// <summary>
        /// AddFromObjectConverter is 16; the next option must be 32 so that it keeps its own bit.
        /// </summary>
        AddFromObjectConverter = 16
    }

    /// <summary>   Interface for control generator factory. </summary>
    /// <seealso cref="T:GalriVo.Base.Types.IAssociatedTypesFactory`1"/>
    /// <seealso cref="T:GalriVo.Core.Types.IFactory"/>
    public interface IControlGeneratorFactory : GalriVo.Base.Types.IAssociatedTypesFactory<IControlGenerator>, IFactory
    {
        /// <summary>   Gets all control generators. </summary>
        /// <returns>   A List&lt;IControlGenerator&gt; </returns>
        List<IControlGenerator> GetAllControlGenerators();

        /// <summary>   Gets the control generator. </summary>
        /// <param name="inType">   Type of the in. </param>
        /// <returns>   The control generator. </returns>
        IControlGenerator GetControlGenerator(Type inType);

        /// <summary>   Generates a control. </summary>
        /// <param name="inSource">         Source for the in. </param>
        /// <param name="inDataContext">    Context for the in data. </param>
        /// <param name="inPropertyName">   Name of the in property. </param>
        /// <param name="inOptions">        Options for controlling the operation. </param>
        /// <returns>   An object. </returns>
        object GenerateControl(object inSource, object inDataContext, string inPropertyName, ControlGeneratorOptions inOptions);
    }
}
