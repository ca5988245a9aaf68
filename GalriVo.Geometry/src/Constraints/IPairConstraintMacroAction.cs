/*
 * Macro action form of a pair constraint: source and destination are IReferenceableIdentifier
 * values and the destination owner a Guid, where the constraint itself holds IReference and
 * IConstrainable objects.
 */
using System;
using GalriVo.Geometry.Macros;
using GalriVo.Base.Macros;
using GalriVo.Base.Editables;
using GalriVo.Geometry.Providers;
using GalriVo.Core.Attributes;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Mechanisms;


namespace GalriVo.Geometry.Constraints
{
    public interface IPairConstraintMacroAction : IConstraintMacroAction
    {
        IReferenceableIdentifier SourceIdentifier { get; set; }

        IReferenceableIdentifier DestinationIdentifier { get; set; }

        Boolean IsReversed { get; set; }

        Guid DestinationOwnerIdentifier { get; set; }
    }
}
