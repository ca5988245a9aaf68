namespace GalriVo.Geometry.Axes
{
    /// <summary>
    /// An axis macroaction that identifies an axis as referenceable instead of editable.
    /// </summary>
    public interface IAxisMacroAction : Macros.ISceneObjectMacroAction
    {
        /// <summary>
        /// returns the <see cref="ConstructionAxis"/> object associated with this macro action.
        /// </summary>
        /// <param name="inDocument">The document that will get the scene object.</param>
        ConstructionAxis GetSceneObject(GalriVo.Base.Documents.IDocument inDocument);
    }

    /// <summary>
    /// An interface that identifies an axis as referenceable instead of editable.
    /// </summary>
    public interface IAxisReferenceable : Scenes.ISceneObject, Providers.IAxisRefProvider, Providers.IDirectionRefProvider
    {
        /// <summary>
        /// Gets a macro action that describes current object.
        /// </summary>
        Base.Macros.IMacroAction GetMacroAction();
    }
}
