/*
 * Levelling macro action naming one source by IReferenceableIdentifier plus a direction type on
 * it, then a levelling mode, a reversal flag and an angle.
 */
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Representations;
using GalriVo.Base.Macros;
using GalriVo.Base.Editables;
using GalriVo.Core.Attributes;
using GalriVo.Base.Attributes;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// It derives from IConstraintMacroAction, not the pair action, so it declares its own
    /// SourceIdentifier and IsReversed and has no destination.
    /// </summary>
    public interface ILevellingConstraintMacroAction : IConstraintMacroAction
    {
        IReferenceableIdentifier SourceIdentifier { get; set; }

        ProvidedDirectionType SourceDirectionType { get; set; }

        /// <summary>
        /// Takes one of the two LevellingType values, Horizontal or Vertical.
        /// </summary>
        LevellingType LevellingType { get; set; }

        bool IsReversed { get; set; }

        double Angle { get; set; }
    }
}
