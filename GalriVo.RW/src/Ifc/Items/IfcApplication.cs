namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// The application that created or changed an object, as named in an owner history.
    /// </summary>
    public sealed class IfcApplication
    {
        public IfcOrganization ApplicationDeveloper { get; set; }
        public string Version { get; set; }
        public string ApplicationFullName { get; set; }
        public string ApplicationIdentifier { get; set; }
    }
}
