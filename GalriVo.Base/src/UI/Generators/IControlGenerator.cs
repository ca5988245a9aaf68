namespace GalriVo.Base.UI.Generators
{
    /// <summary>   Interface for control generator. </summary>
    /// <seealso cref="T:GalriVo.Base.Types.IAssociatedTypeProvider"/>
    public interface IControlGenerator : GalriVo.Base.Types.IAssociatedTypeProvider
    {
        #region public methods

        /// <summary>   Generates a control. </summary>
        /// <param name="inSource">         Source for the in. </param>
        /// <param name="inDataContext">    Context for the in data. </param>
        /// <param name="inPropertyName">   Name of the in property. </param>
        /// <param name="inOptions">        Options for controlling the operation. </param>
        /// <returns>   An object. </returns>
        object GenerateControl(object inSource, object inDataContext, string inPropertyName, ControlGeneratorOptions inOptions);

        #endregion public methods
    }
}
