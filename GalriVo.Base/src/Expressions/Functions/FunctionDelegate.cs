namespace GalriVo.Base.Expressions.Functions
{
    /// <summary>
    /// Represents a function delegate template having parameters.
    /// </summary>
    /// <param name="inParameters">The parameters.</param>
    public delegate object FunctionDelegate(object[] inParameters);
}
