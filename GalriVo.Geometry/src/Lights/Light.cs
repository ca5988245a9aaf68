/*
 * Base for all lights: a positionable scene object with a color and an intensity and no spatial
 * extent. Each property has an undoable setter that raises a change notification (Appearance for
 * color, Lighting for intensity) and a Raw setter that only assigns the field. Serialization
 * writes the base data, then Color, then Intensity, and both the reader constructor and ReadRaw
 * read them back under the same names. Equality and similarity compare color exactly and intensity
 * within tolerance before deferring to the base.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

using GalriVo.Geometry.Layers;
using GalriVo.Geometry.Scenes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Geometry;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Actions;
using GalriVo.Base.Context;
using GalriVo.Geometry.Properties;
using GalriVo.Base.Types;
using GalriVo.Geometry.Providers;
using GalriVo.Base.Attributes;

namespace GalriVo.Geometry.Lights;

[DataContract]
[KnownType("GetKnownType")]
public abstract class Light : PositionableSceneObject, ILight {
  private Color color;
  private double intensity;

  public static string LocalizedClassName { get { return Resources.Light_Light; } }
  protected override string GetLocalizedName() {
    return LocalizedClassName;
  }
  protected override string GetImageResourceName() {
    return "GalriVo.Geometry.Images.light";
  }
  protected override Assembly GetResourceAssembly() {
    // Uses the runtime type, so for a subclass this is the subclass's assembly, which need not be
    // Light's.
    return GetType().GetTypeInfo().Assembly;
  }

  [ColorParameterType(Name = "Light_Color", ResourceType = typeof(Resources))]
  [DataMember]
  public Color Color {
    get {
      return color;
    }
    set {
      SetColor(value, true);
    }
  }
  /// <summary>
  /// Passes the old value, the new value and an apply callback to a helper. The callback stores the
  /// field and raises Color with PropertyModifications.Appearance.
  /// </summary>
  public void SetColor(Color inValue, bool inManageUndoRedo) {
    SetColor(color, inValue, v => {
      color = v;
      OnPropertyChanged(nameof(Color), PropertyModifications.Appearance);
    }, nameof(Color), inManageUndoRedo);
	}
  /// <summary>
  /// No undo entry and no notification; DefaultSunlight's constructor uses this to set its preset
  /// color.
  /// </summary>
  public void SetColorRaw(Color inValue) {
    color = inValue;
  }
  [BasicNumericParameterType(Name = "Light_Intensity", ResourceType = typeof(Resources), Prompt = "Light_Intensity_Prompt")]
  [DataMember]
  public double Intensity {
    get {
      return intensity;
    }
    set {
      SetIntensity(value, true);
    }
  }
  public void SetIntensity(double inValue, bool inManageUndoRedo) {
    this.SetDouble(intensity, inValue, v => {
      intensity = v;
      OnPropertyChanged(nameof(Intensity), PropertyModifications.Lighting);
    }, nameof(Intensity), inManageUndoRedo);
	}
  public void SetIntensityRaw(double inValue) {
    intensity = inValue;
  }

  #region Constructors

  protected Light() {
    color = Color.White;
    intensity = 1;
  }

  /// <summary>
  /// Lets a subclass fix its own identifier, as DefaultSunlight does, while keeping the white color
  /// and intensity 1 defaults.
  /// </summary>
  protected internal Light(Guid inIdentifier)
    : base(inIdentifier) {
    color = Color.White;
    intensity = 1;
  }

  protected Light(FrameRef inFrame, Color inColor)
    : base(inFrame) {
    color = inColor;
    intensity = 1;
  }

  #endregion

  protected Light(IReader inReader)
    : base(inReader) {
    color = inReader.ReadReadable<Color>(nameof(Color));
    intensity = inReader.ReadDouble(nameof(Intensity));
  }
  protected Light(Light inLight, CopyingInfos inInfos)
    : base(inLight, inInfos) {
    // A new Color is built from the source, so the copy does not share the source's color object;
    // a null color stays null.
    color = inLight.color is not null ? new Color(inLight.color) : null!;
    intensity = inLight.intensity;
  }

  public override bool Equals(object? obj) {
    return Equals(obj as Light);
  }
  public override Range3D ComputeBox() {
    // A light has no extent, so both box computations return an empty range.
    return Range3D.Empty;
  }
  public override Range3D ComputeOrientedBox(Frame inFrame) {
    return Range3D.Empty;
  }

  public override bool IsSimilar(object? inOther) {
    Light? lOther = inOther as Light;
    if (lOther is null) return false;
    if (!Equals(color, lOther.color)) return false;
    if (!intensity.EqualsWithTol(lOther.intensity)) return false;
    return base.IsSimilar(lOther);
  }
  public bool Equals(Light? other) {
    if (other is null) return false;
    // The static object.Equals handles a null color on either side before calling Color's own
    // Equals.
    if (!Equals(color, other.color)) return false;
    if (!intensity.EqualsWithTol(other.intensity)) return false;
    return base.Equals(other);
  }
  public override bool Equalise(object? inOther) {
    Light? lOther = inOther as Light;
    if (lOther is null) return false;
    // Assigns through the public properties, so each change goes through the undoable setter and
    // raises its notification.
    bool lResult = false;
    if (!Equals(color, lOther.color)) {
      Color = lOther.color;
      lResult = true;
    }
    if (!intensity.EqualsWithTol(lOther.intensity)) {
      Intensity = lOther.intensity;
      lResult = true;
    }
    // base.Equalise sits on the left of || so it always runs. With lResult first, a true result
    // would skip equalising the base state.
    return base.Equalise(inOther) || lResult;
  }
  [Preserve]
  private static IEnumerable<Type> GetKnownType() {
    return ApplicationContext.Current.KnownObjectFactory.GetAll();
  }

  public override Type[] GetKnownTypes() {
    return [typeof(Light)];
  }

  /// <summary>
  /// Returns the sum of the values reported by the base and the two field writes. The field order
  /// must match ReadRaw and the reader constructor.
  /// </summary>
  protected override long WriteRaw(IWriter inWriter) {
    long lResult = base.WriteRaw(inWriter);
    lResult += inWriter.WriteWritable(nameof(Color), color);
    lResult += inWriter.WriteDouble(nameof(Intensity), intensity);
    return lResult;
  }

  protected override void ReadRaw(IReader inReader) {
    base.ReadRaw(inReader);
    color = inReader.ReadReadable<Color>(nameof(Color));
    intensity = inReader.ReadDouble(nameof(Intensity));
  }
}
