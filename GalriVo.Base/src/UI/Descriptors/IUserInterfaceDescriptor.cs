namespace GalriVo.Base.UI.Descriptors
{
    /// <summary>   Interface for user interface descriptor. </summary>
    /// <seealso cref="T:GalriVo.Base.Types.IKnownObject"/>
    /// <seealso cref="T:GalriVo.Base.Types.ICloneable"/>
    public interface IUserInterfaceDescriptor : GalriVo.Base.Types.IKnownObject, GalriVo.Base.Types.ICloneable
    {
        /// <summary>   Gets or sets the reset. </summary>
        /// <value> The reset. </value>
        bool Reset { get; set; }

        /// <summary>   Gets a value indicating whether this object is empty. </summary>
        /// <value> True if this object is empty, false if not. </value>
        bool IsEmpty { get; }

        /// <summary>   Gets the main menubar. </summary>
        /// <value> The main menubar. </value>
        MenubarDescriptor MainMenubar { get; }

        /// <summary>   Gets the main toolbar. </summary>
        /// <value> The main toolbar. </value>
        ToolbarDescriptor MainToolbar { get; }
    }
}
