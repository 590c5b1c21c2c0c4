/*
 * Holds the one application-wide wall model, together with its latest calculation result, error
 * text and saved file path. Every model change goes through the undo/redo history and the file
 * lock. Assigning Model records a history snapshot unless a restore is in progress, and the
 * undo/redo service calls back through the IUndoRedoable methods to read and replace the model.
 * New, load and save each reset the history and move the file lock. Every operation that changes
 * the model ends with Calculate, so Result keeps matching Model.
 */
using System.IO;
using CyveVik.Tool.Wall.DesktopUI.Converters;
using CyveVik.Tool.Wall.DesktopUI.Exceptions;
using CyveVik.Tool.Wall.DesktopUI.Models.Results;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.Services.UndoRedo;
using System;
using System.Collections.Generic;
using System.Windows;
using Exceptionless;
using CyveVik.Tool.Wall.Library.Exceptions;


namespace CyveVik.Tool.Wall.DesktopUI.Services
{
    internal class StateService : IUndoRedoable<Models.V2.Wall>
    {
        #region [Base]
        /// <summary>
        /// Built when the type is first used, and the constructor already creates a default model,
        /// so Model is set by the time GetInstance returns.
        /// </summary>
        private static readonly StateService _instance = new StateService();

        internal static StateService GetInstance()
        {
            return _instance;
        }
        /// <summary>
        /// Model for wall that will be modified
        /// </summary>
        private Models.V2.Wall _model;
        /// <summary>
        /// Model for wall that will be modified
        /// </summary>
        internal Models.V2.Wall Model
        {
            get { return _model; }
            set 
            {
                // Assigning the same instance does nothing, so editing the current wall in place
                // records no history through this setter; only a new Wall instance does.
                if (ReferenceEquals(value, Model)) return;
                if (value is null) throw new ArgumentNullException(nameof(Model));
                _model = value;
                // Skipped while SetUndoRedoModel applies a restored snapshot, so undo and redo add
                // no history entries of their own.
                if (!_disableUndoRedo)
                    _undoRedoService.SetStateForUndoRedo();
            }
        }
        /// <summary>
        /// Path to last saved or loaded wall model
        /// </summary>
        internal string? SavedFilePath { get; private set; }
        internal WallResult? Result { get; private set; }
        internal string? ErrorMessage { get; private set; }
        private StateService()
        {
            // Must be created before NewModel, because NewModel assigns Model and the setter calls
            // into this service; _fileLockService is a field initializer, so it is already set by
            // then.
            _undoRedoService = new UndoRedoService<StateService, Models.V2.Wall>(this);
            NewModel();
        }
        #endregion

