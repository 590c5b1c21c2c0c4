using PolyUnits.DesktopUI.Library.Models;
using System.Collections.Generic;
using System.Linq;

namespace PolyUnits.DesktopUI.Library.MementoPattern
{
    /// <summary>
    /// Undo and redo for the unit dialog. Each state holds the unit, decimals and significant
    /// figures of every converter model in the view; a restore writes them back into the same
    /// models, so Save still writes into the converters the caller handed in.
    /// </summary>
    internal class UndoRedo
    {
        private readonly UnitSettingsView _view;
        private readonly List<List<ConverterState>> _states = new();
        private int _current = -1;
        private bool _isRestoring;

        internal UndoRedo(UnitSettingsView view)
        {
            _view = view;
        }

        /// <summary>
        /// Records the models' current values as the newest state, dropping the states that could
        /// have been redone. Changes made by a restore itself, and a state equal to the current
        /// one, are not recorded.
        /// </summary>
        internal void SetStateForUndoRedo()
        {
            if (_isRestoring)
            {
                return;
            }
            var state = _view.Converters.Select(model => new ConverterState(model.SelectedUnit, model.MaximumNumbersOfDecimals, model.MinimumSignificantFigures)).ToList();
            if (_current >= 0 && _states[_current].SequenceEqual(state))
            {
                return;
            }
            _states.RemoveRange(_current + 1, _states.Count - _current - 1);
            _states.Add(state);
            _current = _states.Count - 1;
        }

        internal void Undo()
        {
            if (_current > 0)
            {
                _current--;
                Restore(_states[_current]);
            }
        }

        internal void Redo()
        {
            if (_current < _states.Count - 1)
            {
                _current++;
                Restore(_states[_current]);
            }
        }

        private void Restore(List<ConverterState> state)
        {
            _isRestoring = true;
            try
            {
                for (int i = 0; i < state.Count && i < _view.Converters.Count; i++)
                {
                    var model = _view.Converters[i];
                    model.SelectedUnit = state[i].SelectedUnit;
                    model.MaximumNumbersOfDecimals = state[i].MaximumNumbersOfDecimals;
                    model.MinimumSignificantFigures = state[i].MinimumSignificantFigures;
                }
            }
            finally
            {
                _isRestoring = false;
            }
        }

        private record ConverterState(string SelectedUnit, int MaximumNumbersOfDecimals, int MinimumSignificantFigures);
    }
}
