namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Marks an object whose items a view may filter (for instance by type, see
    /// EditableExtensions.AddFilterByType).
    /// </summary>
    public interface IFilterable
    {
    }

    /// <summary>
    /// Marks an object whose items of type <typeparamref name="T"/> a view may filter.
    /// </summary>
    public interface IFilterable<T> : IFilterable
    {
    }
}
