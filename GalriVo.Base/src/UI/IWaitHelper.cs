using GalriVo.Core.Helpers;

namespace GalriVo.Base.UI
{
    /// <summary>   Interface for wait helper. </summary>
    /// <seealso cref="T:GalriVo.Core.Helpers.IHelper"/>
    public interface IWaitHelper : GalriVo.Core.Helpers.IHelper
    {
        /// <summary>   Opens this object. </summary>
        /// <param name="inTitle">  The title. </param>
        void Open(string inTitle);

        /// <summary>   Messages the given message. </summary>
        /// <param name="inMessage">    The message. </param>
        void Message(string inMessage);

        /// <summary>   Ups the given in title. </summary>
        /// <param name="inTitle">  The title. </param>
        void Up(string inTitle);

        /// <summary>   Downs this object. </summary>
        void Down();

        /// <summary>   Closes this object. </summary>
        void Close();
    }

    /// <summary>   A message box button. </summary>
    public enum MsgBoxButton
    {
        /// <summary>   An enum constant representing the ok option. </summary>
        Ok,
        /// <summary>   An enum constant representing the ok cancel option. </summary>
        OkCancel,
        /// <summary>   An enum constant representing the yes no cancel option. </summary>
        YesNoCancel,
        /// <summary>   An enum constant representing the yes no option. </summary>
        YesNo
    }

    /// <summary>   A message box icon. </summary>
    public enum MsgBoxIcon
    {
        /// <summary>
        /// Members after None take implicit values (Asterisk 1 through Warning 8), so inserting or
        /// reordering a member shifts every later number and changes what any stored integer means.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.msgboxicon.none", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        None = 0,
        /// <summary>
        /// Asterisk is 1 because it directly follows None = 0.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.msgboxicon.asterisk", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Asterisk,
        /// <summary>
        /// Error is 2 by implicit numbering.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.msgboxicon.error", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Error,
        /// <summary>
        /// Exclamation is 3 by implicit numbering.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.msgboxicon.exclamation", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Exclamation,
        /// <summary>
        /// Hand is 4 by implicit numbering.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.msgboxicon.hand", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Hand,
        /// <summary>
        /// Information is 5 by implicit numbering.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.msgboxicon.information", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Information,
        /// <summary>
        /// Question is 6 by implicit numbering.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.msgboxicon.question", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Question,
        /// <summary>
        /// Stop is 7 by implicit numbering.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.msgboxicon.stop", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Stop,
        /// <summary>
        /// Warning is last at 8; a new member added after it takes 9 and leaves the existing
        /// numbers unchanged.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.msgboxicon.warning", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Warning,
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.msgboxicon.check", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Check,
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.msgboxicon.questionmark", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        QuestionMark
    }

    /// <summary>   A message box parameters. </summary>
    public struct MsgBoxParameters
    {
        /// <summary>   The title. </summary>
        public string Title;
        /// <summary>   The text. </summary>
        public string Text;
        /// <summary>   The button. </summary>
        public MsgBoxButton Button;
        /// <summary>   The icon. </summary>
        public MsgBoxIcon Icon;
        /// <summary>   The default button. </summary>
        public MsgBoxReturn DefaultButton;
        /// <summary>   The custom text first button. </summary>
        public string CustomTextFirstButton;
        /// <summary>   The custom text second button. </summary>
        public string CustomTextSecondButton;
        /// <summary>   The custom text third button. </summary>
        public string CustomTextThirdButton;
        /// <summary>   The message box presenter. </summary>
        public IMessageBoxPresenter MessageBoxPresenter;
    }

