using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace GalriVo.RW.CoreTech.Properties
{
  [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
  [System.Diagnostics.DebuggerNonUserCode]
  public class Resources
  {
    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Resources()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static ResourceManager ResourceManager
    {
      get
      {
        if (resourceMan == null)
        {
          var aCultureName = "fr";
          if (Culture != null)
          {
            var aName = Culture.TwoLetterISOLanguageName;
            if (aName == "de" || aName == "en" || aName == "fr")
            {
              aCultureName = aName;
            }
            else
            {
              aCultureName = "fr";
            }
          }
          resourceMan = new ResourceManager("GalriVo.RW.CoreTech.Properties.Resources_" + aCultureName, typeof(Resources).Assembly);
        }
        return resourceMan;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static CultureInfo Culture
    {
      get => resourceCulture;
      set
      {
        if (ReferenceEquals(resourceCulture, value))
        {
          return;
        }
        resourceCulture = value;
        resourceMan = null;
      }
    }

    public static string CatiaCoreTechFileReader_CanNotReadFile_F1 => ResourceManager.GetString("CatiaCoreTechFileReader_CanNotReadFile_F1", resourceCulture);

    public static string CoreTechReader_Progress_ConvertingFile => ResourceManager.GetString("CoreTechReader_Progress_ConvertingFile", resourceCulture);

    public static string CoreTechReader_Progress_ReadingFile => ResourceManager.GetString("CoreTechReader_Progress_ReadingFile", resourceCulture);

    public static string SolidworksCoreTechFileReader_CanNotReadFile_F1 => ResourceManager.GetString("SolidworksCoreTechFileReader_CanNotReadFile_F1", resourceCulture);
  }
}
