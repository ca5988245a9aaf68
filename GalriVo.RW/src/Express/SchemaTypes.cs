namespace GalriVo.RW.Express
{
    /// <summary>
    /// The schemas a FILE_SCHEMA header entry can name that this reader knows.
    /// </summary>
    public enum SchemaTypes
    {
        ConfigControlDesign,
        AutomotiveDesign,
        Ap203ConfigurationControlled3DDesign,
        Ap242ManagedModelBased3DEngineering,
        Ifc2X3,
        Ifc4
    }
}
