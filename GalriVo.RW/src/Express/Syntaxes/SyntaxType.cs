namespace GalriVo.RW.Express.Syntaxes
{
    /// <summary>
    /// The kind of a node of the express syntax tree.
    /// </summary>
    public enum SyntaxType
    {
        File,
        HeaderSection,
        HeaderMacro,
        DataSection,
        EntityInstance,
        EntityInstanceReference,
        SimpleItem,
        ComplexItem,
        List,
        Integer,
        Real,
        String,
        Enumeration,
        Omitted,
        Auto
    }
}
