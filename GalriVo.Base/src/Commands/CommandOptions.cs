using System;

namespace GalriVo.Base.Commands
{
    /// <summary>
    /// Describe command options
    /// </summary>
    [Flags]
    public enum CommandOptions : int
    {
        /// <summary>
        /// Each member is a single bit, so options combine with | and are tested with &amp;, for
        /// example Interuptive | Terminating is 0x50 and (options &amp; Terminating) != 0 tests one
        /// bit. None is zero, so HasFlag(None) is always true and cannot serve as a test. The
        /// underlying type is int and the highest bit used is 0x40000, so a new option needs the
        /// next unused power of two.
        /// </summary>
        None = 0x00000000,
        /// <summary>
        /// the command does not support undo-redo
        /// </summary>
        DoNotSupportUndoRedo = 0x0000001,
        /// <summary>
        /// The command does not support real time undo-redo.
        /// </summary>
        DoNotSupportRealTimeUndoRedo = 0x0000002,
        /// <summary>
        /// The command does not support navigation
        /// </summary>
        DoNotSupportNavigation = 0x00000004,
        /// <summary>
        /// The command does not support accept/reject
        /// </summary>
        DoNotSupportAcceptReject = 0x00000008,
        /// <summary>
        /// The command is interuptive
        /// </summary>
        Interuptive = 0x00000010,
        /// <summary>
        /// Do not navigate after execute
        /// </summary>
        DoNotNavigateAfterExecute = 0x00000020,
        /// <summary>
        /// The command can terminate a current command
        /// </summary>
        Terminating = 0x00000040,
        /// <summary>
        /// The command can not be executed as current command
        /// </summary>
        DoNotSupportAnotherCurrentCommand = 0x00000080,
        /// <summary>
        /// The command supports multiple tasks
        /// </summary>
        SupportMultipleAsyncTasks = 0x00000100,
        /// <summary>
        /// The command modify the document
        /// </summary>
        ModifyCurrentDocument = 0x00000200,
        /// <summary>
        /// The command does not support document modification
        /// </summary>
        DoNotSupportCurrentDocumentModification = 0x00000400,
        /// <summary>
        /// The command support Macro
        /// </summary>
        SupportMacro = 0x00000800,
        /// <summary>
        /// The command will be executed in the UI thread.
        /// </summary>
        ExecuteInUIThread = 0x00001000,
        /// <summary>
        /// Accept must be async
        /// </summary>
        AcceptMustBeAsync = 0x00002000,
        /// <summary>
        /// Cancel must be async
        /// </summary>
        CancelMustBeAsync = 0x00004000,
        /// <summary>
        /// Can be executed as fast as any command
        /// </summary>
        CanBeExecutedDuringAnotherCommandExecution = 0x00008000,
        /// <summary>
        /// The command is IsAcceptCommand
        /// </summary>
        IsAcceptCommand = 0x00010000,
        /// <summary>
        /// The command is IsCancelCommand
        /// </summary>
        IsCancelCommand = 0x00020000,
        /// <summary>
        /// THE COMMAND CAN BE RERUN
        /// </summary>
        SupportRerun = 0x00040000,

        // Other-version names of existing options, same meaning (callers elsewhere use these names).
        /// <summary>Same as <see cref="SupportMacro"/>.</summary>
        RegisterInMacro = SupportMacro,
        AllowMacroRecord = SupportMacro,
        RecordMacro = SupportMacro,
        Recordable = SupportMacro,
        CanAddToMacro = SupportMacro,
        /// <summary>Same as <see cref="SupportRerun"/>.</summary>
        Repeatable = SupportRerun,
        CanBeRepeated = SupportRerun,
        Renewable = SupportRerun,
        UseUnlimitedRepeats = SupportRerun,
        /// <summary>Same as <see cref="DoNotSupportUndoRedo"/>.</summary>
        NoHistory = DoNotSupportUndoRedo,
        /// <summary>Same as <see cref="ModifyCurrentDocument"/>.</summary>
        AffectDirtyState = ModifyCurrentDocument,
        AffectSavingState = ModifyCurrentDocument,
        Writable = ModifyCurrentDocument,
        /// <summary>Same as <see cref="DoNotSupportCurrentDocumentModification"/>.</summary>
        ViewOnly = DoNotSupportCurrentDocumentModification,
        /// <summary>Same as <see cref="DoNotSupportAcceptReject"/>.</summary>
        OneClick = DoNotSupportAcceptReject,
        InstantInvoke = DoNotSupportAcceptReject,
        /// <summary>Same as <see cref="CanBeExecutedDuringAnotherCommandExecution"/>.</summary>
        InvokeWithBlockedCommands = CanBeExecutedDuringAnotherCommandExecution,
        // Undo/redo support and staying out of macros are Base's defaults (only DoNotSupportUndoRedo and SupportMacro change them), so these are None.
        Undoable = None,
        Redoable = None,
        UndoRedo = None,
        RegisterInUndoRedo = None,
        RegisterMacroInUndoRedo = None,
        IsUndoable = None,
        EnableUndo = None,
        CanAddToUndoRedoList = None,
        UndoableSpecifier = None,
        AffectHistory = None,
        UndoPerformed = None,
        IsExceptedFromMacro = None,
        ExecuteOutsideMacro = None,
        // Options of another version's command host (menus, command bars, views, selection and document requirements, refreshes, checks, logging, recent/favorite lists) that Base's commands have no concept of: None, they change nothing here.
        CloseCurrentOnDone = None,
        UniqueSelection = None,
        DoesNotReset = None,
        WantFocus = None,
        RequireDocument = None,
        RequireSelection = None,
        RequiresSelection = None,
        DisplayInTitle = None,
        NoPreview = None,
        ShowInSettingsCommandBar = None,
        SetImageToMenuItem = None,
        SetTitleToCommandBarItem = None,
        Executable = None,
        System = None,
        Multioccurence = None,
        RefreshViewports = None,
        RefreshDocuments = None,
        RefreshLayers = None,
        KeepAlive = None,
        Dialog = None,
        HasAtLeastOneValidEntityObserver = None,
        NeedsFrameAction = None,
        RequiresParameter = None,
        DockableView = None,
        DocumentContext = None,
        DocumentCanBeChanged = None,
        SceneDocumentContext = None,
        HasViews = None,
        NoDocument = None,
        UseCurrentCommand = None,
        AutoAppendScene = None,
        AutoAppendSceneSelection = None,
        ControlsForbidden = None,
        Enabled = None,
        RootMenu = None,
        RootToolBar = None,
        Cancellable = None,
        Trigger = None,
        AffectEditingState = None,
        LogEnabled = None,
        CheckApplicationOperationAllowed = None,
        CheckCanEdit = None,
        CheckCanRemove = None,
        DontRegisterInRecentlyUsedCommands = None,
        DontRegisterInFavoritesCommands = None
    }
}
