/*
 * Holds one scene as the document root, along with that scene's display and tessellation settings,
 * and moves whole scenes or the contents of imported files into that root. Each setting has a
 * field, a public property whose setter calls a Set method with undo handling on, and a Raw setter
 * that writes only the field. WriteRaw writes the ten setting fields, and the reader constructor
 * and ReadRaw read them back in the same order; file-version gates supply defaults for fields an
 * older stream does not contain. The import and load methods take items from an IFile, put them
 * under an assembly, set layers, optionally reposition them, and add them to the scene
 * asynchronously, recording macro actions when the context carries a macro. AfterRead adds the
 * fixed reference objects that older files lack.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Comparers;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Maths;
using GalriVo.Base.Options;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Core.Geometry;
using GalriVo.Core.RW;
using GalriVo.Core.Types;
using GalriVo.Geometry.Anchors;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Axes;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Frames;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Layers;
using GalriVo.Geometry.Lights;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Options;
using GalriVo.Geometry.POI;
using GalriVo.Geometry.Planes;
using GalriVo.Geometry.Points;
using GalriVo.Geometry.ReflectionProbes;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Documents
{
    /// <summary>
    /// Value equality, similarity and Equalise each compare the same ten setting fields and then
    /// defer to the base class. The KnownType attribute names GetKnownType as a string, so
    /// data-contract serialization calls that method to learn the extra types it may meet, and
    /// renaming the method breaks that link.
    /// </summary>
    [DebuggerDisplay("SceneDocument '{filename}' IsModifying={IsModifying} IsCorrupt={IsCorrupt}")]
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class SceneDocument : RootedDocument<Scene>, ISceneDocument, IEquatable<SceneDocument>
    {
        #region Constants

        public const string SceneExtension = ".RctScn";
        public const string AssemblyExtension = ".RctAsm";
        public const string GalriVoTouchScene = "GalriVoTouchScene";

        #endregion

        #region Constructor

        /// <summary>
        /// Every scene document reports the XY_Z coordinate system and succeeds; no field or option
        /// is consulted.
        /// </summary>
        public override bool TryGetCoordinateSystem(out CoordinateSystem outCoordinateSystem)
        {
            outCoordinateSystem = CoordinateSystem.XY_Z;
            return true;
        }

        /// <summary>
        /// Scene
        /// </summary>
        public IScene Scene => Root;

        #region Rendering

        /// <summary>
        /// Rendering.
        /// </summary>
        private RenderingMode rendering;
        [EnumByteParameterType(Name = nameof(RenderingMode), ResourceType = typeof(Properties.Resources), Prompt = nameof(RenderingMode) + "_Prompt", EnumType = typeof(RenderingMode))]
        [DefaultValue(LodMode.None)]
        [DataMember(EmitDefaultValue = false)]
        public RenderingMode Rendering
        {
            get { return rendering; }
            set
            {
                SetRendering(value, true);
            }
        }
        /// <summary>
        /// SetValue receives the current property value, the new value, an applying delegate, the
        /// property name and the undo flag. The delegate is what actually stores the field; it also
        /// pushes the mode into the scene when a root exists and raises the change notification.
        /// The property setter always passes true for the undo flag.
        /// </summary>
        public void SetRendering(RenderingMode inValue, bool inManageUndoRedo)
        {
            SetValue(Rendering, inValue, delegate (RenderingMode v)
            {
                rendering = v;
                if (Scene != null)
                    Scene.SetRenderingMode(rendering);
                OnPropertyChanged(nameof(Rendering), PropertyModifications.Value);
            }, nameof(Rendering), inManageUndoRedo);
        }
        /// <summary>
        /// Writes the field alone, so the scene keeps its old mode and no notification is raised;
        /// calling UpdateDisplay with inRenderingModeChanged true afterwards pushes the stored
        /// value into the scene.
        /// </summary>
        public void SetRenderingRaw(RenderingMode inValue) { rendering = inValue; }

        #endregion

        #region Visibility

        /// <summary>
        /// Visibility.
        /// </summary>
        private VisibilityMode visibility;
        [EnumByteParameterType(Name = nameof(VisibilityMode), ResourceType = typeof(Properties.Resources), Prompt = nameof(VisibilityMode) + "_Prompt", EnumType = typeof(VisibilityMode))]
        [DefaultValue(LodMode.None)]
        [DataMember(EmitDefaultValue = false)]
        public VisibilityMode Visibility
        {
            get { return visibility; }
            set
            {
                SetVisibility(value, true);
            }
        }
        /// <summary>
        /// Same shape as SetRendering: the applying delegate stores the field, forwards the mode to
        /// the scene when one exists, and then notifies listeners.
        /// </summary>
        public void SetVisibility(VisibilityMode inValue, bool inManageUndoRedo)
        {
            SetValue(Visibility, inValue, delegate (VisibilityMode v)
            {
                visibility = v;
                if (Scene != null)
                    Scene.SetVisibilityMode(visibility);
                OnPropertyChanged(nameof(Visibility), PropertyModifications.Value);
            }, nameof(Visibility), inManageUndoRedo);
        }
        /// <summary>
        /// Field-only write, like SetRenderingRaw; UpdateDisplay with inVisibilityModeChanged true
        /// later forwards it to the scene.
        /// </summary>
        public void SetVisibilityRaw(VisibilityMode inValue) { visibility = inValue; }

        #endregion

        #region LinearTolerance

        /// <summary>
        /// LinearTolerance.
        /// </summary>
        private double linearTolerance;
        [LengthParameterType(Name = "VisualizationOptions_LinearTolerance", ResourceType = typeof(Properties.Resources), Prompt = "VisualizationOptions_LinearTolerance_Prompt")]
        [DataMember]
        public double LinearTolerance
        {
            get { return linearTolerance; }
            set
            {
                SetLinearTolerance(value, true);
            }
        }
        /// <summary>
        /// Lengths go through SetLength rather than SetValue. Unlike rendering and visibility, the
        /// tolerance is not pushed into the scene here; it is only stored and announced, and
        /// readers such as VisualizationLinearTolerance see the new value.
        /// </summary>
        public void SetLinearTolerance(double inValue, bool inManageUndoRedo)
        {
            SetLength(LinearTolerance, inValue, delegate (double e)
            {
                linearTolerance = e;
                OnPropertyChanged(nameof(LinearTolerance), PropertyModifications.Value);
            }, nameof(LinearTolerance), inManageUndoRedo);
        }
        public void SetLinearToleranceRaw(double inValue) { linearTolerance = inValue; }

        #endregion

        #region AngularTolerance

        /// <summary>
        /// AngularTolerance.
        /// </summary>
        private double angularTolerance;
        [AngleParameterType(Name = "VisualizationOptions_AngularTolerance", ResourceType = typeof(Properties.Resources), Prompt = "VisualizationOptions_AngularTolerance_Prompt")]
        [DataMember]
        public double AngularTolerance
        {
            get { return angularTolerance; }
            set
            {
                SetAngularTolerance(value, true);
            }
        }
        /// <summary>
        /// The angle is held in radians: the parameterless constructor converts 10 degrees with
        /// DegreesToRadians, so the default is stored as about 0.1745, and Equals compares it
        /// within Tolerances.AngleRadian.
        /// </summary>
        public void SetAngularTolerance(double inValue, bool inManageUndoRedo)
        {
            SetAngle(AngularTolerance, inValue, delegate (double e)
            {
                angularTolerance = e;
                OnPropertyChanged(nameof(AngularTolerance), PropertyModifications.Value);
            }, nameof(AngularTolerance), inManageUndoRedo);
        }
        public void SetAngularToleranceRaw(double inValue) { angularTolerance = inValue; }

        #endregion

        #region Lod

        /// <summary>
        /// Lod.
        /// </summary>
        private LodMode lod;
        [EnumByteParameterType(Name = "VisualizationOptions_Lod", ResourceType = typeof(Properties.Resources), Prompt = "VisualizationOptions_Lod_Prompt", EnumType = typeof(LodMode))]
        [DefaultValue(LodMode.None)]
        [DataMember(EmitDefaultValue = false)]
        public LodMode Lod
        {
            get { return lod; }
            set
            {
                SetLod(value, true);
            }
        }
        /// <summary>
        /// Only stores and announces the level-of-detail mode; the scene is not updated from this
        /// setter.
        /// </summary>
        public void SetLod(LodMode inValue, bool inManageUndoRedo)
        {
            SetValue(Lod, inValue, delegate (LodMode v)
            {
                lod = v;
                OnPropertyChanged(nameof(Lod), PropertyModifications.Value);
            }, nameof(Lod), inManageUndoRedo);
        }
        public void SetLodRaw(LodMode inValue) { lod = inValue; }

        #endregion

        #region FilterByLength

        /// <summary>
        /// FilterByLength.
        /// </summary>
        private bool filterByLength;
        [BooleanParameterType(Name = "VisualizationOptions_FilterByLength", ResourceType = typeof(Properties.Resources), Prompt = "VisualizationOptions_FilterByLength_Prompt")]
        [DataMember]
        public bool FilterByLength
        {
            get { return filterByLength; }
            set
            {
                SetFilterByLength(value, true);
            }
        }
        /// <summary>
        /// The flag and its threshold value are separate properties with separate undo entries;
        /// changing one leaves the other as it was.
        /// </summary>
        public void SetFilterByLength(bool inValue, bool inManageUndoRedo)
        {
            SetValue(FilterByLength, inValue, delegate (bool e)
            {
                filterByLength = e;
                OnPropertyChanged(nameof(FilterByLength), PropertyModifications.Value);
            }, nameof(FilterByLength), inManageUndoRedo);
        }
        public void SetFilterByLengthRaw(bool inValue) { filterByLength = inValue; }

        /// <summary>
        /// FilterByLengthValue.
        /// </summary>
        private double filterByLengthValue;
        [LengthParameterType(Name = "VisualizationOptions_FilterByLengthValue", ResourceType = typeof(Properties.Resources), Prompt = "VisualizationOptions_FilterByLengthValue_Prompt")]
        [DataMember]
        public double FilterByLengthValue
        {
            get { return filterByLengthValue; }
            set
            {
                SetFilterByLengthValue(value, true);
            }
        }
        /// <summary>
        /// Stored as a length through SetLength; the default threshold is 0.02 both in the
        /// constructors and for files older than 1.0.5.
        /// </summary>
        public void SetFilterByLengthValue(double inValue, bool inManageUndoRedo)
        {
            SetLength(FilterByLengthValue, inValue, delegate (double e)
            {
                filterByLengthValue = e;
                OnPropertyChanged(nameof(FilterByLengthValue), PropertyModifications.Value);
            }, nameof(FilterByLengthValue), inManageUndoRedo);
        }
        public void SetFilterByLengthValueRaw(double inValue) { filterByLengthValue = inValue; }

        #endregion

        #region Remove holes

        private bool removeHoles;
        [BooleanParameterType(Name = "VisualizationOptions_RemoveHoles", ResourceType = typeof(Properties.Resources), Prompt = "VisualizationOptions_RemoveHoles_Prompt")]
        public bool RemoveHoles
        {
            get { return removeHoles; }
            set
            {
                SetRemoveHoles(value, true);
            }
        }
        /// <summary>
        /// Same pattern as the other boolean settings: the applying delegate stores the field and
        /// raises the notification, with undo handling decided by inManageUndoRedo.
        /// </summary>
        public void SetRemoveHoles(bool inValue, bool inManageUndoRedo)
        {
            SetValue(RemoveHoles, inValue, delegate (bool e)
            {
                removeHoles = e;
                OnPropertyChanged(nameof(RemoveHoles), PropertyModifications.Value);
            }, nameof(RemoveHoles), inManageUndoRedo);
        }
        public void SetRemoveHolesRaw(bool inValue) { removeHoles = inValue; }

        /// <summary>
        /// Defaults to 0.005 in both constructors and for files older than 1.0.32, and is read and
        /// written together with removeHoles.
        /// </summary>
        private double removeHolesRadius;
        [LengthParameterType(Name = "VisualizationOptions_RemoveHolesRadius", ResourceType = typeof(Properties.Resources), Prompt = "VisualizationOptions_RemoveHolesRadius_Prompt")]
        [DataMember]
        public double RemoveHolesRadius
        {
            get { return removeHolesRadius; }
            set
            {
                SetRemoveHolesRadius(value, true);
            }
        }
        public void SetRemoveHolesRadius(double inValue, bool inManageUndoRedo)
        {
            SetLength(RemoveHolesRadius, inValue, delegate (double e)
            {
                removeHolesRadius = e;
                OnPropertyChanged(nameof(RemoveHolesRadius), PropertyModifications.Value);
            }, nameof(RemoveHolesRadius), inManageUndoRedo);
        }
        public void SetRemoveHolesRadiusRaw(double inValue) { removeHolesRadius = inValue; }

        #endregion

        #region HideProductTreeInViewer

        private bool hideProductTreeInViewer;
        [BooleanParameterType(Name = "SceneDocument_HideProductTreeInViewer", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public bool HideProductTreeInViewer
        {
            get { return hideProductTreeInViewer; }
            set
            {
                SetHideProductTreeInViewer(value, true);
            }
        }
        /// <summary>
        /// Only stores and announces the flag; nothing in this class reads it beyond serialization
        /// and the comparisons.
        /// </summary>
        public void SetHideProductTreeInViewer(bool inValue, bool inManageUndoRedo)
        {
            SetValue(HideProductTreeInViewer, inValue, delegate (bool e)
            {
                hideProductTreeInViewer = e;
                OnPropertyChanged(nameof(HideProductTreeInViewer), PropertyModifications.Value);
            }, nameof(HideProductTreeInViewer), inManageUndoRedo);
        }
        public void SetHideProductTreeInViewerRaw(bool inValue) { hideProductTreeInViewer = inValue; }

        #endregion

        /// <summary>
        /// New documents start from these values. InitializeDefaultDocument later overwrites the
        /// seven tolerance and filter fields from VisualizationOptions when those options exist,
        /// while rendering, visibility and the product-tree flag keep these values.
        /// </summary>
        public SceneDocument()
        {
            rendering = RenderingMode.ShadedWithEdges;
            visibility = VisibilityMode.OnlyVisible;
            linearTolerance = 0.01;
            angularTolerance = Angle.DegreesToRadians(10);
            lod = LodMode.TwoLevels;

            filterByLength = false;
            filterByLengthValue = 0.02;

            removeHoles = false;
            removeHolesRadius = 0.005;

            hideProductTreeInViewer = false;
        }

        /// <summary>
        /// Same defaults as the parameterless constructor except the two tolerances, which are
        /// stored as given without going through the Set methods, so no undo entry or change
        /// notification is produced. The angular value should be in radians to match the field.
        /// </summary>
        public SceneDocument(double inLinearTolerance, double inAngularTolerance)
        {
            rendering = RenderingMode.ShadedWithEdges;
            visibility = VisibilityMode.OnlyVisible;
            linearTolerance = inLinearTolerance;
            angularTolerance = inAngularTolerance;
            lod = LodMode.TwoLevels;

            filterByLength = false;
            filterByLengthValue = 0.02;

            removeHoles = false;
            removeHolesRadius = 0.005;

            hideProductTreeInViewer = false;
        }

        /// <summary>
        /// Reads the settings in the order WriteRaw writes them. Each IsBefore gate decides whether
        /// a field is present in the stream: for a file of version 1.0.8, Rendering is not read and
        /// falls back to Shaded, while 1.0.9 and later read one byte. A skipped read must
        /// correspond exactly to a field absent from that version's stream, or every later field is
        /// read from the wrong position.
        /// </summary>
        private SceneDocument(IReader inReader) : base(inReader)
        {
            if (inReader.FileVersion.IsBefore(1, 0, 9))
                rendering = RenderingMode.Shaded;
            else
                rendering = (RenderingMode)inReader.ReadEnumAsByte("Rendering");

            if (inReader.FileVersion.IsBefore(1, 0, 14))
                visibility = VisibilityMode.OnlyVisible;
            else
                visibility = (VisibilityMode)inReader.ReadEnumAsByte("Visibility");

            // The two tolerances have no version gate and are read for every file version.
            linearTolerance = inReader.ReadDouble("LinearTolerance");
            angularTolerance = inReader.ReadDouble("AngularTolerance");

            if (inReader.FileVersion.IsBefore(1, 0, 3))
                lod = LodMode.TwoLevels;
            else
                lod = (LodMode)inReader.ReadEnumAsByte("Lod");

            // Both filter fields share one gate, so they are either both present in the stream or
            // both absent and defaulted.
            if (inReader.FileVersion.IsBefore(1, 0, 5))
            {
                filterByLength = false;
                filterByLengthValue = 0.02;
            }
            else
            {
                filterByLength = inReader.ReadBool("FilterByLength");
                filterByLengthValue = inReader.ReadDouble("FilterByLengthValue");
            }

            // The remove-holes gate (1.0.32) is later than the product-tree gate (1.0.25), even
            // though its fields come first in the stream. A 1.0.30 file therefore skips both
            // RemoveHoles reads and then reads HideProductTreeInViewer as the next value.
            if (inReader.FileVersion.IsBefore(1, 0, 32))
            {
                removeHoles = false;
                removeHolesRadius = 0.005;
            }
            else
            {
                removeHoles = inReader.ReadBool("RemoveHoles");
                removeHolesRadius = inReader.ReadDouble("RemoveHolesRadius");
            }

            if (inReader.FileVersion.IsBefore(1, 0, 25))
                hideProductTreeInViewer = false;
            else
                hideProductTreeInViewer = inReader.ReadBool("HideProductTreeInViewer");
        }

        /// <summary>
        /// Copies with no copying information; Clone uses this overload.
        /// </summary>
        public SceneDocument(SceneDocument inSceneDocument) : this(inSceneDocument, null)
        { }
        /// <summary>
        /// The base constructor copies the root under whatever inInfos specifies. The setting
        /// fields are copied directly, bypassing the setters, so the copy raises no notifications
        /// and records no undo entries.
        /// </summary>
        public SceneDocument(SceneDocument inSceneDocument, CopyingInfos inInfos) : base(inSceneDocument, inInfos)
        {
            rendering = inSceneDocument.rendering;
            visibility = inSceneDocument.visibility;
            linearTolerance = inSceneDocument.linearTolerance;
            angularTolerance = inSceneDocument.angularTolerance;
            lod = inSceneDocument.lod;
            filterByLength = inSceneDocument.filterByLength;
            filterByLengthValue = inSceneDocument.filterByLengthValue;
            removeHoles = inSceneDocument.removeHoles;
            removeHolesRadius = inSceneDocument.removeHolesRadius;
            hideProductTreeInViewer = inSceneDocument.hideProductTreeInViewer;
        }

        /// <summary>
        /// The extension comes from the SceneExtension constant, and SceneName returns the
        /// GalriVoTouchScene constant.
        /// </summary>
        public override string Extension => SceneExtension;
        public override string SceneName => GalriVoTouchScene;

        /// <summary>
        /// The as cast turns null or any other type into null, and the typed Equals then returns
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as SceneDocument);
        }
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region Init scene

        /// <summary>
        /// Builds a fresh scene named "Scene" containing the absolute origin point, the three
        /// absolute axes, the origin frame, the three absolute planes, a default sunlight, one
        /// reflection probe and a hidden world anchor. Every Add call passes false flags with the
        /// default handle context and nothing is registered here, so callers register the finished
        /// tree themselves. The probe and the anchor get their parent set directly before being
        /// attached.
        /// </summary>
        private static Scene CreateDefaultScene()
        {
            Scene scene = new Scene();
            scene.SetUserNameRaw("Scene");
            scene.AddPoint(new AbsoluteOriginPoint(), false, HandleContext.Default, false);
            scene.AddAxis(new AbsoluteXAxis(), false, HandleContext.Default, false);
            scene.AddAxis(new AbsoluteYAxis(), false, HandleContext.Default, false);
            scene.AddAxis(new AbsoluteZAxis(), false, HandleContext.Default, false);
            scene.AddFrame(new AbsoluteOriginFrame(), false, HandleContext.Default, false);
            scene.AddPlane(new AbsoluteXYPlane(), false, HandleContext.Default, false);
            scene.AddPlane(new AbsoluteXZPlane(), false, HandleContext.Default, false);
            scene.AddPlane(new AbsoluteYZPlane(), false, HandleContext.Default, false);
            scene.AddLight(new DefaultSunlight(), false, HandleContext.Default, false);
            ReflectionProbe probe = new ReflectionProbe();
            probe.SetParentRaw(scene);
            scene.AddReflectionProbe(probe, false, HandleContext.Default, false);
            WorldAnchor anchor = new WorldAnchor();
            anchor.SetIsVisibleRaw(false);
            anchor.SetParentRaw(scene);
            scene.SetAnchorRaw(anchor);
            return scene;
        }

        /// <summary>
        /// Root is set before registration, so RegisterRecursively runs on a scene already attached
        /// to this document. When the options manager returns VisualizationOptions, seven fields
        /// are copied from it by direct assignment, bypassing undo and notifications. Without those
        /// options, all constructor defaults stay.
        /// </summary>
        public override void InitializeDefaultDocument()
        {
            Scene scene = CreateDefaultScene();
            Root = scene;

            VisualizationOptions visualizationOptions = ApplicationContext.Current.OptionsManager.GetOptions<VisualizationOptions>();
            if (visualizationOptions != null)
            {
                linearTolerance = visualizationOptions.LinearTolerance;
                angularTolerance = visualizationOptions.AngularTolerance;
                lod = visualizationOptions.Lod;
                filterByLength = visualizationOptions.FilterByLength;
                filterByLengthValue = visualizationOptions.FilterByLengthValue;
                removeHoles = visualizationOptions.RemoveHoles;
                removeHolesRadius = visualizationOptions.RemoveHolesRadius;
            }

            scene.RegisterRecursively(HandleContext.Default);
        }

        /// <summary>
        /// Base unregistration always runs first; the scene tree is unregistered afterwards, and
        /// only when a root exists.
        /// </summary>
        public override void Unregister()
        {
            base.Unregister();
            if (Root == null)
                return;
            Root.UnregisterRecursively();
        }

        #endregion

        #region IIdentifiable

        /// <summary>
        /// Lookup order: Guid.Empty resolves immediately to null with success, so an empty
        /// reference counts as found. Next the scene's own identifiables are searched, then the
        /// base lookup. For any non-empty identifier, Scene is used without a null check, so a root
        /// must exist.
        /// </summary>
        public override bool TryGetByIdentifier(Guid inIdentifier, out IEditable outEditable)
        {
            if (inIdentifier == Guid.Empty)
            {
                outEditable = null;
                return true;
            }
            IIdentifiable identifiable;
            if (Scene.TryGetIdentifiable(inIdentifier, out identifiable))
            {
                outEditable = identifiable;
                return true;
            }
            return base.TryGetByIdentifier(inIdentifier, out outEditable);
        }

        #endregion

        #region IFile

        /// <summary>
        /// Appends the scene's external file references to the caller's list; the list is left
        /// unchanged when there is no root.
        /// </summary>
        public override void GetExternalFiles(List<ExternalFileInformations> ioExternalFiles)
        {
            if (Root == null)
                return;
            Root.GetExternalFiles(ioExternalFiles);
        }

        #endregion

        #region Snapshot

        /// <summary>
        /// Before writing, copies the live main camera frame and workspace frame from the root's
        /// handle into the scene, so the saved file holds the current view. This only happens when
        /// the handle implements ISceneHandleTo. Root itself must be non-null, because its Handle
        /// is read unconditionally.
        /// </summary>
        public override bool Save(Stream inStream, SerializerType inSerializerType, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            ISceneHandleTo sceneHandleTo = Root.Handle as ISceneHandleTo;
            if (sceneHandleTo != null)
            {
                Scene.SetMainCameraFrame(sceneHandleTo.GetMainCameraFrame(), false);
                Scene.SetWorkspaceFrame(sceneHandleTo.GetWorkspaceFrame(), false);
            }
            return base.Save(inStream, inSerializerType, inCancellationToken, inProgress);
        }

        #endregion

        #region Filenames

        /// <summary>
        /// The document holds no file paths of its own here; the whole change is forwarded to the
        /// scene tree when a root exists.
        /// </summary>
        protected override void OnFilenameChanged(string inFilenameBefore, string inFilenameAfter, string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo)
        {
            if (Root == null)
                return;
            Root.OnFilenameChanged(inFilenameBefore, inFilenameAfter, inRootFolderBefore, inRootFolderAfter, inManageUndoRedo);
        }

        /// <summary>
        /// Forwarded to the scene so that linked items can rebase their relative paths from the old
        /// root folder to the new one.
        /// </summary>
        public override void UpdateRelativeLink(string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo)
        {
            if (Root == null)
                return;
            Root.UpdateRelativeLink(inRootFolderBefore, inRootFolderAfter, inManageUndoRedo);
        }

        #endregion

        #region Clean

        /// <summary>
        /// Replaces the whole scene with a fresh default one while leaving all setting fields
        /// untouched. The old tree is unregistered before the swap, and the new tree is registered
        /// only after it becomes Root. Root is dereferenced without a check, so a scene must
        /// already exist.
        /// </summary>
        public void CleanScene()
        {
            Root.UnregisterRecursively();
            Scene scene = CreateDefaultScene();
            Root = scene;
            scene.RegisterRecursively(HandleContext.Default);
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Silently does nothing without a scene; otherwise the scene builds its rendering in the
        /// given context, clearing first when inClear is true.
        /// </summary>
        public void CreateRendering(HandleContext inContext, bool inClear)
        {
            if (Scene == null)
                return;
            Scene.CreateRendering(inContext, inClear);
        }

        /// <summary>
        /// Each flag independently re-pushes one mode to the scene: rendering and visibility come
        /// from this document's fields, and the XR mode from the application's XR management
        /// service. This is the path that brings the scene in line after the Raw setters, which
        /// never touch it.
        /// </summary>
        public void UpdateDisplay(bool inRenderingModeChanged, bool inVisibilityModeChanged, bool inXRModeChanged)
        {
            if (inRenderingModeChanged)
                Scene.SetRenderingMode(rendering);
            if (inVisibilityModeChanged)
                Scene.SetVisibilityMode(visibility);
            if (inXRModeChanged)
                Scene.SetXRMode(ApplicationContext.Current.XRManagementService.GetXRMode());
        }

        #endregion

        #region ImportFromFileAsync

        /// <summary>
        /// Imports a file into the current scene on layer 0 (the layer scene objects start on); the
        /// import positioning options decide whether the assembly is moved.
        /// </summary>
        public Task<bool> ImportFromFileAsync(IFile inFile, string inFilename, bool inRegister, HandleContext inContext)
        {
            return ImportFromFileAsync(inFile, inFilename, inRegister, inContext, 0, true);
        }

        /// <summary>
        /// Scene documents are routed to the ISceneDocument overload, which merges scenes. Any
        /// other file is split into imported-file assemblies, assemblies, shapes and
        /// representations; a file with neither assemblies nor shapes returns false with the scene
        /// untouched. The resulting container tree is given this document, optionally repositioned,
        /// assigned materials, and then added asynchronously.
        /// </summary>
        public async Task<bool> ImportFromFileAsync(IFile inFile, string inFilename, bool inRegister, HandleContext inContext, int inLayer, bool inFixAssemblyPosition)
        {
            IScene scene = Scene;
            ISceneDocument sceneDocument = inFile as ISceneDocument;
            if (sceneDocument != null)
            {
                return await ImportFromFileAsync(sceneDocument, inRegister, inContext, inLayer, inFixAssemblyPosition).ConfigureAwait(false);
            }
            else
            {
                HashSet<ImportedFileAssembly> importedFileAssemblies;
                HashSet<IAssembly> assemblies;
                HashSet<IShape> shapes;
                HashSet<IRepresentation> representations;
                inFile.GetItems(out importedFileAssemblies, out assemblies, out shapes, out representations);
                if (assemblies.Count == 0 && shapes.Count == 0) return false;
                HashSet<Layer> layers;
                inFile.GetItems(out layers);
                ImportedFileAssembly importedFileAssembly = null;
                // The count must be exactly one. That single imported-file assembly becomes the
                // container and is removed from the assembly set so it is not added to itself.
                // With zero, or with two or more, a new container is built; for a filename ending
                // in part.stp its user name becomes part.stp.
                if (importedFileAssemblies.Count == 1)
                {
                    importedFileAssembly = importedFileAssemblies.First();
                    assemblies.Remove(importedFileAssembly);
                }
                if (importedFileAssembly == null)
                {
                    importedFileAssembly = new ImportedFileAssembly(inFilename);
                    importedFileAssembly.SetUserNameRaw(Path.GetFileName(inFilename));
                }
                importedFileAssembly.SetLayerRaw(inLayer);
                CoordinateSystem coordinateSystem;
                // When the file reports a coordinate system, it becomes the container's frame
                // after conversion by Frame.ToXYZCoordinateSystem; otherwise the container keeps
                // its default frame.
                if (inFile.TryGetCoordinateSystem(out coordinateSystem))
                    importedFileAssembly.SetFrameRaw(new BasicFrameRef(Frame.ToXYZCoordinateSystem(coordinateSystem)));
                // The corrupted-file flag is OR'd in, so attributes already set on the container
                // are kept.
                if (inFile.IsCorrupt)
                    importedFileAssembly.SetAttributesRaw(importedFileAssembly.Attributes | SceneObjectAttributes.FromCorruptedFile);
                // Every assembly gets the layer, but only those without a parent are attached to
                // the container; nested assemblies stay under their own parents.
                if (assemblies.Count > 0)
                {
                    foreach (var assembly in assemblies)
                    {
                        assembly.SetLayerRaw(inLayer);
                        if (assembly.Parent == null)
                            importedFileAssembly.AddAssemblyRaw(assembly);
                    }
                }
                else
                {
                    // Used only when the file has no assemblies: parentless shapes are wrapped in
                    // one ShapesAssembly that takes the container's user name.
                    ShapesAssembly shapesAssembly = new ShapesAssembly();
                    shapesAssembly.SetUserNameRaw(importedFileAssembly.UserName);
                    shapesAssembly.SetLayerRaw(inLayer);
                    foreach (var shape in shapes)
                    {
                        shape.SetLayerRaw(inLayer);
                        if (shape.Parent == null)
                            shapesAssembly.AddShapeRaw(shape);
                    }
                    importedFileAssembly.AddAssemblyRaw(shapesAssembly);
                }
                // Every representation the file returned is unreferenced after the items have been
                // placed and before the container joins the scene.
                foreach (var representation in representations)
                    representation.Unreference(false);
                // The file's layers are handed to the scene with a false flag, so imported items
                // can resolve the layers they refer to.
                scene.SetLayerList(layers, false);
                // The tree must point at this document before positioning and automatic materials
                // run. AddAssemblyAsync then attaches it with the caller's register flag and
                // context.
                importedFileAssembly.SetDocumentRecursivelyRaw(this);
                if (inFixAssemblyPosition)
                {
                    FixAssemblyPosition(importedFileAssembly);
                }
                AutomaticMaterials(importedFileAssembly);
                bool done = await scene.AddAssemblyAsync(importedFileAssembly, inRegister, inContext).ConfigureAwait(false);
                // Result is set only when the add succeeds, but the macro action is recorded
                // either way.
                if (done)
                    inContext.Result = importedFileAssembly;
                if (inContext.Macro != null)
                    inContext.Macro.Actions.Add(new AddAssemblyMacroAction(importedFileAssembly, true));
                return done;
            }
        }

        /// <summary>
        /// Returns without change when the frame position cannot be set, no PositioningOptions
        /// exist, or FixPositionDuringImport is off. Otherwise it computes a position from the
        /// frame's current one and writes it only when the overload below reports a change.
        /// </summary>
        public static void FixAssemblyPosition(IAssembly inAssembly)
        {
            if (!inAssembly.Frame.CanSetPo) return;
            PositioningOptions positioningOptions = ApplicationContext.Current.OptionsManager.GetOptions<PositioningOptions>();
            if (positioningOptions == null) return;
            if (!positioningOptions.FixPositionDuringImport) return;
            Point? position = FixAssemblyPosition(inAssembly, inAssembly.Frame.Fr, positioningOptions.InFrontOfYou, positioningOptions.InFrontOfYouPartMaxDimension, positioningOptions.InFrontOfYouDistance, positioningOptions.NeverInTheGround);
            if (position == null)
                return;
            inAssembly.Frame.SetPo(position.Value);
        }

        /// <summary>
        /// Works on the assembly's absolute bounding box and starts from the frame origin. An empty
        /// box returns null. The first step may move the part in front of the camera; the second
        /// may lift it above Z = 0. Both steps add to the same point, and null is returned when
        /// neither step applied.
        /// </summary>
        public static Point? FixAssemblyPosition(IAssembly inAssembly, Frame inFrame, bool inInFrontOfYou, double inInFrontOfYouPartMaxDimension, double inInFrontOfYouDistance, bool inNeverInTheGround)
        {
            Range3D boundingBox = inAssembly.GetAbsoluteBox();
            if (boundingBox.IsEmpty)
                return null;
            bool modified = false;
            Point point = inFrame.Po;
            // All three box spans must be below the maximum dimension. With a maximum of 2, a
            // 1×1×3 part is not moved in front of the camera. The step is also skipped when no
            // camera helper is registered.
            if ((inInFrontOfYou) && (boundingBox.XSpan < inInFrontOfYouPartMaxDimension) && (boundingBox.YSpan < inInFrontOfYouPartMaxDimension) && (boundingBox.ZSpan < inInFrontOfYouPartMaxDimension))
            {
                var cameraHelper = ApplicationContext.Current.FindHelper<ICameraHelper>();
                if (cameraHelper != null)
                {
                    Axis axis = cameraHelper.Forward;
                    // The offset is half the box diagonal. A box from (0,0,0) to (2,2,1) has
                    // diagonal 3, so the offset is 1.5, and with InFrontOfYouDistance 1 the target
                    // is the forward axis origin plus 2.5 times its direction vector. The frame
                    // origin is shifted by the vector from the box centre to that target.
                    var distance = (boundingBox.Max.GetDistance(boundingBox.Min)) / 2;
                    var point1 = boundingBox.Center;
                    var point2 = axis.Po + axis.Vx * (distance + inInFrontOfYouDistance);
                    Vector vector = new Vector(point1, point2);
                    point += vector;
                    // The box is translated by the same vector so the ground test below sees the
                    // new position, not the imported one.
                    boundingBox.Translate(vector);
                    modified = true;
                }
            }
            // Lifts by the depth below Z = 0. A box whose lowest Z is -0.3 raises the point by
            // 0.3, putting the box bottom exactly on Z = 0; boxes already at or above zero are
            // left alone.
            if (inNeverInTheGround && boundingBox.Min.Z < 0)
            {
                point.Z += Math.Abs(boundingBox.Min.Z);
                modified = true;
            }
            // Returning null instead of the unchanged point tells the caller not to write the
            // frame at all.
            if (!modified)
                return null;
            return point;
        }

        /// <summary>
        /// Maps shape colours to asset materials using a CSV file at a fixed path, read through the
        /// application file helper. Nothing happens when the assembly has no filename, when that
        /// file is missing, or when no row yields a valid GUID.
        /// </summary>
        public static void AutomaticMaterials(ImportedFileAssembly inImportedFileAssembly)
        {
            string documentFilename = inImportedFileAssembly.Filename;
            if (string.IsNullOrEmpty(documentFilename))
                return;
            string csvFilename = "X:\\materials.csv";
            if (!ApplicationContext.Current.FileHelper.FileExists(csvFilename))
                return;
            Dictionary<Color, Guid> macColoredAssetIdentifiers = new Dictionary<Color, Guid>(new ColorEqualityComparer());
            using (Stream stream = ApplicationContext.Current.FileHelper.FileRead(csvFilename))
            {
                CsvReader csvReader = new CsvReader(stream);
                // Column 0 holds a hex colour and column 1 an asset GUID, and rows whose GUID
                // fails to parse are skipped. Keys use ColorEqualityComparer, and Dictionary.Add
                // throws when two rows give colours that comparer treats as equal.
                while (csvReader.Next())
                {
                    Color color = Color.FromHexString(csvReader[0]);
                    Guid assetIdentifier;
                    if (Guid.TryParse(csvReader[1], out assetIdentifier))
                        macColoredAssetIdentifiers.Add(color, assetIdentifier);
                }
            }
            if (macColoredAssetIdentifiers.Count == 0)
                return;
            // Shapes are gathered with a reference comparer, so a shape reached twice in the tree
            // is processed only once.
            HashSet<IShape> shapes = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
            inImportedFileAssembly.GetShapesRecursively(shapes);
            foreach (var shape in shapes)
            {
                Guid assetIdentifier;
                // Shapes with no colour, or with a colour not in the table, keep their current
                // material. Matching shapes get a new AssetMaterial built from the GUID and an
                // empty string, written with the Raw setter, so no undo entry is recorded.
                if ((shape.Color != null) && (macColoredAssetIdentifiers.TryGetValue(shape.Color, out assetIdentifier)))
                {
                    shape.SetMaterialRaw(new AssetMaterial(assetIdentifier, ""));
                }
            }
        }

        #endregion

        #region LoadFromFileAsync

        /// <summary>
        /// Returns false for a missing scene or one without assemblies, before anything is changed.
        /// Task.Yield makes the rest run after control has returned to the caller. The
        /// corrupted-file flag is set on the loaded scene before UnionWith merges it into this
        /// scene with the caller's register flag, context and repositioning choice.
        /// </summary>
        public async Task<bool> ImportFromFileAsync(ISceneDocument inSceneDocument, bool inRegister, HandleContext inContext, int inLayer, bool inFixAssemblyPosition)
        {
            IScene loadedScene = inSceneDocument.Scene;
            if (loadedScene == null)
                return false;
            if (loadedScene.AssemblyList.Count == 0)
                return false;
            await Task.Yield();
            if (inSceneDocument.IsCorrupt)
                loadedScene.SetAttributesRaw(loadedScene.Attributes | SceneObjectAttributes.FromCorruptedFile);
            return await Scene.UnionWith(loadedScene, inRegister, inContext, inFixAssemblyPosition).ConfigureAwait(false);
        }

        /// <summary>
        /// Follows the same extraction as the IFile import above, with these differences: no
        /// coordinate-system frame, no corrupted flag and no automatic materials are applied. The
        /// macro action is recorded before the add, positioning always goes through the options
        /// check, and AddAssemblyAsync is called with true for its register argument.
        /// </summary>
        public async Task<bool> LoadFromFileAsync(IFile inFile, string inFilename, bool inRegister, HandleContext inContext, int inLayer)
        {
            IScene scene = Scene;
            ISceneDocument sceneDocument = inFile as ISceneDocument;
            if (sceneDocument != null)
                return await LoadFromFileAsync(sceneDocument, inRegister, inContext, inLayer).ConfigureAwait(false);

            HashSet<ImportedFileAssembly> importedFileAssemblies;
            HashSet<IAssembly> assemblies;
            HashSet<IShape> shapes;
            HashSet<IRepresentation> representations;
            inFile.GetItems(out importedFileAssemblies, out assemblies, out shapes, out representations);
            if (assemblies.Count == 0 && shapes.Count == 0) return false;
            HashSet<Layer> layers;
            inFile.GetItems(out layers);

            ImportedFileAssembly fileAssembly = null;
            if (importedFileAssemblies.Count == 1)
            {
                fileAssembly = importedFileAssemblies.First();
                assemblies.Remove(fileAssembly);
            }
            if (fileAssembly == null)
            {
                fileAssembly = new ImportedFileAssembly(inFilename);
                fileAssembly.SetUserNameRaw(Path.GetFileName(inFilename));
            }
            fileAssembly.SetLayerRaw(inLayer);

            if (assemblies.Count > 0)
            {
                foreach (var assembly in assemblies)
                {
                    assembly.SetLayerRaw(inLayer);
                    if (assembly.Parent == null)
                        fileAssembly.AddAssemblyRaw(assembly);
                }
            }
            else
            {
                ShapesAssembly shapesAssembly = new ShapesAssembly();
                shapesAssembly.SetUserNameRaw(fileAssembly.UserName);
                shapesAssembly.SetLayerRaw(inLayer);
                foreach (var shape in shapes)
                {
                    shape.SetLayerRaw(inLayer);
                    if (shape.Parent == null)
                        shapesAssembly.AddShapeRaw(shape);
                }
                fileAssembly.AddAssemblyRaw(shapesAssembly);
            }

            foreach (var representation in representations)
                representation.Unreference(false);
            scene.SetLayerList(layers, false);

            if (inContext.Macro != null)
                inContext.Macro.Actions.Add(new AddAssemblyMacroAction(fileAssembly, true));
            fileAssembly.SetDocumentRecursivelyRaw(this);
            FixAssemblyPosition(fileAssembly);

            bool added = await scene.AddAssemblyAsync(fileAssembly, true, inContext).ConfigureAwait(false);
            if (added)
                inContext.Result = fileAssembly;
            return added;
        }

        /// <summary>
        /// Replaces this document's root with the loaded scene instead of merging. An undo list
        /// action is opened only when registering, the loaded scene is recording undo, a manager
        /// exists and it can push an action. The list is closed only if opening succeeded, so the
        /// two calls always pair up.
        /// </summary>
        public async Task<bool> LoadFromFileAsync(ISceneDocument inSceneDocument, bool inRegister, HandleContext inContext, int inLayer)
        {
            Scene loadedScene = inSceneDocument.Scene as Scene;
            if (loadedScene == null)
                return false;
            await Task.Yield();
            IUndoRedoManager manager = loadedScene.UndoRedoManager;
            bool hasUndoRedo = inRegister && loadedScene.UndoRedoRecording && manager != null && manager.CanPushAction();
            bool open = false;
            if (hasUndoRedo)
                open = manager.OpenListAction();
            // The loaded tree is pointed at this document before the old root is unregistered and
            // replaced, and the whole new scene is then moved to inLayer.
            loadedScene.SetDocumentRecursively(this, true);
            if (Root != null)
                Root.UnregisterRecursively();
            Root = loadedScene;
            loadedScene.SetLayerRecursively(inLayer);
            if (loadedScene.AssemblyList != null)
            {
                // Each top-level assembly gets the new root as its parent explicitly, so it no
                // longer refers to an earlier parent.
                foreach (var assembly in loadedScene.AssemblyList)
                    assembly.Parent = loadedScene;
            }
            // Registration runs only after Root has been replaced, so handles are created for the
            // new tree, not the old one.
            if (inRegister)
                await loadedScene.RegisterRecursivelyAsync(inContext).ConfigureAwait(false);
            if (open)
                manager.CloseListAction();
            if (inContext.Macro != null)
                inContext.Macro.Actions.Add(new LoadSceneDocumentMacroAction(inSceneDocument));
            return true;
        }

        /// <summary>
        /// For a document that was itself read from a file: its existing scene is registered if
        /// asked, and a macro action naming this document is recorded. It returns false only when
        /// the root is not a Scene.
        /// </summary>
        public async Task<bool> LoadFromFileAsync(bool inRegister, HandleContext inContext)
        {
            Scene scene = Scene as Scene;
            if (scene == null)
                return false;
            if (inRegister)
                await scene.RegisterRecursivelyAsync(inContext).ConfigureAwait(false);
            if (inContext.Macro != null)
                inContext.Macro.Actions.Add(new LoadSceneDocumentMacroAction(this));
            return true;
        }

        #endregion

        #region ImportPOIFromFileAsync

        /// <summary>
        /// Fills a caller-supplied POI with the file's assemblies, then adds the POI to the scene.
        /// Scene documents contribute their top-level assemblies through AddAssembly. Other files
        /// go through the same parentless-item extraction as assembly import, attached with the Raw
        /// adders. The POI then gets the layer, the corrupted flag when relevant, this document and
        /// optional repositioning.
        /// </summary>
        public async Task<bool> ImportPOIFromFileAsync(IFile inFile, IPOI inPOI, bool inRegister, HandleContext inContext, int inLayer, bool inFixAssemblyPosition)
        {
            IScene scene = Scene;
            ISceneDocument sceneDocument = inFile as ISceneDocument;
            if (sceneDocument != null)
            {
                IScene loadedScene = sceneDocument.Scene;
                if (loadedScene == null) return false;
                if (loadedScene.AssemblyList == null) return false;
                if (loadedScene.AssemblyList.Count == 0) return false;

                // Top-level assemblies are gathered into a set first, so no POI addition happens
                // while the loaded scene's AssemblyList is being enumerated.
                HashSet<IAssembly> assemblies = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
                foreach (IAssembly assembly in loadedScene.AssemblyList)
                {
                    if (assembly.Parent == loadedScene)
                    {
                        assemblies.Add(assembly);
                    }
                }
                foreach (var assembly in assemblies)
                {
                    inPOI.AddAssembly(assembly, false);
                }
            }
            else
            {
                HashSet<IAssembly> assemblies;
                HashSet<IShape> shapes;
                HashSet<IRepresentation> representations;
                inFile.GetItems(out assemblies, out shapes, out representations);
                if (assemblies.Count == 0 && shapes.Count == 0) return false;
                HashSet<Layer> layers;
                inFile.GetItems(out layers);
                // Unlike the assembly import, only parentless assemblies or shapes get their layer
                // set here; nested items keep theirs.
                if (assemblies.Count > 0)
                {
                    foreach (var assembly in assemblies)
                    {
                        if (assembly.Parent == null)
                        {
                            assembly.SetLayerRaw(inLayer);
                            inPOI.AddAssemblyRaw(assembly);
                        }
                    }
                }
                else
                {
                    ShapesAssembly shapesAssembly = new ShapesAssembly();
                    shapesAssembly.SetUserNameRaw(inPOI.UserName);
                    shapesAssembly.SetLayerRaw(inLayer);
                    foreach (var shape in shapes)
                    {
                        if (shape.Parent == null)
                        {
                            shape.SetLayerRaw(inLayer);
                            shapesAssembly.AddShapeRaw(shape);
                        }
                    }
                    inPOI.AddAssemblyRaw(shapesAssembly);
                }
                foreach (var representation in representations)
                    representation.Unreference(false);
                scene.SetLayerList(layers, false);
            }
            if (inPOI == null)
                return false;
            inPOI.SetLayerRaw(inLayer);
            // The corrupted flag is OR'd into the POI's existing attributes and applies on both
            // branches.
            if (inFile.IsCorrupt)
                inPOI.SetAttributesRaw(inPOI.Attributes | SceneObjectAttributes.FromCorruptedFile);
            inPOI.SetDocumentRecursivelyRaw(this);
            if (inFixAssemblyPosition)
            {
                FixAssemblyPosition(inPOI);
            }
            // Result is set only when AddPOIAsync reports success; the POI is returned to the
            // caller through the context.
            bool done = await scene.AddPOIAsync(inPOI, inRegister, inContext).ConfigureAwait(false);
            if (done)
                inContext.Result = inPOI;
            return done;
        }

        #endregion

        #region PNG Snapshot

        /// <summary>
        /// Asks the root's handle to render a PNG of the given size and copies the bytes into the
        /// caller's stream. It returns false when the handle is not an ISceneObjectHandleTo, when
        /// the snapshot is null or empty, or when writing throws (the exception is logged). Root
        /// must be non-null.
        /// </summary>
        public bool SavePngSnapshot(Stream inStream, int inWidth, int inHeight)
        {
            ISceneObjectHandleTo sceneObjectHandleTo = Root.Handle as ISceneObjectHandleTo;
            if (sceneObjectHandleTo == null)
                return false;
            byte[] snapshotSource = sceneObjectHandleTo.TakePngSnapshot(inWidth, inHeight);
            if (snapshotSource == null || snapshotSource.Length == 0)
                return false;
            try
            {
                // The true argument keeps the caller's stream open after the writer is disposed;
                // the encoding plays no part, since only raw bytes are written.
                using (System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(inStream, new UTF8Encoding(false, true), true))
                {
                    binaryWriter.Write(snapshotSource, 0, snapshotSource.Length);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Exception(nameof(SceneDocument), ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A stored thumbnail takes priority and is written by the base class; only when there is
        /// none is a fresh 1024×512 snapshot rendered.
        /// </summary>
        public override bool SavePngSnapshot(Stream inStream)
        {
            if ((ThumbnailImageData != null) && (ThumbnailImageData.Length > 0))
                return base.SavePngSnapshot(inStream);
            return SavePngSnapshot(inStream, 1024, 512);
        }

        #endregion

        #region AfterRead

        /// <summary>
        /// Upgrades older files after the base read by adding the fixed objects that
        /// CreateDefaultScene provides. Files before 1.0.46 get the origin point, axes, frame and
        /// planes; files before 1.0.49 get the sunlight; files before 1.0.53 get a reflection
        /// probe. A 1.0.47 file therefore receives only the light and the probe.
        /// </summary>
        public override void AfterRead(IReader inReader)
        {
            base.AfterRead(inReader);
            if (inReader.FileVersion.IsBefore(1, 0, 46))
            {
                Scene.AddPoint(new AbsoluteOriginPoint(), false, HandleContext.Default, false);
                Scene.AddAxis(new AbsoluteXAxis(), false, HandleContext.Default, false);
                Scene.AddAxis(new AbsoluteYAxis(), false, HandleContext.Default, false);
                Scene.AddAxis(new AbsoluteZAxis(), false, HandleContext.Default, false);
                Scene.AddFrame(new AbsoluteOriginFrame(), false, HandleContext.Default, false);
                Scene.AddPlane(new AbsoluteXYPlane(), false, HandleContext.Default, false);
                Scene.AddPlane(new AbsoluteXZPlane(), false, HandleContext.Default, false);
                Scene.AddPlane(new AbsoluteYZPlane(), false, HandleContext.Default, false);
            }
            if (inReader.FileVersion.IsBefore(1, 0, 49))
                Scene.AddLight(new DefaultSunlight(), false, HandleContext.Default, false);
            if (inReader.FileVersion.IsBefore(1, 0, 53))
            {
                ReflectionProbe probe = new ReflectionProbe();
                probe.SetParentRaw(Scene);
                Scene.AddReflectionProbe(probe, false, HandleContext.Default, false);
            }
        }

        #endregion

        #region Visualization tolerances

        /// <summary>
        /// Read-only views of the stored tolerances that go around the property setters and their
        /// undo handling.
        /// </summary>
        public double VisualizationLinearTolerance => linearTolerance;
        public double VisualizationAngularTolerance => angularTolerance;

        #endregion

        #region ISimilar

        /// <summary>
        /// Same field checks as Equals: enums and flags must match exactly, lengths within 1e-09,
        /// and the angle within Tolerances.AngleRadian. The result then depends on the base
        /// similarity test.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            SceneDocument other = inOther as SceneDocument;
            if (other == null) return false;
            if (rendering != other.rendering) return false;
            if (visibility != other.visibility) return false;
            if (!linearTolerance.EqualsWithTol(other.linearTolerance, 1e-09)) return false;
            if (!angularTolerance.EqualsWithTol(other.angularTolerance, Tolerances.AngleRadian)) return false;
            if (lod != other.lod) return false;
            if (filterByLength != other.filterByLength) return false;
            if (!filterByLengthValue.EqualsWithTol(other.filterByLengthValue, 1e-09)) return false;
            if (removeHoles != other.removeHoles) return false;
            if (!removeHolesRadius.EqualsWithTol(other.removeHolesRadius, 1e-09)) return false;
            if (hideProductTreeInViewer != other.hideProductTreeInViewer) return false;
            return base.IsSimilar(other);
        }

        #endregion

        #region IEquatable<SceneDocument>

        /// <summary>
        /// Compares the ten settings first and returns at the first mismatch; only when all match
        /// does the base equality decide, for example on the root.
        /// </summary>
        public bool Equals(SceneDocument other)
        {
            if (other == null) return false;

            if (rendering != other.rendering) return false;
            if (visibility != other.visibility) return false;
            if (!linearTolerance.EqualsWithTol(other.linearTolerance, 1e-09)) return false;
            if (!angularTolerance.EqualsWithTol(other.angularTolerance, Tolerances.AngleRadian)) return false;
            if (lod != other.lod) return false;
            if (filterByLength != other.filterByLength) return false;
            if (!filterByLengthValue.EqualsWithTol(other.filterByLengthValue, 1e-09)) return false;
            if (removeHoles != other.removeHoles) return false;
            if (!removeHolesRadius.EqualsWithTol(other.removeHolesRadius, 1e-09)) return false;
            if (hideProductTreeInViewer != other.hideProductTreeInViewer) return false;

            return base.Equals(other);
        }

        #endregion

        #region IEqualisable

        /// <summary>
        /// Equalise this object with 'other'.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            // Each differing field is assigned through its public property, so every change goes
            // through the Set methods with undo handling on and raises its notification. Fields
            // already equal within their tolerance are not touched.
            SceneDocument other = inOther as SceneDocument;
            if (other == null) return false;
            bool modified = false;

            if (rendering != other.rendering)
            {
                Rendering = other.rendering;
                modified = true;
            }
            if (visibility != other.visibility)
            {
                Visibility = other.visibility;
                modified = true;
            }
            if (!linearTolerance.EqualsWithTol(other.linearTolerance, 1e-09))
            {
                LinearTolerance = other.linearTolerance;
                modified = true;
            }
            if (!angularTolerance.EqualsWithTol(other.angularTolerance, Tolerances.AngleRadian))
            {
                AngularTolerance = other.angularTolerance;
                modified = true;
            }
            if (lod != other.lod)
            {
                Lod = other.lod;
                modified = true;
            }
            if (filterByLength != other.filterByLength)
            {
                FilterByLength = other.filterByLength;
                modified = true;
            }
            if (!filterByLengthValue.EqualsWithTol(other.filterByLengthValue, 1e-09))
            {
                FilterByLengthValue = other.filterByLengthValue;
                modified = true;
            }
            if (removeHoles != other.removeHoles)
            {
                RemoveHoles = other.removeHoles;
                modified = true;
            }
            if (!removeHolesRadius.EqualsWithTol(other.removeHolesRadius, 1e-09))
            {
                RemoveHolesRadius = other.removeHolesRadius;
                modified = true;
            }
            if (hideProductTreeInViewer != other.hideProductTreeInViewer)
            {
                HideProductTreeInViewer = other.hideProductTreeInViewer;
                modified = true;
            }

            // The non-short-circuit | makes the base Equalise run even when a field here already
            // changed, and the result is true if either side modified anything.
            return modified | base.Equalise(inOther);
        }

        #endregion

        #region KnownType

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Returns every type the application's known-object factory knows, so data-contract
            // serialization can handle any of them.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region IKnownObject

        /// <summary>
        /// Fixed identifier that GetTypeIdentifier reports for every SceneDocument instance.
        /// </summary>
        public readonly static Guid TypeIdentifier = new Guid("44CEBCA9-CCB6-4D01-B7DD-BFF39F296F78");
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Factory for a blank document built with the parameterless constructor's defaults.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate ()
            {
                return new SceneDocument();
            };
        }

        /// <summary>
        /// Factory that gives outside code access to the private reader constructor, so instances
        /// can be built straight from a stream.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader)
            {
                return new SceneDocument(reader);
            };
        }

        /// <summary>
        /// Only SceneDocument itself is listed here; the broader set comes from GetKnownType.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[]
            {
                typeof(SceneDocument)
            };
        }

        #endregion

        #region ICloneable

        /// <summary>
        /// Clone uses the copy constructor with null copying information, while Copy below passes
        /// the caller's information.
        /// </summary>
        public override object Clone()
        {
            return new SceneDocument(this);
        }

        #endregion

        #region ICopyable

        /// <summary>
        /// Delegates to the copy constructor, which passes inInfos to the base for the root and
        /// copies the settings directly.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new SceneDocument(this, inInfos);
        }

        #endregion

        #region IReplaceable

        /// <summary>
        /// Only another SceneDocument is accepted; the replacement itself is done by the base, and
        /// this class's setting fields are not copied here.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            SceneDocument other = inOther as SceneDocument;
            if (other == null) return false;
            return base.Replace(other, inInfos);
        }

        #endregion

        #region IWritable

        /// <summary>
        /// Base data comes first, then the ten settings in a fixed order that the reader
        /// constructor and ReadRaw must mirror exactly. The return value is the sum of the sizes
        /// reported by the base and by each write call.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);
            size += inWriter.WriteEnumAsByte<RenderingMode>(nameof(Rendering), (byte)rendering);
            size += inWriter.WriteEnumAsByte<VisibilityMode>(nameof(Visibility), (byte)visibility);
            size += inWriter.WriteDouble(nameof(LinearTolerance), linearTolerance);
            size += inWriter.WriteDouble(nameof(AngularTolerance), angularTolerance);
            size += inWriter.WriteEnumAsByte<LodMode>(nameof(Lod), (byte)lod);
            size += inWriter.WriteBool(nameof(FilterByLength), filterByLength);
            size += inWriter.WriteDouble(nameof(FilterByLengthValue), filterByLengthValue);
            size += inWriter.WriteBool(nameof(RemoveHoles), removeHoles);
            size += inWriter.WriteDouble(nameof(RemoveHolesRadius), removeHolesRadius);
            size += inWriter.WriteBool(nameof(HideProductTreeInViewer), hideProductTreeInViewer);
            return size;
        }

        #endregion

        #region IReadable

        /// <summary>
        /// Duplicates the reader constructor's sequence and version gates, so any change to the
        /// field order or the gates has to be made in both places and in WriteRaw.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            if (inReader.FileVersion.IsBefore(1, 0, 9))
                rendering = RenderingMode.Shaded;
            else
                rendering = (RenderingMode)inReader.ReadEnumAsByte("Rendering");
            if (inReader.FileVersion.IsBefore(1, 0, 14))
                visibility = VisibilityMode.OnlyVisible;
            else
                visibility = (VisibilityMode)inReader.ReadEnumAsByte("Visibility");
            linearTolerance = inReader.ReadDouble("LinearTolerance");
            angularTolerance = inReader.ReadDouble("AngularTolerance");
            if (inReader.FileVersion.IsBefore(1, 0, 3))
                lod = LodMode.TwoLevels;
            else
                lod = (LodMode)inReader.ReadEnumAsByte("Lod");
            if (inReader.FileVersion.IsBefore(1, 0, 5))
            {
                filterByLength = false;
                filterByLengthValue = 0.02;
            }
            else
            {
                filterByLength = inReader.ReadBool("FilterByLength");
                filterByLengthValue = inReader.ReadDouble("FilterByLengthValue");
            }
            if (inReader.FileVersion.IsBefore(1, 0, 32))
            {
                removeHoles = false;
                removeHolesRadius = 0.005;
            }
            else
            {
                removeHoles = inReader.ReadBool("RemoveHoles");
                removeHolesRadius = inReader.ReadDouble("RemoveHolesRadius");
            }
            if (inReader.FileVersion.IsBefore(1, 0, 25))
                hideProductTreeInViewer = false;
            else
                hideProductTreeInViewer = inReader.ReadBool("HideProductTreeInViewer");
        }
        #endregion
    }
}
