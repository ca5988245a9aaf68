/*
 * Constraint with one read-write Source reference and a read-only HasSourceValid flag; the pair
 * constraint builds its destination side on this.
 */
using GalriVo.Geometry.Providers;
using GalriVo.Base.Types;
using GalriVo.Core.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Geometry.Scenes;


namespace GalriVo.Geometry.Constraints
{
    public interface ISourceConstraint : IConstraint
    {
        IReference Source { get; set; }

        bool HasSourceValid { get; }
    }
}
