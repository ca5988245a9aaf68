/*
 * Names the kinds of text pattern the Regex namespace can select.
 */
namespace GalriVo.Base.Regex
{
    public enum PatternType
    {
        EmailAddress,
        IpAddress,
        IpAddressAccurate,
        MacAddress,
        DomainName,
        Url,
        Filename,
        CopyrightPrefix
    }
}
