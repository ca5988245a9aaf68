/*
 * Keeps a pool of reusable instances for each type, remembered only through weak references so
 * that unused ones can still be collected. NewInstance hands out a pooled object that is marked
 * unused and still alive, or else creates and registers a new one already marked in use.
 * ReleaseInstance marks an object free again by matching its reference. A single static lock
 * guards the shared type-to-list map for both calls.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Core
{
  public sealed class WeakReferencesStore
  {
    public static WeakReferencesStore Current => instance;

    private static readonly WeakReferencesStore instance;

    private readonly Dictionary<Type, List<IWeakReferenceItem>> itemsByType;
    private static readonly object ThreadLock;


    static WeakReferencesStore()
    {
      instance = new WeakReferencesStore();
      ThreadLock = new object();
    }
    private WeakReferencesStore()
    {
      itemsByType = new Dictionary<Type, List<IWeakReferenceItem>>(2);
    }


    // Instanciate a new instance or get a unused one
    public static TItem NewInstance<TItem>()
      where TItem : class, new()
    {
      lock (ThreadLock)
      {
        if (Current.itemsByType.TryGetValue(typeof(TItem), out List<IWeakReferenceItem> items))
        {
          // Scanning from the end lets RemoveAt drop collected entries without skipping the next
          // one.
          for (int i = items.Count - 1; i >= 0; --i)
          {
            IWeakReferenceItem item = items[i];
            if (!item.IsUsed)
            {
              object target = item.GetTarget();
              if (target is null)
                items.RemoveAt(i);
              else if (target is TItem nTarget)
              {
                item.IsUsed = true;
                return nTarget;
              }
            }
          }
        }

        var instance = new TItem();
        // TryGetValue leaves items null when the type has no list yet, so the first request for a
        // type creates and registers its list.
        if (items is null)
        {
          items = new List<IWeakReferenceItem>(5);
          Current.itemsByType.Add(typeof(TItem), items);
        }
        items.Add(new WeakReferenceItem<TItem>(instance));
        return instance;
      }
    }
    public static bool ReleaseInstance<TItem>(TItem inItem)
      where TItem : class, new()
    {
      lock (ThreadLock)
      {
        if (!Current.itemsByType.TryGetValue(typeof(TItem), out List<IWeakReferenceItem> items))
          return false;

        for (int i = items.Count - 1; i >= 0; --i)
        {
          IWeakReferenceItem item = items[i];
          // Compares by reference, so an object never handed out here, or one already collected,
          // yields false.
          if (item.GetTarget() == inItem)
          {
            item.IsUsed = false;
            return true;
          }
        }

        return false;
      }
    }

    private interface IWeakReferenceItem
    {
      bool IsUsed { get; set; }
      object GetTarget();
    }
    private class WeakReferenceItem<TItem> : IWeakReferenceItem
      where TItem : class
    {
      public WeakReference<TItem> Reference;
      public bool IsUsed { get; set; }

      public WeakReferenceItem(TItem inTarget)
      {
        Reference = new WeakReference<TItem>(inTarget);
        // Starts in use because it is created for the caller that asked for it.
        IsUsed = true;
      }

      public object GetTarget()
      {
        if (Reference.TryGetTarget(out TItem target))
          return target;
        return null;
      }
    }
  }
}
