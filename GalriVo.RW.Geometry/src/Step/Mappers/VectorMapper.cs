namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Geometry;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents a vector mapper.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class VectorMapper : VectorBaseMapper<AssociativeVectorRef, UnitVectorRef>
    {
        /// <inheritdoc />
        protected override void SetName(AssociativeVectorRef inItem, string inName)
        {
            // The name is read but GetName always writes an empty string, so vector names do not
            // come back when the file is written.
            inItem.SetUserNameRaw(inName);
        }

        /// <inheritdoc />
        protected override void SetDirection(AssociativeVectorRef inItem, UnitVectorRef inDirection)
        {
            inItem.SetDirectionRaw(inDirection);
        }

        /// <inheritdoc />
        protected override void SetLength(AssociativeVectorRef inItem, double inLength)
        {
            // The length is stored apart from the unit direction; the vector is the direction
            // scaled by the length, for example 2.5 times (0,0,1) gives (0,0,2.5).
            inItem.SetLengthRaw(inLength);
        }

        /// <inheritdoc />
        protected override string GetName(AssociativeVectorRef inItem)
        {
            /*
             * "Attributes are always of type string, but may be omitted. If omitted, they are taken as the empty string"
             */
            return string.Empty;
        }

        /// <inheritdoc />
        protected override UnitVectorRef GetDirection(AssociativeVectorRef inItem)
        {
            return inItem.Direction;
        }

        /// <inheritdoc />
        protected override double GetLength(AssociativeVectorRef inItem)
        {
            return inItem.Length;
        }
    }
}
