using System.Collections.Generic;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Represente an item that can raise validation errors (and/or warning).
    /// </summary>
    public interface IValidatable
    {
        /// <summary>
        /// Validates this instance.
        /// </summary>
        IEnumerable<ValidationResult> Validate();
    }
}
