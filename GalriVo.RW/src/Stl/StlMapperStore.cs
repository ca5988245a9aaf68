/*
 * Provides one process-wide store, created lazily under a lock on first access to Current, that
 * hands out the STL mapper: a mapper set by the caller when there is one, otherwise a built-in
 * StlMapper. SetMapper rejects null and RestoreDefault clears the override, so every caller shares
 * the default mapper and its length factors.
 */
using System;

namespace GalriVo.RW.Stl
{
  public sealed class StlMapperStore
  {
    #region Private Fields

    private static readonly object ThreadLock = new object();

    private static StlMapperStore instance = null;

    private readonly IStlMapper defaultItemMapper;
    private IStlMapper itemMapper;

    #endregion

    #region Properties

    public static StlMapperStore Current
    {
      get
      {
        lock (ThreadLock)
        {
          if (instance == null)
          {
            instance = new StlMapperStore();
          }
        }

        return instance;
      }
    }

    #endregion

    #region Constructor

    private StlMapperStore()
    {
      this.defaultItemMapper = new StlMapper();
      this.itemMapper = null;
    }

    #endregion

    #region Methods

    public IStlMapper GetMapper()
    {
      return this.itemMapper == null ? defaultItemMapper : this.itemMapper;
    }

    public void SetMapper(IStlMapper inStlMapper)
    {
      this.itemMapper = inStlMapper ?? throw new ArgumentNullException(nameof(inStlMapper));
    }

    public void RestoreDefault()
    {
      this.itemMapper = null;
    }

    #endregion
  }
}
