namespace GalriVo.Base.Formats
{
    /// <summary>
    /// Represents standard date-time format.
    /// For more information see https://msdn.microsoft.com/en-us/library/az4se3k1.aspx
    /// </summary>
    public static class FormatDateTime
    {
        /// <summary>
        /// The "d" format.
        /// </summary>
        public const string ShortDate = "d";

        /// <summary>
        /// The "D" format.
        /// </summary>
        public const string LongDate = "D";

        /// <summary>
        /// The "f" format.
        /// </summary>
        public const string FullDateTimeShortTime = "f";

        /// <summary>
        /// The "F" format.
        /// </summary>
        public const string FullDateTimeLongTime = "F";

        /// <summary>
        /// The "g" format.
        /// </summary>
        public const string GeneralDateShortTime = "g";

        /// <summary>
        /// The "G" format.
        /// </summary>
        public const string GeneralDateLongTime = "G";

        /// <summary>
        /// The "t" format.
        /// </summary>
        public const string ShortTime = "t";

        /// <summary>
        /// The "T" format.
        /// </summary>
        public const string LongTime = "T";
    }
}
