/*
 * Adds a destination side to the source constraint: a Destination reference, a read-only
 * HasDestinationValid flag mirroring HasSourceValid, and a DestinationOwner constrainable.
 */
using System;
using GalriVo.Core.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Mechanisms;


namespace GalriVo.Geometry.Constraints
{
    public interface IPairConstraint : ISourceConstraint
    {
        IReference Destination { get; set; }

        Boolean HasDestinationValid { get; }

        IConstrainable DestinationOwner { get; set; }
    }
}
