/*
 * Runs a callback repeatedly on the thread pool after a first delay, through a public wrapper that
 * can be started, stopped and retuned. Each start builds a BaseTimer, a cancellation source whose
 * own token drives the delays, and disposing it cancels that token. Changing the delay, the period
 * or the overlap setting tears down the current BaseTimer and builds a new one.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalriVo.Base.Core
{
  sealed class BaseTimer : CancellationTokenSource
  {
    internal BaseTimer(Action<object> inCallback, object inState, int inMillisecondsDueTime, int inMillisecondsPeriod, bool WaitForCallbackBeforeNextPeriod)
    {
      // If the source is cancelled during the first delay, NotOnCanceled keeps the loop from ever
      // starting.
      Task.Delay(inMillisecondsDueTime, Token).ContinueWith(
        async (t, s) =>
        {
          var tuple = (Tuple<Action<object>, object>)s;

          while (!IsCancellationRequested)
          {
            // When true, the next period starts after the callback returns, so calls never
            // overlap. Otherwise each call goes to the thread pool and the wait starts at once.
            // In both, a callback that throws ends its own call only, not the loop.
            if (WaitForCallbackBeforeNextPeriod)
              try { tuple.Item1(tuple.Item2); } catch (Exception) { }
            else
              _ = Task.Run(() => tuple.Item1(tuple.Item2));

            // Cancellation during this wait throws out of the await, which is what ends the loop
            // once the timer is disposed.
            await Task.Delay(inMillisecondsPeriod, Token).ConfigureAwait(false);
          }
        },
        Tuple.Create(inCallback, inState),
        CancellationToken.None,
        TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.NotOnFaulted,
        TaskScheduler.Default);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        Cancel();
      base.Dispose(disposing);
    }
  }
  public sealed class Timer : IDisposable
  {
    private readonly Action<object> callback;
    private readonly object state;

    private int millisecondsDueTime;
    public int MillisecondsDueTime
    {
      get => millisecondsDueTime;
      set
      {
        if (millisecondsDueTime == value)
          return;

        millisecondsDueTime = value;
        // Restart starts the timer even when it was not running, so setting a differing value also
        // starts it; the same holds for the other two setters.
        Restart();
      }
    }

    private int millisecondsPeriod;
    public int MillisecondsPeriod
    {
      get => millisecondsPeriod;
      set
      {
        if (millisecondsPeriod == value)
          return;

        millisecondsPeriod = value;
        Restart();
      }
    }

    private bool waitForCallbackBeforeNextPeriod;
    public bool WaitForCallbackBeforeNextPeriod
    {
      get => waitForCallbackBeforeNextPeriod;
      set
      {
        if (waitForCallbackBeforeNextPeriod == value)
          return;

        waitForCallbackBeforeNextPeriod = value;
        Restart();
      }
    }

    private BaseTimer timer;

    public Timer(Action<object> inCallback, object inState, int inMillisecondsDueTime, int inMillisecondsPeriod)
    {
      callback = inCallback;
      state = inState;
      millisecondsDueTime = inMillisecondsDueTime;
      millisecondsPeriod = inMillisecondsPeriod;
      waitForCallbackBeforeNextPeriod = false;
      timer = null;
    }
    /// <summary>
    /// The four-argument constructor matches this one with overlapping calls allowed; neither
    /// constructor starts the timer.
    /// </summary>
    public Timer(Action<object> inCallback, object inState, int inMillisecondsDueTime, int inMillisecondsPeriod, bool inWaitForCallbackBeforeNextPeriod)
    {
      callback = inCallback;
      state = inState;
      millisecondsDueTime = inMillisecondsDueTime;
      millisecondsPeriod = inMillisecondsPeriod;
      waitForCallbackBeforeNextPeriod = inWaitForCallbackBeforeNextPeriod;
      timer = null;

    }

    /// <summary>
    /// Does nothing while a BaseTimer exists, so repeated calls never create a second loop.
    /// </summary>
    public void Start()
    {
      if (timer != null)
        return;

      timer = new BaseTimer(callback, state, millisecondsDueTime, millisecondsPeriod, waitForCallbackBeforeNextPeriod);
    }

    public void Restart()
    {
      if (!(timer is null))
        Stop();
      Start();
    }
    public void Stop()
    {
      if (timer is null)
        return;

      // The field is cleared after disposal so that the next Start creates a fresh BaseTimer.
      Dispose();
      timer = null;
    }

    public void Close()
      => Dispose();

    private void Dispose(bool disposing)
    {
      if ((disposing) &&
          (timer != null))
        timer.Dispose();
    }
    public void Dispose()
      => Dispose(true);
  }
}
