namespace GalriVo.Base.Maths
{
    /// <summary>
    /// Tolerance value
    /// </summary>
    public static class Tolerances
    {
        #region double

        /// <summary>
        /// Smallest double difference treated as significant; values whose gap is under 1e-9 count
        /// as equal.
        /// </summary>
        public const double MinPrecision = 1E-9;
        /// <summary>
        /// Linear tolerance for modelling operations, coarser than MinPrecision: 1e-5 against 1e-9.
        /// </summary>
        public const double ModelingLinearTolerance = 1e-5;

        // Special Values
        public const double MinPrecision2 = MinPrecision * MinPrecision;
        /// <summary>
        /// Distance tolerance; the squared form lets squared distances be compared without a square
        /// root.
        /// </summary>
        public const double Distance = 1e-7;
        public const double Distance2 = Distance * Distance;
        /// <summary>
        /// Length tolerance, equal to MinPrecision; Length2 is 1e-18.
        /// </summary>
        public const double Length = 1E-9;
        public const double Length2 = Length * Length;

        /// <summary>
        /// Linear tolerance (m/s)
        /// </summary>
        public const double LinearSpeed = 1e-9;

        /// <summary>
        /// Angular tolerance in degree
        /// </summary>
        public const double AngleDegree = 0.001;
        /// <summary>
        /// Squared degree tolerance, 0.001 * 0.001 = 1e-6.
        /// </summary>
        public const double AngleDegree2 = AngleDegree * AngleDegree;
        /// <summary>
        /// Angular tolerance in radian
        /// </summary>
        public const double AngleRadian = AngleDegree * System.Math.PI / 180;
        /// <summary>
        /// AngleRadian is 0.001 * pi / 180, about 1.745e-5 rad; squaring it gives about 3.05e-10.
        /// </summary>
        public const double AngleRadian2 = AngleRadian * AngleRadian;

        /// <summary>
        /// Angular speed tolerance in degrees per second; the radian form below uses the same pi /
        /// 180 conversion.
        /// </summary>
        public const double AngularSpeedDegressPerSecond = 0.001;
        public const double AngularSpeedRadiansPerSecond = AngularSpeedDegressPerSecond * System.Math.PI / 180;

        /// <summary>
        /// Temperature (K)
        /// </summary>
        public const double Temperature = 1e-4;

        /// <summary>
        /// Hygrometry relative tolerance (%)
        /// </summary>
        public const double HygrometryRelative = 0.001;

        /// <summary>
        /// Pressure (Pa)
        /// </summary>
        public const double Pressure = 0.001;

        /// <summary>
        /// Volume (m3)
        /// </summary>
        public const double Volume = 1e-9;
        #endregion double

        #region float

        /// <summary>
        /// Tolerance value in float
        /// </summary>
        public static class Float
        {
            /// <summary>
            /// Single-precision counterparts. Squared values such as MinPrecision2 (1e-18f) and
            /// Length2 are near the low end of float range, so keep float and double constants
            /// apart.
            /// </summary>
            public const float MinPrecision = 1E-9f;
            public const float MinPrecision2 = MinPrecision * MinPrecision;
            public const float Distance = 1e-7f;
            public const float Distance2 = Distance * Distance;
            public const float Length = 1E-9f;
            public const float Length2 = Length * Length;

            /// <summary>
            /// Angular tolerance in degree
            /// </summary>
            public const float Angle = 5.729578E-7f;
            /// <summary>
            /// Squared angle tolerance in degrees, in float.
            /// </summary>
            public const float Angle2 = Angle * Angle;
            /// <summary>
            /// Angular tolerance in radian
            /// </summary>
            public const float AngleRadian = 0.00000001f;
            /// <summary>
            /// Squared radian tolerance, 1e-16f.
            /// </summary>
            public const float AngleRadian2 = AngleRadian * AngleRadian;

            /// <summary>
            /// Temperature (K)
            /// </summary>
            public const float Temperature = 1e-4f;

            /// <summary>
            /// Hygrometry relative (%)
            /// </summary>
            public const float HygrometryRelative = 0.001f;

            /// <summary>
            /// Pressure (Pa)
            /// </summary>
            public const float Pressure = 0.001f;

            /// <summary>
            /// Volume (m3)
            /// </summary>
            public const float Volume = 1e-9f;
        }

        #endregion float
    }
}
