using System;
using GalriVo.Base;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry {
    partial struct BoundedPlane {
        /// <summary>
        /// The type identifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("1846E446-DB84-4168-AECE-965F7E3C16FC");

        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        /// <returns>
        /// The type identifier.
        /// </returns>
        public Guid GetTypeIdentifier() {
            // Fixed identifier for this type in the known-object system. Data written under it is
            // tied to this value.
            return BoundedPlane.TypeIdentifier;
        }

        /// <summary>
        /// Gets the default instanciation.
        /// </summary>
        /// <returns>
        /// The default instanciation.
        /// </returns>
        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
            // Gives a default struct, with default plane and extent, for callers that fill it
            // afterwards.
            return () => default(BoundedPlane);
        }

        /// <summary>
        /// Gets the reader instanciation.
        /// </summary>
        /// <returns>
        /// The reader instanciation.
        /// </returns>
        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
            // Uses the private reader constructor, which reads Plane and then Extent.
            return (reader) => new BoundedPlane(reader);
        }

        /// <summary>
        /// Gets all the known types.
        /// </summary>
        /// <returns>
        /// All the known types.
        /// </returns>
        public Type[] GetKnownTypes() {
            return new Type[] { typeof(BoundedPlane) };
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="inOther">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="inOther"/> parameter; otherwise, false.
        /// </returns>
        public bool Equals(BoundedPlane inOther) {
            // Exact field comparison, delegated to Plane.Equals and Range2D.Equals.
            return this.Plane.Equals(inOther.Plane) && this.Extent.Equals(inOther.Extent);
        }

        #region Serial Methods

        /// <summary>
        /// Serializes the specified object.
        /// </summary>
        /// <param name="inWriter">The writer.</param>
        /// <returns>
        /// The amount of bytes written.
        /// </returns>
        public long Write(IWriter inWriter) {
            // Writes Plane and then Extent under the keys that Read and the reader constructor
            // expect. The return value is the sum of both byte counts.
            long bytes = inWriter.WriteWritableStruct("Plane", ref this.Plane);
            bytes += inWriter.WriteWritableStruct("Extent", ref this.Extent);
            return bytes;
        }

        /// <summary>
        /// Deserializes the specified object.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        public void Read(IReader inReader) {
            // Overwrites both fields; the previous values are not kept.
            this.Plane = inReader.ReadReadableStruct<Plane>("Plane");
            this.Extent = inReader.ReadReadableStruct<Range2D>("Extent");
        }

        /// <summary>
        /// Finalizes deserialization of the specified object.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        public void AfterRead(IReader inReader) {
        }

        #endregion
    }
}
