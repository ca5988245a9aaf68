using System;
using System.Collections.Generic;

namespace GalriVo.Base.UI.Visuals
{
    /// <summary>   Interface for visual. </summary>
    /// <seealso cref="T:GalriVo.Base.Editables.IEditable"/>
    /// <seealso cref="T:GalriVo.Base.Parameters.IParametersContainer"/>
    /// <seealso cref="T:System.ComponentModel.INotifyPropertyChanged"/>
    /// <seealso cref="T:GalriVo.Base.UI.Views.IViewProvider"/>
    /// <seealso cref="T:GalriVo.Base.UI.ViewModels.IViewModelProvider"/>
    /// <seealso cref="T:GalriVo.Base.UndoRedo.IUndoable"/>
    /// <seealso cref="T:GalriVo.Base.Editables.IValidatable"/>
    /// <seealso cref="T:GalriVo.Base.Types.ICloneable"/>
    /// <seealso cref="T:GalriVo.Base.Types.IEqualisable"/>
    /// <seealso cref="T:GalriVo.Base.Editables.ISimilar"/>
    /// <seealso cref="T:GalriVo.Base.Editables.ICopyable"/>
    /// <seealso cref="T:GalriVo.Base.Editables.IReplaceable"/>
    /// <seealso cref="T:GalriVo.Base.Types.IDisplayable"/>
    /// <seealso cref="T:GalriVo.Base.RW.Serializers.IWritable"/>
    /// <seealso cref="T:GalriVo.Base.Types.IKnownObject"/>
    /// <seealso cref="T:GalriVo.Base.RW.Serializers.IReadable"/>
    /// <seealso cref="T:GalriVo.Base.Editables.IUnitDependent"/>
    /// <seealso cref="T:GalriVo.Base.Editables.ITitleProvider"/>
    /// <seealso cref="T:GalriVo.Base.Editables.IDescriptionProvider"/>
    public interface IVisual : GalriVo.Base.Editables.IEditable, GalriVo.Base.Parameters.IParametersContainer, System.ComponentModel.INotifyPropertyChanged, GalriVo.Base.UI.Views.IViewProvider, GalriVo.Base.UI.ViewModels.IViewModelProvider, GalriVo.Base.UndoRedo.IUndoable, GalriVo.Base.Editables.IValidatable, GalriVo.Base.Types.ICloneable, GalriVo.Base.Types.IEqualisable, GalriVo.Base.Editables.ISimilar, GalriVo.Base.Editables.ICopyable, GalriVo.Base.Editables.IReplaceable, GalriVo.Base.Types.IDisplayable, GalriVo.Base.RW.Serializers.IWritable, GalriVo.Base.Types.IKnownObject, GalriVo.Base.RW.Serializers.IReadable, GalriVo.Base.Editables.IUnitDependent, GalriVo.Base.Editables.ITitleProvider, GalriVo.Base.Editables.IDescriptionProvider
    {
        /// <summary>   Gets information describing the visual. </summary>
        /// <value> Information describing the visual. </value>
        VisualData VisualData { get; }

        /// <summary>   Gets the types that the parent element allows. </summary>
        /// <value> The allowed parent types. </value>
        Type[] AllowedParentTypes { get; }

        /// <summary>   Gets the types that the parent element doesn't allow. </summary>
        /// <value> The not allowed parent types. </value>
        Type[] NotAllowedParentTypes { get; }

        /// <summary>   Gets the types that the children element allows. </summary>
        /// <value> The allowed child types. </value>
        Type[] AllowedChildTypes { get; }

        /// <summary>   Gets the types that the children element doesn't allow. </summary>
        /// <value> The not allowed child types. </value>
        Type[] NotAllowedChildTypes { get; }

        /// <summary>   The parent. </summary>
        /// <value> The parent. </value>
        GalriVo.Base.UI.Visuals.IVisual Parent { get; set; }

        /// <summary>   Gets the children. </summary>
        /// <value> The children. </value>
        IEnumerable<GalriVo.Base.UI.Visuals.IVisual> Children { get; }

        /// <summary>   Gets the given in identifier. </summary>
        /// <param name="inId"> Identifier for the in. </param>
        /// <returns>   The IVisual. </returns>
        GalriVo.Base.UI.Visuals.IVisual this[int inId] { get; }
    }

