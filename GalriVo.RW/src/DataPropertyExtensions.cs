/*
 * Maps each DataProperty value to the number of bytes one value of that kind takes. The 8-, 16-
 * and 32-bit color channels give 1, 2 and 4, single and double coordinates give 4 and 8, and the
 * Data fields give their bit count divided by eight. List8 gives one byte and every value without
 * a case gives 0. The result comes from a plain switch and the class holds no state.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.RW
{
    internal static class DataPropertyExtensions
    {
        /// <returns>
        /// Returns the size of the property in bytes (or 0 if it's undeterminable).
        /// </returns>
        public static int GetPropertySize(this DataProperty inDataProperty)
        {
            switch (inDataProperty)
            {
                case DataProperty.R8:
                    return 1;
                case DataProperty.G8:
                    return 1;
                case DataProperty.B8:
                    return 1;
                case DataProperty.A8:
                    return 1;
                case DataProperty.R16:
                    return 2;
                case DataProperty.G16:
                    return 2;
                case DataProperty.B16:
                    return 2;
                case DataProperty.A16:
                    return 2;
                case DataProperty.R32:
                    return 4;
                case DataProperty.G32:
                    return 4;
                case DataProperty.B32:
                    return 4;
                case DataProperty.A32:
                    return 4;
                // Single coordinates are 4 bytes, the size of a float; the Double ones below are 8
                // bytes, the size of a double.
                case DataProperty.SingleX:
                    return 4;
                case DataProperty.SingleY:
                    return 4;
                case DataProperty.SingleZ:
                    return 4;
                case DataProperty.DoubleX:
                    return 8;
                case DataProperty.DoubleY:
                    return 8;
                case DataProperty.DoubleZ:
                    return 8;
                case DataProperty.Data8:
                    return 1;
                case DataProperty.Data16:
                    return 2;
                case DataProperty.Data32:
                    return 4;
                case DataProperty.Data64:
                    return 8;
                case DataProperty.List8:
                    return 1;
                // Any DataProperty without a case lands here, so a total summed over a property
                // list counts such entries as zero bytes.
                default:
                    return 0;
            }
        }
    }
}
