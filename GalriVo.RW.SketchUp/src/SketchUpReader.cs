/*
 * Converts a SketchUp model, opened from a path or an in-memory buffer, into a SketchUpFile made
 * of nested assemblies, assembly occurrences and shapes backed by rendering meshes. A public Read
 * call runs every Wrapper.SU call between Initialize and Terminate, then hands the model to
 * ReadFromModel. ReadFromModel loads all materials into a name-keyed dictionary and creates the
 * root assembly. The recursive ReadEntities pass then turns component instances into shared
 * occurrences, groups into nested assemblies and loose faces into double-sided meshes through
 * ReadFaces. Three dictionaries are passed down the whole recursion: materials by name, component
 * definitions by GUID and occurrences by GUID plus parent. Each placement becomes either a frame
 * on the item or, when RequiresMeshTransform says a frame is not enough, a transform applied to
 * every vertex.
 */
namespace GalriVo.RW.SketchUp
{
   using GalriVo.Base.Editables;
   using GalriVo.Base.Extensions;
   using GalriVo.Base.Geometry;
   using GalriVo.Base.Parameters.Units;
   using GalriVo.Base.RW;
   using GalriVo.Base.Types;
   using GalriVo.Core.Logs;
   using GalriVo.Core.RW;
   using GalriVo.Core.Types;
   using GalriVo.Geometry;
   using GalriVo.Geometry.Assemblies;
   using GalriVo.Geometry.Faces;
   using GalriVo.Geometry.Loops;
   using GalriVo.Geometry.Materials;
   using GalriVo.Geometry.Meshes;
   using GalriVo.Geometry.Meshes.Browsers;
   using GalriVo.Geometry.Representations;
   using GalriVo.Geometry.Scenes;
   using GalriVo.Geometry.Shapes;
   using GalriVo.Geometry.Surfaces;
   using static GalriVo.RW.SketchUp.Wrapper.SU;
   using System;
   using System.Collections.Generic;
   using System.IO;
   using System.Runtime.CompilerServices;
   using System.Text;
   using System.Threading;

   /// <summary>
   /// Has no fields: all conversion state lives in the dictionaries that ReadFromModel creates for
   /// each call and passes down, so two reads share nothing. Model creation and release are handled
   /// only by the public entry points.
   /// </summary>
   internal class SketchUpReader
   {
      const double UnitarySpanRealLenght = 1;
      /// <summary>
      /// Scales the wrapper's coordinates, treated as inches, to meters. For example, a coordinate
      /// of 100 becomes 2.54 and a loop point (10, 0, 0) becomes (0.254, 0, 0).
      /// </summary>
      const Double InchToMeter = 0.0254; // Inch to meter conversion factor

      /// <summary>
      /// Dictionary key for occurrences: a component definition GUID paired with the identifier of
      /// the assembly it is placed in. The same definition placed under two different parents
      /// therefore gets two separate AssemblyOccurrence objects, while repeated placements under
      /// one parent share one.
      /// </summary>
      private struct OccurrenceAndParent : IEquatable<OccurrenceAndParent>
      {

         public readonly string OccurrenceId;
         public readonly Guid ParentId;

         public OccurrenceAndParent(string inOccurrenceId, Guid inParentId)
         {
            OccurrenceId = inOccurrenceId;
            ParentId = inParentId;
         }

         public bool Equals(OccurrenceAndParent other)
         {
            // Both fields must match. Dictionary<TKey,TValue> uses this through IEquatable when no
            // comparer is given.
            return OccurrenceId == other.OccurrenceId && ParentId == other.ParentId;
         }

         public override int GetHashCode()
         {
            // The hash combines the same two fields that Equals compares, so equal keys hash
            // alike. OccurrenceId must be non-null; GetUTF8String returns string.Empty rather than
            // null for an empty name.
            return OccurrenceId.GetHashCode() ^ ParentId.GetHashCode();
         }
      }

