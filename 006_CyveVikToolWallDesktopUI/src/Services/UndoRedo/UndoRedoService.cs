/*
 * Undo and redo for one owner's model. Snapshots are JSON copies taken by MementoOriginator and
 * kept on the Caretaker's two stacks, whose top undo entry is the current state. ClearStack keeps
 * the current model as the only entry, so it is the saved starting point that the next change can
 * be undone back to.
 */
namespace CyveVik.Tool.Wall.DesktopUI.Services.UndoRedo
{
    internal class UndoRedoService<TOwner, TModel> where TOwner : IUndoRedoable<TModel>
    {
        private readonly Caretaker<TModel> _caretaker = new();
        private readonly MementoOriginator<TOwner, TModel> _originator;

        /// <summary>
        /// Takes no snapshot, since the owner may not hold a model yet.
        /// </summary>
        internal UndoRedoService(TOwner owner)
        {
            _originator = new MementoOriginator<TOwner, TModel>(owner);
        }

        /// <summary>
        /// Records the owner's current model as the newest state.
        /// </summary>
        internal void SetStateForUndoRedo()
        {
            _caretaker.InsertMementoForUndoRedo(_originator.GetMemento());
        }

        /// <summary>
        /// Steps back at most as far as the history goes and hands the owner that state.
        /// </summary>
        internal void Undo(int steps = 1)
        {
            Memento<TModel>? memento = null;
            for (int i = 0; i < steps && _caretaker.IsUndoPossible(); i++)
                memento = _caretaker.GetUndoMemento();
            if (memento != null)
                _originator.SetMemento(memento);
        }

        internal void Redo(int steps = 1)
        {
            Memento<TModel>? memento = null;
            for (int i = 0; i < steps && _caretaker.IsRedoPossible(); i++)
                memento = _caretaker.GetRedoMemento();
            if (memento != null)
                _originator.SetMemento(memento);
        }

        internal void ClearStack()
        {
            _caretaker.ClearStack();
            SetStateForUndoRedo();
        }

        internal bool IsUndoPossible()
        {
            return _caretaker.IsUndoPossible();
        }
    }
}
