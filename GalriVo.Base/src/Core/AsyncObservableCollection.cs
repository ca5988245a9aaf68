/*
 * Raises an observable collection's change notifications on the synchronization context that was
 * current when the collection was built, so items can be changed from worker threads while
 * handlers run on that context. Both overrides compare the captured context with the caller's.
 * When they match, or when no context was captured, they raise the event directly. Otherwise they
 * marshal it through Send, which blocks the changing thread until the handlers finish.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;

namespace GalriVo.Base.Core
{
  public class AsyncObservableCollection<T> : ObservableCollection<T>
  {
    private readonly SynchronizationContext synchronizationContext;

    public AsyncObservableCollection()
    {
      synchronizationContext = SynchronizationContext.Current;
    }

    public AsyncObservableCollection(IEnumerable<T> inCollection)
      : base(inCollection)
    {
      synchronizationContext = SynchronizationContext.Current;
    }


    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
      // With no context captured (null) the change is raised on the calling thread.
      if (synchronizationContext == null || synchronizationContext == SynchronizationContext.Current)
        RaiseCollectionChanged(e);
      else
        synchronizationContext.Send(RaiseCollectionChanged, e);
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (synchronizationContext == null || synchronizationContext == SynchronizationContext.Current)
        RaisePropertyChanged(e);
      else
        synchronizationContext.Send(RaisePropertyChanged, e);
    }

    /// <summary>
    /// Adapts the base raise to the SendOrPostCallback shape, whose single argument is typed
    /// object.
    /// </summary>
    private void RaiseCollectionChanged(object param)
    {
      base.OnCollectionChanged((NotifyCollectionChangedEventArgs)param);
    }

    private void RaisePropertyChanged(object param)
    {
      base.OnPropertyChanged((PropertyChangedEventArgs)param);
    }
  }
}
