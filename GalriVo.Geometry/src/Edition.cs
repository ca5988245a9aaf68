namespace GalriVo.Geometry
{
    /// <summary>
    /// Data contract settings of the current edition of the geometry types.
    /// </summary>
    public static class Edition
    {
        /// <summary>
        /// The XML namespace of the data contracts of the current version.
        /// </summary>
        public const string CurrentVersionDataContractNamespace = "http://schemas.datacontract.org/2004/07/GalriVo.Geometry";
    }
}
