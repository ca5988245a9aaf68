using System.ComponentModel;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// Define a contract for a model providing city name linked to a zip code.
  /// </summary>
  public interface ICityLinkedToZipCode : INotifyPropertyChanged
  {
    /// <summary>
    /// The city name of the zip code.
    /// </summary>
    string City { get; set; }

    /// <summary>
    /// The zip code of the city.
    /// </summary>
    string ZipCode { get; set; }
  }
}
