using GalriVo.Base.Attributes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using GalriVo.Base.Extensions;

namespace GalriVo.Base.Assets.Descriptions
{
  /// <summary>
  /// Asset d'une bibliotheque
  /// </summary>
  [DataContract]
  [KnownType("GetKnownType")]
  public class LibraryAssetDescription : AssetDescription, ILibraryAssetDescription
  {
    #region Properties

    /// <summary>
    /// DEfinit si c'est une bibliotheque systeme
    /// </summary>
    [DataMember]
    [XmlAttribute("IsSystem")]
    public bool IsSystem { get; set; }

    /// <summary>
    /// Définit le type de contenu
    /// </summary>
    [DataMember]
    [XmlAttribute("ContentType")]
    public LibraryContentType ContentType { get; set; }

    /// <summary>
    /// Liste des dossiers
    /// </summary>
    [DataMember]
    [XmlArrayItem("Folder", typeof(FolderAssetDescription))]
    public List<FolderAssetDescription> Folders { get; set; }

    /// <summary>
    /// Liste des assets
    /// </summary>
    [DataMember]
    [XmlArrayItem("File", typeof(FileAssetDescription))]
    [XmlArrayItem("Material", typeof(MaterialAssetDescription))]
    [XmlArrayItem("Texture", typeof(TextureAssetDescription))]
    public List<AssetDescription> Assets { get; set; }

    /// <summary>
    /// Tests whether or not should serialize assets
    /// </summary>
    /// <returns>true if there are any assets</returns>
    public bool ShouldSerializeAssets()
    {
      // Unlike Folders, only Assets has a ShouldSerialize method, so an empty Folders list is
      // still written as an empty XML element.
      return Assets != null && Assets.Count > 0;
    }
    #endregion

    /// <summary>
    /// Constructeur
    /// </summary>
    public LibraryAssetDescription()
    {
      IsSystem = false;
      // Material is the default content type for a library built with no arguments.
      ContentType = LibraryContentType.Material;
      Folders = new List<FolderAssetDescription>(20);
      Assets = new List<AssetDescription>(20);
    }

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="inIdentifier">Identifiant unique de la description</param>
    /// <param name="inName">Nom de la description</param>
    /// <param name="inContentType">Type content of the library.</param>
    public LibraryAssetDescription(Guid inIdentifier, string inName, LibraryContentType inContentType) :
      base(inIdentifier, inName)
    {
      IsSystem = false;
      ContentType = inContentType;
      Folders = new List<FolderAssetDescription>(20);
      Assets = new List<AssetDescription>(20);
    }

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="inIdentifier">Identifiant unique de la description</param>
    /// <param name="inName">Nom de la description</param>
    /// <param name="inContentType">Type content of the library.</param>
    /// <param name="inIsSystem">Definit si c'est une bibliotheque systeme</param>
    public LibraryAssetDescription(Guid inIdentifier, string inName, LibraryContentType inContentType, bool inIsSystem) :
      base(inIdentifier, inName)
    {
      IsSystem = inIsSystem;
      ContentType = inContentType;
      Folders = new List<FolderAssetDescription>(20);
      Assets = new List<AssetDescription>(20);
    }

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="inReader">Reader de serialisation</param>
    protected LibraryAssetDescription(IReader inReader) :
      base(inReader)
    {
      // The read order IsSystem, ContentType, Folders, Assets matches WriteRaw after the common
      // base fields.
      IsSystem = inReader.ReadBool("IsSystem");
      // The content type is stored as a single byte, so enum values must stay within 0 to 255 to
      // survive a round trip.
      ContentType = (LibraryContentType)inReader.ReadEnumAsByte("ContentType");
      Folders = inReader.ReadReadableList<FolderAssetDescription>("Folders");
      Assets = inReader.ReadReadableList<AssetDescription>("Assets");
    }

    /// <summary>
    /// Constructeur de copie
    /// </summary>
    /// <param name="inLibraryDescription">library asset description to copy</param>
    public LibraryAssetDescription(LibraryAssetDescription inLibraryDescription) :
      base(inLibraryDescription)
    {
      IsSystem = inLibraryDescription.IsSystem;
      ContentType = inLibraryDescription.ContentType;
      // Folders and Assets are deep-copied, with a null source list replaced by an empty list of
      // capacity 20.
      Folders = inLibraryDescription.Folders != null ? inLibraryDescription.Folders.Clone() : new List<FolderAssetDescription>(20);
      Assets = inLibraryDescription.Assets != null ? inLibraryDescription.Assets.Clone() : new List<AssetDescription>(20);
    }