      /// <summary>
      /// Builds a single ClosedShape from every visible face of one entity list and wraps it as
      /// ShapesAssembly → ManifoldSolidBrep → shape, registering both wrappers in inFile.Items.
      /// Each face is emitted twice, as a front Face and a reversed back Face, each with its own
      /// vertices and triangles. When inMustTransformMesh is set, inMeshTransform is applied to
      /// every point and normal before the inch-to-meter scaling. Returns null only when the entity
      /// list reports no faces. If every face is hidden, an assembly with an empty mesh is still
      /// returned.
      /// </summary>
      private static ShapesAssembly ReadFaces(SketchUpFile inFile, EntitiesRef entities, Transformation cumulatedTransform,
                                              Dictionary<string, ColorMaterialTexture> materials,
                                              ColorMaterialTexture inMaterial, bool inMustTransformMesh, Transformation inMeshTransform)
      {
         // The count is read twice: once to size the array and once as returned by
         // EntitiesGetFaces, which may be lower. A zero from either check ends the method with
         // null.
         ulong numFaces;
         EntitiesGetNumFaces(entities, out numFaces);
         if (numFaces == 0)
         {
            return null;
         }
         var faces = new FaceRef[numFaces];
         EntitiesGetFaces(entities, numFaces, faces, out numFaces);
         if (numFaces == 0)
         {
            return null;
         }

         // Maps the index of each Face in fs to the triangle numbers it owns in the final index
         // buffer. The color pass at the end reads it back to find the vertices of each face.
         var mb = new MeshBrowser();
         var fs = new List<Face>((int)numFaces);

         // First pass only sizes the buffers. It adds up the vertex and triangle counts of every
         // visible face so that vertexes and indexes can be allocated once.
         int numVertexes = 0;
         int numIndexes = 0;
         int numEdgeVertexes = 0;
         int numEdgeIndexes = 0;
         foreach (var f in faces)
         {
            bool hidden;
            // The same hidden test is repeated in the second pass. This keeps both passes over the
            // same faces, so the writes stay inside the sized arrays.
            if (DrawingElementGetHidden(FaceToDrawingElement(f), out hidden) && hidden)
            {
               continue;
            }
            var helper = new MeshHelperRef();
            MeshHelperCreate(helper, f);
            long numvertices;
            MeshHelperGetNumVertices(helper, out numvertices);
            numVertexes += (int)numvertices;
            long numtriangles;
            MeshHelperGetNumTriangles(helper, out numtriangles);
            numIndexes += (int)numtriangles * 3;
            MeshHelperRelease(helper);
         }
         // Doubling is needed because the second pass copies each face's vertices and indices once
         // for the front side and once for the back side.
         numVertexes *= 2; // front + back material
         numIndexes *= 2;
         numEdgeVertexes *= 2;
         numEdgeIndexes *= 2;
         var vertexes = new RenderingVertex40[numVertexes];
         var indexes = new int[numIndexes];

         var edgeVertexes = new RenderingVertex12[numEdgeVertexes];
         var edgeIndexes = new int[numEdgeIndexes];
         // The counters are reset and reused in the second pass as running totals. numVertexes
         // becomes the base vertex offset of the face being copied, and numIndexes becomes the
         // base index offset.
         numVertexes = 0;
         numIndexes = 0;
         numEdgeVertexes = 0;
         numEdgeIndexes = 0;
         var vertexIndex = 0;
         var indexIndex = 0;

         // Winding only needs to flip when vertices are actually transformed and the transform
         // itself asks for it. When inMustTransformMesh is false, the transform is ignored
         // entirely.
         var mustInverseWindingOrder = inMustTransformMesh && inMeshTransform.RequiresInverseWindingOrder();
         foreach (var f in faces)
         {
            bool hidden;
            if (DrawingElementGetHidden(FaceToDrawingElement(f), out hidden) && hidden)
            {
               continue;
            }
            Face frontFace;
            Face backFace;
            // Produces the B-rep side of this face (surface, bounds, color). The mesh data below
            // is read separately from the same FaceRef.
            ReadFace(f, materials, out frontFace, out backFace);
            var helper = new MeshHelperRef();
            MeshHelperCreate(helper, f);
            
            long numvertices;
            MeshHelperGetNumVertices(helper, out numvertices);
            // All four per-vertex arrays share the one count. Each Get call passes back the number
            // it actually filled into numvertices, and the last value is what the copy loops use.
            var vs = new Point3D[numvertices];
            var normals = new Vector3D[numvertices];
            var stqsFront = new Point3D[numvertices];
            var stqsBack = new Point3D[numvertices];
            MeshHelperGetVertices(helper, numvertices, vs, out numvertices);
            MeshHelperGetNormals(helper, numvertices, normals, out numvertices);
            MeshHelperGetFrontSTQCoords(helper, numvertices, stqsFront, out numvertices);
            MeshHelperGetBackSTQCoords(helper, numvertices, stqsBack, out numvertices);

            long numtriangles;
            MeshHelperGetNumTriangles(helper, out numtriangles);
            var indices = new UInt64[numtriangles * 3];
            long numIndices;
            MeshHelperGetVertexIndices(helper, numtriangles * 3, indices, out numIndices);

            // The mesh helper's indices are local to this face, starting at 0. They are rebased
            // below onto the shared vertex buffer.
            var numRenderingVertex = (int)numvertices;
            var numRenderingIndex = (int)numIndices;

            fs.Add(frontFace);
            // Offsets of this face's front copy in the shared buffers. Example: if earlier faces
            // wrote 8 vertices and 18 indices, front vertex 0 of this face becomes vertex 8, and
            // its triangles start at index 18, which is triangle 6.
            var currentRenderingIndexOffset = numVertexes;
            var currentFaceIndexOffset = numIndexes;
            if (inMustTransformMesh)
            {
               for (int i = 0; i < numRenderingVertex; i++)
               {
                  ref var p = ref vs[i];
                  ref var normal = ref normals[i];
                  var stqFront = stqsFront[i];
                  // The point is transformed first and then scaled to meters, so inMeshTransform
                  // works in the model's inch space. Normals are transformed but not scaled.
                  var np = inMeshTransform.TransformPoint(p);
                  var normp = inMeshTransform.TransformNormal(normal);

                  var x = (float)(np.x * InchToMeter);
                  var y = (float)(np.y * InchToMeter);
                  var z = (float)(np.z * InchToMeter);
                  var nx = (float)normp.x;
                  var ny = (float)normp.y;
                  var nz = (float)normp.z;
                  // The texture coordinate is the STQ value divided by its third component.
                  // Example: (2, 1, 0.5) gives u = 4 and v = 2. A zero third component gives 0
                  // instead of dividing.
                  var u = stqFront.z != 0 ? (float)(stqFront.x / stqFront.z) : 0.0f;
                  var v = stqFront.z != 0 ? (float)(stqFront.y / stqFront.z) : 0.0f;
                  vertexes[vertexIndex++] = new RenderingVertex40(x, y, z, nx, ny, nz, u, v, u, v);
               }
            }
            else
            {
               for (int i = 0; i < numRenderingVertex; i++)
               {
                  ref var p = ref vs[i];
                  ref var normal = ref normals[i];
                  var stqFront = stqsFront[i];
                  var x = (float)(p.x * InchToMeter);
                  var y = (float)(p.y * InchToMeter);
                  var z = (float)(p.z * InchToMeter);
                  var nx = (float)normal.x;
                  var ny = (float)normal.y;
                  var nz = (float)normal.z;
                  var u = stqFront.z != 0 ? (float)(stqFront.x / stqFront.z) : 0.0f;
                  var v = stqFront.z != 0 ? (float)(stqFront.y / stqFront.z) : 0.0f;
                  vertexes[vertexIndex++] = new RenderingVertex40(x, y, z, nx, ny, nz, u, v, u, v);
               }
            }
            numVertexes += numRenderingVertex;

            // Swapping the second and third index of every triangle reverses its winding. Example:
            // (0, 1, 2) with offset 8 is written as (8, 10, 9).
            if (mustInverseWindingOrder)
            {
               for (int i = 0; i < numRenderingIndex; i += 3)
               {

                  var i0 = indices[i];
                  var i1 = indices[i + 1];
                  var i2 = indices[i + 2];
                  indexes[indexIndex++] = (Int32)i0 + currentRenderingIndexOffset;
                  indexes[indexIndex++] = (Int32)i2 + currentRenderingIndexOffset;
                  indexes[indexIndex++] = (Int32)i1 + currentRenderingIndexOffset;
               }
            }
            else
            {
               for (int i = 0; i < numRenderingIndex; i++)
               {
                  indexes[indexIndex++] = (Int32)indices[i] + currentRenderingIndexOffset;
               }
            }
            numIndexes += numRenderingIndex;

            // Index offset divided by 3 gives the first triangle number of this face. Example: an
            // index offset of 18 with 6 indices registers triangles 6 and 7.
            var currentTriangleIndexOffset = currentFaceIndexOffset / 3;
            var currentTriangleCount = numRenderingIndex / 3;
            var triangleIndices = new int[currentTriangleCount];
            for (int i = 0; i < triangleIndices.Length; i++)
            {
               triangleIndices[i] = i + currentTriangleIndexOffset;
            }
            // fs.Count - 1 is the index of the Face just added, so the browser key matches the
            // position in the face list handed to the shape.
            mb.AddTriangles(fs.Count - 1, triangleIndices);

            // The back copy reuses the same positions and texture coordinates (taken from the back
            // STQ values) but gets its own vertices. This lets its normals point the other way
            // without affecting the front.
            fs.Add(backFace);
            currentRenderingIndexOffset = numVertexes;
            currentFaceIndexOffset = numIndexes;
            if (inMustTransformMesh)
            {
               for (int i = 0; i < numRenderingVertex; i++)
               {
                  ref var p = ref vs[i];
                  ref var normal = ref normals[i];
                  var stqBack = stqsBack[i];
                  var np = inMeshTransform.TransformPoint(p);
                  var normp = inMeshTransform.TransformNormal(normal);
                  var x = (float)(np.x * InchToMeter);
                  var y = (float)(np.y * InchToMeter);
                  var z = (float)(np.z * InchToMeter);
                  var nx = (float)normp.x;
                  var ny = (float)normp.y;
                  var nz = (float)normp.z;
                  var u = stqBack.z != 0 ? (float)(stqBack.x / stqBack.z) : 0.0f;
                  var v = stqBack.z != 0 ? (float)(stqBack.y / stqBack.z) : 0.0f;
                  // Negated normals make the back copy face away from the front one.
                  vertexes[vertexIndex++] = new RenderingVertex40(x, y, z, -nx, -ny, -nz, u, v, u, v);
               }
            }
            else
            {
               for (int i = 0; i < numRenderingVertex; i++)
               {
                  ref var p = ref vs[i];
                  ref var normal = ref normals[i];
                  var stqBack = stqsBack[i];
                  var x = (float)(p.x * InchToMeter);
                  var y = (float)(p.y * InchToMeter);
                  var z = (float)(p.z * InchToMeter);
                  var nx = (float)normal.x;
                  var ny = (float)normal.y;
                  var nz = (float)normal.z;
                  var u = stqBack.z != 0 ? (float)(stqBack.x / stqBack.z) : 0.0f;
                  var v = stqBack.z != 0 ? (float)(stqBack.y / stqBack.z) : 0.0f;
                  vertexes[vertexIndex++] = new RenderingVertex40(x, y, z, -nx, -ny, -nz, u, v, u, v);
               }
            }
            numVertexes += numRenderingVertex;

            // The back copy always uses the opposite winding of the front copy. When the front was
            // reversed for the transform, the back keeps the original order, and otherwise the
            // back is the one reversed.
            if (mustInverseWindingOrder)
            {
               for (int i = 0; i < numRenderingIndex; i++)
               {
                  indexes[indexIndex++] = (Int32)indices[i] + currentRenderingIndexOffset;
               }
            }
            else
            {
               for (int i = 0; i < numRenderingIndex; i += 3)
               {
                  var i0 = indices[i];
                  var i1 = indices[i + 1];
                  var i2 = indices[i + 2];
                  indexes[indexIndex++] = (Int32)i0 + currentRenderingIndexOffset;
                  indexes[indexIndex++] = (Int32)i2 + currentRenderingIndexOffset;
                  indexes[indexIndex++] = (Int32)i1 + currentRenderingIndexOffset;
               }
            }
            numIndexes += numRenderingIndex;
            currentTriangleIndexOffset = currentFaceIndexOffset / 3;
            currentTriangleCount = numRenderingIndex / 3;
            triangleIndices = new int[currentTriangleCount];
            for (int i = 0; i < triangleIndices.Length; i++)
            {
               triangleIndices[i] = i + currentTriangleIndexOffset;
            }
            mb.AddTriangles(fs.Count - 1, triangleIndices);
            // The helper is released only after both copies are written, because the front and
            // back passes read the same vs, normals and indices arrays.
            MeshHelperRelease(helper);
         }
         var mesh = new RenderingMesh
         {
            VertexSize = RenderingVertexSize.Bytes40,
            Vertexes40 = vertexes,
            TriangleIndices = indexes,
            EdgeVertexes = edgeVertexes,
            EdgeIndices = edgeIndexes
         };

         var shape = new ClosedShape();
         var rendering = new Rendering
         {
            Mesh = mesh,
            Brower = mb
         };
         shape.Renderings = new[] { rendering };
         // The Face order set here is the order that mb was keyed with, which alternates front and
         // back for each visible face.
         shape.SetFaceListRaw(fs);
         var triangles = rendering.Mesh.TriangleIndices;

         // Checks whether every face carries the same color, treating two nulls as equal. Example:
         // faces colored red, red, null stop at the third face and are marked inhomogeneous. isUni
         // only becomes true when there is at least one face.
         var isUni = false;
         var colorIsInhomogeneous = false;
         Color firstColor = null;
         for (var i = 0; i < fs.Count; i++)
         {
            var fColor = fs[i].Color;
            isUni = true;
            if (i == 0)
            {
               firstColor = fColor;
               continue;
            }
            if ((firstColor == null) && (fColor == null)) { continue; }
            if ((firstColor == null) || (fColor == null)) { colorIsInhomogeneous = true; break; }
            if (fColor.Equals(firstColor) == false) { colorIsInhomogeneous = true; break; }
         }

         Color uniColor = null;
         // When all faces agree, the color is moved from the faces to the shape, and each face's
         // color is cleared to null.
         if (isUni && !colorIsInhomogeneous)
         {
            for (var i = 0; i < fs.Count; i++)
            {
               fs[i].SetColorRaw(null);
            }
            shape.SetColorRaw(firstColor);
            uniColor = firstColor;
         }
         // A material inherited from the enclosing instance or group takes precedence. A
         // color-type material sets the shape color, and any other type is attached as the shape's
         // material.
         if (inMaterial != null)
         {
            if (inMaterial.MaterialType == ColorMaterialTypeConstants.Color) { shape.SetColorRaw(inMaterial.GetMaterialColor()); uniColor = shape.Color; }
            else
            {
               var mat = inMaterial.GetMaterial();
               // Used is kept on the shared ColorMaterialTexture object. The material item is
               // therefore added to inFile.Items the first time any shape uses it and never again.
               if (inMaterial.Used == false)
               {
                  inFile.Items.Add(mat);
                  inMaterial.Used = true;
               }
               shape.SetMaterialRaw(mat);
            }
         }
         // Faces with no color of their own fall back to the shape's uniform color, or to white
         // when there is none.
         if (uniColor == null) { uniColor = Color.White; }
         // Each face's triangles have their three vertices' UVs set to the coordinate that
         // WithFacesShape.GetTextureCoordinates returns for the face color. This overwrites the
         // STQ-derived UVs written above for those vertices. Because every face has its own vertex
         // copies, one face's color never reaches another face's vertices.
         for (var i = 0; i < fs.Count; i++)
         {
            int[] triangleIndexes = null;
            if (mb.TryGetFaceTrianglesIndicesByFaceIndex(i, out triangleIndexes))
            {
               var f = fs[i];
               var fc = f.Color;
               var uv = WithFacesShape.GetTextureCoordinates(fc ?? uniColor);
               var u = uv.X;
               var v = uv.Y;
               for (var j = 0; j < triangleIndexes.Length; j++)
               {
                  // Triangle numbers from the browser are turned into positions in the index
                  // buffer. Example: triangle 6 reads indices 18, 19 and 20.
                  var ti = triangleIndexes[j] * 3;
                  var t0 = triangles[ti];
                  var t1 = triangles[ti + 1];
                  var t2 = triangles[ti + 2];
                  rendering.SetUV(t0, u, v);
                  rendering.SetUV(t1, u, v);
                  rendering.SetUV(t2, u, v);
               }
            }
         }

         // The wrappers are registered in inFile.Items as well as nested, so the file lists every
         // item and not only the top assembly.
         var msb = new ManifoldSolidBrep();
         inFile.Items.Add(msb);
         msb.SetOuterRaw(shape);

         var assembly = new ShapesAssembly();
         inFile.Items.Add(assembly);
         assembly.AddShapeRaw(msb);

         return assembly;
      }

