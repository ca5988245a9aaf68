/*
 * Reads an FBX file through the Autodesk FBX SDK and turns its node tree into the application's
 * flat list of file items plus a parent–child assembly hierarchy. TryReadFile creates an FbxFile
 * and hands it to ImportAll, which builds the SDK manager, importer and scene, imports with a
 * native progress callback, then hands the scene to ProcessScene. ProcessScene records units and
 * axes and starts ProcessNode, which walks nodes depth first: ProcessTransform gives each node a
 * frame, and ProcessMesh2 turns any attached mesh into a rendering shape. Progress is shared
 * through one static provider that is set only while the SDK's Import call runs. Import progress
 * is reported in the 0–50 band and node progress in the 50–100 band.
 */
using AOT;
using Autodesk.Fbx;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Readers;
using GalriVo.Core.Context;
using GalriVo.Core.Geometry;
using GalriVo.Core.Logs;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;
using GalriVo.Geometry;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace GalriVo.RW.Fbx
{
    /// <summary>
    /// Reads from a file path only. Load throws and LoadHeader returns null, so callers must go
    /// through TryReadFile.
    /// </summary>
    public sealed class FbxFileReader : FileReader
    {
        private const string kExtension = "fbx";
        private const string kBorderLine = "--------------------\n";
        private const string kNewLine = "\n";
        private const string kPadding = "    ";
        /// <summary>
        /// Native progress callbacks arrive at the static ImportProgress, which has no instance to
        /// reach, so the active provider is parked here. As a static field it is one slot for the
        /// whole process, not one per import.
        /// </summary>
        private static FbxFileReader.ProgressProvider currentProgressProvider;
        private static readonly FileExt[] Extensions = FbxFileReader.FilesMask("fbx");
        /// <summary>
        /// Five platforms on which this reader is reported as excluded, through ExcludePlatforms.
        /// </summary>
        private static readonly PlatformType[] FbxExcludePlatforms = new PlatformType[5]
        {
        PlatformType.Android,
        PlatformType.IOS,
        PlatformType.Switch,
        PlatformType.PS4,
        PlatformType.XboxOne
        };

        /// <summary>
        /// The attribute lets this static method be handed to native code as a delegate under
        /// ahead-of-time compilation. It returns true whether or not a provider is set, so it never
        /// asks the SDK to stop the import.
        /// </summary>
        [MonoPInvokeCallback(typeof(Globals.FbxProgressCallback))]
        private static bool ImportProgress(float percentage, string status)
        {
            if (FbxFileReader.currentProgressProvider != null)
                FbxFileReader.currentProgressProvider.Update(percentage, status);
            return true;
        }

        /// <summary>
        /// Returns the node count from ProcessScene, or 0 on any failure. Failures are logged
        /// rather than thrown, so the FbxFile passed in may be empty or partly filled when this
        /// returns.
        /// </summary>
        private static int ImportAll(FbxFile inFile, string inLastFilePath, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // These start as null so the finally block can tell which native objects were actually
            // created before a failure.
            FbxManager fbxManager = null;
            FbxImporter fbxImporter = null;
            FbxScene fbxScene = null;
            try
            {
                // The IO settings object is created under the manager and attached to it before
                // the importer exists, so the importer is built against these settings.
                fbxManager = FbxManager.Create();
                FbxIOSettings ioSettings = FbxIOSettings.Create(fbxManager, Globals.IOSROOT);
                fbxManager.SetIOSettings(ioSettings);
                // The SDK's own file format version is read up front only so it can be printed
                // next to the file's version if initialisation fails with a version error.
                int sdkMajor = -1;
                int sdkMinor = -1;
                int sdkRevision = -1;
                FbxManager.GetFileFormatVersion(out sdkMajor, out sdkMinor, out sdkRevision);
                fbxImporter = FbxImporter.Create(fbxManager, "Importer");
                int pluginId = -1;
                // A file format of -1 lets the SDK detect the reader from the file itself.
                bool initialized = fbxImporter.Initialize(inLastFilePath, pluginId, ioSettings);
                // Status and file version are read before the success check so that the failure
                // branch below can report them.
                FbxStatus status = fbxImporter.GetStatus();
                int fileMajor = -1;
                int fileMinor = -1;
                int fileRevision = -1;
                fbxImporter.GetFileVersion(out fileMajor, out fileMinor, out fileRevision);
                // On failure nothing is imported and no scene is created; the caller gets 0 and an
                // empty file.
                if (!initialized)
                {
                    LogHelper.Log(nameof(FbxFileReader), "failed to initialize FbxImporter with this file '" + inLastFilePath + "', error returned " + status.GetErrorString(), LogType.Error);
                    if (status.GetCode() == FbxStatus.EStatusCode.eInvalidFileVersion)
                        LogHelper.Log(nameof(FbxFileReader), string.Format("Invalid file version detected\nSDK version: {0}.{1}.{2}\nFile version: {3}.{4}.{5}", sdkMajor, sdkMinor, sdkRevision, fileMajor, fileMinor, fileRevision), LogType.Error);
                    return 0;
                }
                // These flags are set after Initialize and before Import, so they govern the
                // Import call. Materials and textures are read, animation is skipped, embedded
                // media is not extracted, and global settings are loaded because ProcessScene
                // reads units and axes from them.
                ioSettings.SetBoolProp(Globals.IMP_FBX_MATERIAL, true);
                ioSettings.SetBoolProp(Globals.IMP_FBX_TEXTURE, true);
                ioSettings.SetBoolProp(Globals.IMP_FBX_ANIMATION, false);
                ioSettings.SetBoolProp(Globals.IMP_FBX_EXTRACT_EMBEDDED_DATA, false);
                ioSettings.SetBoolProp(Globals.IMP_FBX_GLOBAL_SETTINGS, true);
                fbxScene = FbxScene.Create(fbxManager, "Scene");
                // The provider must be in place before Import starts, because the SDK calls
                // ImportProgress during Import; it is cleared right after.
                FbxFileReader.currentProgressProvider = new FbxFileReader.ProgressProvider()
                {
                    CancellationToken = inCancellationToken,
                    Progress = inProgress
                };
                fbxImporter.SetProgressCallback(new Globals.FbxProgressCallback(FbxFileReader.ImportProgress));
                // Import fills fbxScene and returns only when it is done. All progress callbacks
                // happen inside this call.
                bool imported = fbxImporter.Import(fbxScene);
                FbxFileReader.currentProgressProvider = null;
                int result;
                if (imported)
                {
                    // Converting the scene happens here, while the manager, importer and scene are
                    // still alive; the finally block only schedules their destruction after this
                    // has returned.
                    result = FbxFileReader.ProcessScene(inFile, fbxScene, inCancellationToken, inProgress);
                }
                else
                {
                    LogHelper.Log(nameof(FbxFileReader), string.Format("failed to import file ({0})", fbxImporter.GetStatus().GetErrorString()), LogType.Error);
                    result = 0;
                }
                // Both branches above already set result to 0 when import failed, so this returns
                // the node count only for a successful import.
                return imported ? result : 0;
            }
            catch (AccessViolationException ex)
            {
                LogHelper.Exception(nameof(FbxFileReader), ex);
                return 0;
            }
            catch (Exception ex)
            {
                LogHelper.Exception(nameof(FbxFileReader), ex);
                return 0;
            }
            finally
            {
                // Native teardown runs on a thread-pool task that is not awaited, so ImportAll
                // returns before destruction finishes. This is only acceptable because every value
                // needed from the scene has already been copied into application objects. The
                // manager is disposed last because the importer and scene were created under it.
                Task.Run(new Action(() =>
                {
                    if (fbxImporter != null)
                        fbxImporter.Destroy();
                    if (fbxScene != null)
                        fbxScene.Destroy();
                    if (fbxManager != null)
                        fbxManager.Dispose();
                })).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Collects scene-wide settings first, unit factor and axis system, then converts every
        /// node starting at the root. It returns the number of nodes counted during that walk.
        /// </summary>
        private static int ProcessScene(FbxFile inFile, FbxScene inScene, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Metre is the reference unit. The unit factor computed below turns file lengths into
            // metres.
            FbxSystemUnit meterUnit = FbxSystemUnit.m;
            FbxGlobalSettings globalSettings = inScene.GetGlobalSettings();
            FbxSystemUnit systemUnit = globalSettings.GetSystemUnit();
            // Scaling is only applied when the file is not already in metres. A file in metres
            // keeps unitFactor at 1.0.
            bool needsApplyUnitFactor = systemUnit != meterUnit;
            double unitFactor = 1.0;
            if (needsApplyUnitFactor)
            {
                // The SDK factor converts one file unit into metres, for example 0.01 for a
                // centimetre file. The final factor comes from
                // UnitsConfiguration.LengthFactorFromUnit after UnitsHelper.FromDouble.
                UnitsConfiguration unitsConfiguration = new UnitsConfiguration() { Length = Length.Meter, LengthMultiple = UnitsHelper.FromDouble(systemUnit.GetConversionFactorTo(meterUnit)) };
                unitFactor = unitsConfiguration.LengthFactorFromUnit();
            }
            // Axis data is only recorded on the FbxFile. Positions, orientations and vertices
            // below keep the file's own axes and handedness.
            FbxAxisSystem axisSystem = globalSettings.GetAxisSystem();
            inFile.CoordinateSystemUpVector = FbxFileReader.GetUpVector(axisSystem);
            inFile.CoordinateSystemFrontVector = FbxFileReader.GetFrontVector(axisSystem);
            inFile.CoordinateSystemType = FbxFileReader.GetType(axisSystem);
            // The scene's node count sets the progress scale. ProcessNode advances its own counter
            // as it goes and does not use this value.
            int nodeCount = inScene.GetNodeCount();
            int processedNodes = 0;
            // Node progress covers 50 to 100. progressEnd is nodeCount / 50. For example, with
            // 200 nodes it is 4, so after 100 nodes the report is 50 + 100 / 4 = 75, and after 200
            // nodes it is 100.
            int lastProgress = 50;
            double progressEnd = nodeCount / 50.0;
            Dictionary<IntPtr, ShapesAssembly> meshByPointer = new Dictionary<IntPtr, ShapesAssembly>();
            // Recursion starts at the root node with no parent, so the root's assembly becomes the
            // top of the hierarchy. lastProgress and processedNodes are passed by reference so
            // every level of the recursion updates the same counters.
            FbxFileReader.ProcessNode(inFile, inScene.GetRootNode(), null, needsApplyUnitFactor, unitFactor, meshByPointer, inCancellationToken, inProgress, progressEnd, ref lastProgress, ref processedNodes);
            // processedNodes only advances when a progress sink was given, so without one this
            // returns 0 even after a complete walk.
            return processedNodes;
        }

        /// <summary>
        /// Adds this node and every non-null descendant to ioNumNodes, depth first. For example, a
        /// root with two children, one of which has a child of its own, adds 4.
        /// </summary>
        private static void CountNodes(FbxNode inNode, ref int ioNumNodes)
        {
            ++ioNumNodes;
            int childCount = inNode.GetChildCount();
            for (int index = 0; index < childCount; ++index)
            {
                FbxNode child = inNode.GetChild(index);
                if (child != null)
                    FbxFileReader.CountNodes(child, ref ioNumNodes);
            }
        }

        /// <summary>
        /// Creates one AssembliesAssembly per node and adds it both to the file's flat Items list
        /// and under its parent. The order is fixed: progress, link to parent, transform, mesh,
        /// then children. The mesh needs the scale that ProcessTransform produces. Children are
        /// visited in pre-order, so a parent's items always come before its descendants' items in
        /// Items.
        /// </summary>
        private static void ProcessNode(FbxFile inFile, FbxNode inNode, AssembliesAssembly inParentAssembly, bool inNeedsApplyUnitFactor, double inUnitFactor, Dictionary<IntPtr, ShapesAssembly> meshByPointer, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress, double inProgressEnd, ref int ioLastProgress, ref int ioProgress)
        {
            string name = inNode.GetName();
            AssembliesAssembly assembliesAssembly = new AssembliesAssembly();
            assembliesAssembly.SetUserNameRaw(name);
            inFile.Items.Add(assembliesAssembly);
            if (inProgress != null)
            {
                ++ioProgress;
                // Integer truncation makes progress rise in whole steps. With inProgressEnd 2, the
                // 30th node gives 50 + 15 = 65. A report is sent only when the value goes up, so
                // each percent is reported at most once.
                int progress = 50 + (int)(ioProgress / inProgressEnd);
                if (progress > ioLastProgress)
                {
                    ioLastProgress = progress;
                    inProgress.Report(new ProgressValue(progress));
                }
            }

            // Only the root arrives without a parent. Every other assembly is also nested under
            // the assembly of the node above it.
            if (inParentAssembly != null)
                inParentAssembly.AddAssemblyRaw(assembliesAssembly);
            FbxVector4 scale;
            // The frame keeps only position and orientation, so the scale comes back through the
            // out parameter and is baked into the mesh vertices instead.
            FbxFileReader.ProcessTransform(inNode, assembliesAssembly, inNeedsApplyUnitFactor, inUnitFactor, out scale);
            FbxFileReader.ProcessMesh2(inFile, inNode, assembliesAssembly, scale, inNeedsApplyUnitFactor, inUnitFactor, meshByPointer);
            int childCount = inNode.GetChildCount();
            for (int index = 0; index < childCount; ++index)
            {
                FbxNode child = inNode.GetChild(index);
                if (child != null)
                    FbxFileReader.ProcessNode(inFile, child, assembliesAssembly, inNeedsApplyUnitFactor, inUnitFactor, meshByPointer, inCancellationToken, inProgress, inProgressEnd, ref ioLastProgress, ref ioProgress);
            }
        }

        /// <summary>
        /// Produces one UV per polygon corner, in the corner order given by polygonVertexIndices.
        /// It returns null when per-control-point UVs don't match the control point count. Mapping
        /// modes other than by-control-point and all-same are logged, and the result is then a list
        /// of default-initialised points.
        /// </summary>
        private List<PointF2D> ProcessUVSet(FbxLayerElementUV element, int[] polygonVertexIndices, int vertexCount)
        {
            PointF2D[] pointF2DArray = new PointF2D[polygonVertexIndices.Length];
            FbxLayerElement.EReferenceMode referenceMode = element.GetReferenceMode();
            FbxLayerElement.EMappingMode mappingMode = element.GetMappingMode();
            // In direct mode a UV is looked up by its control point. In indexed mode the index
            // array is first consulted at the corner position, and the value found is then used as
            // a position into polygonVertexIndices.
            bool isDirect = referenceMode == FbxLayerElement.EReferenceMode.eDirect;
            FbxLayerElementArrayTemplateFbxVector2 directArray = element.GetDirectArray();
            FbxLayerElementArrayTemplateInt indexArray = isDirect ? null : element.GetIndexArray();
            if (mappingMode == FbxLayerElement.EMappingMode.eByControlPoint)
            {
                // By-control-point data must hold exactly one UV per control point, or the
                // per-corner lookups below could not be trusted.
                if (directArray.GetCount() != vertexCount)
                {
                    LogHelper.Log(nameof(FbxFileReader), string.Format("UVSet size ({0}) does not match vertex count {1}", directArray.GetCount(), vertexCount), LogType.Error);
                    return null;
                }
                for (int index = 0; index < polygonVertexIndices.Length; ++index)
                {
                    // Direct mode example: with corners [0,1,2,2,3,0], corner 3 reads the UV
                    // stored for control point 2.
                    int uvIndex = index;
                    if (!isDirect)
                        uvIndex = FbxFileReader.IsInRange(index, indexArray.GetCount()) ? indexArray.GetAt(index) : -1;
                    // Bad indices at either step give that corner the zero point instead of
                    // failing the whole set.
                    if (!FbxFileReader.IsInRange(uvIndex, polygonVertexIndices.Length) || !FbxFileReader.IsInRange(polygonVertexIndices[uvIndex], vertexCount))
                    {
                        LogHelper.Log(nameof(FbxFileReader), string.Format("invalid UV detected at {0}", index), LogType.Warning);
                        pointF2DArray[index] = PointF2D.P0;
                        continue;
                    }
                    FbxVector2 uv = directArray.GetAt(polygonVertexIndices[uvIndex]);
                    // These range checks also fail for NaN, since every comparison with NaN is
                    // false. Values beyond float range become infinities in the cast that follows.
                    LogHelper.Assert(uv.X >= -float.MaxValue && uv.X <= float.MaxValue, nameof(FbxFileReader), "");
                    LogHelper.Assert(uv.Y >= -float.MaxValue && uv.Y <= float.MaxValue, nameof(FbxFileReader), "");
                    pointF2DArray[index] = new PointF2D((float)uv.X, (float)uv.Y);
                    // A NaN that survives the cast is replaced by the zero point, so downstream
                    // code only sees finite or infinite values.
                    if (float.IsNaN(pointF2DArray[index][0]) || float.IsNaN(pointF2DArray[index][1]))
                    {
                        LogHelper.Log(nameof(FbxFileReader), string.Format("invalid UV detected at {0}", index), LogType.Warning);
                        pointF2DArray[index] = PointF2D.P0;
                    }
                }
            }
            else if (mappingMode == FbxLayerElement.EMappingMode.eAllSame && directArray.GetCount() > 0)
            {
                FbxVector2 uv = directArray.GetAt(0);
                LogHelper.Assert(uv.X >= -float.MaxValue && uv.X <= float.MaxValue, nameof(FbxFileReader), "");
                LogHelper.Assert(uv.Y >= -float.MaxValue && uv.Y <= float.MaxValue, nameof(FbxFileReader), "");
                PointF2D pointF2D = new PointF2D((float)uv.X, (float)uv.Y);
                for (int index = 0; index < polygonVertexIndices.Length; ++index)
                    pointF2DArray[index] = pointF2D;
            }
            else
                LogHelper.Log(nameof(FbxFileReader), "unsupported UV-to-Component mapping mode", LogType.Error);
            return pointF2DArray.ToList<PointF2D>();
        }

        /// <summary>
        /// Expands polygons into a flat list of control point indices, then walks mesh layers and
        /// feeds each UV set to ProcessUVSet, stopping after maxUVs sets.
        /// </summary>
        private void ProcessUVs(
          FbxMesh fbxMesh,
          MeshF unityMesh,
          int maxUVs = 4)
        {
            int uvSetCount = 0;
            FbxLayerElementUV firstUVs = null;
            FbxLayer firstLayer = null;
            int polygonVertexCount = fbxMesh.GetPolygonVertexCount();
            int controlPointsCount = fbxMesh.GetControlPointsCount();
            // Holds one entry per polygon corner, in polygon order. A quad followed by a triangle
            // gives 7 entries, the quad's 4 corners and then the triangle's 3.
            int[] polygonVertexIndices = new int[polygonVertexCount];
            int vertexIndex = 0;
            for (int polygonIndex = 0; polygonIndex < fbxMesh.GetPolygonCount(); ++polygonIndex)
            {
                for (int positionInPolygon = 0; positionInPolygon < fbxMesh.GetPolygonSize(polygonIndex); ++positionInPolygon)
                    polygonVertexIndices[vertexIndex++] = fbxMesh.GetPolygonVertex(polygonIndex, positionInPolygon);
            }
            int layerCount = fbxMesh.GetLayerCount();
            for (int index = 0; index < layerCount; ++index)
            {
                FbxLayer layer = fbxMesh.GetLayer(index);
                if (layer != null)
                {
                    FbxLayerElementNormal normals = layer.GetNormals();
                    normals.GetMappingMode();
                    FbxLayerElementUV uVs = layer.GetUVs();
                    if (uVs != null)
                    {
                        if (firstUVs != null)
                        {
                            firstUVs = uVs;
                            firstLayer = layer;
                        }
                        // All four cases write the same TextureCoordinates property, so the set
                        // processed last is the one kept on the mesh.
                        switch (uvSetCount)
                        {
                            case 0:
                                unityMesh.TextureCoordinates = this.ProcessUVSet(uVs, polygonVertexIndices, controlPointsCount);
                                break;
                            case 1:
                                unityMesh.TextureCoordinates = this.ProcessUVSet(uVs, polygonVertexIndices, controlPointsCount);
                                break;
                            case 2:
                                unityMesh.TextureCoordinates = this.ProcessUVSet(uVs, polygonVertexIndices, controlPointsCount);
                                break;
                            case 3:
                                unityMesh.TextureCoordinates = this.ProcessUVSet(uVs, polygonVertexIndices, controlPointsCount);
                                break;
                        }
                        ++uvSetCount;
                        // Counting only layers that carry UVs means maxUVs limits UV sets, not
                        // layers.
                        if (uvSetCount == maxUVs)
                            break;
                    }
                }
            }
            if (uvSetCount != 1 || firstUVs == null)
                return;
            FbxLayerElementUV extraUVs = null;
            for (int elementType = 16; elementType < 31; ++elementType)
            {
                extraUVs = firstLayer.GetUVs((FbxLayerElement.EType)elementType);
                if (extraUVs != null)
                    break;
            }
        }

        /// <summary>
        /// Maps the SDK up axis to the application's up direction. Any value not listed falls back
        /// to Z, the same as +Z.
        /// </summary>
        private static CoordinateSystemUpVector GetUpVector(FbxAxisSystem inFbxAxisSystem)
        {
            switch (inFbxAxisSystem.GetUpVector())
            {
                case FbxAxisSystem.EUpVector.eXAxis:
                    return CoordinateSystemUpVector.X;
                case FbxAxisSystem.EUpVector.eXAxisDown:
                    return CoordinateSystemUpVector.XDown;
                case FbxAxisSystem.EUpVector.eYAxis:
                    return CoordinateSystemUpVector.Y;
                case FbxAxisSystem.EUpVector.eYAxisDown:
                    return CoordinateSystemUpVector.YDown;
                case FbxAxisSystem.EUpVector.eZAxis:
                    return CoordinateSystemUpVector.Z;
                case FbxAxisSystem.EUpVector.eZAxisDown:
                    return CoordinateSystemUpVector.ZDown;
                default:
                    return CoordinateSystemUpVector.Z;
            }
        }

        /// <summary>
        /// Any front-vector value not listed falls back to even parity.
        /// </summary>
        private static CoordinateSystemFrontVector GetFrontVector(FbxAxisSystem inFbxAxisSystem)
        {
            switch (inFbxAxisSystem.GetFrontVector())
            {
                case FbxAxisSystem.EFrontVector.eParityEven:
                    return CoordinateSystemFrontVector.ParityEven;
                case FbxAxisSystem.EFrontVector.eParityEvenNegative:
                    return CoordinateSystemFrontVector.ParityEvenNegative;
                case FbxAxisSystem.EFrontVector.eParityOdd:
                    return CoordinateSystemFrontVector.ParityOdd;
                case FbxAxisSystem.EFrontVector.eParityOddNegative:
                    return CoordinateSystemFrontVector.ParityOddNegative;
                default:
                    return CoordinateSystemFrontVector.ParityEven;
            }
        }

        /// <summary>
        /// Any coordinate system value not listed falls back to right-handed. The method overloads
        /// object.GetType with a different parameter list, so calls that pass an axis system
        /// resolve here.
        /// </summary>
        private static CoordinateSystemType GetType(FbxAxisSystem inFbxAxisSystem)
        {
            switch (inFbxAxisSystem.GetCoorSystem())
            {
                case FbxAxisSystem.ECoordSystem.eRightHanded:
                    return CoordinateSystemType.RightHanded;
                case FbxAxisSystem.ECoordSystem.eLeftHanded:
                    return CoordinateSystemType.LeftHanded;
                default:
                    return CoordinateSystemType.RightHanded;
            }
        }

        /// <summary>
        /// The extensions this reader claims, built once in the static field.
        /// </summary>
        public override FileExt[] FileExtensions => FbxFileReader.Extensions;

        public override PlatformType[] ExcludePlatforms => FbxFileReader.FbxExcludePlatforms;

        public override string ToString() => "Fichier FBX";

        /// <summary>
        /// Rebuilds the node's local transform from its pivot components, using the source pivot
        /// set. It then splits the result into position, orientation and scale. Only position is
        /// converted to metres; scale is returned so the mesh can absorb both scale and unit
        /// factor.
        /// </summary>
        private static void ProcessTransform(
          FbxNode inNode,
          AssembliesAssembly inAssembly,
          bool inNeedsApplyUnitFactor,
          double inUnitFactor,
          out FbxVector4 outScale)
        {
            // SetR takes Euler angles in degrees, as LclRotation and the pre- and post-rotations
            // supply them.
            FbxVector4 rotation = new FbxVector4(inNode.LclRotation.Get());
            FbxAMatrix rotationMatrix = new FbxAMatrix();
            rotationMatrix.SetR(rotation);
            FbxVector4 preRotation = new FbxVector4(inNode.GetPreRotation(FbxNode.EPivotSet.eSourcePivot));
            FbxAMatrix preRotationMatrix = new FbxAMatrix();
            preRotationMatrix.SetR(preRotation);
            FbxVector4 postRotation = new FbxVector4(inNode.GetPostRotation(FbxNode.EPivotSet.eSourcePivot));
            FbxAMatrix postRotationMatrix = new FbxAMatrix();
            postRotationMatrix.SetR(postRotation);
            FbxAMatrix translationMatrix = new FbxAMatrix();
            FbxVector4 translation = new FbxVector4(inNode.LclTranslation.Get());
            translationMatrix.SetT(translation);
            FbxAMatrix scalingMatrix = new FbxAMatrix();
            FbxVector4 scaling = new FbxVector4(inNode.LclScaling.Get());
            scalingMatrix.SetS(scaling);
            FbxAMatrix rotationOffsetMatrix = new FbxAMatrix();
            FbxVector4 rotationOffset = inNode.GetRotationOffset(FbxNode.EPivotSet.eSourcePivot);
            rotationOffsetMatrix.SetT(rotationOffset);
            FbxAMatrix rotationPivotMatrix = new FbxAMatrix();
            FbxVector4 rotationPivot = inNode.GetRotationPivot(FbxNode.EPivotSet.eSourcePivot);
            rotationPivotMatrix.SetT(rotationPivot);
            FbxAMatrix scalingOffsetMatrix = new FbxAMatrix();
            FbxVector4 scalingOffset = inNode.GetScalingOffset(FbxNode.EPivotSet.eSourcePivot);
            scalingOffsetMatrix.SetT(scalingOffset);
            FbxAMatrix scalingPivotMatrix = new FbxAMatrix();
            FbxVector4 scalingPivot = inNode.GetScalingPivot(FbxNode.EPivotSet.eSourcePivot);
            scalingPivotMatrix.SetT(scalingPivot);
            // The product order follows the SDK's node transform chain and must stay as written,
            // because matrix products do not commute. With zero offsets and pivots and identity
            // pre- and post-rotations, it reduces to translation times rotation times scaling.
            FbxAMatrix transform = translationMatrix * rotationOffsetMatrix * rotationPivotMatrix * preRotationMatrix * rotationMatrix * postRotationMatrix.Inverse() * rotationPivotMatrix.Inverse() * scalingOffsetMatrix * scalingPivotMatrix * scalingMatrix * scalingPivotMatrix.Inverse();
            FbxVector4 position = transform.GetT();
            FbxQuaternion orientation = transform.GetQ();
            // Scale is read from the combined matrix. It is handed to the mesh through outScale
            // because the frame built below cannot hold it.
            outScale = transform.GetS();
            if (inNeedsApplyUnitFactor)
            {
                // Only X, Y and Z of the vector are read afterwards, so scaling the fourth
                // component has no effect.
                position *= inUnitFactor;
            }

            BasicFrameRef frameRef = new BasicFrameRef(FbxFileReader.GetFrame(position, orientation));
            inAssembly.SetFrameRaw(frameRef);
        }

        /// <summary>
        /// Converts a quaternion into a frame whose axes are the columns of the matching rotation
        /// matrix, using the usual doubled-product form. For example, a 90° turn about Z (W = Z =
        /// √½) gives zz = 1 and wz = 1, so Vx = (0,1,0), Vy = (-1,0,0) and Vz = (0,0,1). The
        /// identity quaternion gives the unit axes.
        /// </summary>
        private static Frame GetFrame(FbxVector4 inPosition, FbxQuaternion inRotation)
        {
            Frame frame = new Frame() { Po = new Point(inPosition.X, inPosition.Y, inPosition.Z) };
            double xx = 2.0 * inRotation.X * inRotation.X;
            double yy = 2.0 * inRotation.Y * inRotation.Y;
            double zz = 2.0 * inRotation.Z * inRotation.Z;
            double xy = 2.0 * inRotation.X * inRotation.Y;
            double wz = 2.0 * inRotation.W * inRotation.Z;
            double xz = 2.0 * inRotation.X * inRotation.Z;
            double wy = 2.0 * inRotation.W * inRotation.Y;
            double yz = 2.0 * inRotation.Y * inRotation.Z;
            double wx = 2.0 * inRotation.W * inRotation.X;
            double x = 1.0 - (yy + zz);
            double y = xy + wz;
            double z = xz - wy;
            frame.Vx = new UnitVector(x, y, z);
            x = xy - wz;
            y = 1.0 - (zz + xx);
            z = yz + wx;
            frame.Vy = new UnitVector(x, y, z);
            x = xz + wy;
            y = yz - wx;
            z = 1.0 - (yy + xx);
            frame.Vz = new UnitVector(x, y, z);
            return frame;
        }

        /// <summary>
        /// Builds one MeshF, indexed by control point, with per-control-point normals and a single
        /// optional colour. It wraps the mesh in a HybridShape and a ShapesAssembly under the
        /// node's assembly. Triangles are kept and quads are split; other polygon sizes still write
        /// positions but add no triangles.
        /// </summary>
        private static void ProcessMesh(
          FbxFile inFile,
          FbxNode inNode,
          AssembliesAssembly inAssembly,
          FbxVector4 inScale,
          bool inNeedsApplyUnitFactor,
          double inUnitFactor,
          Dictionary<IntPtr, ShapesAssembly> meshByPointer)
        {
            FbxMesh mesh = inNode.GetMesh();
            if (mesh == null)
                return;
            // Colours are keyed by material slot index on the node, which is the index that the
            // mesh's material layer refers to.
            Dictionary<int, Color> materialColors = new Dictionary<int, Color>();
            for (int index = 0; index < inNode.GetMaterialCount(); ++index)
            {
                FbxSurfaceMaterial material = inNode.GetMaterial(index);
                if (!(material == null))
                {
                    HandleRef cPtr;
                    IntPtr base_;
                    try
                    {
                        // The material wrapper's native pointer is upcast so the same object can
                        // be read through a Lambert wrapper. Any failure here only drops that
                        // material's colour.
                        cPtr = FbxEmitter.getCPtr(material);
                        base_ = NativeMethods.FbxSurfaceMaterial_SWIGUpcast(cPtr.Handle);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Exception(nameof(FbxFileReader), ex);
                        base_ = IntPtr.Zero;
                    }
                    if (!(base_ == IntPtr.Zero))
                    {
                        // The wrapper is created with memory ownership off, following the SWIG
                        // convention, so it does not free the node's native material.
                        FbxSurfaceLambert fbxSurfaceLambert = new FbxSurfaceLambert(base_, false);
                        // Gray is the colour used when the material has no valid diffuse property.
                        Color materialColor = Color.Gray;
                        if (fbxSurfaceLambert.Diffuse.IsValid())
                        {
                            FbxDouble3 diffuse = fbxSurfaceLambert.Diffuse.Get();
                            materialColor = new Color(diffuse.X, diffuse.Y, diffuse.Z);
                        }
                        if (fbxSurfaceLambert.TransparencyFactor.IsValid())
                        {
                            // Alpha is the opposite of transparency. A transparency factor of 0.25
                            // gives 0.75 before conversion to a byte.
                            materialColor.A = Color.DoubleToByte(1.0 - fbxSurfaceLambert.TransparencyFactor.Get());
                        }
                        materialColors.Add(index, materialColor);
                    }
                }
            }
            HybridShape hybridShape = new HybridShape();
            hybridShape.SetUserNameRaw(inAssembly.UserName);
            inFile.Items.Add(hybridShape);
            MeshF meshF = new MeshF();
            meshF.SetUserNameRaw(inAssembly.UserName);
            inFile.Items.Add(meshF);
            int controlPointsCount = mesh.GetControlPointsCount();
            int polygonCount = mesh.GetPolygonCount();
            // Pre-filled so positions can be written by control point index. Control points that
            // no valid polygon uses stay at the origin.
            List<PointF> positions = ListExtensions.NewList<PointF>(controlPointsCount, PointF.P0);
            List<int> vertexIndices = new List<int>(polygonCount);
            double scaleX;
            double scaleY;
            double scaleZ;
            // Node scale and unit factor are multiplied into one per-axis factor, so vertices come
            // out already in metres and already scaled.
            if (inNeedsApplyUnitFactor)
            {
                scaleX = inScale.X * inUnitFactor;
                scaleY = inScale.Y * inUnitFactor;
                scaleZ = inScale.Z * inUnitFactor;
            }
            else
            {
                scaleX = inScale.X;
                scaleY = inScale.Y;
                scaleZ = inScale.Z;
            }
            FbxLayerElementNormal layerElementNormal;
            bool hasNormals = FbxFileReader.TryToGetFbxLayerElementNormal(mesh, out layerElementNormal);
            // A normals layer with no mapping mode counts as no normals at all.
            if (layerElementNormal == null || layerElementNormal.GetMappingMode() == FbxLayerElement.EMappingMode.eNone)
                hasNormals = false;
            List<VectorF> normals = null;
            FbxLayerElement.EMappingMode eMappingMode = FbxLayerElement.EMappingMode.eNone;
            FbxLayerElement.EReferenceMode eReferenceMode = FbxLayerElement.EReferenceMode.eDirect;
            FbxLayerElementArrayTemplateInt indexArray = null;
            FbxLayerElementArrayTemplateFbxVector4 directArray = null;
            if (hasNormals)
            {
                // Control points that never get a normal keep +Z.
                normals = ListExtensions.NewList<VectorF>(controlPointsCount, VectorF.VZ);
                eMappingMode = layerElementNormal.GetMappingMode();
                eReferenceMode = layerElementNormal.GetReferenceMode();
                indexArray = layerElementNormal.GetIndexArray();
                directArray = layerElementNormal.GetDirectArray();
            }
            int polygonVertexOffset = 0;
            for (int polygonIndex = 0; polygonIndex < polygonCount; ++polygonIndex)
            {
                int polygonSize = mesh.GetPolygonSize(polygonIndex);
                // Invalid polygons are skipped, but the corner offset still advances, so
                // by-polygon-vertex normal indices stay aligned with the file.
                if (!FbxFileReader.IsPolygonValid(mesh, polygonIndex, polygonSize, controlPointsCount))
                {
                    polygonVertexOffset += polygonSize;
                    continue;
                }
                // A quad 0,1,2,3 becomes triangles (0,1,2) and (2,3,0). Sizes other than 3 and 4
                // add no triangle indices here.
                switch (polygonSize)
                {
                    case 3:
                        for (int positionInPolygon = 0; positionInPolygon < polygonSize; ++positionInPolygon)
                        {
                            int polygonVertex = mesh.GetPolygonVertex(polygonIndex, positionInPolygon);
                            vertexIndices.Add(polygonVertex);
                        }
                        break;
                    case 4:
                        int polygonVertex1 = mesh.GetPolygonVertex(polygonIndex, 0);
                        int polygonVertex2 = mesh.GetPolygonVertex(polygonIndex, 1);
                        int polygonVertex3 = mesh.GetPolygonVertex(polygonIndex, 2);
                        int polygonVertex4 = mesh.GetPolygonVertex(polygonIndex, 3);
                        vertexIndices.Add(polygonVertex1);
                        vertexIndices.Add(polygonVertex2);
                        vertexIndices.Add(polygonVertex3);
                        vertexIndices.Add(polygonVertex3);
                        vertexIndices.Add(polygonVertex4);
                        vertexIndices.Add(polygonVertex1);
                        break;
                }
                // Positions are written each time a control point is used. Shared corners always
                // get the same value, so the repeats change nothing.
                for (int positionInPolygon = 0; positionInPolygon < polygonSize; ++positionInPolygon)
                {
                    int polygonVertex = mesh.GetPolygonVertex(polygonIndex, positionInPolygon);
                    FbxVector4 controlPointAt = mesh.GetControlPointAt(polygonVertex);
                    positions[polygonVertex] = new PointF((float)(controlPointAt.X * scaleX), (float)(controlPointAt.Y * scaleY), (float)(controlPointAt.Z * scaleZ));
                    if (hasNormals)
                    {
                        // Unlisted mapping modes use index 0. By-polygon-vertex data counts
                        // corners across the whole mesh: after a quad, corner 1 of the next
                        // polygon is index 5.
                        int normalIndex = 0;
                        if (eMappingMode == FbxLayerElement.EMappingMode.eByControlPoint)
                            normalIndex = polygonVertex;
                        else if (eMappingMode == FbxLayerElement.EMappingMode.eByPolygon)
                            normalIndex = polygonIndex;
                        else if (eMappingMode == FbxLayerElement.EMappingMode.eByPolygonVertex)
                            normalIndex = polygonVertexOffset + positionInPolygon;
                        // Indexed data goes through the index array first. An index outside that
                        // array becomes -1, which the range check below rejects.
                        if (eReferenceMode != FbxLayerElement.EReferenceMode.eDirect)
                            normalIndex = FbxFileReader.IsInRange(normalIndex, indexArray.GetCount()) ? indexArray.GetAt(normalIndex) : -1;
                        // A rejected index keeps the previous value. Because normals are stored
                        // per control point, the last polygon visited decides the normal at a
                        // shared corner.
                        if (FbxFileReader.IsInRange(normalIndex, directArray.GetCount()))
                        {
                            FbxVector4 normal = directArray.GetAt(normalIndex);
                            normals[polygonVertex] = new VectorF((float)normal.X, (float)normal.Y, (float)normal.Z);
                        }
                    }
                }
                polygonVertexOffset += polygonSize;
            }
            // One colour is applied only when the whole mesh uses a single material. Only
            // index-to-direct reference mode is read; other modes leave the shape uncoloured.
            FbxLayerElementMaterial layerElementMaterial;
            if (FbxFileReader.TryToGetFbxLayerElementMaterial(mesh, out layerElementMaterial))
            {
                int key = -1;
                FbxLayerElement.EReferenceMode referenceMode = layerElementMaterial.GetReferenceMode();
                FbxLayerElement.EMappingMode mappingMode = layerElementMaterial.GetMappingMode();
                if (referenceMode == FbxLayerElement.EReferenceMode.eIndexToDirect)
                {
                    // Every polygon must carry the same slot: indices [2,2,2] give key 2, while
                    // [2,2,1] give -1 and no colour.
                    if (mappingMode == FbxLayerElement.EMappingMode.eByPolygon)
                    {
                        FbxLayerElementArrayTemplateInt materialIndexArray = layerElementMaterial.GetIndexArray();
                        int count = materialIndexArray.GetCount();
                        if (count > 0)
                        {
                            key = materialIndexArray.GetAt(0);
                            for (int index = 1; index < count; ++index)
                            {
                                if (key != materialIndexArray.GetAt(index))
                                {
                                    key = -1;
                                    break;
                                }
                            }
                        }
                    }
                    else if (mappingMode == FbxLayerElement.EMappingMode.eAllSame)
                    {
                        FbxLayerElementArrayTemplateInt materialIndexArray = layerElementMaterial.GetIndexArray();
                        if (materialIndexArray.GetCount() > 0)
                            key = materialIndexArray.GetAt(0);
                    }
                }
                // The key must also match a material whose Lambert properties could be read above.
                if (key != -1 && materialColors.TryGetValue(key, out Color color))
                    hybridShape.SetColorRaw(color);
            }
            meshF.Positions = positions;
            meshF.TriangleIndices = vertexIndices;
            if (hasNormals)
                meshF.Normals = normals;
            hybridShape.SetMeshRaw(meshF);
            ShapesAssembly shapesAssembly = new ShapesAssembly();
            shapesAssembly.SetUserNameRaw(inAssembly.UserName);
            shapesAssembly.AddShapeRaw(hybridShape);
            inFile.Items.Add(shapesAssembly);
            // The shape assembly appears both in the flat Items list and under the node's
            // assembly, matching how ProcessNode links node assemblies.
            inAssembly.AddAssemblyRaw(shapesAssembly);
        }

        /// <summary>
        /// Converts the node's mesh into a RenderingHybridShape with one rendering. It takes the
        /// 24-byte vertex path (position and normal) when a usable normals layer exists and the
        /// 12-byte path (position only) otherwise. It returns without adding anything when there is
        /// no mesh, no control point or no polygon. Each polygon corner adds a list vertex unless
        /// vertexIndexes already holds an equal one. Polygons are fan-triangulated.
        /// </summary>
        private static void ProcessMesh2(
          FbxFile inFile,
          FbxNode inNode,
          AssembliesAssembly inAssembly,
          FbxVector4 inScale,
          bool inNeedsApplyUnitFactor,
          double inUnitFactor,
          Dictionary<IntPtr, ShapesAssembly> meshByPointer)
        {
            // The using block disposes the mesh wrapper when conversion ends, including on the
            // early returns.
            using (FbxMesh inFbxMesh = inNode.GetMesh())
            {
                if (inFbxMesh == null)
                    return;
                int controlPointsCount = inFbxMesh.GetControlPointsCount();
                // Both guards run before anything is added to Items, so an empty mesh leaves no
                // shape behind.
                if (controlPointsCount == 0)
                    return;
                int polygonCount = inFbxMesh.GetPolygonCount();
                if (polygonCount == 0)
                    return;
                // Colours are keyed by material slot index, as the material layer below expects.
                Dictionary<int, Color> materialColors = new Dictionary<int, Color>();
                for (int index = 0; index < inNode.GetMaterialCount(); ++index)
                {
                    FbxSurfaceMaterial material = inNode.GetMaterial(index);
                    if (!(material == null))
                    {
                        IntPtr base_;
                        try
                        {
                            base_ = NativeMethods.FbxSurfaceMaterial_SWIGUpcast(FbxEmitter.getCPtr(material).Handle);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.Exception(nameof(FbxFileReader), ex);
                            base_ = IntPtr.Zero;
                        }
                        if (!(base_ == IntPtr.Zero))
                        {
                            // The Lambert wrapper does not own the native material. Both
                            // properties are read before clearCPtr runs below.
                            FbxSurfaceLambert fbxSurfaceLambert = new FbxSurfaceLambert(base_, false);
                            Color materialColor = Color.Gray;
                            if (fbxSurfaceLambert.Diffuse.IsValid())
                            {
                                FbxDouble3 diffuse = fbxSurfaceLambert.Diffuse.Get();
                                materialColor = new Color(diffuse.X, diffuse.Y, diffuse.Z);
                            }
                            if (fbxSurfaceLambert.TransparencyFactor.IsValid())
                            {
                                materialColor.A = Color.DoubleToByte(1.0 - fbxSurfaceLambert.TransparencyFactor.Get());
                            }
                            fbxSurfaceLambert.clearCPtr();
                            // Each slot index is visited once, so Add cannot meet a duplicate key.
                            materialColors.Add(index, materialColor);
                        }
                    }
                }
                RenderingHybridShape hybridShape = new RenderingHybridShape();
                hybridShape.SetUserNameRaw(inAssembly.UserName);
                inFile.Items.Add(hybridShape);
                RenderingMesh renderingMeshF = new RenderingMesh();
                Rendering rendering = new Rendering() { Mesh = renderingMeshF };
                // The shape holds exactly one rendering, whose mesh is filled by whichever branch
                // runs below.
                hybridShape.SetRenderings(new Rendering[] { rendering });
                double scaleX;
                double scaleY;
                double scaleZ;
                // Scale and unit factor are merged per axis so vertex coordinates come out in
                // metres with the node's scale applied.
                if (inNeedsApplyUnitFactor)
                {
                    scaleX = inScale.X * inUnitFactor;
                    scaleY = inScale.Y * inUnitFactor;
                    scaleZ = inScale.Z * inUnitFactor;
                }
                else
                {
                    scaleX = inScale.X;
                    scaleY = inScale.Y;
                    scaleZ = inScale.Z;
                }
                FbxLayerElementNormal layerElementNormal;
                bool hasNormals = FbxFileReader.TryToGetFbxLayerElementNormal(inFbxMesh, out layerElementNormal);
                // A normals layer whose mapping mode is none is treated as missing, which selects
                // the 12-byte branch.
                if (layerElementNormal == null || layerElementNormal.GetMappingMode() == FbxLayerElement.EMappingMode.eNone)
                    hasNormals = false;
                FbxLayerElement.EMappingMode eMappingMode = FbxLayerElement.EMappingMode.eNone;
                FbxLayerElement.EReferenceMode eReferenceMode = FbxLayerElement.EReferenceMode.eDirect;
                FbxLayerElementArrayTemplateInt indexArray = null;
                FbxLayerElementArrayTemplateFbxVector4 directArray = null;
                if (hasNormals)
                {
                    eMappingMode = layerElementNormal.GetMappingMode();
                    eReferenceMode = layerElementNormal.GetReferenceMode();
                    indexArray = layerElementNormal.GetIndexArray();
                    directArray = layerElementNormal.GetDirectArray();
                    // The first polygon's size times the polygon count is only a capacity hint;
                    // the list grows as needed.
                    List<int> indices = new List<int>(polygonCount * inFbxMesh.GetPolygonSize(0));
                    List<RenderingVertex24> list = new List<RenderingVertex24>(controlPointsCount);
                    // One struct is reused for every corner. Adding it to the list stores a copy,
                    // and every field is rewritten before each use, including the normal in both
                    // the found and missing cases.
                    RenderingVertex24 renderingVertex24 = default(RenderingVertex24);
                    // The box starts empty and grows with every corner of every valid polygon, so
                    // skipped polygons don't widen it.
                    RangeF3D meshBox = RangeF3D.Empty;
                    Dictionary<RenderingVertex24, int> vertexIndexes = new Dictionary<RenderingVertex24, int>();
                    int polygonVertexOffset = 0;
                    for (int polygonIndex = 0; polygonIndex < polygonCount; ++polygonIndex)
                    {
                        int polygonSize = inFbxMesh.GetPolygonSize(polygonIndex);
                        // Skipped polygons still advance the corner offset, keeping
                        // by-polygon-vertex normal indices aligned.
                        if (!FbxFileReader.IsPolygonValid(inFbxMesh, polygonIndex, polygonSize, controlPointsCount))
                        {
                            polygonVertexOffset += polygonSize;
                            continue;
                        }
                        // firstIndex and the running thirdIndex carry the fan across the corners
                        // of one polygon; they are reset for each polygon.
                        int firstIndex = 0;
                        int secondIndex = 0;
                        int thirdIndex = 0;
                        for (int positionInPolygon = 0; positionInPolygon < polygonSize; ++positionInPolygon)
                        {
                            int polygonVertex = inFbxMesh.GetPolygonVertex(polygonIndex, positionInPolygon);
                            FbxVector4 controlPointAt = inFbxMesh.GetControlPointAt(polygonVertex);
                            float x = (float)(controlPointAt.X * scaleX);
                            float y = (float)(controlPointAt.Y * scaleY);
                            float z = (float)(controlPointAt.Z * scaleZ);
                            meshBox.Extend(x, y, z);
                            renderingVertex24.X = x;
                            renderingVertex24.Y = y;
                            renderingVertex24.Z = z;
                            // Unlisted mapping modes read normal 0. By-polygon-vertex counts
                            // corners across the whole mesh.
                            int normalIndex = 0;
                            if (eMappingMode == FbxLayerElement.EMappingMode.eByControlPoint)
                                normalIndex = polygonVertex;
                            else if (eMappingMode == FbxLayerElement.EMappingMode.eByPolygon)
                                normalIndex = polygonIndex;
                            else if (eMappingMode == FbxLayerElement.EMappingMode.eByPolygonVertex)
                                normalIndex = polygonVertexOffset + positionInPolygon;
                            if (eReferenceMode != FbxLayerElement.EReferenceMode.eDirect)
                                normalIndex = FbxFileReader.IsInRange(normalIndex, indexArray.GetCount()) ? indexArray.GetAt(normalIndex) : -1;
                            // A missing or out-of-range normal is stored as a zero vector rather
                            // than a default direction.
                            if (FbxFileReader.IsInRange(normalIndex, directArray.GetCount()))
                            {
                                FbxVector4 normal = directArray.GetAt(normalIndex);
                                renderingVertex24.P = (float)normal.X;
                                renderingVertex24.Q = (float)normal.Y;
                                renderingVertex24.R = (float)normal.Z;
                            }
                            else
                            {
                                renderingVertex24.P = 0f;
                                renderingVertex24.Q = 0f;
                                renderingVertex24.R = 0f;
                            }
                            int vertexIndex = 0;
                            // A vertex not found in vertexIndexes gets the next free list
                            // position.
                            if (!vertexIndexes.TryGetValue(renderingVertex24, out vertexIndex))
                            {
                                vertexIndex = list.Count;
                                list.Add(renderingVertex24);
                            }
                            // The first three corners go straight into the index list, and
                            // continue skips the fan lines. Each later corner adds (first,
                            // previous, current) and then becomes the new previous. A pentagon
                            // a,b,c,d,e gives (a,b,c), (a,c,d), (a,d,e).
                            switch (positionInPolygon)
                            {
                                case 0:
                                    firstIndex = vertexIndex;
                                    indices.Add(vertexIndex);
                                    continue;
                                case 1:
                                    secondIndex = vertexIndex;
                                    indices.Add(vertexIndex);
                                    continue;
                                case 2:
                                    thirdIndex = vertexIndex;
                                    indices.Add(vertexIndex);
                                    continue;
                                // Corners from the fourth on break out of the switch so that the
                                // fan triangle below is emitted.
                                case 3:
                                    break;
                                default:
                                    break;
                            }
                            indices.Add(firstIndex);
                            indices.Add(thirdIndex);
                            indices.Add(vertexIndex);
                            thirdIndex = vertexIndex;
                        }
                        polygonVertexOffset += polygonSize;
                    }
                    // The vertex size flag selects which array the rendering mesh uses, so it must
                    // match the array filled, here Vertexes24.
                    renderingMeshF.VertexSize = RenderingVertexSize.Bytes24;
                    renderingMeshF.Vertexes24 = list.ToArray();
                    renderingMeshF.TriangleIndices = indices.ToArray();
                    renderingMeshF.MeshBox = meshBox;
                }
                else
                {
                    // Same corner walk as the branch above, but each vertex holds only its
                    // position.
                    List<int> indices = new List<int>(polygonCount * inFbxMesh.GetPolygonSize(0));
                    List<RenderingVertex12> list = new List<RenderingVertex12>(controlPointsCount);
                    RenderingVertex12 renderingVertex12 = default(RenderingVertex12);
                    RangeF3D meshBox = RangeF3D.Empty;
                    Dictionary<RenderingVertex12, int> vertexIndexes = new Dictionary<RenderingVertex12, int>();
                    int polygonVertexOffset = 0;
                    for (int polygonIndex = 0; polygonIndex < polygonCount; ++polygonIndex)
                    {
                        int polygonSize = inFbxMesh.GetPolygonSize(polygonIndex);
                        if (!FbxFileReader.IsPolygonValid(inFbxMesh, polygonIndex, polygonSize, controlPointsCount))
                        {
                            polygonVertexOffset += polygonSize;
                            continue;
                        }
                        int firstIndex = 0;
                        int secondIndex = 0;
                        int thirdIndex = 0;
                        for (int positionInPolygon = 0; positionInPolygon < polygonSize; ++positionInPolygon)
                        {
                            int polygonVertex = inFbxMesh.GetPolygonVertex(polygonIndex, positionInPolygon);
                            FbxVector4 controlPointAt = inFbxMesh.GetControlPointAt(polygonVertex);
                            float x = (float)(controlPointAt.X * scaleX);
                            float y = (float)(controlPointAt.Y * scaleY);
                            float z = (float)(controlPointAt.Z * scaleZ);
                            meshBox.Extend(x, y, z);
                            renderingVertex12.X = x;
                            renderingVertex12.Y = y;
                            renderingVertex12.Z = z;
                            int vertexIndex = 0;
                            if (!vertexIndexes.TryGetValue(renderingVertex12, out vertexIndex))
                            {
                                vertexIndex = list.Count;
                                list.Add(renderingVertex12);
                            }
                            // Fan triangulation identical to the normals branch: a quad a,b,c,d
                            // yields (a,b,c) then (a,c,d).
                            switch (positionInPolygon)
                            {
                                case 0:
                                    firstIndex = vertexIndex;
                                    indices.Add(vertexIndex);
                                    continue;
                                case 1:
                                    secondIndex = vertexIndex;
                                    indices.Add(vertexIndex);
                                    continue;
                                case 2:
                                    thirdIndex = vertexIndex;
                                    indices.Add(vertexIndex);
                                    continue;
                                case 3:
                                    break;
                                default:
                                    break;
                            }
                            indices.Add(firstIndex);
                            indices.Add(thirdIndex);
                            indices.Add(vertexIndex);
                            thirdIndex = vertexIndex;
                        }
                        polygonVertexOffset += polygonSize;
                    }
                    // The 12-byte flag pairs with Vertexes12; Vertexes24 is left unset in this
                    // branch.
                    renderingMeshF.VertexSize = RenderingVertexSize.Bytes12;
                    renderingMeshF.Vertexes12 = list.ToArray();
                    renderingMeshF.TriangleIndices = indices.ToArray();
                    renderingMeshF.MeshBox = meshBox;
                }
                // One colour is set only when every polygon uses the same slot (by-polygon) or the
                // layer is all-same, and only in index-to-direct reference mode. Indices [1,1]
                // give slot 1, while [1,0] give no colour.
                FbxLayerElementMaterial layerElementMaterial;
                if (FbxFileReader.TryToGetFbxLayerElementMaterial(inFbxMesh, out layerElementMaterial))
                {
                    int key = -1;
                    FbxLayerElement.EReferenceMode referenceMode = layerElementMaterial.GetReferenceMode();
                    FbxLayerElement.EMappingMode mappingMode = layerElementMaterial.GetMappingMode();
                    if (referenceMode == FbxLayerElement.EReferenceMode.eIndexToDirect)
                    {
                        if (mappingMode == FbxLayerElement.EMappingMode.eByPolygon)
                        {
                            FbxLayerElementArrayTemplateInt materialIndexArray = layerElementMaterial.GetIndexArray();
                            int count = materialIndexArray.GetCount();
                            if (count > 0)
                            {
                                key = materialIndexArray.GetAt(0);
                                for (int index = 1; index < count; ++index)
                                {
                                    if (key != materialIndexArray.GetAt(index))
                                    {
                                        key = -1;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (mappingMode == FbxLayerElement.EMappingMode.eAllSame)
                        {
                            FbxLayerElementArrayTemplateInt materialIndexArray = layerElementMaterial.GetIndexArray();
                            if (materialIndexArray.GetCount() > 0)
                                key = materialIndexArray.GetAt(0);
                        }
                    }
                    // No colour is set when the slot has no readable Lambert material.
                    if (key != -1 && materialColors.TryGetValue(key, out Color color))
                        hybridShape.SetColorRaw(color);
                }
                // The shape assembly is listed in Items and nested under the node's assembly, so
                // the shape is reachable both from the flat list and from the hierarchy.
                ShapesAssembly shapesAssembly = new ShapesAssembly();
                shapesAssembly.SetUserNameRaw(inAssembly.UserName);
                shapesAssembly.AddShapeRaw(hybridShape);
                inFile.Items.Add(shapesAssembly);
                inAssembly.AddAssemblyRaw(shapesAssembly);
            }
        }

        /// <summary>
        /// Returns the normals of the first non-null layer that has any. If no layer has normals,
        /// the out value ends as null and the result is false.
        /// </summary>
        private static bool TryToGetFbxLayerElementNormal(
          FbxMesh inFbxMesh,
          out FbxLayerElementNormal outFbxLayerElementNormal)
        {
            outFbxLayerElementNormal = null;
            int layerCount = inFbxMesh.GetLayerCount();
            for (int index = 0; index < layerCount; ++index)
            {
                FbxLayer layer = inFbxMesh.GetLayer(index);
                if (layer != null)
                {
                    outFbxLayerElementNormal = layer.GetNormals();
                    if (outFbxLayerElementNormal != null)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same search for the first layer that carries a material element. A mesh with no such
        /// layer gives null and false.
        /// </summary>
        private static bool TryToGetFbxLayerElementMaterial(
          FbxMesh inFbxMesh,
          out FbxLayerElementMaterial outFbxLayerElementMaterial)
        {
            outFbxLayerElementMaterial = null;
            int layerCount = inFbxMesh.GetLayerCount();
            for (int index = 0; index < layerCount; ++index)
            {
                FbxLayer layer = inFbxMesh.GetLayer(index);
                if (layer != null)
                {
                    outFbxLayerElementMaterial = layer.GetMaterials();
                    if (outFbxLayerElementMaterial != null)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Half-open range [0, count). A count of 0 or less accepts no index, and -1 is always
        /// rejected.
        /// </summary>
        private static bool IsInRange(int inIndex, int inCount)
        {
            return inIndex >= 0 && inIndex < inCount;
        }

        /// <summary>
        /// True only when every corner refers to an existing control point. A polygon of size 0
        /// passes trivially.
        /// </summary>
        private static bool IsPolygonValid(FbxMesh inFbxMesh, int inPolygonIndex, int inPolygonSize, int inControlPointsCount)
        {
            for (int positionInPolygon = 0; positionInPolygon < inPolygonSize; ++positionInPolygon)
            {
                if (!FbxFileReader.IsInRange(inFbxMesh.GetPolygonVertex(inPolygonIndex, positionInPolygon), inControlPointsCount))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null only when the application's file helper reports no file at the path.
        /// Otherwise the FbxFile is always returned, even when ImportAll failed and left it empty,
        /// and the node count from ImportAll is discarded.
        /// </summary>
        public override IFile TryReadFile(
          IFileReaderFactory inFactory,
          string inFile,
          CancellationToken inCancellationToken,
          IProgress<ProgressValue> inProgress)
        {
            if (!GalriVo.Base.Context.ApplicationContext.Current.FileHelper.FileExists(inFile))
                return null;
            FbxFile file = new FbxFile();
            FbxFileReader.ImportAll(file, inFile, inCancellationToken, inProgress);
            return file;
        }

        /// <summary>
        /// Stream input is not supported, because the SDK importer is initialised from a file path.
        /// </summary>
        protected override IFile Load(
          Stream inStream,
          CancellationToken inCancellationToken,
          IProgress<ProgressValue> inProgress)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// No header is produced for FBX input.
        /// </summary>
        protected override IFileHeader LoadHeader(
          Stream inStream,
          CancellationToken inCancellationToken,
          IProgress<ProgressValue> inProgress)
        {
            return null;
        }

        /// <summary>
        /// Carries the progress sink across the native callback boundary while the SDK's Import
        /// call runs. Update does not read the stored cancellation token.
        /// </summary>
        private sealed class ProgressProvider
        {
            public CancellationToken CancellationToken;
            public IProgress<ProgressValue> Progress;

            public bool Update(float percentage, string status)
            {
                // The cast applies before the division, so 99.7 becomes 99 and then 49. Import
                // progress thus fills 0 to 50, leaving 50 to 100 for node conversion.
                this.Progress?.Report(new ProgressValue((int)percentage / 2));
                return true;
            }
        }
    }
}
