/*
 * Holds three settings for writing STL: a length unit, the text-or-binary format and a boolean
 * OnlyVisibleElements flag. Each property setter goes through SetValue with a callback that stores
 * the field and raises a field-level change notification. The same three values are carried by the
 * copy constructors, Equalise, the DataContract members and the WriteRaw/ReadRaw byte pair, so a
 * new field has to be added to each of them. A fixed Guid and two factory delegates let the
 * known-object machinery create instances either with defaults or from a reader.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Options;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Attributes;
using GalriVo.Base.UI.ViewModels;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Properties = GalriVo.RW.Properties;

namespace GalriVo.RW.Stl
{
  /// <summary>
  /// Serialized both through DataContract and through the custom IReader/IWriter byte format; both
  /// must list the same three fields.
  /// </summary>
  [DataContract]
  [KnownType(nameof(GetKnownType))]
  public sealed class StlFileWriterOptions : Options, IEquatable<StlFileWriterOptions>
  {
    #region Constants

    /// <summary>
    /// Stable identity of this type in serialized data; changing it breaks reading previously saved
    /// options.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("D387CB04-167E-44FD-BB86-E504705CBA5C");

    #endregion //Constants

    #region Attributes

    /// <summary>
    /// Length unit passed on by GetUnitsConfiguration; a new instance starts at the enum's zero
    /// value.
    /// </summary>
    private Length length;

    /// <summary>
    /// StlFile.Write reads this to choose between WriteBinary and WriteText.
    /// </summary>
    private StlFileFormat fileFormat;

    private bool onlyVisibleElements;

    #endregion //Attributes

    #region Public Properties

    [GalriVo.Base.Attributes.EnumByteParameterType(Name = nameof(Properties.Resources.StlFileWriterOptions_Length)
        , ResourceType = typeof(Properties.Resources)
        , EnumType = typeof(Length))]
    [DataMember]
    public Length Length
    {
      get { return length; }
      set
      {
        // The final true argument is passed to every setter here; the callback raises change
        // notification only through SetValue.
        SetValue(length, value, e =>
        {
          length = e;
          OnPropertyChanged(nameof(Length), PropertyModifications.Field);
        }, nameof(Length), true);
      }
    }

    [GalriVo.Base.Attributes.EnumByteParameterType(Name = nameof(Properties.Resources.StlFileWriterOptions_FileFormat)
        , ResourceType = typeof(Properties.Resources)
        , EnumType = typeof(StlFileFormat))]
    [DataMember]
    public StlFileFormat FileFormat
    {
      get { return fileFormat; }
      set
      {
        SetValue(fileFormat, value, e =>
        {
          fileFormat = e;
          OnPropertyChanged(nameof(FileFormat), PropertyModifications.Field);
        }, nameof(FileFormat), true);
      }
    }

    [GalriVo.Base.Attributes.BooleanParameterType(Name = nameof(Properties.Resources.StlFileWriterOptions_OnlyVisibleElements)
        , ResourceType = typeof(Properties.Resources))]
    [DataMember]
    public bool OnlyVisibleElements
    {
      get { return onlyVisibleElements; }
      set
      {
        SetValue(onlyVisibleElements, value, b =>
        {
          onlyVisibleElements = b;
          OnPropertyChanged(nameof(OnlyVisibleElements), PropertyModifications.Field);
        }, nameof(OnlyVisibleElements), true);
      }
    }

    #endregion //Public Properties

    #region Constructors

    public StlFileWriterOptions()
      : base()
    {
      length = default(Length);
      // Binary is the default format, matching the fallback in StlFile.Write.
      fileFormat = StlFileFormat.Binary;
      onlyVisibleElements = false;
    }

    /// <summary>
    /// Private, so it is reached only through GetInstanciateWithReaderKnownObjectDelegate.
    /// base(inReader) consumes the base fields before these three, and the literal "Length" key is
    /// the same string nameof(Length) gives in WriteRaw.
    /// </summary>
    private StlFileWriterOptions(IReader inReader)
      : base(inReader)
    {
      // Field order must match WriteRaw: Length, FileFormat, then OnlyVisibleElements.
      length = (Length)inReader.ReadEnumAsByte("Length");
      fileFormat = (StlFileFormat)inReader.ReadEnumAsByte(nameof(FileFormat));
      onlyVisibleElements = inReader.ReadBool(nameof(OnlyVisibleElements));
    }

    #endregion //Constructors

    #region Copy Constructors

    /// <summary>
    /// Passes null CopyingInfos; Clone uses this overload, while Copy forwards its infos to the
    /// next one.
    /// </summary>
    public StlFileWriterOptions(StlFileWriterOptions inStlFileWriterOptions) : this(inStlFileWriterOptions, null)
    {
    }

    /// <summary>
    /// Fields are copied directly rather than through the setters, so building the copy raises no
    /// change notifications.
    /// </summary>
    public StlFileWriterOptions(StlFileWriterOptions inStlFileWriterOptions, CopyingInfos inInfos)
      : base(inStlFileWriterOptions, inInfos)
    {
      length = inStlFileWriterOptions.length;
      fileFormat = inStlFileWriterOptions.fileFormat;
      onlyVisibleElements = inStlFileWriterOptions.onlyVisibleElements;
    }
    #endregion //Copy Constructors

    #region IEditable

    #region Properties

    public override string Title => Properties.Resources.StlFileWriterOptions_Title;

    public override string Descr => Properties.Resources.StlFileWriterOptions_Descr;

    protected override string GetImageResourceName()
    {
      return "GalriVo.Base.Images.stlfile.writer.options";
    }

    #endregion //Properties

    #region Methods

    // ReSharper disable once BaseObjectEqualsIsObjectEquals
    public override bool Equals(object obj)
    {
      // Null or any other type returns false; a matching type goes to the typed Equals.
      if (!(obj is StlFileWriterOptions other))
        return false;
      return Equals(other);
    }

    public override int GetHashCode()
    {
      // Hash code is reference-based while Equals compares values, so equal instances may hash
      // differently; avoid using these as dictionary keys by value.
      return RuntimeHelpers.GetHashCode(this);
    }

    #endregion //Methods
    #endregion //IEditable

    #region Public Methods

    /// <summary>
    /// Only Length is set on the new configuration; its other members keep whatever the
    /// UnitsConfiguration constructor gives them.
    /// </summary>
    public UnitsConfiguration GetUnitsConfiguration()
    {
      return new UnitsConfiguration
      {
        Length = this.length
      };
    }

    #endregion //Public Methods

    #region IViewable Members

    public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
    {
      // The context and creation options are ignored; the view model edits this instance directly.
      return new EditableViewModel<StlFileWriterOptions>(this);
    }

    #endregion IViewable Members

    #region IEquatable<StlFileWriterOptions> Members

    public bool Equals(StlFileWriterOptions other)
    {
      // The three fields are compared before the base, so the base comparison runs only when all
      // of them match.
      if (other is null)
        return false;
      if (length != other.length)
        return false;
      if (fileFormat != other.fileFormat)
        return false;
      if (onlyVisibleElements != other.onlyVisibleElements)
        return false;

      return base.Equals(other);
    }

    /// <summary>
    /// Assigns through the properties so each real change raises its notification; returns true if
    /// this object or its base was modified.
    /// </summary>
    public override bool Equalise(object inOther)
    {
      // An argument of another type returns false and leaves this object untouched.
      if (!(inOther is StlFileWriterOptions other))
        return false;

      bool modified = false;
      if (length != other.length)
      {
        this.Length = other.length;
        modified = true;
      }
      if (fileFormat != other.fileFormat)
      {
        this.FileFormat = other.fileFormat;
        modified = true;
      }
      if (onlyVisibleElements != other.onlyVisibleElements)
      {
        this.OnlyVisibleElements = other.onlyVisibleElements;
        modified = true;
      }

      // The base is equalised even when a field already changed, and |= keeps an earlier true.
      // Example: all three fields equal but the base differs gives false | true = true.
      modified |= base.Equalise(other);

      return modified;
    }

    #endregion IEquatable<StlFileWriterOptions> Members

    #region ISerializable Members

    [Preserve]
    private static IEnumerable<Type> GetKnownType()
    {
      // Known types come from the application-wide factory, so DataContract serialization needs
      // ApplicationContext.Current to be set.
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    public override Guid GetTypeIdentifier()
    {
      return TypeIdentifier;
    }

    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
      // Creates an instance with constructor defaults: Binary format and the flag off.
      return () => new StlFileWriterOptions();
    }

    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      return reader => new StlFileWriterOptions(reader);
    }

    public override Type[] GetKnownTypes()
    {
      return new[] { typeof(StlFileWriterOptions) };
    }

    #endregion ISerializable Members

    #region Clone

    public override object Clone()
    {
      // Same result as Copy(null).
      return new StlFileWriterOptions(this);
    }

    public override object Copy(CopyingInfos inInfos)
    {
      return new StlFileWriterOptions(this, inInfos);
    }

    #endregion //Clone

    #region Serializers

    protected override long WriteRaw(IWriter inWriter)
    {
      // Base fields are written first; the result adds up the values returned by each writer call.
      long result = base.WriteRaw(inWriter);

      // Enums are stored as single bytes, so their values must stay within 0..255 and keep their
      // numbers for saved data to stay valid.
      result += inWriter.WriteEnumAsByte<Length>(nameof(Length), (byte)this.length);
      result += inWriter.WriteEnumAsByte<StlFileFormat>(nameof(FileFormat), (byte)this.fileFormat);
      result += inWriter.WriteBool(nameof(OnlyVisibleElements), this.onlyVisibleElements);

      return result;
    }

    protected override void ReadRaw(IReader inReader)
    {
      // Fields are assigned directly, not through the setters, so loading raises no change
      // notifications; the read order must match WriteRaw.
      base.ReadRaw(inReader);
      this.length = (Length)inReader.ReadEnumAsByte(nameof(Length));
      this.fileFormat = (StlFileFormat)inReader.ReadEnumAsByte(nameof(FileFormat));
      this.onlyVisibleElements = inReader.ReadBool(nameof(OnlyVisibleElements));
    }
    #endregion //Serializers
  }
}