      /// <summary>
      /// Builds a front SurfaceFace and a reversed back SurfaceFace for one face. Both share one
      /// PlanarSurface and one bound list: the outer loop first, then every readable inner loop.
      /// Face colors come from the face's front and back materials. Each material is found by name
      /// in materials or, if it is not there, read directly from its ref.
      /// </summary>
      private static void ReadFace(FaceRef faceRef, Dictionary<string, ColorMaterialTexture> materials,
                                   out Face outFrontFace, out Face outBackFace)
      {
         MaterialRef frontMatRef = new MaterialRef();
         MaterialRef backMatRef = new MaterialRef();
         var hasFrontMaterial = FaceGetFrontMaterial(faceRef, frontMatRef);
         var hasBackMaterial = FaceGetBackMaterial(faceRef, backMatRef);
         var outerLoopRef = new LoopRef();
         FaceGetOuterLoop(faceRef, outerLoopRef);
         long numInnerLoop;
         FaceGetNumInnerLoops(faceRef, out numInnerLoop);
         // The capacity of inner loops plus one leaves room for the outer loop, which is stored in
         // the same list.
         var innerLoops = new List<FaceBound>((int)numInnerLoop + 1);
         Point outerLoopStartPoint;
         var outerLoop = ReadLoop(outerLoopRef, out outerLoopStartPoint);

         var frontFace = new SurfaceFace();
         var backFace = new SurfaceFace();
         // Only the reversed flag tells the two faces apart: the surface object and the bound list
         // object below are the same instances for both.
         backFace.SetIsReversedRaw(true);

         FaceGetNormal(faceRef, out var faceNormal);
         var normalVector = new Vector(faceNormal.x, faceNormal.y, faceNormal.z);
         // The plane's frame is built from the outer loop's first point, already in meters, and
         // the face normal. When the outer loop has no vertices, the origin stays at Point.P0.
         var frame = new Frame(outerLoopStartPoint, (UnitVector)normalVector);
         var planarSurface = new PlanarSurface(false, new BasicFrameRef(frame));
         frontFace.SetSurfaceRaw(planarSurface);
         backFace.SetSurfaceRaw(planarSurface);

         // ReadLoop returns null for a loop with no vertices. In that case the face gets no outer
         // bound.
         if (outerLoop != null)
         {
            innerLoops.Add(new FaceBound(outerLoop, FaceBound.FaceBoundType.Outer));
         }
         if (numInnerLoop > 0)
         {
            var loopArray = new LoopRef[numInnerLoop];
            // The count is refreshed by the call. If it comes back as zero, the inner loops are
            // skipped, even though the array was allocated.
            FaceGetInnerLoops(faceRef, (int)numInnerLoop, loopArray, out numInnerLoop);
            if (numInnerLoop > 0)
            {
               for (var i = 0; i < loopArray.Length; i++)
               {
                  var l = ReadLoop(loopArray[i], out _);
                  if (l != null)
                  {
                     innerLoops.Add(new FaceBound(l, FaceBound.FaceBoundType.Unknown));
                  }
               }
            }
         }
         frontFace.SetBoundListRaw(innerLoops);
         backFace.SetBoundListRaw(innerLoops);

         // A face material is looked up by its name in the model-wide dictionary first, and read
         // fresh from the ref only when the name is absent.
         if (hasFrontMaterial)
         {
            var materialNameRef = new StringRef();
            StringCreate(materialNameRef);
            MaterialGetName(frontMatRef, materialNameRef);
            var frontMaterialName = GetUTF8String(materialNameRef);
            StringRelease(materialNameRef);
            if (!materials.TryGetValue(frontMaterialName, out var material))
            {
               material = ReadMaterial(frontMatRef);
            }

            // Only color-type materials give a face color. For any other type the face color stays
            // null, and ReadFaces then uses the shape color or white.
            if (material.MaterialType == ColorMaterialTypeConstants.Color)
            {
               frontFace.SetColorRaw(material.GetMaterialColor());
            }
         }
         if (hasBackMaterial)
         {
            var materialNameRef = new StringRef();
            StringCreate(materialNameRef);
            MaterialGetName(backMatRef, materialNameRef);
            var materialName = GetUTF8String(materialNameRef);
            StringRelease(materialNameRef);
            if (!materials.TryGetValue(materialName, out var material))
            {
               material = ReadMaterial(backMatRef);
            }

            if (material.MaterialType == ColorMaterialTypeConstants.Color)
            {
               backFace.SetColorRaw(material.GetMaterialColor());
            }
         }

         outFrontFace = frontFace;
         outBackFace = backFace;
      }

