namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Marks an object whose items of type <typeparamref name="T"/> a view may sort.
    /// </summary>
    public interface ISortable<T>
    {
    }
}
