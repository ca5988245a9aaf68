namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Represents a comparison of two items used for sorting.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    /// <param name="inItemX">The first item.</param>
    /// <param name="inItemY">The second item.</param>
    public delegate int SortDelegate<in T>(T inItemX, T inItemY);
}
