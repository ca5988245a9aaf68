namespace GalriVo.Base.Formats
{
    /// <summary>
    /// Used to format a integer parameter
    /// </summary>
    public static class FormatInts
    {
        /// <summary>
        /// Format a integer
        /// </summary>
        /// <param name="inInteger">The integer to format</param>
        /// <returns>The formatted string</returns>
        public static string FormatInteger(this int inInteger)
        {
            // every time a ',' to help the user understand the size
            return inInteger.ToString("N0");
        }
    }
}
