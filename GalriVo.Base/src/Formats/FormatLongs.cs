using System;

namespace GalriVo.Base.Formats
{
    /// <summary>
    /// Used to format a long parameter
    /// </summary>
    public static class FormatLongs
    {
        /// <summary>
        /// Format a file size depending on the value
        /// </summary>
        /// <param name="inSize">The file size</param>
        /// <returns>The formatted file size with its suffix</returns>
        public static string FormatByteSize(this long inSize)
        {
            // no bytes
            if (inSize == 0) {
                // Zero is handled apart because Math.Log(0) is negative infinity; it prints "0 B".
                return String.Format(SizeTemplate, null, 0, SizeSuffixes[0]);
            }

            // > 0
            double size = Math.Abs((double)inSize);
            // The base-1000 log picks the suffix: 1,500,000 gives a log of about 2.06, index 2, so
            // "1.5 MB".
            double log = Math.Log(size, 1000);
            int pow = (int)log; // value|>=1
            int posPow = pow >= SizeSuffixes.Length ? SizeSuffixes.Length - 1 : pow;
            double lessSizeExponent = size / Math.Pow(1000, posPow);
            // The sign is restored from inSize, since size was made positive for Math.Log.
            return String.Format(SizeTemplate, (inSize < 0) ? "-" : null,
                lessSizeExponent, SizeSuffixes[posPow]);
        }

        // used to format the file size
        private static readonly string[] SizeSuffixes =
            { "B", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };
        private const string SizeTemplate = "{0}{1:0.#} {2}";
    }
}