      private static Range2D GetUVRange(Point3D[] inSpan)
      {
         var uvRange = Range2D.Empty;
         for (var i = 0; i < inSpan.Length; i++)
         {
            ref var p3d = ref inSpan[i];
            uvRange.Extend(p3d.x, p3d.y);
         }
         return uvRange;
      }

      /// <summary>
      /// Same inch-to-meter scaling as the mesh vertices, applied to a B-rep point.
      /// </summary>
      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      private static Point Convert(ref Point3D p)
      {
         var x = p.x * InchToMeter;
         var y = p.y * InchToMeter;
         var z = p.z * InchToMeter;

         return new Point(x, y, z);
      }

      /// <summary>
      /// Turns a loop into a PolyLoop of points scaled to meters, in the order the wrapper returns
      /// the vertices. Returns null when the loop reports no vertices, either before or after
      /// fetching them.
      /// </summary>
      private static Loop ReadLoop(LoopRef loopRef, out Point outPoint)
      {
         outPoint = Point.P0;
         LoopGetNumVertices(loopRef, out var numvertices);
         if (numvertices == 0)
         {
            return null;
         }
         var vertices = new VertexRef[numvertices];
         LoopGetVertices(loopRef, numvertices, vertices, out numvertices);
         if (numvertices == 0)
         {
            return null;
         }

         var points = new List<PointRef>((int)numvertices);
         for (var i = 0; i < vertices.Length; i++)
         {
            var pos = new Point3D();
            VertexGetPosition(vertices[i], ref pos);
            points.Add(new BasicPointRef(Convert(ref pos)));
         }
         // The first vertex is passed back to ReadFace, which uses it as the origin of the face's
         // planar frame.
         outPoint = points[0].Pt;

         return new PolyLoop(points);
      }

      /// <summary>
      /// Decodes a wrapper string into a .NET string through a byte buffer of the reported UTF-8
      /// length. A zero length returns string.Empty without a buffer. Callers create the StringRef
      /// before this call and release it after.
      /// </summary>
      private static string GetUTF8String(StringRef stringRef)
      {
         StringGetUTF8Length(stringRef, out var lengthUTF8);
         if (lengthUTF8 == 0)
         {
            return string.Empty;
         }
         var nameData = new byte[lengthUTF8];
         StringGetUTF8(stringRef, lengthUTF8, nameData, out lengthUTF8);
         return Encoding.UTF8.GetString(nameData);
      }

      private static string GetUTF16String(StringRef stringRef)
      {
         StringGetUTF16Length(stringRef, out var lengthUTFNative);
         if (lengthUTFNative == 0)
         {
            return string.Empty;
         }
         StringGetUTF16(stringRef, lengthUTFNative, out var nameData, out lengthUTFNative);
         return nameData;
      }

