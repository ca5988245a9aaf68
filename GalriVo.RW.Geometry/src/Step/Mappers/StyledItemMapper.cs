namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents a styled item mapper.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class StyledItemMapper : StyledItemMapper<object>
    {
    }
}