        #region [Unsaved changes]
        private bool _disableUndoRedo = false;
        private readonly UndoRedoService<StateService, Models.V2.Wall> _undoRedoService;
        private readonly FileLockService _fileLockService = FileLockService.GetInstance();
        #endregion
        #region [Logic]
        /// <summary>
        /// Resets model
        /// </summary>
        internal void NewModel()
        {
            // The new model has no file, so the lock on the previously opened file is released.
            _fileLockService.UnlockFile();
            Model = new Models.V2.Wall(
                width: 6,
                height: 3,
                stringerDistanceTop: 0.05,
                stringerDistanceBottom: 0.05,
                stringerDistanceLeft: 0.05,
                stringerDistanceRight: 0.05,
                openings: new List<Opening>(),
                stringerSettings: new StringerSettings(),
                loadCombinations: new List<LoadCombination>()
                {
                    new("Load combination 1")
                },
                maxCompression: 100e3,
                xDistanceLeftAnchorage: 0.5,
                xDistanceRightAnchorage: 0.5,
                calculateReaction: true, 
                documentationSettings: DocumentationSettingsService.GetDefaultDocumentationSettings()
            );
            Calculate();
            // With no path, GetFileName falls back to the placeholder name.
            SavedFilePath = null;
            // Cleared after the Model assignment so the snapshot it recorded is dropped and the
            // fresh model counts as saved.
            _undoRedoService.ClearStack();
        }
        /// <summary>
        /// Undo modifications 
        /// </summary>
        internal void Undo()
        {
            _undoRedoService.Undo(1);
            // Result is derived from Model, so it is recalculated once the restored snapshot is
            // applied.
            Calculate();
        }
        /// <summary>
        /// Redo undone modifications
        /// </summary>
        internal void Redo()
        {
            _undoRedoService.Redo(1);
            Calculate();
        }
        /// <summary>
        /// Calculates stringers for wall model
        /// </summary>
        internal void Calculate()
        {
            // Error text from an earlier run is cleared first, so a successful calculation leaves
            // ErrorMessage null.
            ErrorMessage = null;
            try
            {
                // Reset before the call so that, if the converter throws, Result stays null and
                // the stringers-only fallback below runs.
                Result = null;
                Result = WallModelConverter.Calculate(Model);
            }
            catch (Exception e) when (e is OperationCanceledException or LicenseMissingException)
            {
                // Cancellation is reported the same way as a missing license.
                ErrorMessage = "No license found";
            }
            catch (Exception e) when (e is ModelUnstableException)
            {
                // An unstable model gets its own message, and nothing is submitted.
                ErrorMessage = e.Message;
            }
            catch(Exception e)
            {
                // Any other failure gets a generic text and is submitted to Exceptionless.
                ErrorMessage = "Calculation error";
                e.ToExceptionless().Submit();
            }


            // When the full calculation failed, a stringers-only result is tried so there is still
            // something to show. ErrorMessage keeps the text from the first attempt even if this
            // succeeds, and a failure here is swallowed, leaving Result null.
            if(Result == null)
            {
                try
                {
                   Result = WallModelConverter.CalculateStringersOnly(Model);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Converts wall to CyveVik
        /// </summary>
        internal void Convert()
        {
            try
            {
                // The saved file name, or the placeholder for an unsaved model, is passed to the
                // export. Every failure is shown in a message box instead of propagating.
                WallModelConverter.ConvertAndOpenToCyveVik(Model, GetFileName());
            }
            catch (Exception e) when (e is LicenseMissingException)
            {
                MessageBox.Show(e.Message, "Failed to convert");
            }
            catch (Exception e) when (e is ModelUnstableException)
            {
                // The message tells the user to turn off reaction calculation and convert again.
                string message = $"An error occured with reactions calculation. \n\n" + e.Message + "\n\nUncheck calculate reactions in left menu to convert model to CyveVik.";
                MessageBox.Show(message, "Failed to convert");
            }
            catch (Exception e) when (e is ModelCouldNotConvertToCyveVikException)
            {

                string message = $"Failed to convert to CyveVik API model. \n\n" + e.Message;
                // Conversion failures are submitted, unlike the license and unstable-model cases.
                e.ToExceptionless().Submit();
                MessageBox.Show(message, "Failed to convert");
            }
            catch (IOException ex) when ((ex.HResult & 0xFFFF) == 32)
            {
                // HResult & 0xFFFF keeps only the low 16 bits, so 0x80070020 gives 0x20, which is
                // 32. Codes 32 and 33 both get the same in-use message, and IOExceptions with
                // other codes fall through to the general handler below.
                MessageBox.Show("The file is currently in use by another process.", "Failed to convert");
            }
            catch (IOException ex) when ((ex.HResult & 0xFFFF) == 33)
            {
                MessageBox.Show("The file is currently in use by another process.", "Failed to convert");
            }
            catch (Exception e)
            {
                // The catch-all comes last so the filtered handlers above take precedence; the
                // exception is submitted and a generic message is shown.
                e.ToExceptionless().Submit();
                MessageBox.Show("Failed to convert to CyveVik API model", "Failed to convert");
            }
        }
        /// <summary>
        /// Loads wall model from file
        /// </summary>
        /// <param name="path"></param>
        internal void LoadModelFromFile(string path)
        {
            _fileLockService.UnlockFile();
            // Model is assigned only after the load returns, so if loading throws, Model,
            // SavedFilePath and the history stay as they were.
            Model = DataAccessService.LoadModelFromFile( path );
            Calculate();
            SavedFilePath = path;
            // The Model assignment above recorded a snapshot, and clearing afterwards makes the
            // loaded model the clean starting point.
            _undoRedoService.ClearStack();
            // The path is locked only after the load succeeds.
            _fileLockService.LockFile(path);
        }
        /// <summary>
        /// Saves wall model to file
        /// </summary>
        /// <param name="path"></param>
        internal void SaveModelToFile(string? path = null)
        {
            // The lock is released before writing and taken again on the path actually saved to,
            // so after a save to a new path the lock follows the new file.
            _fileLockService.UnlockFile();
            // A null or empty path means a plain save: the last saved or loaded path is reused,
            // and if the model never had one an exception is thrown.
            if (string.IsNullOrEmpty(path))
            {
                if (SavedFilePath != null)
                {
                    path = SavedFilePath;
                }
                else
                {
                    throw new Exception("No saved path provided");
                }
            }

            DataAccessService.SaveModelToFile(Model, path);
            SavedFilePath = path;
            // Clearing the history is what makes IsSaved report the model as saved.
            _undoRedoService.ClearStack();
            _fileLockService.LockFile(path);
        }

        /// <summary>
        /// Makes the current model the saved starting point, so undo cannot go back past it
        /// </summary>
        internal void SaveModelState()
        {
            _undoRedoService.ClearStack();
        }

        internal bool IsSaved()
        {
            // Saved means no undo step exists. New, load and save all clear the history, so the
            // first later change that makes undo possible marks the model unsaved.
            if (_undoRedoService.IsUndoPossible())
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns wall file name without extension
        /// </summary>
        /// <returns></returns>
        internal string GetFileName()
        {
            if (SavedFilePath == null)
            {
                // Placeholder for a model that was never saved or loaded, for example the name
                // passed to the export.
                return "New ShearWall model";
            }
            return Path.GetFileNameWithoutExtension(SavedFilePath);
        }

        Models.V2.Wall IUndoRedoable<Models.V2.Wall>.GetUndoRedoModel()
        {
            // Returns the live instance, not a copy.
            return Model;
        }

        void IUndoRedoable<Models.V2.Wall>.SetUndoRedoModel(Models.V2.Wall model)
        {
            // Recording is switched off while the restored snapshot is assigned, so the restore
            // does not push a new history entry.
            _disableUndoRedo = true;
            Model = model;
            _disableUndoRedo = false;
        }

        #endregion
    }
}
