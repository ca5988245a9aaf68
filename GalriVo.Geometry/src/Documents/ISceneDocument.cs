using GalriVo.Base.Attributes;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Core.Attributes;
using GalriVo.Core.RW;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.POI;
using GalriVo.Geometry.Scenes;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace GalriVo.Geometry.Documents
{
    /// <summary>
    /// Document with geometries.
    /// </summary>
    public interface ISceneDocument : IDocument, IReferenceable, IEditable, IParametersContainer, IViewProvider, IViewModelProvider, IUndoable, IValidatable, ICloneable, IEqualisable, ISimilar, ICopyable, IReplaceable, IDisplayable, IWritable, IKnownObject, IReadable, IUnitDependent, ITitleProvider, IDescriptionProvider, IFile, ITolerancesProvider
    {
        /// <summary>
        /// The scene.
        /// </summary>
        /// <value>The scene.</value>
        IScene Scene { get; }

        /// <summary>
        /// Gets or sets the rendering mode.
        /// </summary>
        /// <value>The rendering mode.</value>
        RenderingMode Rendering { get; set; }

        /// <summary>
        /// Sets the rendering mode.
        /// </summary>
        /// <param name="inValue">The new value.</param>
        void SetRendering(RenderingMode inValue, bool inManageUndoRedo);

        /// <summary>
        /// Sets the rendering mode without raising an event.
        /// </summary>
        /// <param name="inValue">The new value.</param>
        void SetRenderingRaw(RenderingMode inValue);

        /// <summary>
        /// Gets or sets the visibility mode
        /// </summary>
        /// <value>The visibility mode</value>
        VisibilityMode Visibility { get; set; }

        /// <summary>
        /// Sets the visibility mode and updates the history in the current document.
        /// </summary>
        /// <param name="inValue">The new value.</param>
        void SetVisibility(VisibilityMode inValue, bool inManageUndoRedo);

        /// <summary>
        /// Sets the visibility mode without raising an event.
        /// </summary>
        /// <param name="inValue">The new value.</param>
        void SetVisibilityRaw(VisibilityMode inValue);

        /// <summary>
        /// Gets or sets the linear tolerance used for the scene.
        /// </summary>
        /// <value>
        /// The linear tolerance.
        /// </value>
        double LinearTolerance { get; set; }

        /// <summary>
        /// Sets the linear tolerance.
        /// </summary>
        /// <param name="inValue">The new value.</param>
        void SetLinearTolerance(double inValue, bool inManageUndoRedo);

        /// <summary>
        /// Sets the linear tolerance without raising an event.
        /// </summary>
        /// <param name="inValue">The new value.</param>
        void SetLinearToleranceRaw(double inValue);

        /// <summary>
        /// Gets or sets the angular tolerance used for the scene.
        /// </summary>
        /// <value>
        /// The angular tolerance.
        /// </value>
        double AngularTolerance { get; set; }

        /// <summary>
        /// Sets the angular tolerance.
        /// </summary>
        /// <param name="inValue">The new value.</param>
        void SetAngularTolerance(double inValue, bool inManageUndoRedo);

        /// <summary>
        /// Sets the angular tolerance without raising an event.
        /// </summary>
        /// <param name="inValue">The new value.</param>
        void SetAngularToleranceRaw(double inValue);

        /// <summary>
        /// Gets or sets the lod mode.
        /// </summary>
        /// <value>
        /// The level of detail.
        /// </value>
        LodMode Lod { get; set; }

        /// <summary>
        /// Sets the level of detail.
        /// </summary>
        /// <param name="inValue">The new value.</param>
        void SetLod(LodMode inValue, bool inManageUndoRedo);

        /// <summary>
        /// Sets the level of detail without raising an event.
        /// </summary>
        /// <param name="inValue">The new value.</param>
        void SetLodRaw(LodMode inValue);

        /// <summary>
        /// Gets or sets a value if the geometric contents are filtered out based on their bounding box length.
        /// </summary>
        bool FilterByLength { get; set; }

        /// <summary>
        /// Used to set <see cref="FilterByLength"/> value and manage changes.
        /// </summary>
        /// <param name="inValue">The desired value of <see cref="FilterByLength"/>.</param>
        /// <param name="inManageUndoRedo">Whether the changing is undoable or not.</param>
        void SetFilterByLength(bool inValue, bool inManageUndoRedo);

        /// <summary>
        /// Used to set <see cref="FilterByLength"/> value without any undo/redo management.
        /// </summary>
        /// <param name="inValue">The desired value of <see cref="FilterByLength"/>.</param>
        void SetFilterByLengthRaw(bool inValue);
        
        /// <summary>
        /// Gets or sets the minimal value of a geometric contents bounding box for him to be displayed.
        /// </summary>
        double FilterByLengthValue { get; set; }

        /// <summary>
        /// Used to set <see cref="FilterByLengthValue"/> value and manage changes.
        /// </summary>
        /// <param name="inValue">The desired value of <see cref="FilterByLengthValue"/>.</param>
        /// <param name="inManageUndoRedo">Whether the changing is undoable or not.</param>
        void SetFilterByLengthValue(double inValue, bool inManageUndoRedo);

        /// <summary>
        /// Used to set <see cref="FilterByLengthValue"/> value without any undo/redo management.
        /// </summary>
        /// <param name="inValue">The desired value of <see cref="FilterByLengthValue"/>.</param>
        void SetFilterByLengthValueRaw(double inValue);

        /// <summary>
        /// Gets or sets a value if the holes in a face are generated in XR.
        /// </summary>
        bool RemoveHoles { get; set; }

        /// <summary>
        /// Used to set <see cref="RemoveHoles"/> value and manage changes.
        /// </summary>
        /// <param name="inValue">The desired value of <see cref="RemoveHoles"/>.</param>
        /// <param name="inManageUndoRedo">Whether the changing is undoable or not.</param>
        void SetRemoveHoles(bool inValue, bool inManageUndoRedo);

        /// <summary>
        /// Used to set <see cref="RemoveHoles"/> value without any undo/redo management.
        /// </summary>
        /// <param name="inValue">The desired value of <see cref="RemoveHoles"/>.</param>
        void SetRemoveHolesRaw(bool inValue);
        
        /// <summary>
        /// Gets or sets the minimal circonscrit radius of a hole for him to be generated in XR.
        /// </summary>
        double RemoveHolesRadius { get; set; }

        /// <summary>
        /// Used to set <see cref="RemoveHolesRadius"/> value and manage changes.
        /// </summary>
        /// <param name="inValue">The desired value of <see cref="RemoveHolesRadius"/>.</param>
        /// <param name="inManageUndoRedo">Whether the changing is undoable or not.</param>
        void SetRemoveHolesRadius(double inValue, bool inManageUndoRedo);

        /// <summary>
        /// Used to set <see cref="RemoveHolesRadius"/> value without any undo/redo management.
        /// </summary>
        /// <param name="inValue">The desired value of <see cref="RemoveHolesRadius"/>.</param>
        void SetRemoveHolesRadiusRaw(double inValue);

        /// <summary>
        /// Gets or sets a value if the product tree must be hidden in XR viewer.
        /// </summary>
        bool HideProductTreeInViewer { get; set; }

        /// <summary>
        /// Used to set <see cref="HideProductTreeInViewer"/> value and manage changes.
        /// </summary>
        /// <param name="inValue">The desired value of <see cref="HideProductTreeInViewer"/>.</param>
        /// <param name="inManageUndoRedo">Whether the changing is undoable or not.</param>
        void SetHideProductTreeInViewer(bool inValue, bool inManageUndoRedo);

        /// <summary>
        /// Used to set <see cref="HideProductTreeInViewer"/> value without any undo/redo management.
        /// </summary>
        /// <param name="inValue">The desired value of <see cref="HideProductTreeInViewer"/>.</param>
        void SetHideProductTreeInViewerRaw(bool inValue);

        /// <summary>
        /// Creates the rendering.
        /// </summary>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inClear">if set to <c>true</c> [clear].</param>
        void CreateRendering(HandleContext inContext, bool inClear);

        /// <summary>
        /// Updates the display.
        /// </summary>
        /// <param name="inRenderingModeChanged">if set to <c>true</c> [rendering mode changed].</param>
        /// <param name="inVisibilityModeChanged">if set to <c>true</c> [visibility mode changed].</param>
        /// <param name="inXRModeChanged">is set to <c>true</c> when XR Mode has changed.</param>
        void UpdateDisplay(bool inRenderingModeChanged, bool inVisibilityModeChanged, bool inXRModeChanged);

        /// <summary>
        /// Cleans the scene.
        /// </summary>
        void CleanScene();

        /// <summary>
        /// Imports the geometries from file asynchronously.
        /// </summary>
        /// <param name="inFile">The file.</param>
        /// <param name="inFilename">The filename.</param>
        /// <param name="inRegister">if set to <c>true</c> [register].</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inLayer">The layer.</param>
        Task<bool> ImportFromFileAsync(IFile inFile, string inFilename, bool inRegister, HandleContext inContext, int inLayer, bool inFixAssemblyPosition);

        /// <summary>
        /// Imports the geometries from file asynchronously.
        /// </summary>
        /// <param name="inSceneDocument">The scene document to load.</param>
        /// <param name="inRegister">if set to <c>true</c> [register].</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inLayer">The layer.</param>
        Task<bool> ImportFromFileAsync(ISceneDocument inSceneDocument, bool inRegister, HandleContext inContext, int inLayer, bool inFixAssemblyPosition);

        /// <summary>
        /// Imports a POI.
        /// </summary>
        /// <param name="inFile">The file.</param>
        /// <param name="inPOI">The POI.</param>
        /// <param name="inRegister">if set to <c>true</c> [register].</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inLayer">The layer.</param>
        Task<bool> ImportPOIFromFileAsync(IFile inFile, IPOI inPOI, bool inRegister, HandleContext inContext, int inLayer, bool inFixAssemblyPosition);

        /// <summary>
        /// Loads from file asynchronously.
        /// </summary>
        /// <param name="inFile">The file.</param>
        /// <param name="inFilename">The filename.</param>
        /// <param name="inRegister">if set to <c>true</c> [register].</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inLayer">The layer.</param>
        Task<bool> LoadFromFileAsync(IFile inFile, string inFilename, bool inRegister, HandleContext inContext, int inLayer);

        /// <summary>
        /// Loads from file asynchronously.
        /// </summary>
        /// <param name="inSceneDocument">The scene document to load.</param>
        /// <param name="inRegister">if set to <c>true</c> [register].</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inLayer">The layer.</param>
        Task<bool> LoadFromFileAsync(ISceneDocument inSceneDocument, bool inRegister, HandleContext inContext, int inLayer);
        
        /// <summary>
        /// Loads from file asynchronously.
        /// </summary>
        Task<bool> LoadFromFileAsync(bool inRegister, HandleContext inContext);

        /// <summary>
        /// Saves a png snapshot of the scene using the current positioning frame workspace.
        /// </summary>
        /// <param name="inStream">Le stream</param>
        /// <param name="inWidth">The width</param>
        /// <param name="inHeight">The height</param>
        /// <returns>True if success, else false.</returns>
        bool SavePngSnapshot(Stream inStream, int inWidth, int inHeight);
    }

    /// <summary>
    /// Represents the visibility mode for face.
    /// The <see cref="VisibilityMode"/> is only used during the instantiation.
    /// </summary>
    [DataContract]
    [LocalisableDescription("VisibilityMode", typeof(Properties.Resources))]
    public enum VisibilityMode : byte
    {
        /// <summary>
        /// Spawns only visible fields.
        /// </summary>
        [Resource("GalriVo.Geometry.Images.visibilitymode.onlyvisible", typeof(Properties.Resources))]
        [LocalisableDescription("VisibilityMode_OnlyVisible", typeof(Properties.Resources))]
        [EnumMember]
        OnlyVisible = 0,

        /// <summary>
        /// Spawns only masked mode.
        /// </summary>
        [Resource("GalriVo.Geometry.Images.visibilitymode.onlyhidden", typeof(Properties.Resources))]
        [LocalisableDescription("VisibilityMode_OnlyHidden", typeof(Properties.Resources))]
        [EnumMember]
        OnlyHidden = 1,

        /// <summary>
        /// Spawns all faces.
        /// </summary>
        [Resource("GalriVo.Geometry.Images.visibilitymode.all", typeof(Properties.Resources))]
        [LocalisableDescription("VisibilityMode_All", typeof(Properties.Resources))]
        [EnumMember]
        All = 2,
    }
}
