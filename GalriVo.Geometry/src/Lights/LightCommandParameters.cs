/*
 * Carries the light that a light command acts on, set by the constructor, the Light property or
 * FillParameter.
 */
using GalriVo.Base.Commands;

namespace GalriVo.Geometry.Lights;

public class LightCommandParameters : CommandParameters {
  public LightCommandParameters() {
    light = null;
  }
  public LightCommandParameters(ILight? inLight)
    : base(inLight) {
    light = inLight;
  }

  private ILight? light;
  public ILight? Light {
    get {
      return light;
    }
    set {
      light = value;
    }
  }

  /// <summary>
  /// A parameter that is not an ILight sets the light to null before the base fills its own part.
  /// </summary>
  public override bool FillParameter(object? inParameter) {
    light = inParameter as ILight;
    return base.FillParameter(inParameter);
  }
}
