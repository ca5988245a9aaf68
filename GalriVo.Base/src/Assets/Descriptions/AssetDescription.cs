using GalriVo.Base.Attributes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GalriVo.Base.Assets.Descriptions
{
  /// <summary>
  /// Base des descriptions d'asset
  /// </summary>
  [DataContract]
  [KnownType("GetKnownType")]
  public abstract class AssetDescription : IAssetDescription, IEquatable<AssetDescription>
  {
    #region Fields
    private Guid identifier;
    private string name;
    private string description;
    #endregion

    #region Abstract Methods

    /// <summary>
    /// Get guid type id.
    /// </summary>
    /// <returns>guid object.</returns>
    public abstract Guid GetTypeIdentifier();

    /// <summary>
    /// Get InstanciateKnownObjectDelegate
    /// </summary>
    /// <returns>InstanciateKnownObjectDelegate object.</returns>
    public abstract InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate();

    /// <summary>
    /// Get InstanciateWithReaderKnownObjectDelegate.
    /// </summary>
    /// <returns>InstanciateWithReaderKnownObjectDelegate object.</returns>
    public abstract InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate();

    /// <summary>
    /// Get known type of object.
    /// </summary>
    /// <returns>AssetDescription type</returns>
    public abstract Type[] GetKnownTypes();

    /// <summary>
    /// Clone object.
    /// </summary>
    /// <returns>Object cloned.</returns>
    public abstract object Clone();
    #endregion

    #region Properties
    /// <summary>
    /// Identifiant unique de la description
    /// </summary>
    [DataMember]
    [XmlAttribute("Id")]
    public Guid Identifier
    {
      get
      {
        return identifier;
      }
      set
      {
        // The identifier may be set only once, while it is still Guid.Empty; a second set throws,
        // which keeps an entry's identity fixed after deserialization assigns it.
        if (identifier != Guid.Empty)
          throw new InvalidOperationException("AssetDescription.Identifier value can not be changed");

        identifier = value;
      }
    }

    /// <summary>
    /// Nom de la description
    /// </summary>
    [DataMember]
    [XmlAttribute("Name")]
    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        name = value;
      }
    }

    /// <summary>
    /// Description de la description
    /// </summary>
    [DataMember]
    [XmlAttribute("Description")]
    public string Description
    {
      get
      {
        return description;
      }
      set
      {
        description = value;
      }
    }
    #endregion


    #region Constructors
    /// <summary>
    /// Constructeur
    /// </summary>
    protected AssetDescription()
    {
      identifier = Guid.Empty;
      name = null;
      description = null;
    }

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="inIdentifier">Identifiant unique de la description</param>
    /// <param name="inName">Nom de la description</param>
    protected AssetDescription(Guid inIdentifier, string inName)
    {
      identifier = inIdentifier;
      name = inName;
      description = null;
    }

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="inIdentifier">Identifiant unique de la description</param>
    /// <param name="inName">Nom de la description</param>
    /// <param name="inDescription">Description de la description</param>
    protected AssetDescription(Guid inIdentifier, string inName, string inDescription)
    {
      identifier = inIdentifier;
      name = inName;
      description = inDescription;
    }

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="inReader">Reader de serialisation</param>
    protected AssetDescription(IReader inReader)
    {
      // Identifier, Name, Description are read in the same order WriteRaw writes them; every
      // derived reader depends on this prefix coming first.
      identifier = inReader.ReadGuid("Identifier");
      name = inReader.ReadString("Name");
      description = inReader.ReadString("Description");
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="inAssetDescription">Assets description to copy</param>
    protected AssetDescription(AssetDescription inAssetDescription)
    {
      identifier = inAssetDescription.identifier;
      name = inAssetDescription.name;
      description = inAssetDescription.description;
    }
    #endregion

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
    	return Equals(obj as AssetDescription);
    }

    /// <summary>
    /// Serves as a hash function for a particular type
    /// </summary>
    
    /// <returns>A hash code for the current object</returns>
    public override int GetHashCode()
    {
      // Hashing on the identifier alone keeps the hash stable while the mutable Name and Description
      // change, and stays consistent with value equality.
      return identifier.GetHashCode();
    }

    /// <summary>
    /// Method that wraps the factory to return an enumerable of system types of known Readable.
    /// </summary>
    [Preserve]
    static IEnumerable<Type> GetKnownType()
    {
      return Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    #region IAssetDescription Members

    /// <summary>
    /// Determine if a object is equal to the current object.
    /// </summary>
    /// <param name="other">AssetDescription</param>
    /// <returns>true if both are equal.</returns>
    public bool Equals(AssetDescription other)
    {
      if (other == null)
      {
        return false;
      }
      // Entries with different identifiers are never equal, whatever their names.
      if (identifier != other.identifier)
      {
        return false;
      }
      // Name and Description use culture-sensitive comparison, so the result can depend on the
      // current culture; two null strings compare equal.
      if (!string.Equals(this.name, other.name, StringComparison.CurrentCulture))
      {
        return false;
      }
      if (!string.Equals(this.description, other.description, StringComparison.CurrentCulture))
      {
        return false;
      }
      return true;
    }
    #endregion

    #region IReadWrite Members

    /// <summary>
    /// Write asset description.
    /// </summary>
    /// <param name="inWriter">IWriter object to write object description.</param>
    /// <returns>size of object write.</returns>
    public long Write(IWriter inWriter)
    {
      // Write and Read are the public entry points; derived types extend only the Raw methods,
      // each calling the base first so the common fields lead the stream.
      return WriteRaw(inWriter);
    }

    /// <summary>
    /// Write asset description.
    /// </summary>
    /// <param name="inWriter">IWriter object to write object description.</param>
    /// <returns>size of object write.</returns>
    protected virtual long WriteRaw(IWriter inWriter)
    {
      // The sum of the writer's return values gives the total size written; derived classes add
      // their own fields to this figure.
      long size = inWriter.WriteGuid("Identifier", ref this.identifier);
      size += inWriter.WriteString("Name", ref this.name);
      size += inWriter.WriteString("Description", ref this.description);
      return size;
    }

    /// <summary>
    /// Read asset description.
    /// </summary>
    /// <param name="inReader">IReader object to read object description.</param>
    public void Read(IReader inReader)
    {
      ReadRaw(inReader);
    }

    /// <summary>
    /// Read asset description.
    /// </summary>
    /// <param name="inReader">IReader object to read object description.</param>
    protected virtual void ReadRaw(IReader inReader)
    {
      // Assigning the field directly bypasses the Identifier setter, which would throw when
      // reading into an instance that already has an identifier.
      this.identifier = inReader.ReadGuid("Identifier");
      this.name = inReader.ReadString("Name");
      this.description = inReader.ReadString("Description");
    }

    /// <summary>
    /// Post read treatment of the object
    /// </summary>
    /// <param name="inReader">Reader used</param>
    public virtual void AfterRead(IReader inReader)
    {
    }
    #endregion
  }
}
