/*
 * Undo and redo for one owner's model. Snapshots are JSON copies taken by MementoOriginator and
 * kept on the Caretaker's two stacks, whose top undo entry is the current state. ClearStack keeps
 * the current model as the only entry, so it is the saved starting point that the next change can
 * be undone back to. A model rebuilt with the same values, as the main window does after a licence
 * change, is no change and records no step.
 */
namespace CyveVik.Tool.Wall.DesktopUI.Services.UndoRedo
{
    internal class UndoRedoService<TOwner, TModel> where TOwner : IUndoRedoable<TModel>
    {
        private readonly Caretaker<TModel> _caretaker = new();
        private readonly MementoOriginator<TOwner, TModel> _originator;
        /// <summary>
        /// JSON of the current state, null when none is recorded.
        /// </summary>
        private string? _currentState;

        /// <summary>
        /// Takes no snapshot, since the owner may not hold a model yet.
        /// </summary>
        internal UndoRedoService(TOwner owner)
        {
            _originator = new MementoOriginator<TOwner, TModel>(owner);
        }

        /// <summary>
        /// Records the owner's current model as the newest state, unless it equals the current one.
        /// </summary>
        internal void SetStateForUndoRedo()
        {
            Memento<TModel> memento = _originator.GetMemento();
            string state = JsonService.ConvertToJson(memento.ContainerState);
            if (state == _currentState)
                return;
            _currentState = state;
            _caretaker.InsertMementoForUndoRedo(memento);
        }

        /// <summary>
        /// Steps back at most as far as the history goes and hands the owner that state.
        /// </summary>
        internal void Undo(int steps = 1)
        {
            Memento<TModel>? memento = null;
            for (int i = 0; i < steps && _caretaker.IsUndoPossible(); i++)
                memento = _caretaker.GetUndoMemento();
            Restore(memento);
        }

        internal void Redo(int steps = 1)
        {
            Memento<TModel>? memento = null;
            for (int i = 0; i < steps && _caretaker.IsRedoPossible(); i++)
                memento = _caretaker.GetRedoMemento();
            Restore(memento);
        }

        internal void ClearStack()
        {
            _caretaker.ClearStack();
            _currentState = null;
            SetStateForUndoRedo();
        }

        internal bool IsUndoPossible()
        {
            return _caretaker.IsUndoPossible();
        }

        private void Restore(Memento<TModel>? memento)
        {
            if (memento == null)
                return;
            _originator.SetMemento(memento);
            _currentState = JsonService.ConvertToJson(memento.ContainerState);
        }
    }
}
