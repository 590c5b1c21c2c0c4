/*
 * Wraps one model snapshot with the local time it was taken, which Caretaker compares against the
 * clock to merge snapshots less than 100 ms apart.
 */
using System;

namespace CyveVik.Tool.Wall.DesktopUI.Services.UndoRedo
{
    /// <summary>
    /// State snapshot for UndoRedo
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class Memento<T>
    {
        internal Memento(T containerState)
        {
            ContainerState = containerState;
            Created = DateTime.Now;
        }

        internal T ContainerState { get; }

        internal DateTime Created { get; }
    }
}
