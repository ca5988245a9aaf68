using System;
using System.Collections.Generic;

namespace GalriVo.Base.Actions
{
    /// <summary>
    /// Delegate called after modify a set.
    /// </summary>
    /// <param name="inSet">The modified set</param>
    /// <param name="inModification">Type of modification</param>
    public delegate void AfterModifySetDelegate<TValue>(HashSet<TValue> inSet, SetModificationType inModification);
}
