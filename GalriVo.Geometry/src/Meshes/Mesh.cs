using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Meshes.Streams;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Meshes
{
  /// <summary>
  /// The double counterpart of <see cref="MeshF"/>: a triangle geometry storing the vertices positions, the triangle
  /// indices, the normals by vertex (can be empty) and the texture coordinates (can be empty).
  /// </summary>
  [DataContract]
  [KnownType("GetKnownType")]
  public class Mesh : SceneObject, IWritableMesh, IReadableMeshSceneObject, IEquatable<Mesh>
  {
    #region Fields
    private List<Point> positions;
    private List<int> triangleIndices;
    private List<Vector> normals;
    private List<Point2D> textureCoordinates;

    private static readonly Guid TypeIdentifier = new Guid("5C0E1B8A-2F4D-4E83-9C61-7A3B9E2D4F10");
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

    #region IWritableMesh Members
    /// <summary>
    /// Set the positions count.
    /// </summary>
    /// <param name="inCount">int.</param>
    public void SetPositionsCount(int inCount)
    {
      positions = ListExtensions.NewList(inCount, Point.P0);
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
      normals = ListExtensions.NewList(inCount, Vector.V0);
    }

    /// <summary>
    /// Set the texture coordinates count.
    /// </summary>
    /// <param name="inCount">int.</param>
    public void SetTextureCoordinatesCount(int inCount)
    {
      textureCoordinates = ListExtensions.NewList(inCount, Point2D.P0);
    }

    /// <summary>
    /// Set a position.
    /// </summary>
    public void SetPosition(int inIndix, double inX, double inY, double inZ)
    {
      positions[inIndix] = new Point(inX, inY, inZ);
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
    public void SetNormal(int inIndix, double inX, double inY, double inZ)
    {
      normals[inIndix] = new Vector(inX, inY, inZ);
    }

    /// <summary>
    /// Set a texture coordinate.
    /// </summary>
    public void SetTextureCoordinate(int inIndix, double inX, double inY)
    {
      textureCoordinates[inIndix] = new Point2D(inX, inY);
    }
    #endregion

    #region IReadableMesh Members
    /// <summary>
    /// Positions count.
    /// </summary>
    public int PositionsCount
    {
      get { return positions == null ? 0 : positions.Count; }
    }

    /// <summary>
    /// Triangle indices count.
    /// </summary>
    public int TriangleIndicesCount
    {
      get { return triangleIndices == null ? 0 : triangleIndices.Count; }
    }

    /// <summary>
    /// Normals count.
    /// </summary>
    public int NormalsCount
    {
      get { return normals == null ? 0 : normals.Count; }
    }

    /// <summary>
    /// Texture coordinates count.
    /// </summary>
    public int TextureCoordinatesCount
    {
      get { return textureCoordinates == null ? 0 : textureCoordinates.Count; }
    }

    /// <summary>
    /// Get a position.
    /// </summary>
    public void GetPosition(int inIndix, out double outX, out double outY, out double outZ)
    {
      Point lPosition = positions[inIndix];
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
    public void GetNormal(int inIndix, out double outX, out double outY, out double outZ)
    {
      Vector lNormal = normals[inIndix];
      outX = lNormal.X;
      outY = lNormal.Y;
      outZ = lNormal.Z;
    }

    /// <summary>
    /// Get a texture coordinate.
    /// </summary>
    public void GetTextureCoordinate(int inIndix, out double outX, out double outY)
    {
      Point2D lTextureCoordinate = textureCoordinates[inIndix];
      outX = lTextureCoordinate.X;
      outY = lTextureCoordinate.Y;
    }

    /// <summary>
    /// Size of the mesh data in the <see cref="MeshStream"/> layout: 32 bytes of counts, 24 bytes per position or
    /// normal, 8 bytes per triangle indice and 16 bytes per texture coordinate.
    /// </summary>
    public long Length
    {
      get
      {
        return 32L + PositionsCount * 24L + TriangleIndicesCount * 8L + NormalsCount * 24L + TextureCoordinatesCount * 16L;
      }
    }

    /// <summary>
    /// Return the mesh stream.
    /// </summary>
    /// <returns>Stream.</returns>
    public Stream GetStream()
    {
      return new MeshStream(this);
    }
    #endregion

    #region Properties
    /// <summary>
    /// All the vertices positions.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public List<Point> Positions
    {
      get { return positions; }
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Default constructor.
    /// </summary>
    public Mesh()
      : base()
    {
      positions = null;
      triangleIndices = null;
      normals = null;
      textureCoordinates = null;
    }

    /// <summary>
    /// Constructor by reader.
    /// </summary>
    /// <param name="inReader">IReader.</param>
    protected Mesh(IReader inReader)
      : base(inReader)
    {
      positions = inReader.ReadReadableStructList<Point>("Positions");
      triangleIndices = inReader.ReadIntList("TriangleIndices");
      normals = inReader.ReadReadableStructList<Vector>("Normals");
      textureCoordinates = inReader.ReadReadableStructList<Point2D>("TextureCoordinates");
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="inMesh">Mesh.</param>
    public Mesh(Mesh inMesh)
      : this(inMesh, null)
    {
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="inMesh">Mesh.</param>
    /// <param name="inInfos">CopyingInfos.</param>
    public Mesh(Mesh inMesh, CopyingInfos inInfos)
      : base(inMesh, inInfos)
    {
      // Each list is duplicated so that the copy can be edited independently. Null lists stay null.
      positions = inMesh.positions != null ? new List<Point>(inMesh.positions) : null;
      triangleIndices = inMesh.triangleIndices != null ? new List<int>(inMesh.triangleIndices) : null;
      normals = inMesh.normals != null ? new List<Vector>(inMesh.normals) : null;
      textureCoordinates = inMesh.textureCoordinates != null ? new List<Point2D>(inMesh.textureCoordinates) : null;
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    public override bool Equals(object obj)
    {
      return Equals(obj as Mesh);
    }
    #endregion

    #region ISimilar Members
    /// <summary>
    /// Same comparison as <see cref="MeshF.IsSimilar"/>: the counts, then every triangle of the other mesh must match a
    /// triangle here by vertex positions in the same cyclic order, with the same normals and texture coordinates on
    /// the matched corners.
    /// </summary>
    /// <param name="inOther">Object.</param>
    /// <returns>Return true if the mesh are similar.</returns>
    public override bool IsSimilar(Object inOther)
    {
      var lMesh = inOther as Mesh;
      if (ReferenceEquals(lMesh, null))
        return false;

      if (PositionsCount != lMesh.PositionsCount || TriangleIndicesCount != lMesh.TriangleIndicesCount)
        return false;
      if ((normals == null) != (lMesh.normals == null) || NormalsCount != lMesh.NormalsCount)
        return false;
      if ((textureCoordinates == null) != (lMesh.textureCoordinates == null) || TextureCoordinatesCount != lMesh.TextureCoordinatesCount)
        return false;

      for (int i = 0; i < lMesh.TriangleIndicesCount; i += 3)
      {
        int[] lOther = { lMesh.triangleIndices[i], lMesh.triangleIndices[i + 1], lMesh.triangleIndices[i + 2] };
        int[] lMatch = null;
        // lRotation is the corner of the other triangle that equals the first corner of the matched one.
        int lRotation = 0;
        for (int j = 0; j < TriangleIndicesCount && lMatch == null; j += 3)
        {
          int[] lCurrent = { triangleIndices[j], triangleIndices[j + 1], triangleIndices[j + 2] };
          for (int r = 0; r < 3; r++)
          {
            if (positions[lCurrent[0]].Equals(lMesh.positions[lOther[r]])
              && positions[lCurrent[1]].Equals(lMesh.positions[lOther[(r + 1) % 3]])
              && positions[lCurrent[2]].Equals(lMesh.positions[lOther[(r + 2) % 3]]))
            {
              lMatch = lCurrent;
              lRotation = r;
              break;
            }
          }
        }

        if (lMatch == null)
          return false;

        for (int k = 0; k < 3; k++)
        {
          int lOtherIndice = lOther[(lRotation + k) % 3];
          if (NormalsCount > 0 && !normals[lMatch[k]].Equals(lMesh.normals[lOtherIndice]))
            return false;
          if (TextureCoordinatesCount > 0 && !textureCoordinates[lMatch[k]].Equals(lMesh.textureCoordinates[lOtherIndice]))
            return false;
        }
      }

      return base.IsSimilar(lMesh);
    }
    #endregion

    #region IEquatable<Mesh> Members
    /// <summary>
    /// Equals function: element-wise and order-sensitive on every list.
    /// </summary>
    /// <param name="other">Other mesh.</param>
    /// <returns>Returns true if the inputs are equal.</returns>
    public bool Equals(Mesh other)
    {
      if (ReferenceEquals(other, null))
        return false;

      if (!positions.ListStructEquals(other.positions))
        return false;

      if (!triangleIndices.ListStructEquals(other.triangleIndices))
        return false;

      if (!normals.ListStructEquals(other.normals))
        return false;

      if (!textureCoordinates.ListStructEquals(other.textureCoordinates))
        return false;

      return base.Equals(other);
    }
    #endregion

    #region ICloneable, IKnownObject Members
    /// <summary>
    /// KnownType declaration. Used by DataContractSerializer.
    /// </summary>
    /// <returns><see cref="IEnumerable{Type}"/>.</returns>
    [Preserve]
    static IEnumerable<Type> GetKnownType()
    {
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    /// <summary>
    /// Return the unique identifier of the object type.
    /// </summary>
    /// <returns>Guid.</returns>
    public override Guid GetTypeIdentifier()
    {
      return TypeIdentifier;
    }

    /// <summary>
    /// Return the function delegate to instanciate this object without parameters.
    /// </summary>
    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
      return () => new Mesh();
    }

    /// <summary>
    /// Return the function delegate to instanciate this object with a reader.
    /// </summary>
    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      return (reader) => new Mesh(reader);
    }

    /// <summary>
    /// Return all the object(s) type used.
    /// </summary>
    /// <returns>Type[].</returns>
    public override Type[] GetKnownTypes()
    {
      return new Type[] { typeof(Mesh) };
    }

    /// <summary>
    /// Clone this instance.
    /// </summary>
    public override Object Clone()
    {
      return new Mesh(this);
    }

    /// <summary>
    /// Copy this instance.
    /// </summary>
    public override Object Copy(CopyingInfos inInfos)
    {
      return new Mesh(this, inInfos);
    }
    #endregion

    #region IWritable Members
    /// <summary>
    /// Writes the base data then the lists, in the order ReadRaw and the reader constructor read them.
    /// </summary>
    /// <param name="inWriter">IWriter.</param>
    /// <returns>Size writed.</returns>
    protected override long WriteRaw(IWriter inWriter)
    {
      long lCount = base.WriteRaw(inWriter);
      lCount += inWriter.WriteWritableStructList<Point>("Positions", positions);
      lCount += inWriter.WriteInts("TriangleIndices", triangleIndices);
      lCount += inWriter.WriteWritableStructList<Vector>("Normals", normals);
      lCount += inWriter.WriteWritableStructList<Point2D>("TextureCoordinates", textureCoordinates);
      return lCount;
    }

    /// <summary>
    /// Reads the base data then the lists.
    /// </summary>
    /// <param name="inReader">IReader.</param>
    protected override void ReadRaw(IReader inReader)
    {
      base.ReadRaw(inReader);
      positions = inReader.ReadReadableStructList<Point>("Positions");
      triangleIndices = inReader.ReadIntList("TriangleIndices");
      normals = inReader.ReadReadableStructList<Vector>("Normals");
      textureCoordinates = inReader.ReadReadableStructList<Point2D>("TextureCoordinates");
    }
    #endregion
  }
}
