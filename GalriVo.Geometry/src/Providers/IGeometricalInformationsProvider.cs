/*
 * Appends descriptive information to a StringBuilder passed in by the caller and returns a bool.
 */
namespace GalriVo.Geometry.Providers
{
    using System.Text;

    public interface IGeometricalInformationsProvider
    {
        bool GetInformations(StringBuilder inStringBuilder);
    }
}
