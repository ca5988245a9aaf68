using GalriVo.Base.Attributes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GalriVo.Base.Assets.Descriptions
{
  /// <summary>
  /// Asset de fichier
  /// </summary>
  [DebuggerDisplay("File Id={Identifier} {Name}")]
  [DataContract]
  [KnownType("GetKnownType")]
  public sealed class FileAssetDescription : AssetDescription, IFileAssetDescription
  {
    #region Fields
    private string ext;
    private long size;
    private DateTime lastModification;
    private FileAssetDescription thumbnail;
    #endregion

    #region Properties

    /// <summary>
    /// Extension du fichier
    /// </summary>
    [DataMember]
    [XmlAttribute("Ext")]
    public string Ext
    {
      get
      {
        return ext;
      }
      set
      {
        ext = value;
      }
    }

    /// <summary>
    /// Taile du fichier
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(0)]
    [XmlAttribute("Size")]
    public long Size
    {
      get
      {
        return size;
      }
      set
      {
        size = value;
      }
    }

    /// <summary>
    /// Date de derniere modification
    /// </summary>
    [DataMember]
    [XmlAttribute("LastModification")]
    public DateTime LastModification
    {
      get
      {
        return lastModification;
      }
      set
      {
        lastModification = value;
      }
    }

    /// <summary>
    /// Petit apercu du fichier
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    [XmlElement("Thumbnail")]
    public FileAssetDescription Thumbnail
    {
      get
      {
        return thumbnail;
      }
      set
      {
        thumbnail = value;
      }
    }
    IFileAssetDescription IFileAssetDescription.Thumbnail => thumbnail;

    #endregion

    /// <summary>
    /// Constructeur
    /// </summary>
    public FileAssetDescription()
    {
      Ext = null;
      Thumbnail = null;
      Size = 0;
      LastModification = DateTime.MinValue;
    }

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="inIdentifier">Identifiant unique de la description</param>
    /// <param name="inName">Nom de la description</param>
    /// <param name="inExt">Extension du fichier</param>
    public FileAssetDescription(Guid inIdentifier, string inName, string inExt) :
      base(inIdentifier, inName)
    {
      Ext = inExt;
      Thumbnail = null;
      Size = 0;
      LastModification = DateTime.MinValue;
    }

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="inIdentifier">Identifiant unique de la description</param>
    /// <param name="inName">Nom de la description</param>
    /// <param name="inExt">Extension du fichier</param>
    /// <param name="inThumbnail">Petit apercu du fichier</param>
    public FileAssetDescription(Guid inIdentifier, string inName, string inExt, FileAssetDescription inThumbnail) :
      base(inIdentifier, inName)
    {
      Ext = inExt;
      Thumbnail = inThumbnail;
      Size = 0;
      LastModification = DateTime.MinValue;
    }

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="inReader">Reader de serialisation</param>
    private FileAssetDescription(IReader inReader) :
      base(inReader)
    {
      Ext = inReader.ReadString("Ext");
      Thumbnail = inReader.ReadReadable<FileAssetDescription>("Thumbnail");
      // Streams written before version 1.0.7 carry no Size or LastModification fields, so reading
      // them would consume bytes that belong to the next entry; defaults are filled in instead.
      if (inReader.FileVersion.IsBefore(1, 0, 7))
      {
        Size = 0;
        LastModification = DateTime.MinValue;
      }
      else
      {
        // Size is read before LastModification because WriteRaw writes them in that order; the
        // binary reader has no other way to match fields.
        Size = inReader.ReadLong("Size");
        LastModification = inReader.ReadDateTime("LastModification");
      }
    }

    /// <summary>
    /// Constructeur de copie
    /// </summary>
    /// <param name="inFileAssetDescription">File description to copy</param>
    public FileAssetDescription(FileAssetDescription inFileAssetDescription) :
      base(inFileAssetDescription)
    {
      Ext = inFileAssetDescription.Ext;
      // The thumbnail is cloned rather than shared, so editing the copy's preview never alters the
      // source entry.
      Thumbnail = inFileAssetDescription.Thumbnail != null ? (FileAssetDescription)inFileAssetDescription.Thumbnail.Clone() : null;
      Size = inFileAssetDescription.Size;
      LastModification = inFileAssetDescription.LastModification;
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
      return Equals(obj as FileAssetDescription);
    }

    /// <summary>
    /// Serves as a hash function for a particular type
    /// </summary>
    
    /// <returns>A hash code for the current object</returns>
    public override int GetHashCode()
    {
      // The hash uses only fields that Equals compares exactly (or case-insensitively), so two
      // entries that are Equals always hash the same in a dictionary or set.
      int extHash = ext != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(ext) : 0;
      return (extHash * 397) ^ size.GetHashCode();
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
    /// This identifier tags the type in the stream; changing it would leave saved files naming a
    /// type the factory can no longer match.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("094503F0-08C0-45FD-81B1-60D31023DA3B");
    #region IFileDescription Members

    /// <summary>
    /// Determine if a object is equal to the current object.
    /// </summary>
    /// <param name="other">FileAssetDescription</param>
    /// <returns>true if both are equal.</returns>
    public bool Equals(FileAssetDescription other)
    {
      if (other == null)
      {
        return false;
      }
      // The extension is compared without regard to case, so "PNG" and "png" count as the same
      // file type.
      if (!string.Equals(Ext, other.Ext, StringComparison.OrdinalIgnoreCase))
      {
        return false;
      }

      // The static object.Equals handles two null thumbnails as equal and otherwise calls the
      // thumbnail's own Equals, recursing through the preview chain.
      if (!Equals(Thumbnail, other.Thumbnail))
      {
        return false;
      }
      
      if(Size != other.Size)
      {
        return false;
      }
      // Dates are compared with a tolerance from EqualsWithTol rather than exactly, so small
      // differences in stored precision do not break equality.
      if(!LastModification.EqualsWithTol(other.LastModification))
      {
        return false;
      }
      // The base comparison runs last, after the cheaper file fields have had a chance to reject.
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
      return () => new FileAssetDescription();
    }

    /// <summary>
    /// Get InstanciateWithReaderKnownObjectDelegate.
    /// </summary>
    /// <returns>InstanciateWithReaderKnownObjectDelegate object.</returns>
    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      return reader => new FileAssetDescription(reader);
    }

    /// <summary>
    /// Get known type of object.
    /// </summary>
    /// <returns>FileAssetDescription type.</returns>
    public override Type[] GetKnownTypes()
    {
      return new[] { typeof(FileAssetDescription) };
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
      return new FileAssetDescription(this);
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
      // Ext is passed by reference because the writer's signature takes it that way; the field,
      // not the property, is used for that reason.
      size += inWriter.WriteString("Ext", ref ext);
      // A null thumbnail is handed to WriteWritable as is; the reader side reads it back with
      // ReadReadable under the same name.
      size += inWriter.WriteWritable("Thumbnail", thumbnail);
      size += inWriter.WriteLong("Size", Size);
      // The field order here (Ext, Thumbnail, Size, LastModification) must stay in step with
      // ReadRaw and the reader constructor.
      size += inWriter.WriteDateTime("LastModification", ref lastModification);
      return size;
    }
    /// <summary>
    /// Read asset description.
    /// </summary>
    /// <param name="inReader">IReader object to read object description.</param>
    protected override void ReadRaw(IReader inReader)
    {
      base.ReadRaw(inReader);
      ext = inReader.ReadString("Ext");
      thumbnail = inReader.ReadReadable<FileAssetDescription>("Thumbnail");
      // Same version rule as the reader constructor: files before 1.0.7 stop after Thumbnail.
      if (inReader.FileVersion.IsBefore(1, 0, 7))
      {
        Size = 0;
        LastModification = DateTime.MinValue;
      }
      else
      {
        Size = inReader.ReadLong("Size");
        LastModification = inReader.ReadDateTime("LastModification");
      }
    }
    #endregion
  }
}
