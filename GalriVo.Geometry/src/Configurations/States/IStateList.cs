using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Configurations.States
{
    /// <summary>
    /// Contains a list of scene object and their configurable states.
    /// </summary>
    public interface IStateList : IReferenceable
    {
        /// <summary>
        /// Sets all states available in the state list to their scene object.
        /// </summary>
        /// <param name="inSceneDocument">Document that contains the scene objects and the states.</param>
        /// <param name="inScene">The scene that contains the scene objects.</param>
        /// <param name="inConfiguration">Configuration that contains the states.</param>
        /// <param name="inManageUndoRedo">True if the action should be performs with undo and redo support.</param>
        /// <returns>True if the action succeed, false otherwise.</returns>
        bool SetTo(ISceneDocument inSceneDocument, IScene inScene, Configuration inConfiguration, bool inManageUndoRedo);

        /// <summary>
        /// Removes states that does not apply to the given filters.
        /// All filters must be applied on a state for this state to remain in the list. (AND)
        /// </summary>
        /// <param name="inFilter">Filter flags to check for in states.</param>
        /// <returns>True if the state list contains states, false otherwise.</returns>
        bool Filter(ApplyConfigurationStatesFilters inFilter);
    }
}
