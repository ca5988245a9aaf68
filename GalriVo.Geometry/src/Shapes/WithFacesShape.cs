/*
 * Gives shapes made of a list of faces their face handling: bounding boxes, transparency, texture
 * coordinates taken from colour, statistics, and the picking of the face, edge, vertex or point
 * nearest to a query for snapping. All the "TryGetNearest…Provider" methods take a face id in
 * which a negative value -n selects face n-1. Each method projects the query point onto the edges
 * of the face's bound loops and keeps the closest edge. It then returns a reference of the
 * requested kind built for the owner shape. The face list is shared state, changed through
 * undo-aware setters, raw setters, id-based serialization, copying, equalising and reference
 * replacement.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Edges;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Loops;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;
using GalriVo.Geometry.Vertexes;

namespace GalriVo.Geometry.Shapes
{
  [DebuggerDisplay("WithFacesShape '{UserName}'")]
  [DataContract]
  [KnownType("GetKnownType")]
  public abstract class WithFacesShape : Shape, IWithFacesShape, IEquatable<WithFacesShape>
  {
    /// <summary>
    /// Modification flag passed to OnPropertyChanged each time the face list, or one entry in it,
    /// is replaced through an undo-aware setter.
    /// </summary>
    private const PropertyModifications FaceListPM = (PropertyModifications)129;

    /// <summary>
    /// May be null; most readers check for null and treat it as an empty shape, while several
    /// indexing methods below assume it is set.
    /// </summary>
    private List<Face> faceList;

    /// <summary>
    /// Packs the colour's R, G and B bytes into one 24-bit number and splits it into two 12-bit
    /// indexes into a 4096 by 4096 grid, each moved to its cell centre. For example, R=0, G=16, B=1
    /// gives 4097, low bits 1 and high bits 1, so U = V = 1.5/4096.
    /// </summary>
    public static PointF2D GetTextureCoordinates(Color inColor)
    {
      int iColorNumber = (inColor.R * 256 + inColor.G) * 256 + inColor.B;
      int iA1Value = iColorNumber & 0xfff;
      int iB2Value = iColorNumber >> 12;
      float fU = (iA1Value + 0.5f) / 4096.0f;
      float fV = (iB2Value + 0.5f) / 4096.0f;
      return new PointF2D(fU, fV);
    }

    /// <summary>
    /// Only faces that provide a plane are considered. A face wins by smaller plane distance, and
    /// distances within 1e-05 of the best are decided by the smaller angle between the plane normal
    /// and inNormal. The angle limit is checked only on the final winner, so a closer face with a
    /// too-large angle hides a farther face that would pass.
    /// </summary>
    public Face TryGetNearestPlanarFace(Point inPoint, Vector inNormal, double inAngleMax)
    {
      if (faceList == null)
        return null;

      Face nearestFace = null;
      double dMinDist = Double.MaxValue;
      double dMinAngle = Double.MaxValue;

      for (int i = 0; i < faceList.Count; i++)
      {
        Face face = faceList[i];
        if (face == null || !face.HasPlane(ProvidedPlaneType.Unknown))
          continue;
        Plane relativePlane = face.GetRelativePlane(ProvidedPlaneType.Unknown);
        double d = relativePlane.GetDistance(inPoint);
        double angle = relativePlane.Vz.GetAngle(inNormal);
        // Near-equal distances fall back to the angle so that coplanar or stacked faces resolve to
        // the one facing inNormal.
        if (d.EqualsWithTol(dMinDist, 1e-05))
        {
          if (angle < dMinAngle)
          {
            nearestFace = face;
            dMinDist = d;
            dMinAngle = angle;
          }
        }
        else if (d < dMinDist)
        {
          nearestFace = face;
          dMinDist = d;
          dMinAngle = angle;
        }
      }

      // With no planar face, dMinAngle is still Double.MaxValue, so this check also produces the
      // null result for that case.
      if (dMinAngle > inAngleMax)
        return null;

      return nearestFace;
    }

    /// <summary>
    /// Wraps the face chosen by TryGetNearestPlanarFace in a FaceReference owned by this shape; it
    /// returns null wherever that method does.
    /// </summary>
    public IPlaneProviderReference TryGetNearestPlane(Point inPoint, Vector inNormal, double inAngleMax)
    {
      Face face = TryGetNearestPlanarFace(inPoint, inNormal, inAngleMax);
      if (face == null)
        return null;

      return new FaceReference(this, face);
    }

    /// <summary>
    /// Each rendering rebuilds its texture coordinates from the face list and the shape colour.
    /// </summary>
    public override void SetTextureCoordinatesFromColor()
    {
      for (int i = 0; i < Renderings.Length; i++)
        Renderings[i].ComputeTextureCoordinatesFromFacesColor(faceList, Color);
    }

    /// <summary>
    /// Builds the occurrence with raw setters only, so no undo entries or property notifications
    /// are produced. It links the occurrence back to this shape as its source and sets a frame only
    /// when one is given.
    /// </summary>
    public override IShape CreateOccurrenceItem(FrameRef inFrame, string inUserName, int inId, int inNb)
    {
      ShapeOccurrence occurrence = new ShapeOccurrence();
            occurrence.SetDocumentRaw(Document);
      occurrence.SetIsGhostRaw(false);

      string userName = inUserName;
      // With no name given, an id of 3 out of 10 gives "UserName (3/10)". An id of -1 keeps the
      // plain UserName.
      if (string.IsNullOrEmpty(userName))
        userName = inId != -1 ? UserName + string.Format(" ({0}/{1})", inId, inNb) : UserName;
            occurrence.SetUserNameRaw(userName);

      occurrence.SetColorRaw(Color);
      occurrence.SetMaterialRaw(Material);
      occurrence.SetSourceRaw(this);
      if (inFrame != null)
        occurrence.SetFrameRaw(inFrame);
      return occurrence;
    }

    /// <summary>
    /// Fails whenever the base statistics fail; otherwise it adds the current face count, which is
    /// 0 for a null list.
    /// </summary>
    public override bool TryGetShapeStats(out ShapeRenderingStats outShapeRenderingStats)
    {
      if (!base.TryGetShapeStats(out outShapeRenderingStats))
        return false;

      outShapeRenderingStats.FacesCount = FacesCount;
      return true;
    }

    /// <summary>
    /// Returns an alpha byte: the shape colour's alpha if the shape has a colour, else the alpha of
    /// the first face that has a colour, else the base value.
    /// </summary>
    public override byte HasTransparency
    {
      get
      {
        if (Color != null)
          return Color.A;

        if (faceList != null)
        {
          for (int i = 0; i < faceList.Count; i++)
          {
            Face face = faceList[i];
            if (face != null && face.Color != null)
              return face.Color.A;
          }
        }

        return base.HasTransparency;
      }
    }

    /// <summary>
    /// Unites the box of every face, starting from an empty range, so a null or empty list yields
    /// Range3D.Empty.
    /// </summary>
    public override Range3D ComputeBox()
    {
      Range3D box = Range3D.Empty;
      if (faceList == null)
        return box;

      for (int i = 0; i < faceList.Count; i++)
      {
        Face face = faceList[i];
        box.Unite(face.ComputeBox());
      }
      return box;
    }

    /// <summary>
    /// Same union as ComputeBox, but each face box is computed in the given frame.
    /// </summary>
    public override Range3D ComputeOrientedBox(Frame inFrame)
    {
      Range3D box = Range3D.Empty;
      if (faceList == null)
        return box;

      for (int i = 0; i < faceList.Count; i++)
      {
        Face face = faceList[i];
        box.Unite(face.ComputeOrientedBox(inFrame));
      }
      return box;
    }

    public void RemoveFacesWithNullPointer()
    {
      if (faceList == null)
        return;

      // Walks backwards so that RemoveAt does not shift entries that have not been visited yet.
      for (int i = faceList.Count - 1; i >= 0; i--)
      {
        if (faceList[i] == null)
          faceList.RemoveAt(i);
      }
    }

    #region IEditable Members

    /// <summary>
    /// Yields the base items first, then every face entry as stored, including any null entries.
    /// </summary>
    protected override IEnumerable<IEditable> GetReferencedItems()
    {
      foreach (IEditable item in base.GetReferencedItems())
        yield return item;

      if (faceList != null)
        for (int i = 0; i < faceList.Count; i++)
          yield return faceList[i];
    }

    #endregion

    #region IWithFacesShape Members

    /// <summary>
    /// Finds the bound-loop edge of one face whose curve passes nearest the point, and returns an
    /// EdgeReference owned by inOwner when that edge lies within inDistance. Edges without a curve,
    /// null bounds and null loops are skipped.
    /// </summary>
    public virtual bool TryGetNearestEdgeProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IEdgeProviderReference outReference)
    {
      outReference = null;
      // A negative id -n maps to index n-1, so -1 is 0 and -2 is 1; non-negative ids are used as
      // they are.
      int iFaceIndex = inFaceId < 0 ? -(inFaceId + 1) : inFaceId;
      Face face = faceList[iFaceIndex];
      if (face.BoundList == null
        || face.BoundList.Count == 0)
        return false;

      // The point is converted to the owner's relative coordinates, then passed through this
      // shape's frame to absolute and back to relative. Every curve distance below is measured
      // against the result.
      Point ptRef = inPoint;
      Frame absoluteFrame = inOwner.AbsoluteDisplayPositioningFrame;
      Frame frame = this.AbsoluteDisplayPositioningFrame;
      ptRef = absoluteFrame.ToRelative(ptRef);
      ptRef = frame.ToAbsolute(ptRef);
      ptRef = frame.ToRelative(ptRef);

      // Squared distances are compared so that the square root is taken only once, at the
      // threshold test.
      double dMinDist = double.MaxValue;
      Edge container = null;
      FaceBound boundContainer = null;
      for (int j = 0; j < face.BoundList.Count; j++)
      {
        FaceBound bound = face.BoundList[j];
        if (bound == null)
          continue;
        Loop loop = bound.Bound;
        if (loop == null)
          continue;
        foreach (Edge edge in loop.GetEdges())
        {
          Curve curve = edge.GetCurve();
          if (curve == null)
            continue;
          double t = curve.FindParameterOfProjection(ptRef);
          Point ptProj = curve.GetPoint(t);
          double dCurveSqrDist = ptProj.GetSqrDistance(ptRef);
          if (dCurveSqrDist < dMinDist)
          {
            dMinDist = dCurveSqrDist;
            boundContainer = bound;
            container = edge;
          }
        }
      }
      // The threshold compares real distances: a best squared distance of 4 is 2 and passes for
      // any inDistance of 2 or more.
      if (container == null || Math.Sqrt(dMinDist) > inDistance)
        return false;

      outReference = new EdgeReference(inOwner, face, boundContainer, container);
      return true;
    }

    /// <summary>
    /// Tries the face-based lookup first, using the face that the hit's browser maps the hit
    /// triangle to. If that lookup is unavailable or fails, it falls back to the three mesh
    /// vertices of the hit triangle in the first rendering.
    /// </summary>
    public virtual bool TryGetNearestPointProvider(IWithFacesShape inOwner, Hit inHit, double inDistance, out IPointProviderReference outReference)
    {
      outReference = null;

      // compute index of triangle from triangle index
      int iGeomIndex, iIndex;
      // This overload succeeds only if the browser exists, knows the face of the triangle, and the
      // face overload finds a provider; any failure falls through to the mesh path.
      if (inHit.Browser != null
        && inHit.Browser.TryGetFaceIndex(inHit.TriangleIndex, out int iFace)
        && TryGetNearestPointProvider(inOwner, inHit.Point, inDistance, iFace, out outReference))
        return true;

      // A negative triangle index means no triangle was hit, so the mesh fallback has nothing to
      // use.
      if (inHit.TriangleIndex < 0)
        return false;

      iGeomIndex = 0;
      // Triangles store three consecutive vertex indices, so triangle 5 starts at entry 15 and
      // uses entries 15, 16 and 17.
      iIndex = inHit.TriangleIndex * 3;

      RenderingMesh mesh = Renderings[0].Mesh;
      if (iIndex >= mesh.TriangleIndices.Length)
        return false;

      // The hit point and normal form an axis. When another shape owns the query, the axis is
      // moved out of the owner's frame and into absolute space through this shape's frame.
      Axis axis = new Axis(inHit.Point, inHit.Normal);
      Frame frame = this.AbsoluteDisplayPositioningFrame;
      if (inOwner != this)
      {
        axis = inOwner.AbsoluteDisplayPositioningFrame.ToRelative(axis);
        axis = frame.ToAbsolute(axis);
      }

      int[] triIndices = new int[3];
      PointF[] ptCoords = new PointF[3];
      for (int i = 0; i < triIndices.Length; i++)
      {
        int vertexIndex = mesh.TriangleIndices[iIndex + i];
        triIndices[i] = vertexIndex;
        ptCoords[i] = mesh.GetVertexCoordinates(vertexIndex);
      }

      // The axis is brought into this shape's relative frame, the same space as the mesh vertex
      // coordinates it is measured against.
      axis = frame.ToRelative(axis);

      // Picks the triangle corner with the smallest squared distance to the axis; ties keep the
      // earlier corner.
      double dMinDist = Double.MaxValue;
      int iNearestIndex = -1;
      for (int i = 0; i < ptCoords.Length; i++)
      {
        double dSqrDist = axis.GetSqrDistance(ptCoords[i]);
        if (dSqrDist < dMinDist)
        {
          iNearestIndex = i;
          dMinDist = dSqrDist;
        }
      }
      if (iNearestIndex == -1 || Math.Sqrt(dMinDist) > inDistance)
        return false;

      // The geometry index is always 0 here because only Renderings[0] was searched.
      outReference = new PointInRenderingReference(inOwner, iGeomIndex, triIndices[iNearestIndex]);
      return true;
    }

    /// <summary>
    /// If the face itself provides a point, the face is returned directly. Otherwise the nearest
    /// bound edge within inDistance is found, and its point is compared with its nearer end vertex.
    /// The closer of the two becomes an EdgeReference or a VertexReference.
    /// </summary>
    public virtual bool TryGetNearestPointProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IPointProviderReference outReference)
    {
      outReference = null;

      int iFaceIndex = inFaceId < 0 ? -(inFaceId + 1) : inFaceId;
      Face face = faceList[iFaceIndex];
      if (face.HasPoint(ProvidedPointType.Unknown))
      {
        // The sign of the original face id travels with the reference as its boolean flag.
        outReference = new FaceReference(inOwner, face, inFaceId < 0);
        return true;
      }

      if (face.BoundList == null
        || face.BoundList.Count == 0)
        return false;

      Point ptRef = inPoint;
      Frame absoluteFrame = inOwner.AbsoluteDisplayPositioningFrame;
      Frame frame = this.AbsoluteDisplayPositioningFrame;
      ptRef = absoluteFrame.ToRelative(ptRef);
      ptRef = frame.ToAbsolute(ptRef);
      ptRef = frame.ToRelative(ptRef);

      FaceBound boundContainer = null;
      Edge container = null;
      double dMinDist = double.MaxValue;
      for (int j = 0; j < face.BoundList.Count; j++)
      {
        FaceBound bound = face.BoundList[j];
        if (bound == null)
          continue;
        Loop loop = bound.Bound;
        if (loop == null)
          continue;
        foreach (Edge edge in loop.GetEdges())
        {
          Curve curve = edge.GetCurve();
          if (curve == null)
            continue;
          double t = curve.FindParameterOfProjection(ptRef);
          Point ptProj = curve.GetPoint(t);
          double dCurveSqrDist = ptProj.GetSqrDistance(ptRef);
          if (dCurveSqrDist < dMinDist)
          {
            dMinDist = dCurveSqrDist;
            container = edge;
            boundContainer = bound;
          }
        }
      }
      
      if (container == null || Math.Sqrt(dMinDist) > inDistance)
        return false;

      // A missing vertex counts as infinitely far away. If both vertices are missing, vertex ends
      // up null and only the edge's own point can succeed.
      Vertex v1 = container.GetStartVertex();
      Vertex v2 = container.GetEndVertex();

      double d1 = Double.MaxValue;
      if (v1 != null)
        d1 = ptRef.GetDistance(v1.GetPoint());
      double d2 = Double.MaxValue;
      if (v2 != null)
        d2 = ptRef.GetDistance(v2.GetPoint());

      double dDist;
      Vertex vertex;
      // Equal distances choose the end vertex.
      if (d1 < d2)
      {
        dDist = d1;
        vertex = v1;
      }
      else
      {
        dDist = d2;
        vertex = v2;
      }

      // The edge point wins only if the edge provides one and it is strictly closer than the
      // chosen vertex. Otherwise the vertex must provide a point, or the lookup fails.
      bool bIsCurveAPoint = false;
      if (container.HasPoint(ProvidedPointType.Unknown)
        && ptRef.GetDistance(container.GetPoint()) < dDist)
      {
        bIsCurveAPoint = true;
      }
        
      else if (vertex != null
        && vertex.HasPoint(ProvidedPointType.Unknown))
      {
        bIsCurveAPoint = false;
      }
      else
        return false;

      if (bIsCurveAPoint)
        outReference = new EdgeReference(inOwner, face, boundContainer, container);
      else
        outReference = new VertexReference(inOwner, face, boundContainer, container, vertex);

      return true;
    }

    /// <summary>
    /// Only edges that provide a direction are measured. When none lies within inDistance, the face
    /// itself is returned if it provides a direction; otherwise the lookup fails.
    /// </summary>
    public virtual bool TryGetNearestDirectionProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IDirectionProviderReference outReference)
    {
      outReference = null;

      int iFaceIndex = inFaceId < 0 ? -(inFaceId + 1) : inFaceId;
      Face face = faceList[iFaceIndex];
      if (face.BoundList == null
        || face.BoundList.Count == 0)
        return false;

      Point ptRef = inPoint;
      Frame absoluteFrame = inOwner.AbsoluteDisplayPositioningFrame;
      Frame frame = this.AbsoluteDisplayPositioningFrame;
      ptRef = absoluteFrame.ToRelative(ptRef);
      ptRef = frame.ToAbsolute(ptRef);
      ptRef = frame.ToRelative(ptRef);

      double dMinDist = double.MaxValue;
      Edge container = null;
      FaceBound boundContainer = null;
      for (int j = 0; j < face.BoundList.Count; j++)
      {
        FaceBound bound = face.BoundList[j];
        if (bound == null)
          continue;
        Loop loop = bound.Bound;
        if (loop == null)
          continue;
        foreach (Edge edge in loop.GetEdges())
        {
          // The provider check comes before the curve lookup, so here an edge's curve is used
          // without a null check.
          if (!edge.HasDirection(ProvidedDirectionType.Unknown))
            continue;
          Curve curve = edge.GetCurve();
          double t = curve.FindParameterOfProjection(ptRef);
          Point ptProj = curve.GetPoint(t);
          double dCurveSqrDist = ptProj.GetSqrDistance(ptRef);
          if (dCurveSqrDist < dMinDist)
          {
            dMinDist = dCurveSqrDist;
            container = edge;
            boundContainer = bound;
          }
        }
      }

      // The face fallback applies only when no qualifying edge is close enough; a close edge
      // always takes precedence over the face.
      if (container == null || Math.Sqrt(dMinDist) > inDistance)
      {
        if (face.HasDirection(ProvidedDirectionType.Unknown))
        {
          outReference = new FaceReference(inOwner, face, inFaceId < 0);
          return true;
        }
      }
      
      if (container == null || Math.Sqrt(dMinDist) > inDistance)
        return false;

      outReference = new EdgeReference(inOwner, face, boundContainer, container);
      return true;
    }

    /// <summary>
    /// The point and distance are not used: the result depends only on whether the indexed face
    /// provides a plane.
    /// </summary>
    public virtual bool TryGetNearestPlaneProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IPlaneProviderReference outReference)
    {
      outReference = null;

      int iFaceIndex = inFaceId < 0 ? -(inFaceId + 1) : inFaceId;
      Face face = faceList[iFaceIndex];
      if (!face.HasPlane(ProvidedPlaneType.Unknown))
        return false;

      outReference = new FaceReference(inOwner, face, inFaceId < 0);

      return true;
    }

    /// <summary>
    /// A face that provides an axis is preferred outright. Otherwise the nearest bound edge that
    /// provides an axis within inDistance is returned.
    /// </summary>
    public virtual bool TryGetNearestAxisProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IAxisProviderReference outReference)
    {
      outReference = null;

      int iFaceIndex = inFaceId < 0 ? -(inFaceId + 1) : inFaceId;
      Face face = faceList[iFaceIndex];
      if (face.HasAxis(ProvidedAxisType.Unknown))
      {
        outReference = new FaceReference(inOwner, face, inFaceId < 0);
        return true;
      }

      if (face.BoundList == null
        || face.BoundList.Count == 0)
        return false;

      Point ptRef = inPoint;
      Frame absoluteFrame = inOwner.AbsoluteDisplayPositioningFrame;
      Frame frame = this.AbsoluteDisplayPositioningFrame;
      ptRef = absoluteFrame.ToRelative(ptRef);
      ptRef = frame.ToAbsolute(ptRef);
      ptRef = frame.ToRelative(ptRef);

      double dMinDist = double.MaxValue;
      Edge container = null;
      FaceBound boundContainer = null;
      for (int j = 0; j < face.BoundList.Count; j++)
      {
        FaceBound bound = face.BoundList[j];
        if (bound == null)
          continue;
        Loop loop = bound.Bound;
        if (loop == null)
          continue;
        foreach (Edge edge in loop.GetEdges())
        {
          if (!edge.HasAxis(ProvidedAxisType.Unknown))
            continue;
          Curve curve = edge.GetCurve();
          double t = curve.FindParameterOfProjection(ptRef);
          Point ptProj = curve.GetPoint(t);
          double dCurveSqrDist = ptProj.GetSqrDistance(ptRef);
          if (dCurveSqrDist < dMinDist)
          {
            dMinDist = dCurveSqrDist;
            container = edge;
            boundContainer = bound;
          }
        }
      }

      if (container == null || Math.Sqrt(dMinDist) > inDistance)
        return false;

      outReference = new EdgeReference(inOwner, face, boundContainer, container);
      return true;
    }

    /// <summary>
    /// Checks in a fixed order: the face's own frame, then the shape's frame, then the nearest edge
    /// with a frame. When the shape provides a frame, edges are never examined.
    /// </summary>
    public virtual bool TryGetNearestFrameProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IFrameProviderReference outReference)
    {
      outReference = null;

      int iFaceIndex = inFaceId < 0 ? -(inFaceId + 1) : inFaceId;
      Face face = null;
      // Unlike the other lookups, an out-of-range non-negative index leaves face null instead of
      // throwing, so the shape-frame check still runs.
      if (iFaceIndex < faceList.Count)
        face = faceList[iFaceIndex];

      if (face != null && face.HasFrame(ProvidedFrameType.Unknown))
      {
        outReference = new FaceReference(inOwner, face, inFaceId < 0);
        return true;
      }

      if (this.HasFrame(ProvidedFrameType.Unknown))
      {
        // The returned reference names the owner, not this shape.
        outReference = new ShapeReference(inOwner);
        return true;
      }
      
      if (face == null
        || face.BoundList == null
        || face.BoundList.Count == 0)
        return false;

      Point ptRef = inPoint;
      Frame absoluteFrame = inOwner.AbsoluteDisplayPositioningFrame;
      Frame frame = this.AbsoluteDisplayPositioningFrame;
      ptRef = absoluteFrame.ToRelative(ptRef);
      ptRef = frame.ToAbsolute(ptRef);
      ptRef = frame.ToRelative(ptRef);

      double dMinDist = double.MaxValue;
      Edge container = null;
      FaceBound boundContainer = null;
      for (int j = 0; j < face.BoundList.Count; j++)
      {
        FaceBound bound = face.BoundList[j];
        if (bound == null)
          continue;
        Loop loop = bound.Bound;
        if (loop == null)
          continue;
        foreach (Edge edge in loop.GetEdges())
        {
          if (!edge.HasFrame(ProvidedFrameType.Unknown))
            continue;
          Curve curve = edge.GetCurve();
          double t = curve.FindParameterOfProjection(ptRef);
          Point ptProj = curve.GetPoint(t);
          double dCurveSqrDist = ptProj.GetSqrDistance(ptRef);
          if (dCurveSqrDist < dMinDist)
          {
            dMinDist = dCurveSqrDist;
            container = edge;
            boundContainer = bound;
          }
        }
      }

      if (container == null || Math.Sqrt(dMinDist) > inDistance)
        return false;

      outReference = new EdgeReference(inOwner, face, boundContainer, container);
      return true;
    }

    #endregion

    #region IFacesContainer Members

    public int FacesCount
    {
      get
      {
        if (faceList == null)
          return 0;
        return faceList.Count;
      }
    }

    /// <summary>
    /// Accepts the same negative encoding as the lookup methods, so GetFace(-1) returns the first
    /// face.
    /// </summary>
    public IFace GetFace(int inIndex)
    {
      int iFaceIndex = inIndex < 0 ? -(inIndex + 1) : inIndex;
      return faceList[iFaceIndex];
    }

    /// <summary>
    /// Returns -1 for null, for an IFace that is not a Face, or when the list is null; otherwise it
    /// returns the position of the first matching entry.
    /// </summary>
    public int IndexOfFace(IFace inFace)
    {
      Face face = inFace as Face;
      if (face == null || faceList == null)
        return -1;

      return faceList.IndexOf(face);
    }

    /// <summary>
    /// Uses the first rendering whose browser knows the triangles of this face. It counts them,
    /// counts their distinct vertices, and sums their areas. Index is filled in before any check,
    /// so it is set even when the call returns false.
    /// </summary>
    public bool TryGetFaceStats(IFace inFace, out FaceRenderingStats outFaceRenderingStats)
    {
      outFaceRenderingStats = new FaceRenderingStats();

      int iFaceIndex = IndexOfFace(inFace);
      outFaceRenderingStats.Index = iFaceIndex;
      
      if (Renderings == null)
        return false;

      for (int i = 0; i < Renderings.Length; i++)
      {
        Rendering rendering = Renderings[i];
        if (rendering.Brower.TryGetFaceTrianglesIndicesByFaceIndex(iFaceIndex, out int[] triIndices))
        {
          outFaceRenderingStats.TrianglesCount = triIndices.Length;
          
          RenderingMesh mesh = rendering.Mesh;
          
          HashSet<int> vertexIndices = new HashSet<int>();
          double dArea = 0.0;
          for (int trIndex = 0; trIndex < triIndices.Length; trIndex++)
          {
            // Each triangle id is scaled by 3 to reach its three entries in the shared index
            // array.
            int iIndex = triIndices[trIndex] * 3;
            int iVertexIndex = mesh.TriangleIndices[iIndex];
            // The hash set counts a vertex shared by several triangles only once.
            vertexIndices.Add(iVertexIndex);
            PointF pt1 = rendering.Mesh.GetVertexCoordinates(iVertexIndex);
            iVertexIndex = mesh.TriangleIndices[iIndex + 1];
            vertexIndices.Add(iVertexIndex);
            PointF pt2 = rendering.Mesh.GetVertexCoordinates(iVertexIndex);
            iVertexIndex = mesh.TriangleIndices[iIndex + 2];
            vertexIndices.Add(iVertexIndex);
            PointF pt3 = rendering.Mesh.GetVertexCoordinates(iVertexIndex);

            float ux = pt2.X - pt1.X;
            float uy = pt2.Y - pt1.Y;
            float uz = pt2.Z - pt1.Z;
            float vx = pt3.X - pt1.X;
            float vy = pt3.Y - pt1.Y;
            float vz = pt3.Z - pt1.Z;
            // The cross product of two edges has a length equal to twice the triangle's area. For
            // (0,0,0), (1,0,0), (0,1,0) it is (0,0,1) with length 1, so that triangle adds 0.5
            // after halving.
            float cx = uy * vz - uz * vy;
            float cy = uz * vx - ux * vz;
            float cz = ux * vy - uy * vx;
            dArea += Math.Sqrt(cx * cx + cy * cy + cz * cz);
          }
          outFaceRenderingStats.Area = dArea * 0.5;
          outFaceRenderingStats.VertexesCount = vertexIndices.Count;
          return true;
        }
      }

      return false;
    }

    #endregion

    /// <summary>
    /// Shapes of this kind expose no streamable scene object.
    /// </summary>
    public override IStreamableSceneObject Streamable
    {
      get { return null; }
    }

    /// <summary>
    /// Excluded from data-contract serialization; the faces are written as ids through FaceListIds
    /// instead.
    /// </summary>
    [IgnoreEntityFramework]
    [IgnoreDataMember]
    public List<Face> FaceList
    {
      get { return faceList; }
      set { SetFaceList(value, true); }
    }

    /// <summary>
    /// Routes the change through SetAddresses, which can record undo and redo when inManageUndoRedo
    /// is set. The callback stores the list and raises a FaceList property change.
    /// </summary>
    public void SetFaceList(List<Face> inValue, bool inManageUndoRedo)
    {
      SetAddresses(faceList, inValue, v => { faceList = v; OnPropertyChanged("FaceList", FaceListPM); }, "FaceList", inManageUndoRedo);
    }

    /// <summary>
    /// Stores the list without undo or notification; the constructors use it.
    /// </summary>
    public void SetFaceListRaw(List<Face> inValue)
    {
      faceList = inValue;
    }

    /// <summary>
    /// Serializes the faces as reference ids. A null list gives null, and a null value on set
    /// leaves the current list untouched.
    /// </summary>
    [DataMember]
    public int[] FaceListIds
    {
      get
      {
        return faceList?.ToRefIds();
      }
      set
      {
        if (value == null)
          return;
        // A fresh list is created from the id count, and each entry is filled by index as
        // ResolveAddresses maps its id back to a Face.
        faceList = value.Length.NewList<Face>();
        ResolveAddresses(value, faceList, (i, r) => faceList[i] = (Face)r, "FaceList");
      }
    }

    /// <summary>
    /// Replaces one entry with undo support and a FaceList notification; the index is not
    /// range-checked.
    /// </summary>
    public void SetFace(int inIndix, Face inFace, bool inManageUndoRedo)
    {
      SetAddress(faceList[inIndix], inFace, v => { faceList[inIndix] = v; OnPropertyChanged("FaceList", FaceListPM); }, "FaceList", inManageUndoRedo);
    }

    public void SetFaceRaw(int inIndix, Face inFace)
    {
      faceList[inIndix] = inFace;
    }

    protected WithFacesShape()
    {
      faceList = null;
    }

    /// <summary>
    /// Keeps the caller's list instance as is, with no copy and no notification.
    /// </summary>
    protected WithFacesShape(Color inColor, List<Face> inFaceList)
      : base(inColor)
    {
      SetFaceListRaw(inFaceList);
    }

    /// <summary>
    /// Reads the base state first and then the face addresses, the same order WriteRaw uses.
    /// </summary>
    protected WithFacesShape(IReader inReader)
      : base(inReader)
    {
      inReader.ReadAddresses<Face>("FaceList", this, l => faceList = l, (i, r) => faceList[i] = r);
    }

    /// <summary>
    /// With CopyingInfos the list goes through inInfos.Copy. Without it, the new shape gets its own
    /// List that holds the same Face instances as the source.
    /// </summary>
    protected WithFacesShape(WithFacesShape inWithFacesShape, CopyingInfos inInfos)
      : base(inWithFacesShape, inInfos)
    {
      if (inInfos != null)
        SetFaceListRaw(inWithFacesShape.faceList != null ? inInfos.Copy(inWithFacesShape.faceList) : null);
      else
        SetFaceListRaw(inWithFacesShape.faceList != null ? new List<Face>(inWithFacesShape.faceList) : null);
    }

    #region ISimilar Members

    /// <summary>
    /// Compares faces with Editable.AreSimilar before the base similarity, and fails for anything
    /// that is not a WithFacesShape.
    /// </summary>
    public override bool IsSimilar(object inOther)
    {
      WithFacesShape shape = inOther as WithFacesShape;
      if (shape == null)
        return false;

      if (!Editable.AreSimilar(faceList, shape.faceList))
        return false;

      return base.IsSimilar(shape);
    }

    #endregion

    #region IEquatable<WithFacesShape> Members

    public override bool Equals(object obj)
    {
      return Equals(obj as WithFacesShape);
    }

    /// <summary>
    /// Compares the face lists before the base state; a mismatch returns false without consulting
    /// the base.
    /// </summary>
    public bool Equals(WithFacesShape other)
    {
      if (other == null)
        return false;
      
      if (!EqualsExtension.ListReferenceEquals(faceList, other.faceList))
        return false;

      return base.Equals(other);
    }

    #endregion

    #region Undo, Redo

    /// <summary>
    /// Clears the faces through the undo-aware setter before the base unreferences its own state.
    /// </summary>
    public override void Unreference(bool inManageUndoRedo)
    {
      SetFaceList(null, inManageUndoRedo);
      base.Unreference(inManageUndoRedo);
    }

    #endregion

    #region IEqualisable Members

    /// <summary>
    /// Takes over the other shape's list instance through the FaceList property, so the change can
    /// be undone and raises a notification.
    /// </summary>
    public override bool Equalise(object inOther)
    {
      WithFacesShape shape = inOther as WithFacesShape;
      if (shape == null)
        return false;

      bool bModified = false;
      if (!EqualsExtension.ListReferenceEquals(faceList, shape.faceList))
      {
        FaceList = shape.faceList;
        bModified = true;
      }

      // The non-short-circuit | makes base.Equalise run even when the faces already changed.
      return bModified | base.Equalise(inOther);
    }

    #endregion

    #region IRawReplaceable Members

    /// <summary>
    /// Only checks the type here; all replacing is done by the base.
    /// </summary>
    public override bool Replace(object inOther, ReplacingInfos inInfos)
    {
      WithFacesShape shape = inOther as WithFacesShape;
      if (shape == null)
        return false;

      return base.Replace(shape, inInfos);
    }

    /// <summary>
    /// Replaces references in the face list through SetFaceList. The | makes the base replacement
    /// run regardless of the result.
    /// </summary>
    public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
    {
      bool bModified = inInfos.Replace(this, faceList, inOld, inNew, (v, b) => SetFaceList(v, b));
      return bModified | base.ReplaceReference(inOld, inNew, inInfos);
    }

    #endregion

    #region IKnownObject Members

    /// <summary>
    /// The KnownType attribute on the class refers to this method by name, so renaming it breaks
    /// data-contract serialization of derived shapes.
    /// </summary>
    [PreserveAttribute]
    static IEnumerable<Type> GetKnownType()
    {
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    public override Type[] GetKnownTypes()
    {
      return new Type[] { typeof(WithFacesShape) };
    }

    #endregion

    #region IWritable Members

    /// <summary>
    /// Writes the face addresses after the base data; ReadRaw and the reader constructor depend on
    /// this order.
    /// </summary>
    protected override long WriteRaw(IWriter inWriter)
    {
      long iWrittenBytes = base.WriteRaw(inWriter);

      iWrittenBytes += inWriter.WriteAddresses("FaceList", faceList);
      return iWrittenBytes;
    }

    #endregion

    #region IReadable Members

    /// <summary>
    /// Mirrors WriteRaw: base data first, then the face addresses, stored through the same
    /// callbacks the reader constructor uses.
    /// </summary>
    protected override void ReadRaw(IReader inReader)
    {
      base.ReadRaw(inReader);

      inReader.ReadAddresses<Face>("FaceList", this, l => faceList = l, (i, r) => faceList[i] = r);
    }

    /// <summary>
    /// The base AfterRead runs first, so the renderings it sets up are in place before texture
    /// coordinates are recomputed for older files.
    /// </summary>
    public override void AfterRead(IReader inReader)
    {
      base.AfterRead(inReader);

      // Restore texture coordinates when it not computable from color (applications prior 1.0.58)
      if (inReader.FileVersion.IsBefore(1, 0, 58))
      {
        if (Renderings != null)
        {
          for (int i = 0; i < Renderings.Length; i++)
            Renderings[i].ComputeTextureCoordinatesFromFacesColor(faceList, Color);
        }
      }
    }

    #endregion
  }
}