    /// <summary>   A message box return. </summary>
    public enum MsgBoxReturn
    {
        /// <summary>   An enum constant representing the none option. </summary>
        None,
        /// <summary>   An enum constant representing the no option. </summary>
        No,
        /// <summary>   An enum constant representing the yes option. </summary>
        Yes,
        /// <summary>   An enum constant representing the ok option. </summary>
        Ok,
        /// <summary>   An enum constant representing the cancel option. </summary>
        Cancel,
        /// <summary>
        /// The positive answer of whatever box is shown: ApplicationContext.MessageBox shows it as
        /// Yes on Yes/No boxes and Ok on Ok boxes, and gives Positive back when that button is chosen.
        /// </summary>
        Positive
    }

    /// <summary>   A parameters for the open file dialog. </summary>
    public struct OpenFileDialogParameters
    {
        /// <summary>   The title. </summary>
        public string Title;
        /// <summary>   The initial directory. </summary>
        public string InitialDirectory;
        /// <summary>   The filter. </summary>
        public string Filter;
        /// <summary>   The default ext. </summary>
        public string DefaultExt;
        /// <summary>   The multiselect. </summary>
        public bool Multiselect;
        /// <summary>   The open file dialog presenter. </summary>
        public IOpenFileDialogPresenter OpenFileDialogPresenter;
    }

    /// <summary>   A parameters for the open folder dialog. </summary>
    public struct OpenFolderDialogParameters
    {
        /// <summary>   The title. </summary>
        public string Title;
        /// <summary>   The initial directory. </summary>
        public string InitialDirectory;
        /// <summary>   The open folder dialog presenter. </summary>
        public IOpenFolderDialogPresenter OpenFolderDialogPresenter;
    }

    /// <summary>   Values that represent PresenterDisplay. </summary>
    public enum PresenterDisplay : byte
    {
        /// <summary>
        /// Unknown is 0, so a default PresenterDisplay value or an unset field reads as Unknown.
        /// </summary>
        Unknown,
        /// <summary>
        /// DesktopDisplay is 1 by implicit numbering.
        /// </summary>
        DesktopDisplay,
        /// <summary>
        /// HeadMountedDisplay is 2; the byte base type limits the enum to 0 through 255.
        /// </summary>
        HeadMountedDisplay,
        /// <summary>
        /// Modal is 3: a presenter that shows its content in a modal window.
        /// </summary>
        Modal
    }

    /// <summary>   A parameters for the save file dialog. </summary>
    public struct SaveFileDialogParameters
    {
        /// <summary>   The title. </summary>
        public string Title;
        /// <summary>   The initial directory. </summary>
        public string InitialDirectory;
        /// <summary>   The filter. </summary>
        public string Filter;
        /// <summary>   The default ext. </summary>
        public string DefaultExt;
        /// <summary>   The default filename. </summary>
        public string DefaultFilename;
    }

    /// <summary>   Values that represent ScenePanelTransform. </summary>
    [GalriVo.Core.Attributes.LocalisableDescription("ScenePanelTransform", typeof(GalriVo.Base.Properties.Resources))]
    public enum ScenePanelTransforms
    {
        /// <summary>
        /// Numbering starts at 1, so default(ScenePanelTransforms), which is 0, matches no named
        /// member.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.scene.panel.transform.resize", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("ScenePanelTransform_Resize", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Resize = 1,
        /// <summary>
        /// Move is 2 while the enum has no Flags attribute, so the values are meant to be used one
        /// at a time.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.scene.panel.transform.move", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("ScenePanelTransform_Move", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Move = 2
    }

    /// <summary>   Values that represent ScenePanel. </summary>
    [System.Flags]
    public enum ScenePanels
    {
        /// <summary>
        /// ScenePanels is a Flags enum, so each member keeps a separate bit. DashboardPanel |
        /// ScenePanel gives 3.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.scene.panels.dashboardpanel", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("ScenePanels_DashboardPanel", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        DashboardPanel = 1,
        /// <summary>
        /// The next panel added must use 4, not 3, because 3 already means both existing panels
        /// together.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.scene.panels.scenepanel", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("ScenePanels_ScenePanel", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        ScenePanel = 2
    }

