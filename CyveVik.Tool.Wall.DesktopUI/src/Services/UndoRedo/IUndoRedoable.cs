namespace CyveVik.Tool.Wall.DesktopUI.Services.UndoRedo
{
    /// <summary>
    /// Object contains the methods for being part of the UndoRedoService.
    /// </summary>
    /// <typeparam name="T">Undoable object's type.</typeparam>
    internal interface IUndoRedoable<T>
    {
        /// <summary>
        /// Gets a new copy of the object to be stored in the UndoRedoService for keeping track of
        /// the object's history.
        /// </summary>
        /// <returns>New copy of the object.</returns>
        internal T GetUndoRedoModel();

        /// <summary>
        /// Sets the object's current values to be equal to the UndoRedoModel supplied.
        /// </summary>
        /// <param name="model">New values for the undoable object.</param>
        internal void SetUndoRedoModel(T model);
    }
}
