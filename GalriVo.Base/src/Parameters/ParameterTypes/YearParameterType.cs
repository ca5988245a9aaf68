using System.Linq;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    /// <summary>
    /// Describes a year as a number (ex : 1910), which can have restrictions. Inherits from <see cref="IntegerParameterType"/>.
    /// </summary>
    public sealed class YearParameterType : IntegerParameterType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="YearParameterType"/> class.
        /// </summary>
        public YearParameterType()
        {
            // Step of one year per increment.
            this.Increment = 1;
        }
    }
}
