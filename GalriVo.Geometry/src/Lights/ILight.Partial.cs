/*
 * AmbientLight is a concrete Light that adds no state of its own, since color and intensity live
 * in Light. Every comparison, equalising or copy step narrows the other object to AmbientLight and
 * then defers to Light. The type identifier, the parameterless and reader-based factory delegates
 * and the known-type list let the serialization layer recreate it. Clone and Copy build new
 * instances through the copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

using GalriVo.Geometry.Scenes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using GalriVo.Base.Editables;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Lights;

[DebuggerDisplay("AmbientLight Color={Color}")]
[DataContract]
[KnownType("GetKnownType")]
public class AmbientLight : Light, IEquatable<AmbientLight> {
  public AmbientLight() { }
  /// <summary>
  /// Sets the frame and color; intensity keeps Light's default of 1.
  /// </summary>
  public AmbientLight(FrameRef inFrame, Base.Geometry.Color inColor)
    : base(inFrame, inColor) {
  }
  protected AmbientLight(IReader inReader)
    : base(inReader) {
  }

  /// <summary>
  /// Passes null copying infos, so Clone goes through the same base copy path as Copy.
  /// </summary>
  public AmbientLight(AmbientLight inAmbientLight)
    : this(inAmbientLight, null) {
  }
  public AmbientLight(AmbientLight inAmbientLight, CopyingInfos? inInfos)
    : base(inAmbientLight, inInfos) {
  }
  public override bool Equals(object? obj) {
    return Equals(obj as AmbientLight);
  }

  /// <summary>
  /// The as cast also accepts subclasses of AmbientLight; any other object is never similar.
  /// </summary>
  public override bool IsSimilar(object? inOther) {
    AmbientLight? lOther = inOther as AmbientLight;
    if (lOther is null) return false;
    return base.IsSimilar(lOther);
  }
  public bool Equals(AmbientLight? other) {
    if (other is null) return false;
    return base.Equals(other);
  }
  public override bool Equalise(object? inOther) {
    AmbientLight? lOther = inOther as AmbientLight;
    if (lOther is null) return false;
    return base.Equalise(inOther);
  }
  [Preserve]
  private static IEnumerable<Type> GetKnownType() {
    return ApplicationContext.Current.KnownObjectFactory.GetAll();
  }
  private static readonly Guid TypeIdentifier = new Guid("841C84A5-2C16-46D9-8991-A31356BCCA84");
  public override Guid GetTypeIdentifier() {
    return TypeIdentifier;
  }

  public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
    return () => new AmbientLight();
  }
  public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
    return (reader) => new AmbientLight(reader);
  }
  public override Type[] GetKnownTypes() {
    return [typeof(AmbientLight)];
  }
  public override object Clone() {
    return new AmbientLight(this);
  }
  public override object Copy(CopyingInfos inInfos) {
    return new AmbientLight(this, inInfos);
  }
}
