/*
 * Turns the container's current model into snapshots and restores snapshots into it, always by
 * copying through a JSON round trip. Copying on capture keeps later edits of the live model out of
 * the stored history. Copying again on restore keeps the model handed to the container separate
 * from the stored snapshot, so later edits to it cannot change the history.
 */
namespace CyveVik.Tool.Wall.DesktopUI.Services.UndoRedo
{
    /// <summary>
    /// Needed for creating memento clones
    /// </summary>
    internal class MementoOriginator<TOwner, TModel> where TOwner : IUndoRedoable<TModel>
    {
        private TOwner _container;
        internal MementoOriginator(TOwner container)
        {
            _container = container;
        }

        /// <summary>
        /// Returns current undo redo model wrapped in a memento
        /// </summary>
        /// <returns></returns>
        internal Memento<TModel> GetMemento()
        {
            return new Memento<TModel>(Clone(_container.GetUndoRedoModel()));
        }

        /// <summary>
        /// Set memento
        /// </summary>
        /// <param name="memento"></param>
        internal void SetMemento(Memento<TModel> memento)
        {
            var clone = MementoClone(memento);
            _container.SetUndoRedoModel(clone.ContainerState);
        }
      
        /// <summary>
        /// Clone memento
        /// </summary>
        /// <param name="memento"></param>
        /// <returns></returns>
        internal Memento<TModel> MementoClone(Memento<TModel> memento)
        {
            return new Memento<TModel>(Clone(memento.ContainerState));
        }
        
        /// <summary>
        /// Clone element using json serializer
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private TModel Clone(TModel element)
        {
            // The copy is only as complete as this round trip: anything JsonService does not write
            // and read back is not carried into snapshots.
            var json = JsonService.ConvertToJson(element);
            return JsonService.ConvertToModel<TModel>(json);
        }
    }
}
