/*
 * Defines a curve in a surface's parameter space: a base curve whose X and Y are read as (U, V)
 * and mapped through a basis surface to 3D points. GetPoint, GetDerivative and GetPolyline query
 * the base curve first and then the surface, while FindParameterOfProjection goes the other way.
 * Orientation, direction, range, periodicity and topology come from the base curve. The two
 * references are set through SetAddress, with optional undo/redo and a change notification, or
 * through Raw setters that skip both. Binary IO writes them as addresses, and the Id properties
 * resolve them from reference ids for data-contract serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using Base = GalriVo.Base;
using Geometry = GalriVo.Geometry;
using System.Collections.Generic;

namespace GalriVo.Geometry.Curves
{
  /// <summary>
  /// KnownType names GetKnownType, so data-contract serialization accepts every type the
  /// application's known-object factory returns.
  /// </summary>
  [DataContract]
  [DebuggerDisplay("PCurve")]
  [KnownType("GetKnownType")]
  public class PCurve : Curve, IEquatable<PCurve>
  {
    private const Base::Editables.PropertyModifications BasisSurfacePM = Base::Editables.PropertyModifications.Geometric;

    private Geometry::Surfaces.Surface basisSurface = null;

    [Base::Attributes.IgnoreEntityFramework]
    [IgnoreDataMember]
    public Geometry::Surfaces.Surface BasisSurface
    {
      get
      {
        return this.basisSurface;
      }
      set
      {
        // The public setter always asks for undo/redo; call SetBasisSurface with false or
        // SetBasisSurfaceRaw to avoid it.
        SetBasisSurface(value, true);
      }
    }

    public void SetBasisSurface(Geometry::Surfaces.Surface inValue, bool inManageUndoRedo)
    {
      // SetAddress gets the old value, the new value and a callback that stores the value and
      // raises a Geometric change notification; SetAddress decides whether and when the callback
      // runs.
      SetAddress(
        basisSurface,
        inValue,
        delegate(Geometry::Surfaces.Surface v)
        {
          this.basisSurface = v;
          OnPropertyChanged("BasisSurface", BasisSurfacePM);
        },
        "BasisSurface",
        inManageUndoRedo
        );
    }

    /// <summary>
    /// Assigns the field with no undo/redo entry and no change notification; MakeBasicCopy uses it
    /// on a fresh copy.
    /// </summary>
    public void SetBasisSurfaceRaw(Geometry::Surfaces.Surface inValue)
    {
      this.basisSurface = inValue;
    }

    [DataMember]
    public int BasisSurfaceId
    {
      get
      {
        // -1 marks a missing surface; otherwise the surface's RefId is what data-contract
        // serialization stores.
        if (this.basisSurface == null) return -1;
        return this.basisSurface.RefId;
      }
      set
      {
        // ResolveAddress hands the referenceable matching the id to the callback, which casts it
        // to Surface.
        ResolveAddress(
          value,
          this.basisSurface,
          delegate(Base::Editables.IReferenceable r)
          {
            this.basisSurface = (Geometry::Surfaces.Surface)r;
          },
          "BasisSurface"
          );
      }
    }

    private const Base::Editables.PropertyModifications CurvePM = Base::Editables.PropertyModifications.Geometric;

    private Curve curve = null;

    [Base::Attributes.IgnoreEntityFramework]
    [IgnoreDataMember]
    public Curve Curve
    {
      get
      {
        return this.curve;
      }
      set
      {
        SetCurve(value, true);
      }
    }

    public void SetCurve(Curve inValue, bool inManageUndoRedo)
    {
      SetAddress(
        curve,
        inValue,
        delegate(Curve v)
        {
          this.curve = v;
          OnPropertyChanged("Curve", CurvePM);
        },
        "Curve",
        inManageUndoRedo
        );
    }

    public void SetCurveRaw(Curve inValue)
    {
      this.curve = inValue;
    }

    [DataMember]
    public int CurveId
    {
      get
      {
        if (this.curve == null) return -1;
        return this.curve.RefId;
      }
      set
      {
        ResolveAddress(
          value,
          this.curve,
          delegate(Base::Editables.IReferenceable r)
          {
            this.curve = (Curve)r;
          },
          "Curve"
          );
      }
    }

    /// <summary>
    /// Fixed value returned by GetTypeIdentifier for this type.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("CB4799E8-2591-45A9-A7DD-7224F823CA4F");

    /// <summary>
    /// Both public constructors give the curve the unit range. With null references, every
    /// evaluation method except GetTopology dereferences null and throws.
    /// </summary>
    public PCurve()
      : base(Range1D.Unit)
    {
      this.basisSurface = null;
      this.curve = null;
    }

    public PCurve(Geometry::Surfaces.Surface inBasisSurface, Curve inCurve)
      : base(Range1D.Unit)
    {
      this.basisSurface = inBasisSurface;
      this.curve = inCurve;
    }

    protected PCurve(Base::RW.Serializers.IReader inReader)
      : base(inReader)
    {
      // Fields are assigned only inside the callbacks given to ReadAddress, in the same order
      // WriteRaw writes them.
      inReader.ReadAddress<Geometry::Surfaces.Surface>("BasisSurface", this, (r) => {
        this.basisSurface = r;
      });
      inReader.ReadAddress<Curve>("Curve", this, (r) =>
      {
        this.curve = r;
      });
    }

    public PCurve(PCurve inPCurve)
      : this(inPCurve, null)
    {
    }

    public PCurve(PCurve inPCurve, Base::Editables.CopyingInfos inInfos)
      : base(inPCurve, inInfos)
    {
      // With copying infos, each non-null reference is copied through inInfos.Copy. With null
      // infos, as from the one-argument constructor, the copy shares the same surface and curve
      // instances.
      this.basisSurface = inInfos != null && inPCurve.basisSurface != null
        ? inInfos.Copy(inPCurve.basisSurface)
        : inPCurve.basisSurface;

      this.curve = inInfos != null && inPCurve.curve != null
        ? inInfos.Copy(inPCurve.curve)
        : inPCurve.curve;
    }

    public override bool Equals(object obj)
    {
      PCurve other = obj as PCurve;
      return this.Equals(other);
    }

    public override int GetHashCode()
    {
      // Identity hash, not derived from the references or base state that Equals compares.
      return RuntimeHelpers.GetHashCode(this);
    }

    public override void Unreference(bool inManageUndoRedo)
    {
      // Both references are cleared through the undo-aware setters before the base class
      // unreferences its own.
      SetBasisSurface(null, inManageUndoRedo);
      SetCurve(null, inManageUndoRedo);
      base.Unreference(inManageUndoRedo);
    }

    public override Curve GetOriginalCurve()
    {
      // A PCurve is its own original curve; the base curve is not returned.
      return this;
    }

    public override void ReverseOrientation(bool inManageUndoRedo)
    {
      // Reversal changes the shared base curve in place, so every other holder of that curve sees
      // it reversed too.
      curve.ReverseOrientation(inManageUndoRedo);
    }

    public override void ReverseDirection(bool inManageUndoRedo)
    {
      curve.ReverseDirection(inManageUndoRedo);
    }

    /// <summary>
    /// The topology is the base curve's, as for the other curves that wrap one.
    /// </summary>
    public override Topology GetTopology()
    {
      return curve == null ? Topology.Unknown : curve.GetTopology();
    }

    /// <summary>
    /// The point is mapped to the surface's (U, V), which the base curve projects onto in
    /// parameter space.
    /// </summary>
    public override double FindParameterOfProjection(Base::Geometry.Point inPoint)
    {
      double u, v;
      // For example, a point over surface parameters (0.3, 0.7) becomes (0.3, 0.7, 0), with Z
      // unused. The returned parameter is the base curve's, which GetPoint takes unchanged.
      basisSurface.GetParameters(inPoint, out u, out v);
      return curve.FindParameterOfProjection(new Base::Geometry.Point(u, v, 0d));
    }

    /// <summary>
    /// A surface cannot be placed in a frame, so the absolute copy is this curve's 3D polyline,
    /// taken with the mesh makers' default tolerances, copied into the frame.
    /// </summary>
    public override Curve CopyAbsolute(Base::Geometry.Frame inFrame)
    {
      var parameter = Geometry::Meshes.Makers.MeshMakerParameter.Default;
      return GetPolyline(parameter.LinearTolerance, parameter.AngularTolerance, null).CopyAbsolute(inFrame);
    }

    public override Base::Geometry.Point GetPoint(double inParameter)
    {
      // Only X and Y of the base point are used. For example, a base point (0.5, 0.25, z) gives
      // the surface point at U = 0.5, V = 0.25.
      var p = curve.GetPoint(inParameter);
      return basisSurface.GetPoint(p.X, p.Y);
    }

    public override bool GetFullRange(out Range1D outRange)
    {
      return curve.GetFullRange(out outRange);
    }

    public override bool IsFullRangePeriodic()
    {
      return curve.IsFullRangePeriodic();
    }

    public override Base::Geometry.Vector GetDerivative(Degree inDegree, double inParameter)
    {
      // The first derivative follows the chain rule: the surface's U and V derivatives at the
      // mapped (U, V), weighted by the base curve's own derivative. Other degrees return only the
      // surface derivative at the mapped (U, V), with the same degree passed for both directions.
      var p = curve.GetPoint(inParameter);
      if (inDegree == Degree.First)
      {
        // For example, a base derivative (2, 0) gives twice the surface's U derivative and no V
        // contribution.
        var d = curve.GetDerivative(inDegree, inParameter);
        return basisSurface.GetDerivative(Surfaces.Surface.Degree.I, Surfaces.Surface.Degree.O, p.X, p.Y) * d.X
          + basisSurface.GetDerivative(Surfaces.Surface.Degree.O, Surfaces.Surface.Degree.I, p.X, p.Y) * d.Y;
      }
      return basisSurface.GetDerivative(
        (Surfaces.Surface.Degree)inDegree,
        (Surfaces.Surface.Degree)inDegree,
        p.X,
        p.Y
        );
    }

    public override Geometry.Curves.PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, Func<Curve, Base.Geometry.Point, Base.Geometry.Point, bool> inEval)
    {
      // The tolerances are applied to the base curve in parameter space, so the vertex count is
      // fixed there; each vertex is then lifted onto the surface.
      var poly = curve.GetPolyline(inLinearTolerance, inAngularTolerance, null);
      var res = new PolylineCurve(poly.Count);
      for (int i = 0; i < poly.Count; i++)
      {
        var p = poly[i];
        res.Add(basisSurface.GetPoint(p.X, p.Y));
      }
      // Carries periodicity over, so a closed parameter-space curve yields a periodic 3D polyline.
      res.IsPeriodic = poly.IsPeriodic;

      return res;
    }

    public override Curve MakeBasicCopy(Range1D inRange)
    {
      // The copy constructor shares both references. The curve is then replaced by a basic copy
      // over its own full Range, and the requested range is set raw, so the new object records no
      // undo entries and raises no notifications.
      var res = new PCurve(this);
      res.SetBasisSurfaceRaw(basisSurface);
      res.SetCurveRaw(curve.MakeBasicCopy(curve.Range));
      res.SetRangeRaw(inRange);
      return res;
    }

    protected override IEnumerable<Base::Editables.IEditable> GetReferencedItems()
    {
      // Yields the base items first, then the surface and the curve when they are non-null.
      foreach (var v in base.GetReferencedItems())
      {
        yield return v;
      }
      if (basisSurface != null)
      {
        yield return basisSurface;
      }
      if (curve != null)
      {
        yield return curve;
      }
    }

    public override bool IsSimilar(object inOther)
    {
      PCurve other = inOther as PCurve;
      if (other == null)
      {
        return false;
      }
      // Similarity compares the referenced objects with AreSimilar, whereas Equals below compares
      // them with != on the references.
      if (!Base::Editables.Editable.AreSimilar(this.basisSurface, other.basisSurface))
      {
        return false;
      }
      if (!Base::Editables.Editable.AreSimilar(this.curve, other.curve))
      {
        return false;
      }
      return base.IsSimilar(other);
    }

    public bool Equals(PCurve other)
    {
      if (other == null)
      {
        return false;
      }
      if (this.basisSurface != other.basisSurface)
      {
        return false;
      }
      if (this.curve != other.curve)
      {
        return false;
      }
      return base.Equals(other);
    }

    public override bool Equalise(object inOther)
    {
      var other = inOther as PCurve;
      if (other == null) { return false; }

      // Changes go through the public setters, so each one is recorded for undo/redo.
      var haveChanged = false;

      if (this.basisSurface != other.basisSurface)
      {
        this.BasisSurface = other.basisSurface;
        haveChanged = true;
      }

      if (this.curve != other.curve)
      {
        this.Curve = other.curve;
        haveChanged = true;
      }

      // base.Equalise is the left operand of ||, so it always runs, even when a reference changed.
      // The result is true if the base or either reference changed.
      return base.Equalise(inOther) || haveChanged;
    }

    [Base::Attributes.Preserve]
    private static IEnumerable<Type> GetKnownType()
    {
      // Read from the current application context each time serialization asks for known types.
      return Base::Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    #region AEditable

    #region Types

    public override Guid GetTypeIdentifier()
    {
      return TypeIdentifier;
    }

    public override Base::Types.InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
      return () => new Geometry::Curves.PCurve();
    }

    public override Base::Types.InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      // The known-object machinery uses these factories; the reader variant goes through the
      // protected reader constructor.
      return (reader) => new Geometry::Curves.PCurve(reader);
    }

    public override Type[] GetKnownTypes()
    {
      return new Type[] {
        typeof(Geometry::Curves.PCurve)
      };
    }

    #endregion

    #region Cloning

    public override object Clone()
    {
      return new PCurve(this);
    }

    public override object Copy(Base::Editables.CopyingInfos inInfos)
    {
      return new PCurve(this, inInfos);
    }

    public override bool Replace(object inOther, Base::Editables.ReplacingInfos inInfos)
    {
      PCurve other = inOther as PCurve;
      if (other == null)
      {
        return false;
      }
      // Only the type is checked here; the references are handled in ReplaceReference.
      return base.Replace(other, inInfos);
    }

    #endregion

    #region Infos

    public override bool ReplaceReference(Base::Editables.IReferenceable inOld, Base::Editables.IReferenceable inNew, Base::Editables.ReplacingInfos inInfos)
    {
      var replaced = false;

      // Non-short-circuit |= makes both slots and the base call run, so every slot that matches
      // inOld is replaced, not just the first.
      replaced |= inInfos.Replace<Geometry::Surfaces.Surface>(this, this.basisSurface, inOld, inNew, delegate(Geometry::Surfaces.Surface v, bool pb)
      {
        SetBasisSurface(v, pb);
      });

      replaced |= inInfos.Replace<Curve>(this, this.curve, inOld, inNew, delegate(Curve v, bool pb)
      {
        SetCurve(v, pb);
      });

      return replaced | base.ReplaceReference(inOld, inNew, inInfos);
    }

    #endregion

    #region IO

    protected override long WriteRaw(Base::RW.Serializers.IWriter inWriter)
    {
      // The order is base fields, then BasisSurface, then Curve; ReadRaw and the reader
      // constructor read in that order. The return value sums the lengths reported by each write.
      long length = base.WriteRaw(inWriter);
      length += inWriter.WriteAddress<Geometry::Surfaces.Surface>("BasisSurface", this.basisSurface);
      length += inWriter.WriteAddress<Curve>("Curve", this.curve);
      return length;
    }

    protected override void ReadRaw(Base::RW.Serializers.IReader inReader)
    {
      base.ReadRaw(inReader);
      inReader.ReadAddress<Geometry::Surfaces.Surface>("BasisSurface", this, (r) =>
      {
        this.basisSurface = r;
      });
      inReader.ReadAddress<Curve>("Curve", this, (r) =>
      {
        this.curve = r;
      });
    }

    #endregion

    #endregion
  }
}
