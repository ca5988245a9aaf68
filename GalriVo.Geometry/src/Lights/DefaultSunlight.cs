/*
 * Defines the scene's built-in sun. It is a directional light that always carries the fixed
 * DefaultSunlightIdentifier, starts with a hard-coded frame, color and intensity of 1, and can be
 * edited but not deleted. Equality, similarity and equalising first require the other object to be
 * a DefaultSunlight and then defer to the base checks. Its type identifier and two factory
 * delegates let the known-object factory create it either as the preset sun or from a reader. The
 * localized class name serves as its name, title, description and tree text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Geometry.Properties;
using GalriVo.Base.Types;
using GalriVo.Base.Attributes;

namespace GalriVo.Geometry.Lights;

[DebuggerDisplay("DefaultSunlight Color={Color}")]
[DataContract]
[KnownType("GetKnownType")]
public sealed class DefaultSunlight : DirectionalLight, IEquatable<DefaultSunlight> {
  /// <summary>
  /// Public so other code can refer to the sun by identity; every instance built by the
  /// parameterless constructor carries this same identifier.
  /// </summary>
  public static readonly Guid DefaultSunlightIdentifier = new Guid("4EAC90FD-7430-4656-92B3-260BADAB9AB4");
  /// <summary>
  /// Separate from DefaultSunlightIdentifier: this value names the type for the factory, while the
  /// other names the object.
  /// </summary>
  private static readonly Guid TypeIdentifier = new Guid("493C0458-CB7A-45E8-9E41-BD5315E81392");

  /// <summary>
  /// Internal, so the preset is built inside this assembly or through the factory delegate. The
  /// color and intensity Raw setters only assign fields, so these presets record no undo step and
  /// raise no notification.
  /// </summary>
  internal DefaultSunlight()
    : base(DefaultSunlightIdentifier) {
    BasicFrameRef lBasicFrameRef = new BasicFrameRef(
        new Frame(
          new Point(1.67001119767926, -0.96418141452981, 2.29813332935693),
          new UnitVector(-0.630197271758911, -0.776435057598268, 0),
          new UnitVector(-0.597857404700357, 0.485253855626352, 0.638040139211252),
          new UnitVector(-0.556670399226419, 0.32139380484327, -0.766044443118978)
          )
      );
    SetFrameRaw(lBasicFrameRef);
    SetColorRaw(new Color(0xFF, 0xF4, 0xd6, 0xFF));
    SetIntensityRaw(1);
  }

  /// <summary>
  /// Reader path: Light's reader constructor restores color and intensity from the stream, so the
  /// preset values of the other constructor are not applied here.
  /// </summary>
  private DefaultSunlight(IReader inReader)
    : base(inReader) {
  }
  public override bool Equals(object? obj) {
    return Equals(obj as DefaultSunlight);
  }
  public override bool CanEdit() {
    return true;
  }
  /// <summary>
  /// Returning false makes any command that checks CanDelete refuse this light.
  /// </summary>
  public override bool CanDelete() {
    return false;
  }
  public override bool IsSimilar(object? inOther) {
    DefaultSunlight? lOther = inOther as DefaultSunlight;
    if (lOther is null) return false;
    return base.IsSimilar(lOther);
  }
  public bool Equals(DefaultSunlight? other) {
    if (other is null) return false;
    return base.Equals(other);
  }
  /// <summary>
  /// Only another DefaultSunlight is equalised; any other object returns false and changes nothing.
  /// </summary>
  public override bool Equalise(object? inOther) {
    DefaultSunlight? lOther = inOther as DefaultSunlight;
    if (lOther is null) return false;
    return base.Equalise(inOther);
  }

  public static string LocalizedClassName { get { return Resources.DefaultSunlight; } }
  protected override string GetLocalizedName() {
    return LocalizedClassName;
  }

  public override string GetDescription() {
    return LocalizedClassName;
  }

  public override string GetTitle() {
    return LocalizedClassName;
  }

  public override string GetTreeText() {
    return LocalizedClassName;
  }

  [Preserve]
  private static IEnumerable<Type> GetKnownType() {
    return ApplicationContext.Current.KnownObjectFactory.GetAll();
  }

  public override Guid GetTypeIdentifier() {
    return TypeIdentifier;
  }

  public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
    return () => new DefaultSunlight();
  }

  public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
    return reader => new DefaultSunlight(reader);
  }

  public override Type[] GetKnownTypes() {
    return [typeof(DefaultSunlight)];
  }

  public override object Clone() {
    return new DirectionalLight(this);
  }

}
