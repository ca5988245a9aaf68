namespace GalriVo.Core.Geometry
{
    /// <summary>
    /// Represent the definition of a coordinate system.
    /// </summary>
    public struct CoordinateSystem
    {
        /// <summary>
        /// Define the right handed XY_Z coordiante system.
        /// </summary>
        public static readonly CoordinateSystem XY_Z = new CoordinateSystem(CoordinateSystemUpVector.Z, CoordinateSystemFrontVector.ParityEven, CoordinateSystemType.RightHanded);

        /// <summary>
        /// Define the right handed XZ_Y coordiante system.
        /// </summary>
        public static readonly CoordinateSystem XZ_Y = new CoordinateSystem(CoordinateSystemUpVector.Y, CoordinateSystemFrontVector.ParityEven, CoordinateSystemType.RightHanded);

        /// <summary>
        /// Gets or sets the up vector definition.
        /// </summary>
        public CoordinateSystemUpVector UpVector { get; set; }

        /// <summary>
        /// Gets or sets the front vector definition.
        /// </summary>
        /// <value>
        /// The front vector definition.
        /// </value>
        public CoordinateSystemFrontVector FrontVector { get; set; }

        /// <summary>
        /// Gets or sets the type of the coordinate system.
        /// </summary>
        /// <value>
        /// The type of the coordinate system.
        /// </value>
        public CoordinateSystemType Type { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CoordinateSystem"/> struct.
        /// </summary>
        /// <param name="inUpVector">The up vector definition.</param>
        /// <param name="inFrontVector">The front vector definition.</param>
        /// <param name="inType">The type of the coordinate system.</param>
        public CoordinateSystem(CoordinateSystemUpVector inUpVector, CoordinateSystemFrontVector inFrontVector, CoordinateSystemType inType)
        {
            // This is a struct, so default(CoordinateSystem) has all three enums at 0: up Z,
            // ParityEven and RightHanded, the same values as XY_Z.
            UpVector = inUpVector;
            FrontVector = inFrontVector;
            Type = inType;
        }
    }
}
