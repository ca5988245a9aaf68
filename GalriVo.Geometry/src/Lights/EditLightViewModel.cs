/*
 * Lets a user place a light on a sphere of radius 3 built on Frame.OXYZ, using latitude and
 * longitude instead of editing its frame directly. The constructor and every Frame change on the
 * light project the light's origin onto the sphere to refresh both angles. Setting an angle
 * rebuilds the whole frame from both angles and writes it back, with or without undo. The Raw
 * setters follow the same path but raise no notifications and record no undo.
 */
using System;

using GalriVo.Geometry;
using GalriVo.Geometry.Surfaces;
using GalriVo.Geometry.Scenes;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Lights;

public sealed class EditLightViewModel<TLight> : EditableViewModel<TLight> where TLight : class, ILight {
  private readonly SphericalSurface sphere;
  private double latitude;
  private double longitude;

  public double Latitude {
    get {
      return latitude;
    }
    set {
      SetLatitude(value, true);
    }
  }
  public void SetLatitude(double inValue, bool inManageUndoRedo) {
    // Changes within tolerance are ignored, so re-sending the current value records no undo step
    // and raises no notification.
    if (latitude.EqualsWithTol(inValue)) return;
		latitude = inValue;
    SetLightFrame(inManageUndoRedo);
    OnPropertyChanged(nameof(Latitude));
		}
  public void SetLatitudeRaw(double inValue) {
    latitude = inValue;
    SetLightFrameRaw();
  }
  public double Longitude {
    get {
      return longitude;
    }
    set {
      SetLongitude(value, true);
    }
  }
  public void SetLongitude(double inValue, bool inManageUndoRedo) {
    if (longitude.EqualsWithTol(inValue)) return;
		longitude = inValue;
    SetLightFrame(inManageUndoRedo);
    OnPropertyChanged(nameof(Longitude));
		}
  public void SetLongitudeRaw(double inValue) {
    longitude = inValue;
    SetLightFrameRaw();
  }

  public EditLightViewModel(string inTitle, TLight inLight) : base(inTitle, inLight) {
    sphere = new SphericalSurface(true, new BasicFrameRef(Frame.OXYZ), 3);
    sphere.GetParameters(inLight.Frame.Po, out longitude, out latitude);
  }

  protected override void OnEditablePropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) {
    base.OnEditablePropertyChanged(sender, e);
    // Only Frame changes matter here. UpdateCoordinates compares with tolerance, so a frame whose
    // origin maps back to the current angles raises neither Latitude nor Longitude.
    if (string.Equals(e.PropertyName, nameof(IPositionableSceneObject.Frame), StringComparison.Ordinal)) {
      UpdateCoordinates();
      return;
    }
  }
  private void UpdateCoordinates() {
    if (sphere is null) return;
    if (editable is null) return;
    sphere.GetParameters(editable.Frame.Po, out double lLongitude, out double lLatitude);
    if (!latitude.EqualsWithTol(lLatitude)) {
      latitude = lLatitude;
      OnPropertyChanged(nameof(Latitude));
		}
		if (!longitude.EqualsWithTol(lLongitude)) {
      longitude = lLongitude;
      OnPropertyChanged(nameof(Longitude));
		}
	}
	/// <summary>
	/// The origin and Z axis come from the sphere's point and normal. The X axis is (0, -1, 0)
	/// rotated about Z by longitude in radians. Example: longitude 0 gives (0, -1, 0). For
	/// longitude π/2, cos is 0 and sin is 1, so x = 0·0 − (−1)·1 = 1 and y = −1·0 + 0·1 = 0, giving
	/// (1, 0, 0).
	/// </summary>
	private Frame ComputeFrame() {
    Point lLightPo = sphere.GetPoint(longitude, latitude);
    Vector lLightPz = sphere.GetNormal(longitude, latitude);
    double lX = 0;
    double lY = -1;
    double lZ = 0;
    double lRotatedX = lX * Math.Cos(longitude) - lY * Math.Sin(longitude);
    lY = lY * Math.Cos(longitude) + lX * Math.Sin(longitude);
    lX = lRotatedX;
    UnitVector lLightPx = new UnitVector(lX, lY, lZ);
    return new Frame(lLightPx, (UnitVector)lLightPz, lLightPo);
  }
  /// <summary>
  /// Edits the existing frame reference in place when it allows that; otherwise the light is given
  /// a new BasicFrameRef holding the computed frame.
  /// </summary>
  private void SetLightFrame(bool inManageUndoRedo) {
    Frame lNewFrame = ComputeFrame();
    if (editable.Frame.CanSetFr)
      editable.Frame.SetFr(lNewFrame, inManageUndoRedo);
    else
      editable.SetFrame(new BasicFrameRef(lNewFrame), inManageUndoRedo);
  }
  private void SetLightFrameRaw() {
    Frame lNewFrame = ComputeFrame();
    if (editable.Frame.CanSetFr)
      editable.Frame.SetFrRaw(lNewFrame);
    else
      editable.SetFrameRaw(new BasicFrameRef(lNewFrame));
  }
}