    /// <summary>   Values that represent SceneTreeNodeType. </summary>
    [GalriVo.Core.Attributes.LocalisableDescription("SceneTreeNodeType", typeof(GalriVo.Base.Properties.Resources))]
    public enum SceneTreeNodeType
    {
        /// <summary>
        /// Explicit values 0 to 3 keep the numbering fixed if members are reordered; Assemblies is
        /// also the default value.
        /// </summary>
        [GalriVo.Core.Attributes.LocalisableDescription("SceneTreeNodeType_Assemblies", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Assemblies = 0,
        /// <summary>
        /// The description key follows the pattern "SceneTreeNodeType_" plus the member name and
        /// must exist in the resources.
        /// </summary>
        [GalriVo.Core.Attributes.LocalisableDescription("SceneTreeNodeType_SpatialMapping", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        SpatialMapping = 1,
        /// <summary>
        /// POI is 2.
        /// </summary>
        [GalriVo.Core.Attributes.LocalisableDescription("SceneTreeNodeType_POI", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        POI = 2,
        /// <summary>
        /// Annotation is 3; a new member should take 4.
        /// </summary>
        [GalriVo.Core.Attributes.LocalisableDescription("SceneTreeNodeType_Annotation", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        Annotation = 3
    }

    /// <summary>   Values that represent UiEngineType. </summary>
    public enum UiEngineType
    {
        /// <summary>   An enum constant representing the command option. </summary>
        Cmd,
        /// <summary>   An enum constant representing the wpf option. </summary>
        Wpf,
        /// <summary>   An enum constant representing the WPF/Metro option. </summary>
        WpfMui,
        /// <summary>   An enum constant representing the xamandroid option. </summary>
        XamAndroid,
        /// <summary>   An enum constant representing the xamios option. </summary>
        XamIOs,
        /// <summary>   An enum constant representing the Asp.net MVC option. </summary>
        AspMvc,
        /// <summary>   An enum constant representing the eto GTK 2 option. </summary>
        EtoGtk2,
        /// <summary>   An enum constant representing the eto GTK 3 option. </summary>
        EtoGtk3,
        /// <summary>   An enum constant representing the eto mac option. </summary>
        EtoMac,
        /// <summary>   An enum constant representing the eto win forms option. </summary>
        EtoWinForms,
        /// <summary>   An enum constant representing the eto wpf option. </summary>
        EtoWpf,
        /// <summary>   An enum constant representing the win forms option. </summary>
        WinForms,
        /// <summary>   An enum constant representing the unity UWP option. </summary>
        UnityUwp,
        /// <summary>   An enum constant representing the wwf option. </summary>
        Wwf
    }

    /// <summary>   Values that represent VisibilityFilter. </summary>
    [System.Runtime.Serialization.DataContract]
    public enum VisibilityFilter : byte
    {
        /// <summary>
        /// With DataContract and EnumMember, data contract serialization writes the member name, so
        /// renaming a member breaks data already stored.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.visibility.filter.show.all.items", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("VisibilityFilter_ShowAllItems", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        ShowAllItems = 0,
        /// <summary>
        /// ShowOnlyVisibleItems is 1; the byte base type limits values to 0 through 255.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.visibility.filter.show.only.visible.items", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("VisibilityFilter_ShowOnlyVisibleItems", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        ShowOnlyVisibleItems = 1,
        /// <summary>
        /// ShowOnlyHiddenItems is 2; the three filters are exclusive and are not flags.
        /// </summary>
        [GalriVo.Base.Attributes.Resource("GalriVo.Base.Images.visibility.filter.show.only.hidden.items", typeof(GalriVo.Base.Properties.Resources))]
        [GalriVo.Core.Attributes.LocalisableDescription("VisibilityFilter_ShowOnlyHiddenItems", typeof(GalriVo.Base.Properties.Resources))]
        [System.Runtime.Serialization.EnumMember]
        ShowOnlyHiddenItems = 2
    }
}
