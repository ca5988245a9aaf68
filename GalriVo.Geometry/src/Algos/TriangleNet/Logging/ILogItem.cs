/*
 * Log entry contract: time, level, message and extra info.
 */
using System;

namespace GalriVo.Geometry.Algos.TriangleNet.Logging
{
  internal interface ILogItem
  {
    DateTime Time { get; }

    LogLevel Level { get; }

    string Message { get; }

    string Info { get; }
  }
}
