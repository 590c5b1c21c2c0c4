/*
 * Keeps undo and redo history as two stacks of snapshots, with the top of the undo stack treated
 * as the current state. Undo moves that top entry to the redo stack and returns the entry below
 * it; redo moves it back. A new snapshot taken within 100 ms of the newest one replaces it, and
 * any new snapshot drops the redo history.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyveVik.Tool.Wall.DesktopUI.Services.UndoRedo
{
    /// <summary>
    /// UndoRedo helper
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class Caretaker<T>
    {
        /// <summary>
        /// UndoStack
        /// </summary>
        private Stack<Memento<T>> UndoStack { get; } = new Stack<Memento<T>>();
        /// <summary>
        /// RedoStack
        /// </summary>
        private Stack<Memento<T>> RedoStack { get; } = new Stack<Memento<T>>();

        /// <summary>
        /// Undo
        /// </summary>
        /// <returns></returns>
        internal Memento<T>? GetUndoMemento()
        {
            // At least two entries are needed, because the top one is the current state. For
            // example, with A, B, C and C on top, undo moves C to the redo stack and returns B,
            // which is now on top.
            if(UndoStack.Count > 1)
            {
                RedoStack.Push(UndoStack.Pop());
                return UndoStack.Peek();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Redo
        /// </summary>
        /// <returns></returns>
        internal Memento<T>? GetRedoMemento()
        {
            if(RedoStack.Count > 0)
            {
               // Continuing the example, redo pops C back onto the undo stack and returns it, so C
               // is the current state again.
               var memento =  RedoStack.Pop();
               UndoStack.Push(memento);
               return memento;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Add new <see cref="Memento{T}"/> to Undo history
        /// </summary>
        /// <param name="memento"></param>
        internal void InsertMementoForUndoRedo(Memento<T> memento)
        {
            if (memento != null)
            {
                if (UndoStack.Any())
                {
                    // First() enumerates a Stack from the top, so this is the newest snapshot. If
                    // it was created at most 100 ms before now, it is replaced, which merges
                    // bursts of changes into one undo step; snapshots taken at 0 ms and 60 ms
                    // leave only the second.
                    TimeSpan timeSpan = DateTime.Now.Subtract(UndoStack.First().Created);
                    var millis = timeSpan.TotalMilliseconds;
                    if (millis <= 100)
                        UndoStack.Pop();
                }
                UndoStack.Push(memento);
                // Once a new state is pushed, the undone branch can no longer be reached, so the
                // redo history is dropped.
                RedoStack.Clear();
            }
        }

        /// <summary>
        /// Returns true if any previous history is available, false otherwise.
        /// </summary>
        /// <returns></returns>
        internal bool IsUndoPossible()
        {
            // Uses the same threshold as GetUndoMemento, so this is true exactly when an undo
            // would return a snapshot.
            if (UndoStack.Count > 1)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Returns true if anyforward history is available, false otherwise.
        /// </summary>
        /// <returns></returns>
        internal bool IsRedoPossible()
        {
            if (RedoStack.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Cleares history
        /// </summary>
        internal void ClearStack()
        {
            UndoStack.Clear();
            RedoStack.Clear();
        }

    }
}