      private static UnitsConfiguration ReadUnitsConfiguration(ModelRef modelRef)
      {
         var result = new UnitsConfiguration();
         result.Length = Length.Inch;
         var optionsManagerRef = new OptionsManagerRef();
         ModelGetOptionsManager(modelRef, optionsManagerRef);
         OptionsManagerGetNumOptionsProviders(optionsManagerRef, out var numOptionsProviders);
         if (numOptionsProviders > 0)
         {
            var optionsProviderRef = new OptionsProviderRef();
            OptionsManagerGetOptionsProviderByName(optionsManagerRef, "UnitsOptions", optionsProviderRef);
            OptionsProviderGetNumKeys(optionsProviderRef, out numOptionsProviders);
            if (numOptionsProviders > 0)
            {
               var typedValueRef = new TypedValueRef();
               TypedValueCreate(typedValueRef);
               OptionsProviderGetValue(optionsProviderRef, "LengthFormat", typedValueRef);
               TypedValueGetType(typedValueRef, out var type);
               int lengthFormat;
               if (type == TypedValueType.TypedValueType_Int32)
               {
                  TypedValueGetInt32(typedValueRef, out lengthFormat);
               }
               else
               {
                  lengthFormat = 0;
               }
               int lengthUnit;
               switch (lengthFormat)
               {
                  case (int)LengthFormatConstants.Decimal:
                     OptionsProviderGetValue(optionsProviderRef, "LengthUnit", typedValueRef);
                     TypedValueGetType(typedValueRef, out type);
                     if (type == TypedValueType.TypedValueType_Int32)
                     {
                        TypedValueGetInt32(typedValueRef, out lengthUnit);
                     }
                     else
                     {
                        lengthUnit = 0;
                     }
                     break;

                  case (int)LengthFormatConstants.Architectural:
                  case (int)LengthFormatConstants.Fractional:
                     lengthUnit = (int)LengthUnitConstants.Inches;
                     break;

                  case (int)LengthFormatConstants.Engineering:
                     lengthUnit = (int)LengthUnitConstants.Feet;
                     break;

                  default:
                     throw new ArgumentOutOfRangeException();
               }
               TypedValueRelease(typedValueRef);

               switch (lengthUnit)
               {
                  case (int)LengthUnitConstants.Inches:
                     result.Length = Length.Inch;
                     break;
                  case (int)LengthUnitConstants.Feet:
                     result.Length = Length.Foot;
                     break;
                  case (int)LengthUnitConstants.Millimeter:
                     result.Length = Length.Millimeter;
                     break;
                  case (int)LengthUnitConstants.Centimeter:
                     result.Length = Length.Meter;
                     result.LengthMultiple = Multiple.Centi;
                     break;
                  case (int)LengthUnitConstants.Meter:
                     result.Length = Length.Meter;
                     break;
                  default:
                     throw new ArgumentOutOfRangeException();
               }
            }
         }
         return result;
      }

      /// <summary>
      /// Fills the given dictionary with every material of the model, keyed by name, and returns
      /// the same dictionary. When two materials share a name, the first one read is kept and the
      /// later one is only logged as an error.
      /// </summary>
      private static Dictionary<string, ColorMaterialTexture> ReadMaterials(ModelRef modelRef, Dictionary<string, ColorMaterialTexture> materials)
      {
         ModelGetNumMaterials(modelRef, out var numMaterials);
         if (numMaterials > 0)
         {
            var materialArray = new MaterialRef[numMaterials];
            ModelGetMaterials(modelRef, numMaterials, materialArray, out numMaterials);
            for (long i = 0; i < materialArray.Length; i++)
            {
               var materialRef = materialArray[i];
               var v = ReadMaterial(materialRef);
               if (v != null)
               {
                  if (materials.ContainsKey(v.MaterialName) == false)
                  {
                     materials.Add(v.MaterialName, v);
                  }
                  else LogHelper.Log(nameof(SketchUpReader), "Two materials with the same key", LogType.Error);
               }
            }
         }
         return materials;
      }

      /// <summary>
      /// Copies one material into a new ColorMaterialTexture: name, opacity flags, color and type,
      /// plus the texture file name, dimensions, scales and raw image bytes when the material has a
      /// texture. Every wrapper string and image handle it creates is released before returning.
      /// </summary>
      private static ColorMaterialTexture ReadMaterial(MaterialRef materialRef)
      {
         var material = new ColorMaterialTexture();

         var materialNameRef = new StringRef();
         StringCreate(materialNameRef);
         MaterialGetName(materialRef, materialNameRef);
         material.MaterialName = GetUTF8String(materialNameRef);
         StringRelease(materialNameRef);

         MaterialGetUseOpacity(materialRef, out material.UseOpacity);
         MaterialGetOpacity(materialRef, out material.Opacity);
         MaterialGetColor(materialRef, out material.MaterialColor);
         MaterialGetType(materialRef, out material.MaterialType);

         var textureRef = new TextureRef();
         // The return value of MaterialGetTexture decides whether the texture fields below are
         // filled. Without a texture they keep their default values.
         material.HaveTexture = MaterialGetTexture(materialRef, textureRef);
         if (material.HaveTexture)
         {
            StringRef textureFileNameRef = new StringRef();
            StringCreate(textureFileNameRef);
            TextureGetFileName(textureRef, textureFileNameRef);
            material.TextureFileName = GetUTF8String(textureFileNameRef);
            StringRelease(textureFileNameRef);
            TextureGetUseAlphaChannel(textureRef, out material.TextureUseAlphaChannel);
            TextureGetAverageColor(textureRef, out material.TextureAverageColor);
            TextureGetDimensions(textureRef, out material.TextureWidth, out material.TextureHeight,
                                 out material.TextureWidthScale, out material.TextureHeightScale);
            var imageRepRef = new ImageRepRef();
            ImageRepCreate(imageRepRef);
            TextureGetImageRep(textureRef, imageRepRef);
            ImageRepGetDataSize(imageRepRef, out var dataSize, out material.TextureBitsPerPixel);
            // The image bytes are copied into a managed array sized from ImageRepGetDataSize, so
            // the data stays usable after ImageRepRelease. RowPadding and bits per pixel are
            // stored alongside the bytes to describe their layout.
            material.TextureData = new byte[dataSize];
            ImageRepGetData(imageRepRef, dataSize, material.TextureData);
            ImageRepGetRowPadding(imageRepRef, out material.RowPadding);
            ImageRepRelease(imageRepRef);
         }
         return material;
      }

      #region public functions

