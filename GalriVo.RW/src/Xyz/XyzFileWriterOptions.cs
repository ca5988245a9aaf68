/*
 * Holds the settings for writing an .xyz file, which consist of a single length unit, and plugs
 * them into the options framework. The unit travels through DataContract serialization, the binary
 * WriteRaw/ReadRaw pair with the private reader constructor, the copy constructors and Equalise.
 * The setter goes through SetValue with a delegate that stores the field and raises
 * OnPropertyChanged, and GetUnitsConfiguration wraps the unit in a UnitsConfiguration.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Options;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.RW.Properties;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.RW.Xyz;

[DataContract]
[KnownType(nameof(GetKnownType))]
public sealed class XyzFileWriterOptions : Options, IEquatable<XyzFileWriterOptions>
{
    #region Static Members

    /// <summary>
    /// The KnownType attribute calls this by name during DataContract serialization; it returns all
    /// types in the application's known object factory.
    /// </summary>
    [Preserve] // Do not delete !!! Used by GetKnownType
    private static IEnumerable<Type> GetKnownType()
    {
        return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    /// <summary>
    /// Fixed identifier for this class, returned by GetTypeIdentifier.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("A58CA0D8-D9D0-4BFF-8017-30E941682591");

    #endregion

    #region Private Fields

    private Length length;

    #endregion

    #region Public Properties

    /// <summary>
    /// Units of length. Stored as Byte.
    /// </summary>
    [EnumByteParameterType(Name = "XyzFileWriterOptions_Length", ResourceType = typeof(Resources), EnumType = typeof(Length))]
    [DataMember]
    public Length Length
    {
        get => length;
        set => this.SetValue(length, value, delegate(Length l) { length = l; OnPropertyChanged(nameof(Length), Base.Editables.PropertyModifications.Include); }, nameof(Length));
    }

    #endregion

    #region Constructors

    public XyzFileWriterOptions()
    {
        // Meter is the default unit for new instances.
        length = Length.Meter;
    }

    private XyzFileWriterOptions(IReader inReader) : base(inReader)
    {
        
        // The base constructor reads the inherited data first; this class adds only the length
        // unit, stored as one byte.
        length = (Length)inReader.ReadEnumAsByte("Length");
       
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    public XyzFileWriterOptions(XyzFileWriterOptions inXyzFileWriterOptions)
        : this(inXyzFileWriterOptions, null)
    {
    }

    /// <summary>
    /// Copy constructor adapted for copy context.
    /// </summary>
    public XyzFileWriterOptions(XyzFileWriterOptions inXyzFileWriterOptions, CopyingInfos? inInfos)
        : base(inXyzFileWriterOptions, inInfos)
    {
        // Copied straight into the field, so no change notification is raised.
        length = inXyzFileWriterOptions.length;
    }

    #endregion

    #region Overrides of Editable

    public override string Title => Resources.XyzFileWriterOptions_Title;
    public override string Descr => Resources.XyzFileWriterOptions_Descr;

    protected override string GetImageResourceName()
    {
        return "GalriVo.Base.Images.xyzfile.writer.options";
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as XyzFileWriterOptions);
    }

    public override int GetHashCode()
    {
        // The hash is based on identity and does not depend on Length.
        return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }


    #endregion

    #region Public methods

    public UnitsConfiguration GetUnitsConfiguration()
    {
        return new UnitsConfiguration
               {
                   Length = Length
               };
    }

    #endregion

    #region Overrides of Options

    public override IViewModel CreateViewModel(ICommandContext? inContext, ViewModelCreationOptions inOptions)
    {
        return new EditableViewModel<XyzFileWriterOptions>(this);
    }

    #endregion

    #region IEquatable<XyzFileWriterOptions>


    /// <summary>
    /// Two instances are equal when the other is non-null, has the same Length, and base.Equals
    /// agrees.
    /// </summary>
    public bool Equals(XyzFileWriterOptions? other)
    {
        if (other is null)
            return false;

        if (length != other.length)
            return false;

        return base.Equals(other);
    }

    #endregion

    #region Overrides of EquatableObject

    /// <summary>
    /// Sets Length through the property setter when it differs, then equalises the base. Returns
    /// true if either step changed something, and false for any other type.
    /// </summary>
    public override bool Equalise(object? inOther)
    {
        if (inOther is not XyzFileWriterOptions other)
            return false;

        bool hasChanged = false;

        if (length != other.length)
        {
            Length = other.length;
            hasChanged = true;
        }

        hasChanged |= base.Equalise(other);

        return hasChanged;
    }

    #endregion

    #region Overrides of Options

    public override Guid GetTypeIdentifier()
    {
        return TypeIdentifier;
    }

    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
        return () => new XyzFileWriterOptions();
    }

    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
        // Rebuilds an instance from binary data through the private reader constructor.
        return reader => new XyzFileWriterOptions(reader);
    }

    public override Type[] GetKnownTypes()
    {
        return new[] { typeof(XyzFileWriterOptions) };
    }

    #endregion

    #region Overrides of Copiable

    public override object Clone()
    {
        return new XyzFileWriterOptions(this);
    }

    public override object Copy(CopyingInfos inInfos)
    {
        return new XyzFileWriterOptions(this, inInfos);
    }

    #endregion

    #region Overrides of Serializable

    protected override long WriteRaw(IWriter inWriter)
    {
        // The base data comes first, then Length as a single byte; ReadRaw and the reader
        // constructor read in this same order.
        long bytes = base.WriteRaw(inWriter);
        // Write the Length
        bytes += inWriter.WriteEnumAsByte<Length>("Length",(byte) length);

        return bytes;
    }

    protected override void ReadRaw(IReader inReader)
    {
        base.ReadRaw(inReader);

        // Unlike the reader options, there is no version check: after the base data, the layout is
        // always one byte.
        length =(Length) inReader.ReadEnumAsByte("Length");
    }

    #endregion
}
