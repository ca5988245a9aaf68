using GalriVo.Base.Attributes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base.Extensions;


namespace GalriVo.Base.Assets.Descriptions
{
  /// <summary>
  /// Asset d'un dossier
  /// </summary>
  [DebuggerDisplay("Folder Id={Identifier} {Name}")]
  [DataContract]
  [KnownType("GetKnownType")]
  public sealed class FolderAssetDescription : AssetDescription, IFolderAssetDescription
  {
    #region Properties

    /// <summary>
    /// Liste des sous dossiers
    /// </summary>
    [DataMember]
    [XmlArrayItem("Folder", typeof(FolderAssetDescription))]
    public List<FolderAssetDescription> SubFolders { get; set; }

    /// <summary>
    /// Tests whether or not should serialize folders
    /// </summary>
    /// <returns>true if there are any subfolders</returns>
    public bool ShouldSerializeSubFolders()
    {
      // Returning false for an empty list makes XmlSerializer omit the element, so an empty folder
      // writes no SubFolders node.
      return SubFolders != null && SubFolders.Count > 0;
    }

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
      // Same rule for Assets: a null or empty list produces no XML element.
      return Assets != null && Assets.Count > 0;
    }

    #endregion

    /// <summary>
    /// Constructeur
    /// </summary>
    public FolderAssetDescription()
    {
      // Lists are never left null after construction, so ListEquals and WriteWritables can be
      // called without checks.
      SubFolders = new List<FolderAssetDescription>(20);
      Assets = new List<AssetDescription>(20);
    }

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="inIdentifier">Identifiant unique de la description</param>
    /// <param name="inName">Nom de la description</param>
    public FolderAssetDescription(Guid inIdentifier, string inName) :
      base(inIdentifier, inName)
    {
      SubFolders = new List<FolderAssetDescription>(20);
      Assets = new List<AssetDescription>(20);
    }

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="inReader">Reader de serialisation</param>
    private FolderAssetDescription(IReader inReader) :
      base(inReader)
    {
      // SubFolders is read before Assets to match WriteRaw; swapping the order would misread
      // binary streams.
      SubFolders = inReader.ReadReadableList<FolderAssetDescription>("SubFolders");
      Assets = inReader.ReadReadableList<AssetDescription>("Assets");
    }

    /// <summary>
    /// Constructeur de copie
    /// </summary>
    /// <param name="inAssetDescription">Assets description to copy</param>
    public FolderAssetDescription(FolderAssetDescription inAssetDescription) :
      base(inAssetDescription)
    {
      // The lists are cloned through the Clone extension rather than shared; a null source list
      // becomes a new empty list so the copy never holds null.
      SubFolders = inAssetDescription.SubFolders != null ? inAssetDescription.SubFolders.Clone() : new List<FolderAssetDescription>(20);
      Assets = inAssetDescription.Assets != null ? inAssetDescription.Assets.Clone() : new List<AssetDescription>(20);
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
      return Equals(obj as FolderAssetDescription);
    }

    /// <summary>
    /// Serves as a hash function for a particular type
    /// </summary>
    
    /// <returns>A hash code for the current object</returns>
    public override int GetHashCode()
    {
      return base.GetHashCode();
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
    /// Type tag stored in the stream for folders; it must not change once files exist.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("8AA7E87A-B476-40C7-B47E-88186BCC986A");

    #region IFolderDescription Members

    /// <summary>
    /// Determine if a object is equal to the current object.
    /// </summary>
    /// <param name="other">FolderAssetDescription</param>
    /// <returns>true if both are equal.</returns>
    public bool Equals(FolderAssetDescription other)
    {
      if (other == null)
      {
        return false;
      }
      // Lists are compared with ListEquals, so order and content both count; a folder read with a
      // null list depends on how ListEquals treats null.
      if(!SubFolders.ListEquals(other.SubFolders))
      {
        return false;
      }
      if(!Assets.ListEquals(other.Assets))
      {
        return false;
      }
      // The base fields are checked after the child lists, so a deep folder tree is walked before
      // the names are compared.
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
      return () => new FolderAssetDescription();
    }

    /// <summary>
    /// Get InstanciateWithReaderKnownObjectDelegate.
    /// </summary>
    /// <returns>InstanciateWithReaderKnownObjectDelegate object.</returns>
    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      return reader => new FolderAssetDescription(reader);
    }

    /// <summary>
    /// Get known type of object.
    /// </summary>
    /// <returns>FolderAssetDescription type.</returns>
    public override Type[] GetKnownTypes()
    {
      return new[] { typeof(FolderAssetDescription) };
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
      return new FolderAssetDescription(this);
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
      // Each folder writes its subfolders recursively through WriteWritables, so the binary form
      // nests the whole tree under the root.
      size += inWriter.WriteWritables("SubFolders", SubFolders);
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
      // ReadRaw replaces both lists with the ones read, discarding whatever the instance held
      // before.
      SubFolders = inReader.ReadReadableList<FolderAssetDescription>("SubFolders");
      Assets = inReader.ReadReadableList<AssetDescription>("Assets");
    }
    #endregion
  }
}