    /// <summary>
    /// Determines whether the specified System.Object is equal to the current System.Object
    /// </summary>
    /// <param name="obj">The object to compare with the current object</param>
    /// <returns>
    /// True if the specified object  is equal to the current object; otherwise, false
    /// </returns>
    /// Les deux objects sont equals s'ils sont du meme type et si leurs valeurs sont equals.
    public override bool Equals(object obj)
    {
      return Equals(obj as LibraryAssetDescription);
    }

    /// <summary>
    /// Serves as a hash function for a particular type
    /// </summary>
    
    /// <returns>A hash code for the current object</returns>
    public override int GetHashCode()
    {
      return RuntimeHelpers.GetHashCode(this);
    }

    /// <summary>
    /// Method that wraps the factory to return an enumerable of system types of known Readable.
    /// </summary>
    [Preserve]
    static IEnumerable<Type> GetKnownType()
    {
      return Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    /// <summary>
    /// Type tag stored in the stream for libraries; changing it breaks loading of saved libraries.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("726DBFB9-8DF0-41AC-A384-E28D9819156F");

    #region ILibraryAssetDescription Members

    /// <summary>
    /// Determine if a object is equal to the current object.
    /// </summary>
    /// <param name="other">LibraryAssetDescription</param>
    /// <returns>true if both are equal.</returns>
    public bool Equals(LibraryAssetDescription other)
    {
      if (other == null)
      {
        return false;
      }
      // The flag and content type are checked first because they are cheap; the folder and asset
      // lists, which may be large, come after.
      if(IsSystem != other.IsSystem)
      {
        return false;
      }
      if(ContentType != other.ContentType)
      {
        return false;
      }
      if(!Folders.ListEquals(other.Folders))
      {
        return false;
      }
      if(!Assets.ListEquals(other.Assets))
      {
        return false;
      }
      return base.Equals(other);
    }

    #endregion

    #region IAssetDescription Members
    /// <summary>
    /// Get guid type id.
    /// </summary>
    /// <returns>guid object.</returns>
    public override Guid GetTypeIdentifier()
    {
      return TypeIdentifier;
    }

    /// <summary>
    /// Get InstanciateKnownObjectDelegate
    /// </summary>
    /// <returns>InstanciateKnownObjectDelegate object.</returns>
    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
      return () => new LibraryAssetDescription();
    }

    /// <summary>
    /// Get InstanciateWithReaderKnownObjectDelegate.
    /// </summary>
    /// <returns>InstanciateWithReaderKnownObjectDelegate object.</returns>
    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      return reader => new LibraryAssetDescription(reader);
    }

    /// <summary>
    /// Get known type of object.
    /// </summary>
    /// <returns>LibraryAssetDescription type.</returns>
    public override Type[] GetKnownTypes()
    {
      // LibraryContentType is listed with the class so serializers that rely on known types can
      // handle the enum member.
      return new[] { typeof(LibraryAssetDescription), typeof(LibraryContentType) };
    }
    #endregion

    #region ICloneable Members

    /// <summary>
    /// Clone object.
    /// </summary>
    /// <returns>Object cloned.</returns>
    // Fonction de clonage... evite de refaire la reflection... plus simple et plus optimisé
    public override object Clone()
    {
      return new LibraryAssetDescription(this);
    }
    #endregion

    #region IReadWrite Members
    /// <summary>
    /// Write asset description.
    /// </summary>
    /// <param name="inWriter">IWriter object to write object description.</param>
    /// <returns>size of object write.</returns>
    protected override long WriteRaw(IWriter inWriter)
    {
      long size = base.WriteRaw(inWriter);
      size += inWriter.WriteBool("IsSystem", IsSystem);
      // The enum is cast to byte before writing, matching the ReadEnumAsByte call in the readers.
      size += inWriter.WriteEnumAsByte<LibraryContentType>("ContentType", (byte)ContentType);
      size += inWriter.WriteWritables("Folders", Folders);
      size += inWriter.WriteWritables("Assets", Assets);
      return size;
    }
    /// <summary>
    /// Read asset description.
    /// </summary>
    /// <param name="inReader">IReader object to read object description.</param>
    protected override void ReadRaw(IReader inReader)
    {
      base.ReadRaw(inReader);
      IsSystem = inReader.ReadBool("IsSystem");
      ContentType = (LibraryContentType)inReader.ReadEnumAsByte("ContentType");
      Folders = inReader.ReadReadableList<FolderAssetDescription>("Folders");
      Assets = inReader.ReadReadableList<AssetDescription>("Assets");
    }
    #endregion
  }
}
