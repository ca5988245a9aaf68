/*
 * Holds one boolean reader option, ShapesAsSurfaces, on top of the base Options state, and carries
 * it through each way state is created or moved. Default construction sets it to false, the
 * private reader constructor and ReadRaw read it, the copy constructors copy it, and WriteRaw
 * writes it after the base data. Equals compares it before deferring to the base. Equalise pulls
 * it from another instance through the property setter. The known-object members supply a fixed
 * type identifier and factory delegates, so a serializer can build an instance either empty or
 * from a reader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Options;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.RW.Catia3dXml
{
  /// <summary>
  /// Options for Catia 3dxml file reader.
  /// </summary>
  [DataContract]
  [KnownType("GetKnownType")]
  public sealed class Catia3dXmlFileReaderOptions : Options, IEquatable<Catia3dXmlFileReaderOptions>
  {
    #region Attributes
    private bool shapesAsSurfaces;
    #endregion

    #region PropertyBags
    [BooleanParameterType(Name = "Catia3dXmlFileReaderOptions_ShapesAsSurfaces", ResourceType = typeof(Properties.Resources))]
    [DataMember] public bool ShapesAsSurfaces { 
      get => shapesAsSurfaces; 
      // The field is only assigned inside the callback handed to SetValue, which also raises a
      // StateChanged notification for this property.
      set => SetValue(shapesAsSurfaces, value, b =>
      {
        shapesAsSurfaces = b;
        OnPropertyChanged(nameof(ShapesAsSurfaces), Base.Editables.PropertyModifications.StateChanged);
      }, nameof(ShapesAsSurfaces), true);
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Default constructor.
    /// </summary>
    public Catia3dXmlFileReaderOptions():base()
    {
      shapesAsSurfaces = false;
    }

    /// <summary>
    /// Private constructor.
    /// </summary>
    /// <param name="inReader">The reader.</param>
    private Catia3dXmlFileReaderOptions(IReader inReader) :
      base(inReader)
    {
      // Reads under the same nameof key that WriteRaw writes, so renaming the property changes the
      // stored key in both places.
      this.shapesAsSurfaces = inReader.ReadBool(nameof(ShapesAsSurfaces));
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="inCatia3dXmlFileReaderOptions">The options to copy.</param>
    public Catia3dXmlFileReaderOptions(Catia3dXmlFileReaderOptions inCatia3dXmlFileReaderOptions) :
      this(inCatia3dXmlFileReaderOptions, null)
    {
    }

    /// <summary>
    /// Copy constructor with copying informations.
    /// </summary>
    /// <param name="inCatia3dXmlFileReaderOptions">The options to copy.</param>
    /// <param name="inInfos">The copying infos to use.</param>
    public Catia3dXmlFileReaderOptions(Catia3dXmlFileReaderOptions inCatia3dXmlFileReaderOptions, CopyingInfos inInfos) :
      base(inCatia3dXmlFileReaderOptions, inInfos)
    {
      // Copies the field directly rather than through the property, so no change notification is
      // raised while constructing.
      this.shapesAsSurfaces = inCatia3dXmlFileReaderOptions.shapesAsSurfaces;
    }
    #endregion

    #region Properties
    /// <inheritdoc/>
    override public string Title { get => Properties.Resources.Catia3dXmlFileReaderOptions_Title; }

    /// <inheritdoc/>
    override public string Descr { get => Properties.Resources.Catia3dXmlFileReaderOptions_Descr; }
    #endregion

    #region Methods
    /// <inheritdoc/>
    protected override string GetImageResourceName() => @"GalriVo.Base.Images.3dxmlfile.reader.options";

    /// <inheritdoc/>
    override public bool Equals(object obj)
    {
      // A null argument or one of another type fails the pattern test and returns false.
      if (!(obj is Catia3dXmlFileReaderOptions item)) { return false; }

      return Equals(item);
    }
    /// <inheritdoc/>
    override public int GetHashCode() => RuntimeHelpers.GetHashCode(this);

    /// <inheritdoc/>
    override public IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions) =>
      new EditableViewModel<Catia3dXmlFileReaderOptions>(this);

    /// <inheritdoc/>
    public bool Equals(Catia3dXmlFileReaderOptions other)
    {
      if (other is null) { return false; }

      // The local field is compared first; base state is compared only when it matches.
      if (this.shapesAsSurfaces != other.shapesAsSurfaces) { return false; }

      return base.Equals(other);
    }
    public override bool Equalise(object inOther)
    {
      // Another type gives false and leaves this instance untouched.
      if (!(inOther is Catia3dXmlFileReaderOptions other)) { return false; }

      var hasChanged = false;

      if(this.shapesAsSurfaces != other.shapesAsSurfaces)
      {
        // Assigns through the property rather than the field, so the SetValue path and its
        // notification run for the copied value.
        ShapesAsSurfaces = other.shapesAsSurfaces;
        hasChanged = true;
      }

      // The non-short-circuit |= makes base.Equalise run even when the field already changed. For
      // example, a differing field and unchanged base state still return true.
      hasChanged |= base.Equalise(other);
      return hasChanged;
    }
    #endregion

    #region IKnownObject
    /// <summary>
    /// The method name must match the string in the KnownType attribute on the class.
    /// </summary>
    [Preserve]/*Do not remove, this function is used by reflection*/
    static private IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();
    /// <inheritdoc/>
    public override Guid GetTypeIdentifier() => TypeIdentifier;
    /// <inheritdoc/>
    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() =>
      delegate { return new Catia3dXmlFileReaderOptions(); };
    /// <inheritdoc/>
    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() =>
      delegate (IReader reader) { return new Catia3dXmlFileReaderOptions(reader); };

    /// <inheritdoc/>
    public override Type[] GetKnownTypes() => new Type[] { typeof(Catia3dXmlFileReaderOptions) };
    #endregion

    #region Private
    /// <summary>
    /// This fixed value is what GetTypeIdentifier returns for this type.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid(
      0x2f57db7a,
      0xe65c,
      0x43b2,
      0x83,
      0x4e,
      0xe3,
      0x51,
      0x3,
      0x25,
      0x91,
      0x6f);
    #endregion

    #region IRawObject
    public override object Clone()
    {
      // Goes through the copy constructor, which passes null copying infos to the base.
      return new Catia3dXmlFileReaderOptions(this);
    }
    public override object Copy(CopyingInfos inInfos)
    {
      return new Catia3dXmlFileReaderOptions(this, inInfos);
    }

    protected override long WriteRaw(IWriter inWriter)
    {
      // Base data is written first, and ReadRaw reads in the same order, so the two methods must
      // stay symmetric.
      var writtenCount = base.WriteRaw(inWriter);

      // The returned count is the base count plus whatever WriteBool reports for this one value.
      writtenCount += inWriter.WriteBool(nameof(ShapesAsSurfaces), shapesAsSurfaces);

      return writtenCount;
    }
    protected override void ReadRaw(IReader inReader)
    {
      base.ReadRaw(inReader);
      shapesAsSurfaces = inReader.ReadBool(nameof(ShapesAsSurfaces));
    }
    #endregion
  }
}
