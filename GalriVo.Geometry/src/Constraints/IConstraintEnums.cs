using GalriVo.Base.Editables;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System.Collections.Generic;

namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// A constraint that can be applied on entities.
    /// </summary>
    public interface IConstraint : Scenes.ISceneObject
    {
        /// <summary>
        /// Is true if any of the contraints has been removed, otherwise false.
        /// </summary>
        bool IsInvalid { get; set; }

        /// <summary>
        /// Is true if the constraint can be reversed, otherwise false.
        /// </summary>
        bool IsReversible { get; }

        /// <summary>
        /// Is true if <see cref="Reverse"/> was previously called.
        /// This property is maintained only for read/write purpose.
        /// </summary>
        bool IsReversed { get; set; }

        /// <summary>
        /// True when the constraint carries a distance value, as IDistanceConstraint does.
        /// </summary>
        bool HasDistance { get; }

        /// <summary>
        /// Constraint source reference.
        /// </summary>
        IReference SourceReference { get; }

        /// <summary>
        /// Constraint destination reference.
        /// </summary>
        IReference DestinationReference { get; }

        /// <summary>
        /// Referenceable object that plays the source role in this constraint.
        /// </summary>
        IReferenceable SourceConstraint { get; }

        /// <summary>
        /// Referenceable object that plays the destination role in this constraint.
        /// </summary>
        IReferenceable DestinationConstraint { get; }

        /// <summary>
        /// Appends the source entities to the caller's list and does not clear it first, so call
        /// with an empty list to get only this constraint's entities.
        /// </summary>
        void GetSourceElements(List<IConstrainable> outConstrainables);

        /// <summary>
        /// Appends the destination entities to the caller's list and does not clear it first, so
        /// call with an empty list to get only this constraint's entities.
        /// </summary>
        void GetDestinationElements(List<IConstrainable> outConstrainables);

        /// <summary>
        /// Adds the current constrainst to the mechanism.
        /// </summary>
        /// <param name="inFirstBody">Body of the first component that carries the first constrainable.</param>
        /// <param name="inSecondBody">Body of the second component that carries the second constrainable.</param>
        /// <param name="ioMechanism">Mechanism to modify to add a new constraint.</param>
        /// <returns>True if any component using the constraints was added to the mechanism.</returns>
        bool AddToMechanism(Body inFirstBody, Body inSecondBody, Mechanism ioMechanism);

        /// <summary>
        /// Reverse the source and constraint.
        /// </summary>
        void Reverse();

        /// <summary>
        /// Returns a constraint macroaction that describes the current constraint.
        /// </summary>
        IConstraintMacroAction CreateMacroAction(IPositionableSceneObject inPositionableSceneObject);
    }

    /// <summary>
    /// A macroaction that describes a constraint.
    /// </summary>
    public interface IConstraintMacroAction : Macros.ISceneObjectMacroAction
    {
        /// <summary>
        /// True if the macroaction constraint can't be created, otherwise false.
        /// </summary>
        bool IsInvalid { get; set; }

        /// <summary>
        /// Creates the constraint described by this macroaction.
        /// </summary>
        /// <param name="inDocument">The document that will contain the constraint.</param>
        /// <returns>The generated constraint.</returns>
        IConstraint CreateConstraint(Base.Documents.IDocument inDocument);
    }

    /// <summary>
    /// A constraint macroaction that describes a direction to direction constraint.
    /// </summary>
    public interface IDirectionOnDirectionConstraintMacroAction : IPairConstraintMacroAction
    {
        /// <summary>
        /// The first direction perspective.
        /// </summary>
        ProvidedDirectionType SourceDirectionType { get; set; }

        /// <summary>
        /// The second direction perspective.
        /// </summary>
        ProvidedDirectionType DestinationDirectionType { get; set; }

        /// <summary>
        /// The angle between the two directions.
        /// (Expressed in degree).
        /// </summary>
        double Angle { get; set; }
    }

    /// <summary>
    /// An interface that describes a therorical distance between two entities.
    /// </summary>
    public interface IDistanceConstraint : IPairConstraint, ISourceConstraint
    {
        /// <summary>
        /// The distance of the constraint.
        /// (expressed in mm).
        /// </summary>
        double Distance { get; set; }
    }
}
