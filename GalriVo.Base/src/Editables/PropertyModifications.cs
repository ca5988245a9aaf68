using System;
using GalriVo.Base.Documents;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// The event types of property monitoring. 
    /// </summary>
    [Flags]
    public enum PropertyModifications
    {
        /// <summary>
        /// No modification.
        /// </summary>
        None = 0,

        /// <summary>
        /// The geometric properties of an item are modified.
        /// </summary>
        Geometry = 1 << 0,

        /// <summary>
        /// The position of an item are modified or any parent occurence changed.
        /// </summary>
        Positioning = 1 << 1,

        /// <summary>
        /// The document in wich an item is added is changed or the document was modified by an item.
        /// </summary>
        Document = 1 << 2,

        /// <summary>
        /// An item is modified.
        /// </summary>
        IsModifying = 1 << 3,

        /// <summary>
        /// An item is modified or an item or a child has modified a document.
        /// </summary>
        IsModified = 1 << 4,

        /// <summary>
        /// The user name of an item is modified.
        /// </summary>
        UserName = 1 << 5,

        /// <summary>
        /// The user description of an item is modified.
        /// </summary>
        UserDescr = 1 << 6,

        /// <summary>
        /// The color behavior of an item is modified.
        /// </summary>
        Color = 1 << 7,

        /// <summary>
        /// The material behavior of an item is modified.
        /// </summary>
        Material = 1 << 8,

        /// <summary>
        /// The texture behavior of an item is modified.
        /// </summary>
        Texture = 1 << 9,

        /// <summary>
        /// The light behavior of an item is modified.
        /// </summary>
        Light = 1 << 10,

        /// <summary>
        /// The reflection behavior of an item is modified.
        /// </summary>
        Reflection = 1 << 11,

        /// <summary>
        /// The layer of an item is modified.
        /// </summary>
        Layer = 1 << 12,

        /// <summary>
        /// An attribute is modified.
        /// </summary>
        Attribute = 1 << 13,

        /// <summary>
        /// One or more attributes are modified.
        /// </summary>
        Attributes = IsModified | UserName | UserDescr | Color | Material | Texture | Light | Reflection | Layer | Attribute,

        /// <summary>
        /// A reference to an item is changed.
        /// </summary>
        Reference = 1 << 14,

        /// <summary>
        /// Counted in References together with Reference and BackReference.
        /// </summary>
        LogicalReference = 1 << 15,
        /// <summary>
        /// Counted in References, so a test against References also matches a back-reference
        /// change.
        /// </summary>
        BackReference = 1 << 16,

        /// <summary>
        /// The references of an item are changed.
        /// </summary>
        References = Reference | LogicalReference | BackReference,
        /// <summary>
        /// Sits outside the Attributes and References groups, so only a test for this flag or All
        /// matches it.
        /// </summary>
        Data = 1 << 17,
        Unknown = 1 << 18,
        /// <summary>
        /// Separate from Positioning; a change here does not set Positioning.
        /// </summary>
        Parent = 1 << 19,
        Editable = 1 << 20,
        /// <summary>
        /// Not included in All; a test against All never matches a Container-only change.
        /// </summary>
        Container = 1 << 21,
        Annotation = 1 << 22,
        /// <summary>
        /// All covers every flag from Geometry to Annotation except Positioning and Container:
        /// 8388607 (bits 0 to 22) minus 2 and 2097152 leaves 6291453. A flag added after Annotation
        /// is not part of All until this value changes.
        /// </summary>
        All = 6291453,

        // The names below are the ones other parts notify or test with; each stands for the
        // flag above whose kind of modification it names, so tests with Contains see them.

        /// <summary>Same flag as <see cref="Geometry"/>.</summary>
        Shape = Geometry,
        Shapes = Geometry,
        Mesh = Geometry,
        Meshes = Geometry,
        Z = Geometry,
        Frame = Geometry,
        FrameMacro = Geometry,
        PointsCollection = Geometry,
        Geometric = Geometry,
        GeometryModification = Geometry,
        GeometryRelated = Geometry,
        TopologyVertex = Geometry,
        TopologyModified = Geometry,
        Rebuild = Geometry,
        Recalculate = Geometry,
        DeepValue = Geometry,
        RequireRepresentationRecomputation = Geometry,
        RepresentationItem = Geometry,
        BeforeLocalGeometricalInformationsChanged = Geometry,
        TransformationImageModification = Geometry,
        KinematicModified = Geometry,
        Normal = Geometry,
        Models = Geometry,

        /// <summary>Same flag as <see cref="Positioning"/>.</summary>
        Position = Positioning,
        PositionableReferences = Positioning,
        ParentConstraint = Positioning,

        /// <summary>Same flag as <see cref="Reference"/>.</summary>
        Target = Reference,
        ByReference = Reference,

        /// <summary>Same flag as <see cref="References"/>.</summary>
        REFERENCES = References,
        ByReferences = References,

        /// <summary>Same flag as <see cref="BackReference"/>.</summary>
        BackReferenceChanged = BackReference,
        BackReferenceRemoved = BackReference,

        /// <summary>Same flag as <see cref="Container"/>.</summary>
        CollectionItem = Container,
        Add = Container,
        AddRemove = Container,
        Adding = Container,
        Delete = Container,
        Items = Container,
        List = Container,
        Include = Container,
        Structure = Container,
        ChildStructure = Container,
        WholeItem = Container,
        Replacement = Container,
        Copy = Container,
        Inheritance = Container,
        InheritanceSize = Container,
        SubProperties = Container,
        RemoveProperties = Container,
        FilePathList = Container,

        /// <summary>Same flag as <see cref="Parent"/>.</summary>
        Depth1 = Parent,
        Depth2 = Parent,
        Depth7 = Parent,

        /// <summary>Same flag as <see cref="Material"/>.</summary>
        Materials = Material,

        /// <summary>Same flag as <see cref="Texture"/>.</summary>
        Textures = Texture,

        /// <summary>Same flag as <see cref="Light"/>.</summary>
        Lights = Light,
        Lighting = Light,

        /// <summary>Same flag as <see cref="Reflection"/>.</summary>
        ReflectionProbe = Reflection,
        ReflectionProbes = Reflection,
        ArEnvironment = Reflection,

        /// <summary>Same flag as <see cref="Attribute"/>.</summary>
        Appearance = Attribute,
        Visual = Attribute,
        VisualState = Attribute,
        Render = Attribute,
        OpenGLDisplayProperties = Attribute,
        View3DRendering = Attribute,
        SceneObjectRendering = Attribute,
        GraphicalState = Attribute,
        Screen = Attribute,
        Properties = Attribute,
        Property = Attribute,
        Property01 = Attribute,
        Property08 = Attribute,
        Property09 = Attribute,
        Property1 = Attribute,
        Metadata = Attribute,
        MetaData1 = Attribute,
        MetaData2 = Attribute,
        InformationsOnly = Attribute,

        /// <summary>Same flag as <see cref="Annotation"/>.</summary>
        Annotations = Annotation,
        Text = Annotation,

        /// <summary>Same flag as <see cref="UserName"/>.</summary>
        Name = UserName,

        /// <summary>Same flag as <see cref="Editable"/>.</summary>
        Base = Editable,
        Core = Editable,
        OtherBase = Editable,
        INSTANCE = Editable,

        /// <summary>Same flag as <see cref="Unknown"/>.</summary>
        Unspecified = Unknown,
        Unspecific = Unknown,
        Undefined1 = Unknown,

        /// <summary>Same flag as <see cref="Data"/>.</summary>
        Value = Data,
        Values = Data,
        VALUE = Data,
        Value01 = Data,
        ValueChanged = Data,
        ValueModified = Data,
        UpdateValue = Data,
        SetValue = Data,
        NewValue = Data,
        ModifiesValue = Data,
        LocutorValue = Data,
        UpdateResourceValue = Data,
        Content = Data,
        QUANTITY = Data,
        Standard = Data,
        Basic = Data,
        Common = Data,
        General = Data,
        Parameters = Data,
        ParametersModified = Data,
        ChangingParameter = Data,
        Options = Data,
        Setting = Data,
        Changed = Data,
        Modified = Data,
        StateChanged = Data,
        Other = Data,
        Other0 = Data,
        Other1 = Data,
        Other2 = Data,
        Specific01 = Data,
        Specific2 = Data,
        Specific3 = Data,
        Custom1 = Data,
        CustomType4 = Data,
        Variable1 = Data,
        Variable6 = Data,
        UserDefined = Data,
        UserDefined1 = Data,
        Field = Data,
        Default = Data,
        Local = Data,
        Registration = Data,
        IntegrityChecks = Data,
        CheckSanity = Data,
        Validation = Data,
        Pending = Data,
        Minor = Data,
        Hard = Data,
        Access = Data,
        Used = Data,
        Update1 = Data,
        CreationDate = Data,
        Behaviours = Data,
        ProgramBehaviour = Data,
        CHANGED_SIM = Data,
        CHANGED_ZONE = Data,
        WithImpactOnReferenceable = Data,
        WithoutImpactOnReferenceable = Data,
        OptionallyInvalidates = Data,
        RemovesSimilarity = Data,
        Identifier = Data
    }
}
