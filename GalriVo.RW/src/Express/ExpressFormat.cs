namespace GalriVo.RW.Express
{
    /// <summary>
    /// The schema families an express file is read and written in; each has its own set of item
    /// mappers in the ItemMapperStore.
    /// </summary>
    public enum ExpressFormat
    {
        Step,
        Ifc
    }
}