    /// <summary>   Values that represent WindowState. </summary>
    [System.Runtime.Serialization.DataContract]
    public enum WindowState : byte
    {
        /// <summary>
        /// Values are explicit and fit in a byte. Normal is 0, so a default WindowState is Normal.
        /// </summary>
        [GalriVo.Core.Attributes.LocalisableDescription("WindowState_Normal", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Normal = 0,
        /// <summary>
        /// Minimized is 1.
        /// </summary>
        [GalriVo.Core.Attributes.LocalisableDescription("WindowState_Minimized", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Minimized = 1,
        /// <summary>
        /// Maximized is 2.
        /// </summary>
        [GalriVo.Core.Attributes.LocalisableDescription("WindowState_Maximized", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Maximized = 2
    }

    /// <summary>   Values that represent HorizontalAlignment. </summary>
    [System.Runtime.Serialization.DataContract]
    public enum HorizontalAlignment
    {
        /// <summary>
        /// The entity is aligned to the left and width is set according to content.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.horizontal.alignment.left", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("HorizontalAlignment_Left", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Left = 0,
        /// <summary>
        /// The entity is aligned to the center and width is set according to content.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.horizontal.alignment.center", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("HorizontalAlignment_Center", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Center = 1,
        /// <summary>
        /// The entity is aligned to the right and width is set according to content.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.horizontal.alignment.right", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("HorizontalAlignment_Right", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Right = 2,
        /// <summary>
        /// The entity width is stretched to the maximum possible width according to the parent
        /// visual.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.horizontal.alignment.stretch", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("HorizontalAlignment_Stretch", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Stretch = 3
    }

    /// <summary>   Values that represent Orientation. </summary>
    [System.Runtime.Serialization.DataContract]
    public enum Orientation
    {
        /// <summary>
        /// Horizontal is 0 and is the default Orientation.
        /// </summary>
        [GalriVo.Core.Attributes.LocalisableDescription("Orientation_Horizontal", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.orientation.horizontal", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Horizontal = 0,
        /// <summary>
        /// Vertical is 1.
        /// </summary>
        [GalriVo.Core.Attributes.LocalisableDescription("Orientation_Vertical", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.orientation.vertical", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Vertical = 1
    }

    /// <summary>   Values that represent VerticalAlignment. </summary>
    [System.Runtime.Serialization.DataContract]
    public enum VerticalAlignment
    {
        /// <summary>
        /// Top is 0 and is the default VerticalAlignment.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.vertical.alignment.top", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("VerticalAlignment_Top", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Top = 0,
        /// <summary>
        /// Center is 1.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.vertical.alignment.center", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("VerticalAlignment_Center", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Center = 1,
        /// <summary>
        /// Bottom is 2.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.vertical.alignment.bottom", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("VerticalAlignment_Bottom", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Bottom = 2,
        /// <summary>
        /// Stretch is 3, matching HorizontalAlignment.Stretch.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.vertical.alignment.stretch", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("VerticalAlignment_Stretch", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Stretch = 3
    }

    /// <summary>   Values that represent VisualAnchoring. </summary>
    [System.Runtime.Serialization.DataContract]
    public enum VisualAnchoring : byte
    {
        /// <summary>
        /// Unpinned is 0, so a default VisualAnchoring is unpinned. The description key is spelled
        /// "UnPinned", which differs from the member name in case.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.unpinned", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("VisualAnchoring_UnPinned", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Unpinned = 0,
        /// <summary>
        /// Pinned is 1; the byte base type limits values to 0 through 255.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.pinned", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("VisualAnchoring_Pinned", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Pinned = 1
    }

    /// <summary>   Values that represent VisualPositioning. </summary>
    [System.Runtime.Serialization.DataContract]
    [GalriVo.Core.Attributes.LocalisableDescription("VisualPositioning", typeof(GalriVo.Base.Properties.Resources))]
    public enum VisualPositioning : byte
    {
        /// <summary>
        /// The description key "VisualPositioning_Panel" and the image key do not follow the member
        /// name Space3D, so renaming the member leaves them unchanged.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.dashboard.display.panel", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("VisualPositioning_Panel", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Space3D = 0,
        /// <summary>
        /// LeftWrist is 1.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.dashboard.display.onwrist.left", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("VisualPositioning_LeftWrist", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        LeftWrist = 1,
        /// <summary>
        /// RightWrist is 2.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.dashboard.display.onwrist.right", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("VisualPositioning_RightWrist", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        RightWrist = 2,
        /// <summary>
        /// FollowMe is 3. The members are exclusive positions and are not flags.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.dashboard.display.followme", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("VisualPositioning_FollowMe", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        FollowMe = 3
    }
}
