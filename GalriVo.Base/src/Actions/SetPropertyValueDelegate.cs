namespace GalriVo.Base.Actions
{
    /// <summary>
    /// Delegate to set a value to a property.
    /// </summary>
    public delegate void SetPropertyValueDelegate<in TValue>(TValue inValue);
}
