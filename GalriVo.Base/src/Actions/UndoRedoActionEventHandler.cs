namespace GalriVo.Base.Actions
{
    /// <summary>
    /// Represent the method that will to an undo or a redo action.
    /// </summary>
    /// <param name="inSequence">The sequence that notify</param>
    /// <param name="inE"><see cref="UndoRedoActionEventArgs"/> which contains values about undo or redo action.</param>
    public delegate void UndoRedoActionEventHandler(ISequence inSequence, UndoRedoActionEventArgs inE);
}
