using System;
using GalriVo.Core.Logs;

namespace GalriVo.Base.Logs
{
    /// <summary>
    /// Represents a delegate defining a filter for log item.
    /// </summary>
    /// <param name="inAreaId">The area id.</param>
    /// <param name="inType">The type.</param>
    public delegate bool LogItemFilterDelegate(Guid inAreaId, LogType inType);
}
