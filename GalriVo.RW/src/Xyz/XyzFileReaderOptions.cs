/*
 * Holds the editable settings for reading an .xyz file: a length unit, a flag to limit point
 * density and a maximum density. These values travel along paths that must stay in step:
 * DataContract serialization of the [DataMember] properties, the binary IWriter/IReader path in
 * WriteRaw, ReadRaw and the private reader constructor, and copying through the copy constructors
 * and Equalise. Each setter goes through SetValue or SetVolume with a delegate that stores the
 * field and raises OnPropertyChanged. GetUnitsConfiguration wraps the unit in a
 * UnitsConfiguration.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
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

/// <summary>
/// Propriétés de lecture d'un fichier .xyz.
/// </summary>
[DataContract]
[KnownType(nameof(GetKnownType))]
public sealed class XyzFileReaderOptions : Options, IEquatable<XyzFileReaderOptions>
{
    #region Static Members

    /// <summary>
    /// The KnownType attribute names this method, so the serializer finds it by reflection. It
    /// returns every type registered in the application's known object factory.
    /// </summary>
    [Preserve] // Do not delete !!! Used by GetKnownType
    private static IEnumerable<Type> GetKnownType()
    {
        return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }
    /// <summary>
    /// Fixed identifier for this options class, returned by GetTypeIdentifier.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("835BEA81-4CD6-43F9-B538-B55C34A1BA3C");

    #endregion

    #region Private Fields

    private Length length;
    private bool limitDensity;
    private double maximumDensity;

    #endregion

    #region Public Properties

    /// <summary>
    /// Units of length. Stored as Byte.
    /// </summary>
    [EnumByteParameterType(Name = "XyzFileReaderOptions_Length", ResourceType = typeof(Resources), EnumType = typeof(Length))]
    [DataMember]
    public Length Length
    {
        get => length;
        // The field changes only inside the delegate passed to SetValue, which also raises the
        // change notification flagged as Include.
        set => this.SetValue(length, value, delegate(Length l) { length = l; OnPropertyChanged(nameof(Length), Base.Editables.PropertyModifications.Include); }, nameof(Length));
    }

    [BooleanParameterType(Name = "XyzFileReaderOptions_LimitDensity", ResourceType = typeof(Resources))]
    [DataMember]
    public bool LimitDensity
    {
        get => limitDensity;
        set => this.SetValue(limitDensity, value, delegate(bool b) { limitDensity = b; OnPropertyChanged(nameof(LimitDensity), Base.Editables.PropertyModifications.Include); }, nameof(LimitDensity));
    }

    [VolumeParameterType(Name = "XyzFileReaderOptions_MaximumDensity", ResourceType = typeof(Resources), Prompt = "XyzFileReaderOptions_MaximumDensity_Prompt")]
    [DataMember]
    public double MaximumDensity
    {
        get => maximumDensity;
        // Uses SetVolume rather than SetValue, and flags the change as Geometry instead of Include
        // like the other two properties.
        set => this.SetVolume(maximumDensity, value, delegate(Double d) { maximumDensity = d; OnPropertyChanged(nameof(MaximumDensity), Base.Editables.PropertyModifications.Geometry); }, nameof(MaximumDensity));
    }

    #endregion

    #region Constructors

    public XyzFileReaderOptions()
    {
        length= Length.Meter;
        limitDensity = false;
        // This 1e-6 default is also used for older binary data and for deserialized data that
        // holds zero.
        maximumDensity = 1e-6;
    }

    private XyzFileReaderOptions(IReader inReader) : base(inReader)
    {
       

        // The read order must match WriteRaw: the base constructor reads the base data, then
        // Length is read as one byte, then the two density fields.
        length = (Length)inReader.ReadEnumAsByte("Length");

        // Data from before format version 1.0.12 has no density fields, so nothing more is read
        // and the defaults apply. Otherwise the two values are read in the order WriteRaw wrote
        // them.
        if (inReader.FileVersion.IsBefore(1, 0, 12))
        {
            limitDensity = false;
            maximumDensity = 1E-6;
        }
        else
        {
            limitDensity = inReader.ReadBool("LimitDensity");
            maximumDensity = inReader.ReadDouble("MaximumDensity");
        }
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    public XyzFileReaderOptions(XyzFileReaderOptions inXyzFileReaderOptions)
        : this(inXyzFileReaderOptions, null)
    {
    }

    /// <summary>
    /// Copy constructor adapted for copy context.
    /// </summary>
    public XyzFileReaderOptions(XyzFileReaderOptions inXyzFileReaderOptions, CopyingInfos? inInfos)
        : base(inXyzFileReaderOptions, inInfos)
    {
        // The fields are copied directly, bypassing the setters, so no change notification is
        // raised during construction.
        length = inXyzFileReaderOptions.length;
        limitDensity= inXyzFileReaderOptions.limitDensity;
        maximumDensity= inXyzFileReaderOptions.maximumDensity;
    }

    #endregion

    #region Overrides of Editable

    public override string Title => Resources.XyzFileReaderOptions_Title;
    public override string Descr => Resources.XyzFileReaderOptions_Descr;

    protected override string GetImageResourceName()
    {
        return "GalriVo.Base.Images.xyzfile.reader.options";
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as XyzFileReaderOptions);
    }

    public override int GetHashCode()
    {
        // The hash depends on object identity, not on the fields that Equals compares.
        return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }

    protected override void OnDeserialized(StreamingContext inContext)
    {
        base.OnDeserialized(inContext);

        // After DataContract deserialization, a maximum density equal to zero under EqualsWithTol
        // is reset to 1e-6. This covers, for example, a member missing from the stored data, since
        // the field then keeps 0.
        if (maximumDensity.EqualsWithTol(0d))
            maximumDensity = 1e-6;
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
        return new EditableViewModel<XyzFileReaderOptions>(this);
    }

    #endregion

    #region IEquatable<XyzFileReaderOptions>

    /// <summary>
    /// Compares Length, LimitDensity and MaximumDensity (with a 1e-9 tolerance) first, and defers
    /// to base.Equals only when all three match.
    /// </summary>
    public bool Equals(XyzFileReaderOptions? other)
    {
        if (other is null)
            return false;

        if (length != other.length)
            return false;

        if (limitDensity != other.limitDensity)
            return false;

        if (!maximumDensity.EqualsWithTol(other.maximumDensity, 1e-9))
            return false;

        return base.Equals(other);
    }

    #endregion

    #region Overrides of EquatableObject

    /// <summary>
    /// Copies differing values from another XyzFileReaderOptions through the public setters, so
    /// each update goes through SetValue or SetVolume as an edit would. Returns true if any field
    /// here or in the base changed; any other type returns false and changes nothing.
    /// </summary>
    public override bool Equalise(object? inOther)
    {
        if (inOther is not XyzFileReaderOptions other)
            return false;

        bool hasChanged = false;

        if (length != other.length)
        {
            Length = other.length;
            hasChanged = true;
        }

        if (limitDensity != other.limitDensity)
        {
            LimitDensity = other.limitDensity;
            hasChanged = true;
        }

        if (!maximumDensity.EqualsWithTol(other.maximumDensity, 1e-9))
        {
            MaximumDensity = other.maximumDensity;
            hasChanged = true;
        }

        // The base is always equalised, even when a field here already changed, and the |= keeps
        // an earlier true.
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
        return () => new XyzFileReaderOptions();
    }

    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
        // Rebuilds an instance from binary data through the private reader constructor.
        return reader => new XyzFileReaderOptions(reader);
    }

    public override Type[] GetKnownTypes()
    {
        return new[] { typeof(XyzFileReaderOptions) };
    }

    #endregion

    #region Overrides of Copiable

    public override object Clone()
    {
        return new XyzFileReaderOptions(this);
    }

    public override object Copy(CopyingInfos inInfos)
    {
        return new XyzFileReaderOptions(this, inInfos);
    }

    #endregion

    #region Overrides of Serializable

    protected override long WriteRaw(IWriter inWriter)
    {
        // The base data is written first, and the returned byte count adds the base to the three
        // fields written after it.
        long bytes = base.WriteRaw(inWriter);
        // Write the Length
        bytes += inWriter.WriteEnumAsByte<Length>("Length", (byte)length);

        bytes += inWriter.WriteBool("LimitDensity", limitDensity);
        bytes += inWriter.WriteDouble("MaximumDensity", maximumDensity);

        return bytes;
    }

    protected override void ReadRaw(IReader inReader)
    {
        base.ReadRaw(inReader);

        length =(Length) inReader.ReadEnumAsByte("Length");

        // Uses the same version rule as the reader constructor, so both paths read the same
        // layout.
        if (inReader.FileVersion.IsBefore(1, 0, 12))
        {
            limitDensity = false;
            maximumDensity = 1E-6;
        }
        else
        {
            limitDensity = inReader.ReadBool("LimitDensity");
            maximumDensity = inReader.ReadDouble("MaximumDensity");
        }
    }

    #endregion
}
