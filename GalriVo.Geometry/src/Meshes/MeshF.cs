using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Geometry.Meshes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Meshes
{
  /// <summary>
  /// This class define a mesh. A mesh is a triangle geometry. This is like a structure with a good performance for rendering.
  ///   In a mesh we store the vertices position, the triangle indices, the normale by vertex (can be empty) and the texture position (can be empty.
  /// </summary>
  [DataContract]
  [KnownType("GetKnownType")]
  public class MeshF : SceneObject, IWritableMeshFSceneObject, IReadableMeshFSceneObject, IEquatable<MeshF>
  {
    #region Fields
    private List<PointF> positions;
    private List<int> triangleIndices;
    private List<VectorF> normals;
    private List<PointF2D> textureCoordinates;
    private RangeF3D meshBox;

    private static readonly Guid TypeIdentifier = new Guid("B3B619CA-D219-4205-9AB2-34D704690895");
    #endregion

    #region Displayable
    /// <summary>
    /// Localized name of the class.
    /// </summary>
    public static string LocalizedClassName
    {
      get
      {
        return Properties.Resources.Mesh_Mesh;
      }
    }

    /// <summary>
    /// Return the localized name.
    /// </summary>
    /// <returns>string.</returns>
    protected override string GetLocalizedName()
    {
      return LocalizedClassName;
    }

    /// <summary>
    /// Return the image resource name.
    /// </summary>
    /// <returns>string.</returns>
    protected override string GetImageResourceName()
    {
      return "GalriVo.Geometry.Images.mesh";
    }

    /// <summary>
    /// Return the assembly holding the resources.
    /// </summary>
    /// <returns>Assembly.</returns>
    protected override Assembly GetResourceAssembly()
    {
      return GetType().GetTypeInfo().Assembly;
    }
    #endregion

    #region IWritableMeshF Members
    /// <summary>
    /// Set the positions count.
    /// </summary>
    /// <param name="inCount">int.</param>
    public void SetPositionsCount(int inCount)
    {
      // This replaces the list with a new one of inCount zeroed entries. Earlier contents are
      // dropped, and no undo entry or notification is raised.
      positions = ListExtensions.NewList(inCount, PointF.P0);
    }

    /// <summary>
    /// Set the triangle indices count.
    /// </summary>
    /// <param name="inCount">int.</param>
    public void SetTriangleIndicesCount(int inCount)
    {
      triangleIndices = ListExtensions.NewList(inCount, 0);
    }

    /// <summary>
    /// Set the normals count.
    /// </summary>
    /// <param name="inCount">int.</param>
    public void SetNormalsCount(int inCount)
    {
      normals = ListExtensions.NewList(inCount, VectorF.V0);
    }

    /// <summary>
    /// Set the texture coordinates count.
    /// </summary>
    /// <param name="inCount">int.</param>
    public void SetTextureCoordinatesCount(int inCount)
    {
      textureCoordinates = ListExtensions.NewList(inCount, PointF2D.P0);
    }

    /// <summary>
    /// Set a position.
    /// </summary>
    public void SetPosition(int inIndix, float inX, float inY, float inZ)
    {
      positions[inIndix] = new PointF(inX, inY, inZ);
    }

    /// <summary>
    /// Set a triangle indice.
    /// </summary>
    public void SetTriangleIndice(int inIndix, int inTriangleIndice)
    {
      triangleIndices[inIndix] = inTriangleIndice;
    }

    /// <summary>
    /// Set a normal.
    /// </summary>
    public void SetNormal(int inIndix, float inX, float inY, float inZ)
    {
      normals[inIndix] = new VectorF(inX, inY, inZ);
    }

    /// <summary>
    /// Set a texture coordinate.
    /// </summary>
    public void SetTextureCoordinate(int inIndix, float inX, float inY)
    {
      textureCoordinates[inIndix] = new PointF2D(inX, inY);
    }
    #endregion

    #region IReadableMeshF Members
    /// <summary>
    /// Positions count.
    /// </summary>
    public int PositionsCount
    {
      get
      {
        // A null list counts as 0, so callers can treat absent data and empty data the same way.
        if (positions == null)
          return 0;
        return positions.Count;
      }
    }

    /// <summary>
    /// Triangle indices count.
    /// </summary>
    public int TriangleIndicesCount
    {
      get
      {
        if (triangleIndices == null)
          return 0;
        return triangleIndices.Count;
      }
    }

    /// <summary>
    /// Normals count.
    /// </summary>
    public int NormalsCount
    {
      get
      {
        if (normals == null)
          return 0;
        return normals.Count;
      }
    }

    /// <summary>
    /// Texture coordinates count.
    /// </summary>
    public int TextureCoordinatesCount
    {
      get
      {
        if (textureCoordinates == null)
          return 0;
        return textureCoordinates.Count;
      }
    }

    /// <summary>
    /// Get a position.
    /// </summary>
    public void GetPosition(int inIndix, out float outX, out float outY, out float outZ)
    {
      PointF lPosition = positions[inIndix];
      outX = lPosition.X;
      outY = lPosition.Y;
      outZ = lPosition.Z;
    }

    /// <summary>
    /// Get a triangle indice.
    /// </summary>
    public void GetTriangleIndice(int inIndix, out int outTriangleIndice)
    {
      outTriangleIndice = triangleIndices[inIndix];
    }

    /// <summary>
    /// Get a normal.
    /// </summary>
    public void GetNormal(int inIndix, out float outX, out float outY, out float outZ)
    {
      VectorF lNormal = normals[inIndix];
      outX = lNormal.X;
      outY = lNormal.Y;
      outZ = lNormal.Z;
    }

    /// <summary>
    /// Get a texture coordinate.
    /// </summary>
    public void GetTextureCoordinate(int inIndix, out float outX, out float outY)
    {
      PointF2D lTextureCoordinate = textureCoordinates[inIndix];
      outX = lTextureCoordinate.X;
      outY = lTextureCoordinate.Y;
    }

    /// <summary>
    /// Size of the mesh data.
    /// </summary>
    public long Length
    {
      get
      {
        // This is an estimated byte size: 32 bytes of header, 12 bytes per 3-float position or
        // normal, and 8 bytes per 2-float texture coordinate. Triangle indices are also counted at
        // 8 bytes each. For example, 4 positions and 6 indices give 32 + 48 + 48 = 128.
        return 32 + PositionsCount * 12 + TriangleIndicesCount * 8 + NormalsCount * 12 + TextureCoordinatesCount * 8;
      }
    }

    /// <summary>
    /// Return the mesh stream.
    /// </summary>
    /// <returns>Stream.</returns>
    public Stream GetStream()
    {
      throw new NotImplementedException("You must implement MeshStream dedicated to float coordinates.");
    }
    #endregion

    #region Properties
    /// <summary>
    /// All the vertices positions.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(null)]
    public List<PointF> Positions
    {
      get { return positions; }
      set { SetPositions(value, true); }
    }

    /// <summary>
    /// Set the positions.
    /// </summary>
    /// <param name="inValue">List of positions.</param>
    /// <param name="inManageUndoRedo">Manage the undo/redo.</param>
    public void SetPositions(List<PointF> inValue, bool inManageUndoRedo)
    {
      // The change is recorded for undo when inManageUndoRedo is true. Listeners receive a
      // Geometry modification, so rendering and the mesh box can be refreshed.
      this.SetValue<List<PointF>>(positions, inValue, v =>
        {
          positions = v;
          OnPropertyChanged("Positions", PropertyModifications.Geometry);
        }, "Positions", inManageUndoRedo);
    }

    /// <summary>
    /// Set the positions without notification.
    /// </summary>
    /// <param name="inValue">List of positions.</param>
    public void SetPositionsRaw(List<PointF> inValue)
    {
      // No undo entry and no notification are raised. This is intended for building a fresh mesh,
      // as Split does.
      positions = inValue;
    }

    /// <summary>
    /// Triangle indices, a multiple of three.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(null)]
    public List<int> TriangleIndices
    {
      get { return triangleIndices; }
      set { SetTriangleIndices(value, true); }
    }

    /// <summary>
    /// Set the triangle indices.
    /// </summary>
    /// <param name="inValue">List of indices.</param>
    /// <param name="inManageUndoRedo">Manage the undo/redo.</param>
    public void SetTriangleIndices(List<int> inValue, bool inManageUndoRedo)
    {
      this.SetValue<List<int>>(triangleIndices, inValue, v =>
        {
          triangleIndices = v;
          OnPropertyChanged("TriangleIndices", PropertyModifications.Geometry);
        }, "TriangleIndices", inManageUndoRedo);
    }

    /// <summary>
    /// Set the triangle indices without notification.
    /// </summary>
    /// <param name="inValue">List of indices.</param>
    public void SetTriangleIndicesRaw(List<int> inValue)
    {
      triangleIndices = inValue;
    }

    /// <summary>
    /// Normals by vertex.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(null)]
    public List<VectorF> Normals
    {
      get { return normals; }
      set { SetNormals(value, true); }
    }

    /// <summary>
    /// Set the normals.
    /// </summary>
    /// <param name="inValue">List of normals.</param>
    /// <param name="inManageUndoRedo">Manage the undo/redo.</param>
    public void SetNormals(List<VectorF> inValue, bool inManageUndoRedo)
    {
      this.SetValue<List<VectorF>>(normals, inValue, v =>
        {
          normals = v;
          OnPropertyChanged("Normals", PropertyModifications.Geometry);
        }, "Normals", inManageUndoRedo);
    }

    /// <summary>
    /// Set the normals without notification.
    /// </summary>
    /// <param name="inValue">List of normals.</param>
    public void SetNormalsRaw(List<VectorF> inValue)
    {
      normals = inValue;
    }

    /// <summary>
    /// Texture coordinates by vertex.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(null)]
    public List<PointF2D> TextureCoordinates
    {
      get { return textureCoordinates; }
      set { SetTextureCoordinates(value, true); }
    }

    /// <summary>
    /// Set the texture coordinates.
    /// </summary>
    /// <param name="inValue">List of texture coordinates.</param>
    /// <param name="inManageUndoRedo">Manage the undo/redo.</param>
    public void SetTextureCoordinates(List<PointF2D> inValue, bool inManageUndoRedo)
    {
      this.SetValue<List<PointF2D>>(textureCoordinates, inValue, v =>
        {
          textureCoordinates = v;
          OnPropertyChanged("TextureCoordinates", PropertyModifications.Geometry);
        }, "TextureCoordinates", inManageUndoRedo);
    }

    /// <summary>
    /// Set the texture coordinates without notification.
    /// </summary>
    /// <param name="inValue">List of texture coordinates.</param>
    public void SetTextureCoordinatesRaw(List<PointF2D> inValue)
    {
      textureCoordinates = inValue;
    }

    /// <summary>
    /// Box of the mesh.
    /// </summary>
    public RangeF3D MeshBox
    {
      get { return meshBox; }
      set { SetMeshBox(value, true); }
    }

    /// <summary>
    /// Set the mesh box.
    /// </summary>
    /// <param name="inValue">RangeF3D.</param>
    /// <param name="inManageUndoRedo">Manage the undo/redo.</param>
    public void SetMeshBox(RangeF3D inValue, bool inManageUndoRedo)
    {
      this.SetValue<RangeF3D>(meshBox, inValue, v =>
        {
          meshBox = v;
          OnPropertyChanged("MeshBox", PropertyModifications.Geometry);
        }, "MeshBox", inManageUndoRedo);
    }

    /// <summary>
    /// Set the mesh box without notification.
    /// </summary>
    /// <param name="inValue">RangeF3D.</param>
    public void SetMeshBoxRaw(RangeF3D inValue)
    {
      meshBox = inValue;
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Default constructor.
    /// </summary>
    public MeshF()
      : base()
    {
      positions = null;
      triangleIndices = null;
      normals = null;
      textureCoordinates = null;
      meshBox = RangeF3D.Empty;
    }

    /// <summary>
    /// Constructor with positions and triangleIndices and normals.
    /// </summary>
    /// <param name="inPositions">All the vertices positions.</param>
    /// <param name="inTriangleIndices">Must be a multiple of three !</param>
    /// <param name="inNormals">Normals by vertex, can be null.</param>
    public MeshF(IList<PointF> inPositions, IList<int> inTriangleIndices, IList<VectorF> inNormals)
      : base()
    {
      // The input lists are copied, so later changes by the caller do not reach this mesh. The
      // positions and indices arguments must not be null.
      positions = new List<PointF>(inPositions);
      triangleIndices = new List<int>(inTriangleIndices);
      normals = inNormals != null ? new List<VectorF>(inNormals) : null;
      textureCoordinates = null;
      meshBox = RangeF3D.Empty;
    }

    /// <summary>
    /// Constructor by reader.
    /// </summary>
    /// <param name="inReader">IReader.</param>
    protected MeshF(IReader inReader) 
      : base(inReader)
    {
      positions = inReader.ReadReadableStructList<PointF>("Positions");
      triangleIndices = inReader.ReadIntList("TriangleIndices");
      normals = inReader.ReadReadableStructList<VectorF>("Normals");
      textureCoordinates = inReader.ReadReadableStructList<PointF2D>("TextureCoordinates");
      // Files written before version 1.0.4 have no stored mesh box, so it starts empty. Reading it
      // from those files would break the field sequence.
      if (inReader.FileVersion.IsBefore(1, 0, 4))
        meshBox = RangeF3D.Empty;
      else
        meshBox = inReader.ReadReadableStruct<RangeF3D>("MeshBox");
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="inMesh">MeshF.</param>
    public MeshF(MeshF inMesh) 
      : this(inMesh, null)
    {
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="inMesh">MeshF.</param>
    /// <param name="inInfos">CopyingInfos.</param>
    public MeshF(MeshF inMesh, CopyingInfos inInfos)
      : base(inMesh, inInfos)
    {
      // Each list is duplicated so that the copy can be edited independently. Null lists stay
      // null.
      positions = inMesh.positions != null ? new List<PointF>(inMesh.positions) : null;
      triangleIndices = inMesh.triangleIndices != null ? new List<int>(inMesh.triangleIndices) : null;
      normals = inMesh.normals != null ? new List<VectorF>(inMesh.normals) : null;
      textureCoordinates = inMesh.textureCoordinates != null ? new List<PointF2D>(inMesh.textureCoordinates) : null;
      meshBox = inMesh.meshBox;
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
    public override bool Equals(object obj)
    {
      return Equals(obj as MeshF);
    }
    #endregion

    #region Methods
    /// <summary>
    /// Static equals function.
    /// </summary>
    /// <param name="inFirstMesh">First mesh.</param>
    /// <param name="inSecondMesh">Second mesh.</param>
    /// <returns>Returns true if the inputs are equal.</returns>
    public static bool Equals(MeshF inFirstMesh, MeshF inSecondMesh)
    {
      // Two null meshes count as equal, while a single null mesh never equals another mesh.
      if (ReferenceEquals(inFirstMesh, null) && ReferenceEquals(inSecondMesh, null))
        return true;

      if (ReferenceEquals(inFirstMesh, null) || ReferenceEquals(inSecondMesh, null))
        return false;

      return inFirstMesh.Equals(inSecondMesh);
    }

    /// <summary>
    /// Compute the mesh box from the mesh data. That's necessary for the nest of mesh.
    /// </summary>
    public void ComputeMeshBox()
    {
      meshBox = RangeF3D.Empty;

      // Positions must be non-null here. If the list is empty, the box is left as RangeF3D.Empty.
      for (int i = 0; i < positions.Count; i++)
        meshBox.Extend(positions[i]);
    }

    /// <summary>
    /// Transform the mesh with an homogeneous matrix.
    /// </summary>
    /// <param name="inMatrix">Matrix4x4F, homogeneous matrix.</param>
    public void Transform(Matrix4x4F inMatrix)
    {
      // Normals are transformed with the same matrix as positions. Both lists must be non-null
      // here. The box is recomputed afterwards because the stored one no longer fits the moved
      // positions.
      positions.Transform(inMatrix);
      normals.Transform(inMatrix);
      ComputeMeshBox();
    }

    /// <summary>
    /// Split a mesh in many mesh, if the positions count is bigger than this couple parameter.
    /// </summary>
    /// <param name="inPositionsMax">int.</param>
    /// <returns>Returns a array of <see cref="MeshF"/>.</returns>
    public MeshF[] Split(int inPositionsMax)
    {
      MeshBrowser[] lMeshBrowsers;
      return Split(inPositionsMax, null, out lMeshBrowsers);
    }

    /// <summary>
    /// Split a mesh in many mesh, if the positions count is bigger than this couple parameter.
    /// </summary>
    /// <param name="inPositionsMax">int.</param>
    /// <param name="inMeshBrowser">IMeshBrowser.</param>
    /// <param name="outMeshBrowsers"><see cref="IMeshBrowser"/>.</param>
    /// <returns>Returns a array of <see cref="MeshF"/>.</returns>
    public MeshF[] Split(int inPositionsMax, MeshBrowser inMeshBrowser, out MeshBrowser[] outMeshBrowsers)
    {
      // The count is compared strictly, so a mesh with exactly inPositionsMax positions still goes
      // through the split. The mesh itself is returned, not a copy, and the caller's browser is
      // passed back unchanged.
      if (positions.Count < inPositionsMax)
      {
        outMeshBrowsers = new MeshBrowser[] { inMeshBrowser };
        return new MeshF[] { this };
      }

      // One bucket per inPositionsMax positions plus one, as a capacity hint only; e.g. 2500
      // positions with a max of 1000 gives 3 buckets to start, and more are added as needed.
      var lTrianglesValuesList = new List<List<int>>((int)((positions.Count / ((double)inPositionsMax))) + 1);
      var lTriangleIndices = new List<int>(inPositionsMax * 3);
      lTrianglesValuesList.Add(lTriangleIndices);
      HashSet<int> lChecked = new HashSet<int>();
      int lPoints = 0;
      // Triangles stay whole and keep their order. A bucket may therefore hold up to
      // inPositionsMax + 2 distinct vertices before the overflow check fires on the next triangle.
      for (int i = 0; i < triangleIndices.Count; i += 3)
      {
        int lN1 = triangleIndices[i];
        int lN2 = triangleIndices[i + 1];
        int lN3 = triangleIndices[i + 2];

        if (!lChecked.Contains(lN1))
        {
          lPoints++;
          lChecked.Add(lN1);
        }

        if (!lChecked.Contains(lN2))
        {
          lPoints++;
          lChecked.Add(lN2);
        }

        if (!lChecked.Contains(lN3))
        {
          lPoints++;
          lChecked.Add(lN3);
        }

        // When this triangle pushes the count of distinct vertices past the limit, a new bucket
        // starts and this triangle goes into it. Its three vertices seed the new set, so lPoints
        // restarts at 3. This seed assumes three distinct indices; a degenerate triangle with
        // repeated indices would overcount.
        if (lPoints > inPositionsMax)
        {
          lTriangleIndices = new List<int>(inPositionsMax * 3);
          lTrianglesValuesList.Add(lTriangleIndices);
          lChecked.Clear();
          lChecked.Add(lN1);
          lChecked.Add(lN2);
          lChecked.Add(lN3);
          lPoints = 3;
        }

        lTriangleIndices.Add(lN1);
        lTriangleIndices.Add(lN2);
        lTriangleIndices.Add(lN3);
      }

      int lCount = lTrianglesValuesList.Count;
      var lPositions = new List<List<PointF>>(lCount);
      // Normals and texture coordinates are split only when present and non-empty. In that case
      // they are indexed by the same vertex index as positions, so their count must be at least
      // the largest index used.
      var lNormals = normals != null && normals.Count > 0 ? new List<List<VectorF>>(lCount) : null;
      var lTextureCoordinates = textureCoordinates != null && textureCoordinates.Count > 0 ? new List<List<PointF2D>>(lCount) : null;

      outMeshBrowsers = inMeshBrowser != null ? new MeshBrowser[lCount] : null;
      for (int i = 0; i < lCount; i++)
      {
        lPositions.Add(new List<PointF>(inPositionsMax));
        if (lNormals != null)
          lNormals.Add(new List<VectorF>(inPositionsMax));
        if (lTextureCoordinates != null)
          lTextureCoordinates.Add(new List<PointF2D>(inPositionsMax));
        if (outMeshBrowsers != null)
          outMeshBrowsers[i] = new MeshBrowser();
      }

      int lFirstSourceIndice = 0;
      for (int i = 0; i < lTrianglesValuesList.Count; i++)
      {
        var lCurrentTriangleIndices = lTrianglesValuesList[i];
        var lCurrentPositions = lPositions[i];
        var lCurrentNormals = lNormals != null ? lNormals[i] : null;
        var lCurrentTextureCoordinates = lTextureCoordinates != null ? lTextureCoordinates[i] : null;
        // The dictionary maps a source vertex index to its index in the current sub-mesh. A vertex
        // shared by several triangles in one bucket is copied only once. A vertex used in two
        // buckets is copied into each of them.
        var lDico = new Dictionary<int, int>(inPositionsMax);
        for (int j = 0; j < lCurrentTriangleIndices.Count; j++)
        {
          int lIndice = lCurrentTriangleIndices[j];

          int lTargetIndice;
          if (!lDico.TryGetValue(lIndice, out lTargetIndice))
          {
            // New local indices follow first-use order. For example, source triangle (7, 3, 7)
            // followed by (3, 9, 5) becomes (0, 1, 0) and (1, 2, 3).
            lTargetIndice = lCurrentPositions.Count;
            lDico.Add(lIndice, lTargetIndice);
            lCurrentPositions.Add(positions[lIndice]);
            if (lCurrentNormals != null)
              lCurrentNormals.Add(normals[lIndice]);
            if (lCurrentTextureCoordinates != null)
              lCurrentTextureCoordinates.Add(textureCoordinates[lIndice]);
          }

          int lSourceIndice;
          // Face numbers are derived from the triangle's position, in the source list and in the
          // current bucket, and each triangle is mapped once, on its first corner.
          if (inMeshBrowser != null && j % 3 == 0 && inMeshBrowser.TryGetFaceIndex((lFirstSourceIndice + j) / 3, out lSourceIndice))
            outMeshBrowsers[i].AddTriangle(lSourceIndice, j / 3);
          // The bucket lists are rewritten in place from source indices to local indices. Because
          // of this, the lists must not be reused after this loop.
          lCurrentTriangleIndices[j] = lTargetIndice;
        }
        lFirstSourceIndice += lCurrentTriangleIndices.Count;
      }

      var lReturn = new MeshF[lCount];
      for (int i = 0; i < lReturn.Length; i++)
      {
        // The sub-meshes are built with the Raw setters, so no undo entry or property-changed
        // notification is raised. Their mesh box stays RangeF3D.Empty until ComputeMeshBox is
        // called.
        MeshF lCurrentMesh = new MeshF();
        lCurrentMesh.SetPositionsRaw(lPositions[i]);
        lCurrentMesh.SetTriangleIndicesRaw(lTrianglesValuesList[i]);
        if (lNormals != null)
          lCurrentMesh.SetNormalsRaw(lNormals[i]);
        if (lTextureCoordinates != null)
          lCurrentMesh.SetTextureCoordinatesRaw(lTextureCoordinates[i]);
        lReturn[i] = lCurrentMesh;
      }

      return lReturn;
    }
    #endregion

    #region ISimilar Members
    /// <summary>
    /// This function compared all caracteristic that impact the visualization, position, coordinates... But not the property like name or the layer.
    /// </summary>
    /// <param name="inOther">Object.</param>
    /// <returns>Return true if the mesh are similar.</returns>
    public override bool IsSimilar(Object inOther)
    {
      var lMesh = inOther as MeshF;
      if (ReferenceEquals(lMesh, null))
        return false;

      // Both meshes must have non-null positions and triangle indices here; the counts are read
      // without a null guard.
      if (positions.Count != lMesh.positions.Count)
        return false;

      if (triangleIndices.Count != lMesh.triangleIndices.Count)
        return false;

      if (normals != null || lMesh.normals != null)
      {
        if (normals == null && lMesh.normals != null)
          return false;

        if (normals != null && lMesh.normals == null)
          return false;

        // This line is reached only when both lists are non-null, because the two lines above have
        // already returned when exactly one of them is null.
        if (normals.Count != lMesh.normals.Count)
          return false;
      }

      if (textureCoordinates != null || lMesh.textureCoordinates != null)
      {
        if (textureCoordinates == null && lMesh.textureCoordinates != null)
          return false;

        if (textureCoordinates != null && lMesh.textureCoordinates == null)
          return false;

        if (textureCoordinates.Count != lMesh.textureCoordinates.Count)
          return false;
      }

      // Every triangle of the other mesh must match some triangle here by vertex positions in the
      // same cyclic order: (a,b,c), (b,c,a) or (c,a,b). Reversed winding does not match. The
      // search is quadratic in the triangle count, and a triangle here may match several of the
      // other's triangles.
      for (int i = 0; i < lMesh.triangleIndices.Count; i += 3)
      {
        int lIndice1 = lMesh.triangleIndices[i];
        int lIndice2 = lMesh.triangleIndices[i + 1];
        int lIndice3 = lMesh.triangleIndices[i + 2];

        var lPosition1 = lMesh.positions[lIndice1];
        var lPosition2 = lMesh.positions[lIndice2];
        var lPosition3 = lMesh.positions[lIndice3];

        int lValidIndice = -1;
        int lResult = 0;
        int lCurrentIndice1 = 0, lCurrentIndice2 = 0, lCurrentIndice3 = 0;
        for (int j = 0; j < triangleIndices.Count; j += 3)
        {
          lCurrentIndice1 = triangleIndices[j];
          lCurrentIndice2 = triangleIndices[j + 1];
          lCurrentIndice3 = triangleIndices[j + 2];

          var lCurrentPosition1 = positions[lCurrentIndice1];
          var lCurrentPosition2 = positions[lCurrentIndice2];
          var lCurrentPosition3 = positions[lCurrentIndice3];

          lResult = 0;
          // lResult records which of the other triangle's corners equals this triangle's first
          // corner: 0 for the first, 1 for the second, 2 for the third. The switch below then
          // checks the remaining two corners in the rotated order.
          if (!lCurrentPosition1.Equals(lPosition1))
          {
            lResult++;
            if (!lCurrentPosition1.Equals(lPosition2))
            {
              lResult++;
              if (!lCurrentPosition1.Equals(lPosition3))
                continue;
            }
          }

          switch (lResult)
          {
            case 0:
              if (!lCurrentPosition2.Equals(lPosition2))
                continue;
              if (!lCurrentPosition3.Equals(lPosition3))
                continue;
              break;

            case 1:
              if (!lCurrentPosition2.Equals(lPosition3))
                continue;
              if (!lCurrentPosition3.Equals(lPosition1))
                continue;
              break;

            case 2:
              if (!lCurrentPosition2.Equals(lPosition1))
                continue;
              if (!lCurrentPosition3.Equals(lPosition2))
                continue;
              break;
          }

          lValidIndice = j;
          break;
        }

        if (lValidIndice == -1)
          return false;

        // The normals and texture checks use the rotation found above, so that attributes are
        // compared corner by corner on the matched vertex.
        if (normals != null && normals.Count > 0)
        {
          switch (lResult)
          {
            case 0:
              if (!normals[lCurrentIndice1].Equals(lMesh.normals[lIndice1]))
                return false;
              if (!normals[lCurrentIndice2].Equals(lMesh.normals[lIndice2]))
                return false;
              if (!normals[lCurrentIndice3].Equals(lMesh.normals[lIndice3]))
                return false;
              break;

            case 1:
              if (!normals[lCurrentIndice1].Equals(lMesh.normals[lIndice2]))
                return false;
              if (!normals[lCurrentIndice2].Equals(lMesh.normals[lIndice3]))
                return false;
              if (!normals[lCurrentIndice3].Equals(lMesh.normals[lIndice1]))
                return false;
              break;

            case 2:
              if (!normals[lCurrentIndice1].Equals(lMesh.normals[lIndice3]))
                return false;
              if (!normals[lCurrentIndice2].Equals(lMesh.normals[lIndice1]))
                return false;
              if (!normals[lCurrentIndice3].Equals(lMesh.normals[lIndice2]))
                return false;
              break;
          }
        }

        if (textureCoordinates != null && textureCoordinates.Count > 0)
        {
          switch (lResult)
          {
            case 0:
              if (!textureCoordinates[lCurrentIndice1].Equals(lMesh.textureCoordinates[lIndice1]))
                return false;
              if (!textureCoordinates[lCurrentIndice2].Equals(lMesh.textureCoordinates[lIndice2]))
                return false;
              if (!textureCoordinates[lCurrentIndice3].Equals(lMesh.textureCoordinates[lIndice3]))
                return false;
              break;

            case 1:
              if (!textureCoordinates[lCurrentIndice1].Equals(lMesh.textureCoordinates[lIndice2]))
                return false;
              if (!textureCoordinates[lCurrentIndice2].Equals(lMesh.textureCoordinates[lIndice3]))
                return false;
              if (!textureCoordinates[lCurrentIndice3].Equals(lMesh.textureCoordinates[lIndice1]))
                return false;
              break;

            case 2:
              if (!textureCoordinates[lCurrentIndice1].Equals(lMesh.textureCoordinates[lIndice3]))
                return false;
              if (!textureCoordinates[lCurrentIndice2].Equals(lMesh.textureCoordinates[lIndice1]))
                return false;
              if (!textureCoordinates[lCurrentIndice3].Equals(lMesh.textureCoordinates[lIndice2]))
                return false;
              break;
          }
        }
      }

      // The mesh box is part of similarity. Two meshes with the same geometry still differ if only
      // one has had ComputeMeshBox run on it.
      if (!meshBox.Equals(lMesh.meshBox))
        return false;

      return base.IsSimilar(lMesh);
    }
    #endregion

    #region IEquatable<MeshF> Members
    /// <summary>
    /// Equals function.
    /// </summary>
    /// <param name="other">Other mesh.</param>
    /// <returns>Returns true if the inputs are equal.</returns>
    public bool Equals(MeshF other)
    {
      if (ReferenceEquals(other, null))
        return false;

      // Equality is order-sensitive and element-wise on every list, unlike IsSimilar, which
      // accepts rotated or reordered triangles.
      if (!positions.ListStructEquals(other.positions))
        return false;

      if (!triangleIndices.ListStructEquals(other.triangleIndices))
        return false;

      if (!normals.ListStructEquals(other.normals))
        return false;

      if (!textureCoordinates.ListStructEquals(other.textureCoordinates))
        return false;

      if (!meshBox.Equals(other.meshBox))
        return false;

      return base.Equals(other);
    }
    #endregion

    #region ICloneable, IKnownObject Members
    #region KnownType
    /// <summary>
    /// KnownType declaration. Used by DataContractSerializer.
    /// </summary>
    /// <returns><see cref="IEnumerable{Type}"/>.</returns>
    [Preserve]
    static IEnumerable<Type> GetKnownType()
    {
      // The known-types list comes from the current application context's factory, so
      // serialization depends on that context being set up first.
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }
    #endregion

    #region GetGuid
    /// <summary>
    /// KnowObject "virtual" function. This return the unique identifier of the object.
    /// </summary>
    /// <returns>Guid.</returns>
    public override Guid GetTypeIdentifier()
    {
      return TypeIdentifier;
    }
    #endregion

    #region GetInstanciateKnownObjectDelegate
    /// <summary>
    /// Return the function delegate to instanciate this object without parameters. For internal use, especially for serializer.
    /// </summary>
    /// <returns><see cref="InstanciateKnownObjectDelegate"/>.</returns>
    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
      return () =>
        {
          return new MeshF();
        };
    }
    #endregion

    #region GetInstanciateWithReaderKnownObjectDelegate
    /// <summary>
    /// Return the function delegate to instanciate this object with a reader. For internal use, especially for serializer.
    /// </summary>
    /// <returns><see cref="InstanciateWithReaderKnownObjectDelegate"/>.</returns>
    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      return (reader) =>
        {
          return new MeshF(reader);
        };
    }
    #endregion

    #region GetKnownTypes
    /// <summary>
    /// Return all the object(s) type used.
    /// </summary>
    /// <returns>Type[].</returns>
    public override Type[] GetKnownTypes()
    {
      return (new Type[] { typeof(MeshF) });
    }
    #endregion

    /// <summary>
    /// Clone this instance.
    /// </summary>
    /// <returns>Return a copy of this instance.</returns>
    public override Object Clone()
    {
      return new MeshF(this);
    }

    /// <summary>
    /// Copy this instance.
    /// </summary>
    /// <param name="inInfos">Copying information.</param>
    /// <returns>Return a copy of this instance.</returns>
    public override Object Copy(CopyingInfos inInfos)
    {
      return new MeshF(this, inInfos);
    }
    #endregion

    #region IWritable Members
    /// <summary>
    /// Write raw function, because we have a hierarchy, and we want write the root.
    /// </summary>
    /// <param name="inWriter">IWriter.</param>
    /// <returns>Size writed.</returns>
    protected override long WriteRaw(IWriter inWriter)
    {
      long lCount = base.WriteRaw(inWriter);

      // The write order must match the read order used in ReadRaw and in the reader constructor.
      // The mesh box is written last and is read only from file version 1.0.4 onward.
      lCount += inWriter.WriteWritableStructList<PointF>("Positions", positions);
      lCount += inWriter.WriteInts("TriangleIndices", triangleIndices);
      lCount += inWriter.WriteWritableStructList<VectorF>("Normals", normals);
      lCount += inWriter.WriteWritableStructList<PointF2D>("TextureCoordinates", textureCoordinates);
      lCount += inWriter.WriteWritableStruct("MeshBox", ref meshBox);

      return lCount;
    }

    /// <summary>
    /// Read raw function, because we have a hierarchy, and we want read the root.
    /// </summary>
    /// <param name="inReader">IReader.</param>
    protected override void ReadRaw(IReader inReader)
    {
      base.ReadRaw(inReader);
      positions = inReader.ReadReadableStructList<PointF>("Positions");
      triangleIndices = inReader.ReadIntList("TriangleIndices");
      normals = inReader.ReadReadableStructList<VectorF>("Normals");
      textureCoordinates = inReader.ReadReadableStructList<PointF2D>("TextureCoordinates");
      // This must stay in step with the reader constructor and with the field order in WriteRaw.
      if (inReader.FileVersion.IsBefore(1, 0, 4))
        meshBox = RangeF3D.Empty;
      else
        meshBox = inReader.ReadReadableStruct<RangeF3D>("MeshBox");
    }
    #endregion
  }
}