      /// <summary>
      /// Opens the model file and converts it. The model and the wrapper are always released in the
      /// finally block, whether conversion succeeds or throws.
      /// </summary>
      public SketchUpFile Read(string inPath, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
      {
         var modelRef = new ModelRef();
         try
         {
            try
            {
               // A failed Initialize is logged and rethrown. The finally block still runs
               // ModelRelease and Terminate on the untouched model ref, and any failure there is
               // only logged.
               Wrapper.SU.Initialize();
            }
            catch (Exception ex)
            {
               LogHelper.Log(nameof(SketchUpReader), $"Exception in SU.Initialize : {ex}", LogType.Error);
               throw;
            }
            ModelCreateFromFile(modelRef, inPath);
            return ReadFromModel(modelRef);
         }
         finally
         {
            // Release and Terminate each have their own try so that a failure in one still lets
            // the other run. Errors are logged rather than thrown, so the result or the original
            // exception is not replaced.
            try
            {
               var i = modelRef.intPtr;
               ModelRelease(modelRef);
            }
            catch (Exception ex)
            {
               LogHelper.Log(nameof(SketchUpReader), $"Exception in SU.ModelRelease : {ex}", LogType.Error);
            }
            try
            {
               Wrapper.SU.Terminate();
            }
            catch (Exception ex)
            {
               LogHelper.Log(nameof(SketchUpReader), $"Exception in SU.Terminate : {ex}", LogType.Error);
            }
         }
      }

      /// <summary>
      /// Reads only the file version and returns it as a header with one "File version" property,
      /// without converting any geometry. Setup and teardown are the same as in Read.
      /// </summary>
      public IFileHeader ReadHeader(string inPath, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
      {
         var modelRef = new ModelRef();
         try
         {
            try
            {
               Wrapper.SU.Initialize();
            }
            catch (Exception ex)
            {
               LogHelper.Log(nameof(SketchUpReader), $"Exception in SU.Initialize : {ex}", LogType.Error);
               throw;
            }
            ModelCreateFromFile(modelRef, inPath);
            ModelGetVersion(modelRef, out var versionMajor, out var versionMinor, out var versionBuild);
            var header = new FileHeader();
            var p = new SemVersionFileHeaderProperty("File version", new SemVersion(versionMajor, versionMinor, versionBuild));
            header.List.Add(p);
            return header;
         }
         finally
         {
            try
            {
               var i = modelRef.intPtr;
               ModelRelease(modelRef);
            }
            catch (Exception ex)
            {
               LogHelper.Log(nameof(SketchUpReader), $"Exception in SU.ModelRelease : {ex}", LogType.Error);
            }
            try
            {
               Wrapper.SU.Terminate();
            }
            catch (Exception ex)
            {
               LogHelper.Log(nameof(SketchUpReader), $"Exception in SU.Terminate : {ex}", LogType.Error);
            }
         }
      }

      /// <summary>
      /// Stream form of Read: the model is built from an in-memory copy of the stream instead of a
      /// path.
      /// </summary>
      public SketchUpFile Read(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
      {
         // The stream is buffered before the try. A failure while reading it therefore happens
         // before Initialize, and no teardown is attempted.
         var bytes = inStream.ReadFully();
         var modelRef = new ModelRef();
         try
         {
            try
            {
               Wrapper.SU.Initialize();
            }
            catch (Exception ex)
            {
               LogHelper.Log(nameof(SketchUpReader), $"Exception in SU.Initialize : {ex}", LogType.Error);
               throw;
            }
            ModelCreateFromBuffer(modelRef, bytes, bytes.Length);
            return ReadFromModel(modelRef);
         }
         finally
         {
            try
            {
               var i = modelRef.intPtr;
               ModelRelease(modelRef);
            }
            catch (Exception ex)
            {
               LogHelper.Log(nameof(SketchUpReader), $"Exception in SU.ModelRelease : {ex}", LogType.Error);
            }
            try
            {
               Wrapper.SU.Terminate();
            }
            catch (Exception ex)
            {
               LogHelper.Log(nameof(SketchUpReader), $"Exception in SU.Terminate : {ex}", LogType.Error);
            }
         }
      }

      /// <summary>
      /// Stream form of ReadHeader, with the same up-front buffering of the stream.
      /// </summary>
      public IFileHeader ReadHeader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
      {
         var bytes = inStream.ReadFully();
         var modelRef = new ModelRef();
         try
         {
            try
            {
               Wrapper.SU.Initialize();
            }
            catch (Exception ex)
            {
               LogHelper.Log(nameof(SketchUpReader), $"Exception in SU.Initialize : {ex}", LogType.Error);
               throw;
            }
            ModelCreateFromBuffer(modelRef, bytes, bytes.Length);
            ModelGetVersion(modelRef, out var versionMajor, out var versionMinor, out var versionBuild);
            var header = new FileHeader();
            var p = new SemVersionFileHeaderProperty("File version", new SemVersion(versionMajor, versionMinor, versionBuild));
            header.List.Add(p);
            return header;
         }
         finally
         {
            try
            {
               var i = modelRef.intPtr;
               ModelRelease(modelRef);
            }
            catch (Exception ex)
            {
               LogHelper.Log(nameof(SketchUpReader), $"Exception in SU.ModelRelease : {ex}", LogType.Error);
            }
            try
            {
               Wrapper.SU.Terminate();
            }
            catch (Exception ex)
            {
               LogHelper.Log(nameof(SketchUpReader), $"Exception in SU.Terminate : {ex}", LogType.Error);
            }
         }
      }

      /// <summary>
      /// Sets up the per-read state and starts the recursive walk from the model's top-level
      /// entities. Everything found is added to result.Items.
      /// </summary>
      private SketchUpFile ReadFromModel(ModelRef modelRef)
      {
         var result = new SketchUpFile();
         ModelGetVersion(modelRef, out var versionMajor, out var versionMinor, out var versionBuild);

         var materials = new Dictionary<string, ColorMaterialTexture>();
         // Materials are loaded before any geometry so that faces, instances and groups can
         // resolve their materials by name.
         ReadMaterials(modelRef, materials);

         var modelNameRef = new StringRef();
         StringCreate(modelNameRef);
         ModelGetName(modelRef, modelNameRef);
         var modelName = GetUTF8String(modelNameRef);
         StringRelease(modelNameRef);
         // The root assembly carries the model name. Every top-level item is added beneath it.
         var assemblies = new AssembliesAssembly();
         assemblies.SetUserNameRaw(modelName);
         result.Items.Add(assemblies);

         var t = Transformation.BuildRootTransform();
         // These two dictionaries are shared by the whole recursion. One lets a component
         // definition be converted once per GUID, and the other lets instances under the same
         // parent share one occurrence.
         var assemblyOccurrenceByComponentId = new Dictionary<OccurrenceAndParent, AssemblyOccurrence>();
         var componentDefinitions = new Dictionary<string, IAssembly>();
         ReadGeometry(result, modelRef, t, assemblies, componentDefinitions, assemblyOccurrenceByComponentId, materials, null);

         return result;
      }
     
      /// <summary>
      /// Reads the model's top-level entity list with no inherited material, no mesh transform and
      /// an identity mesh transform.
      /// </summary>
      private static void ReadGeometry(SketchUpFile inFile, ModelRef modelRef,
                                       Transformation cumulatedTransform, AssembliesAssembly inParentAssembly, Dictionary<string, IAssembly> inComponentDefinitions, Dictionary<OccurrenceAndParent, AssemblyOccurrence> assemblyOccurrenceByComponentId, Dictionary<string, ColorMaterialTexture> materials, ColorMaterialTexture inMaterial)
      {
         var entities = new EntitiesRef();
         ModelGetEntities(modelRef, entities);
         ReadEntities(inFile, entities, cumulatedTransform, inParentAssembly, inComponentDefinitions, assemblyOccurrenceByComponentId, materials, inMaterial, false, Transformation.Identity);
      }

      /// <summary>
      /// Converts one component definition and adds the result under inParentAssembly. An entity
      /// list holding only faces becomes a single ShapesAssembly, and anything else becomes an
      /// AssembliesAssembly filled by ReadEntities. The result is registered by GUID only when no
      /// mesh transform is being baked in, because baked vertices belong to one placement and
      /// cannot be shared.
      /// </summary>
      private static void ReadComponentDefinition(SketchUpFile inFile, ComponentDefinitionRef comp_def,
                                                  Transformation cumulatedTransform, AssembliesAssembly inParentAssembly,
                                                  Dictionary<string, IAssembly> inComponentDefinitions,
                                                  Dictionary<OccurrenceAndParent, AssemblyOccurrence> assemblyOccurrenceByComponentId,
                                                  Dictionary<string, ColorMaterialTexture> materials,
                                                  ColorMaterialTexture inMaterial, bool inMustTransformMesh, Transformation inMeshTransform)
      {
         var compDefNameRef = new StringRef();
         StringCreate(compDefNameRef);
         ComponentDefinitionGetName(comp_def, compDefNameRef);
         var compDefName = GetUTF8String(compDefNameRef);
         StringRelease(compDefNameRef);

         var compDefUUIDref = new StringRef();
         StringCreate(compDefUUIDref);
         ComponentDefinitionGetGuid(comp_def, compDefUUIDref);
         var compDefUUID = GetUTF8String(compDefUUIDref);
         StringRelease(compDefUUIDref);

         var entities = new EntitiesRef();
         ComponentDefinitionGetEntities(comp_def, entities);
         EntitiesGetNumInstances(entities, out var numInstances);
         EntitiesGetNumGroups(entities, out var numGroups);
         ulong numFaces = 0;
         EntitiesGetNumFaces(entities, out numFaces);
         // The faces-only shortcut needs at least one face. A definition with no instances, groups
         // or faces takes the else branch and becomes an empty assembly.
         if (numInstances == 0 && numGroups == 0 && numFaces > 0)
         {
            var newShapeSubAssemblyItem = ReadFaces(inFile, entities, cumulatedTransform, materials, inMaterial, inMustTransformMesh, inMeshTransform);
            if (newShapeSubAssemblyItem != null)
            {
               newShapeSubAssemblyItem.SetUserNameRaw(compDefName);
               inParentAssembly.AddAssemblyRaw(newShapeSubAssemblyItem);
               // Add rather than the indexer: with the flag false this is reached only after the
               // caller's lookup for this GUID failed. The key is therefore new, and the caller
               // can then read it back at once.
               if (inMustTransformMesh == false) { inComponentDefinitions.Add(compDefUUID, newShapeSubAssemblyItem); }
            }
         }
         else
         {
            var newSubAssemblyItem = new AssembliesAssembly();
            inFile.Items.Add(newSubAssemblyItem);
            newSubAssemblyItem.SetUserNameRaw(compDefName);
            inParentAssembly.AddAssemblyRaw(newSubAssemblyItem);
            if (inMustTransformMesh == false)
            {
               inComponentDefinitions.Add(compDefUUID, newSubAssemblyItem);
            }
            ReadEntities(inFile, entities, cumulatedTransform, newSubAssemblyItem,
                         inComponentDefinitions, assemblyOccurrenceByComponentId, materials, inMaterial, inMustTransformMesh, inMeshTransform);
         }
      }

      /// <summary>
      /// Walks one entity list in a fixed order: component instances, then groups, then the list's
      /// own faces. Each result is added under inParentAssembly. The material passed down is
      /// replaced by any material set directly on an instance or group. inMustTransformMesh and
      /// inMeshTransform carry a placement that is being baked into vertices, once any level above
      /// needed it.
      /// </summary>
      private static void ReadEntities(SketchUpFile inFile, EntitiesRef entities, Transformation cumulatedTransform, AssembliesAssembly inParentAssembly,
                                       Dictionary<string, IAssembly> inComponentDefinitions,
                                       Dictionary<OccurrenceAndParent, AssemblyOccurrence> assemblyOccurrenceByComponentId,
                                       Dictionary<string, ColorMaterialTexture> materials,
                                       ColorMaterialTexture inMaterial, bool inMustTransformMesh, Transformation inMeshTransform)
      {
         //Instances first.
         long numInstances = 0;
         // Instances are read before groups and faces, so occurrences appear first among the
         // parent's children.
         EntitiesGetNumInstances(entities, out numInstances);
         if (numInstances > 0)
         {
            var instances = new ComponentInstanceRef[numInstances];
            EntitiesGetInstances(entities, numInstances, instances, out numInstances);
            for (long i = 0; i < numInstances; i++)
            {
               var instance = instances[i];
               var instanceName = new StringRef();
               StringCreate(instanceName);
               ComponentInstanceGetName(instance, instanceName);
               var strInstanceName = GetUTF8String(instanceName);
               StringRelease(instanceName);

               ComponentDefinitionRef comp_def = new ComponentDefinitionRef();
               ComponentInstanceGetDefinition(instance, comp_def);

               // The hidden flag is applied to this placement's transform only, not to the shared
               // definition.
               var drawingElement = ComponentInstanceToDrawingElement(instance);
               var isHidden = false;
               DrawingElementGetHidden(drawingElement, out isHidden);
               LayerRef layerRef = new LayerRef();
               if (DrawingElementGetLayer(drawingElement, layerRef))
               {
                  var isLayerVisible = false;
                  LayerGetVisibility(layerRef, out isLayerVisible);
               }
               // An instance's own material overrides the inherited one. It is found by name in
               // the model dictionary or read from the ref when the name is not there.
               var mat = inMaterial;
               var matInstanceRef = new MaterialRef();
               if (DrawingElementGetMaterial(drawingElement, matInstanceRef))
               {
                  var materialNameRef = new StringRef();
                  StringCreate(materialNameRef);
                  MaterialGetName(matInstanceRef, materialNameRef);
                  var materialName = GetUTF8String(materialNameRef);
                  StringRelease(materialNameRef);
                  if (!materials.TryGetValue(materialName, out mat))
                  {
                     mat = ReadMaterial(matInstanceRef);
                  }
               }

               var componentDefinitionNameRef = new StringRef();
               StringCreate(componentDefinitionNameRef);
               ComponentDefinitionGetName(comp_def, componentDefinitionNameRef);
               var componentDefinitionName = GetUTF8String(componentDefinitionNameRef);
               StringRelease(componentDefinitionNameRef);

               // The definition GUID, not its display name, is the sharing key for both
               // occurrences and converted definitions.
               var compDefUUIDref = new StringRef();
               StringCreate(compDefUUIDref);
               ComponentDefinitionGetGuid(comp_def, compDefUUIDref);
               var compDefUUID = GetUTF8String(compDefUUIDref);
               StringRelease(compDefUUIDref);

               ComponentInstanceGetTransform(instance, out var t);
               // Once any ancestor bakes its transform, every descendant must bake too. This also
               // happens when this transform alone can't be expressed by the frame built below,
               // per RequiresMeshTransform.
               var mustTransform = inMustTransformMesh || t.RequiresMeshTransform();
               if (mustTransform)
               {
                  // Baked path: the definition is converted again for this placement, with the
                  // combined transform applied to its vertices. No occurrence is made and nothing
                  // is registered for sharing.
                  ReadComponentDefinition(inFile, comp_def, cumulatedTransform, inParentAssembly,
                                          inComponentDefinitions, assemblyOccurrenceByComponentId, materials, mat, true, inMeshTransform * t);
               }
               else
               {
                  // The frame origin is scaled to meters, while the axes are passed through
                  // unscaled as unit vectors.
                  TransformationGetOrigin(ref t, out var originInRef);
                  TransformationGetXAxis(ref t, out var xInRef);
                  TransformationGetYAxis(ref t, out var yInRef);
                  TransformationGetZAxis(ref t, out var zInRef);
                  var frame = new Frame(new Point(originInRef.x * InchToMeter,
                                                  originInRef.y * InchToMeter,
                                                  originInRef.z * InchToMeter),
                                        new UnitVector(xInRef.x, xInRef.y, xInRef.z),
                                        new UnitVector(yInRef.x, yInRef.y, yInRef.z),
                                        new UnitVector(zInRef.x, zInRef.y, zInRef.z));
                 
                 // Each placement becomes a named transformation from the world frame to the
                 // instance frame, visible unless the instance is hidden.
                 var fct = new ItemDefinedTransformation(new BasicFrameRef(Frame.OXYZ), new BasicFrameRef(frame));
                 fct.SetUserNameRaw(strInstanceName);
                 fct.SetIsVisibleRaw(isHidden == false);

                  // A later instance of the same definition under the same parent just adds its
                  // transform. Example: three copies of one component in one group give one
                  // occurrence holding three transforms.
                  if (assemblyOccurrenceByComponentId.TryGetValue(new OccurrenceAndParent(compDefUUID, inParentAssembly.Identifier), out var occ)
                        && (occ.Parent == inParentAssembly))
                  {
                     occ.AddTransfoRaw(fct);
                  }
                  else
                  {
                     // First instance of this definition under this parent: a new occurrence named
                     // after the definition is created. It is registered so that later instances
                     // can join it.
                     occ = new AssemblyOccurrence();
                     inFile.Items.Add(occ);
                     occ.SetUserNameRaw(componentDefinitionName);
                     inParentAssembly.AddAssemblyRaw(occ);

                     occ.AddTransfoRaw(fct);
                     assemblyOccurrenceByComponentId.Add(new OccurrenceAndParent(compDefUUID, inParentAssembly.Identifier), occ);
                     // The definition is converted only once per GUID across the whole model.
                     // ReadComponentDefinition also adds the converted definition under
                     // inParentAssembly, and registers it so the lookup on the next line finds it.
                     if (!inComponentDefinitions.TryGetValue(compDefUUID, out var source))
                     {
                        ReadComponentDefinition(inFile, comp_def, cumulatedTransform, inParentAssembly,
                                                inComponentDefinitions, assemblyOccurrenceByComponentId, materials, mat, false, Transformation.Identity);
                        source = inComponentDefinitions[compDefUUID];
                     }
                     occ.SetSourceRaw(source);
                     // The shared definition is flagged as a ghost and is used only as the
                     // occurrence's source.
                     source.SetIsGhostRaw(true);
                  }
               }
            }
         }
         //Groups second
         long numGroups = 0;
         // Groups are not shared by GUID. Each one is converted where it appears, with its own
         // name, visibility and material.
         EntitiesGetNumGroups(entities, out numGroups);
         if (numGroups > 0)
         {
            var groups = new GroupRef[numGroups];
            EntitiesGetGroups(entities, numGroups, groups, out numGroups);
            for (long i = 0; i < numGroups; i++)
            {
               var group = groups[i];
               var drawingElement = GroupToDrawingElement(group);
               var isHidden = false;
               DrawingElementGetHidden(drawingElement, out isHidden);
               var groupNameRef = new StringRef();
               StringCreate(groupNameRef);
               GroupGetName(group, groupNameRef);
               var groupName = GetUTF8String(groupNameRef);
               StringRelease(groupNameRef);
               var mat = inMaterial;
               var matInstanceRef = new MaterialRef();
               if (DrawingElementGetMaterial(drawingElement, matInstanceRef))
               {
                  var materialNameRef = new StringRef();
                  StringCreate(materialNameRef);
                  MaterialGetName(matInstanceRef, materialNameRef);
                  var materialName = GetUTF8String(materialNameRef);
                  StringRelease(materialNameRef);
                  if (!materials.TryGetValue(materialName, out mat))
                  {
                     mat = ReadMaterial(matInstanceRef);
                  }
               }
               GroupGetTransform(group, out var t);
               var mustTransform = inMustTransformMesh || t.RequiresMeshTransform();
               // The frame is built for every group but attached only when the transform is not
               // baked in. In that case the placement lives in the frame.
               TransformationGetOrigin(ref t, out var originInRef);
               TransformationGetXAxis(ref t, out var xInRef);
               TransformationGetYAxis(ref t, out var yInRef);
               TransformationGetZAxis(ref t, out var zInRef);
               var frame = new Frame(new Point(originInRef.x * InchToMeter, originInRef.y * InchToMeter, originInRef.z * InchToMeter),
                                                    new UnitVector(xInRef.x, xInRef.y, xInRef.z),
                                                    new UnitVector(yInRef.x, yInRef.y, yInRef.z),
                                                    new UnitVector(zInRef.x, zInRef.y, zInRef.z));
               var entitiesRef = new EntitiesRef();
               GroupGetEntities(group, entitiesRef);
               EntitiesGetNumInstances(entitiesRef, out var nbinstances);
               EntitiesGetNumGroups(entitiesRef, out var nbgroups);
               ulong nbfaces = 0;
               EntitiesGetNumFaces(entitiesRef, out nbfaces);
               // A group holding only faces becomes one ShapesAssembly. The combined transform is
               // passed to ReadFaces, which applies it only when mustTransform is set.
               if (nbinstances == 0 && nbgroups == 0 && nbfaces > 0)
               {
                  var newCompositesubItem = ReadFaces(inFile, entitiesRef,
                                                      cumulatedTransform * t, materials, mat, mustTransform, inMeshTransform * t);
                  if (newCompositesubItem != null)
                  {
                     newCompositesubItem.SetUserNameRaw(groupName);
                     newCompositesubItem.SetIsVisibleRaw(isHidden == false);
                     if (mustTransform == false)
                     {
                        newCompositesubItem.SetFrameRaw(new BasicFrameRef(frame));
                     }
                     inParentAssembly.AddAssemblyRaw(newCompositesubItem);
                  }
               }
               else
               {
                  // A group with nested instances or groups becomes its own assembly, and its
                  // contents are read recursively beneath it.
                  var newSubItem = new AssembliesAssembly();
                  inFile.Items.Add(newSubItem);
                  newSubItem.SetUserNameRaw(groupName);
                  newSubItem.SetIsVisibleRaw(isHidden == false);
                  if (mustTransform == false)
                  {
                     newSubItem.SetFrameRaw(new BasicFrameRef(frame));
                  }
                  inParentAssembly.AddAssemblyRaw(newSubItem);
                  // When the group is placed by its frame, the mesh transform restarts at identity
                  // below it, so the placement is not applied twice. Otherwise the combined
                  // transform keeps being baked downward.
                  ReadEntities(inFile, entitiesRef, cumulatedTransform * t, newSubItem,
                               inComponentDefinitions, assemblyOccurrenceByComponentId, materials, mat, mustTransform, mustTransform ? inMeshTransform * t : Transformation.Identity);
               }
            }
         }

         ulong numFaces = 0;
         EntitiesGetNumFaces(entities, out numFaces);
         // The list's own faces become one more ShapesAssembly under the same parent, using the
         // material inherited by this list rather than any instance or group override.
         if (numFaces > 0)
         {
            var compositesMesh = ReadFaces(inFile, entities, cumulatedTransform, materials, inMaterial, inMustTransformMesh, inMeshTransform);
            if (compositesMesh != null)
            {
               inParentAssembly.AddAssemblyRaw(compositesMesh);
            }
         }
      }

      #endregion

   }
}
