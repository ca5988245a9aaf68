using GalriVo.Base.Geometry;
using GalriVo.Geometry.Macros;
using System.Collections.Generic;
using GalriVo.Base.Editables;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Kinematics
{
    /// <summary>
    /// Micro action.
    /// </summary>
    public interface IRigidGroupDefinitionMacroAction : ISceneObjectMacroAction
    {
        /// <summary>
        /// Gets or sets the assembly identifiers.
        /// </summary>
        List<IReferenceableIdentifier> AssemblyIdentifiers { get; set; }

        /// <summary>
        /// Gets or sets the display position.
        /// </summary>
        Point DisplayPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the rigid group is fixed. True if Yes, else false.
        /// </summary>
        bool IsFixed { get; set; }
    }
}
