/*
 * Measures how long a delegate takes to run, using a stopwatch started just before the call.
 */
using System.Diagnostics;
using System;

namespace GalriVo.Base.Core
{
  public static class Time
  {
    public static TimeSpan ElapsedTime(Action inAction)
      => ElapsedTime(inAction, null);
    public static TimeSpan ElapsedTime(Action inAction, string inMessage)
    {
      Stopwatch watch = Stopwatch.StartNew();
      inAction();
      watch.Stop();

      return watch.Elapsed;
    }
  }
}
