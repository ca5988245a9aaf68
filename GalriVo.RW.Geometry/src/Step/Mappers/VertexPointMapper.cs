namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Geometry;
    using GalriVo.Geometry.Vertexes;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents a vertex point mapper.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class VertexPointMapper : VertexPointBaseMapper<PointVertex, PointRef>
    {
        /// <inheritdoc />
        protected override void SetName(PointVertex inItem, string inName)
        {
            // A vertex point holds only its location, and the point reference is resolved later.
            inItem.SetUserNameRaw(inName);
        }

        /// <inheritdoc />
        protected override void SetLocation(PointVertex inItem, PointRef inLocation)
        {
            // Warning: dont' check for point references in this set method, it'll be done after all the items
            // have been loaded (connect of references)
            inItem.SetLocationRaw(inLocation);
        }

        /// <inheritdoc />
        protected override string GetName(PointVertex inItem)
        {
            return inItem.UserName;
        }

        /// <inheritdoc />
        protected override PointRef GetLocation(PointVertex inItem)
        {
            return inItem.Location;
        }
    }
}
