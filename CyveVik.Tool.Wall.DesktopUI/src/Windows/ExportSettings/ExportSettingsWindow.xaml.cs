/*
 * Hosts the report settings dialog, editing a DocumentationSettings model bound to
 * AdvancedContainer while an undo/redo service snapshots it on every property change. The header
 * sub-dialog edits a JSON copy and swaps it in only on confirm, and Save writes the model back to
 * the shared state service. Printing asks for a file path, builds the PDF from the model, records
 * the event, and sends any failure to Exceptionless.
 */
using Exceptionless;
using Microsoft.Win32;
using DorteRen;
using CyveVik.Tool.Wall.Documentation.Library;
using CyveVik.Tool.Wall.Documentation.Library.Models;
using CyveVik.Tool.Wall.DesktopUI.Services.UndoRedo;
using static CyveVik.Tool.Wall.DesktopUI.Services.UnitService;
using CyveVik.Tool.Wall.DesktopUI.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace CyveVik.Tool.Wall.DesktopUI.Windows.ExportSettings;
public partial class ExportSettingsWindow : Window, INotifyPropertyChanged, IUndoRedoable<Models.V2.DocumentationSettings>
{
    private readonly Services.UndoRedo.UndoRedoService<ExportSettingsWindow, Models.V2.DocumentationSettings> _undoRedoService;
    private readonly Services.StateService _stateService = Services.StateService.GetInstance();
    private readonly Services.LicenseService _licenseService = Services.LicenseService.GetInstance();
    private readonly Services.CyveVikShearWallTrackingService _trackingService = Services.CyveVikShearWallTrackingService.GetInstance();

    /// <summary>
    /// The model is set before the undo service is built, which reads it through the interface, and
    /// its first snapshot is the starting state.
    /// </summary>
    public ExportSettingsWindow(Models.V2.DocumentationSettings model)
    {
        SetModel(model);
        _undoRedoService = new Services.UndoRedo.UndoRedoService<ExportSettingsWindow, Models.V2.DocumentationSettings>(this);
        _undoRedoService.SetStateForUndoRedo();
        Model.PropertiesChangedEvent += Model_PropertyChangedEvent;

        // ResetBinding must follow InitializeComponent, because AdvancedContainer only exists
        // after it.
        InitializeComponent();
        ResetBinding();
    }


    private Models.V2.DocumentationSettings Model { get; set; }
    private List<DataPointViewModel> DataPoints { get; set; }
    /// <summary>
    /// False both when DataPoints is null and when it is empty.
    /// </summary>
    public bool AnyDataPoints => DataPoints?.Any() == true;
    public string XTitle => $"x [{AxesConverter.DisplayUnit}]";

    private void SetModel(Models.V2.DocumentationSettings model)
    {
        Model = model;
        DataContext = this;
    }

    private void ResetBinding()
    {
        // Clearing first forces the bindings to re-read even when Model is the same instance.
        AdvancedContainer.DataContext = null;
        AdvancedContainer.DataContext = Model;
    }

    private void Header_Click(object sender, RoutedEventArgs e)
    {
        // The JSON round trip gives the header dialog a separate copy, so cancelling it leaves
        // Model unchanged.
        var settingsJson = Services.JsonService.ConvertToJson(Model);
        var settingsToWindow = Services.JsonService.ConvertToModel<Models.V2.DocumentationSettings>(settingsJson);
        var headerSettingsWindow = new DocumentationHeaderSettingsWindow(settingsToWindow) { Owner = this };
        if (headerSettingsWindow.ShowDialog() == true)
        {
            // The handler moves to the new model, and the header change is recorded as a step.
            Model.PropertiesChangedEvent -= Model_PropertyChangedEvent;
            SetModel(headerSettingsWindow.Model);
            Model.PropertiesChangedEvent += Model_PropertyChangedEvent;
            _undoRedoService.SetStateForUndoRedo();
            ResetBinding();
        }
    }

    private async void PrintPDFButton_Click(object sender, RoutedEventArgs e)
    {
        // Without a finished calculation there is nothing to document, so the method stops before
        // any dialog opens.
        if(_stateService.Result == null)
        {
            MessageBox.Show("The result are not found.", "Missing calculation");
            return;
        }    

        try
        {
            var saveFileDialog = new SaveFileDialog()
            {
                Filter = "PDF (*.pdf)|*.pdf*",
                FileName = _stateService.GetFileName(),
                FilterIndex = 1,
                DefaultExt = "pdf",
                AddExtension = true,
                RestoreDirectory = true,
                InitialDirectory = Path.GetDirectoryName(_stateService.SavedFilePath)
            };

            if (saveFileDialog.ShowDialog() == true)
            {
                // The wait cursor covers the synchronous PDF build, and the catch block resets it
                // if that build throws.
                Mouse.OverrideCursor = Cursors.Wait;
                var documentationService = new Services.PDFDocumentationService();

                var documentationInput = documentationService.GetDocumentation(saveFileDialog.FileName, Model);
                var documentationGenerator = new DocumentationGenerator(documentationInput);
                documentationGenerator.CreatePDF();
                Mouse.OverrideCursor = Cursors.Arrow;
                // Tracking runs only after the PDF was written, and a null tracking service awaits
                // a completed task instead.
                await (_trackingService?.TrackPDFCreated() ?? Task.CompletedTask);
            }
            // The window closes whether the save dialog was confirmed or cancelled.
            Close();
        }
        catch (Exception ex)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            ex.ToExceptionless().Submit();
            MessageBox.Show("An error occoured", "Error Occoured");
        }
    }

    private string GetlicensTypeString()
    {
        var license = _licenseService.GetLicense() ?? throw new Exception("No license found");
        if(license == Enums.License.Pro)
        {
            return _licenseService.GetLicenseOwner();
        }
        return license.Name;
    }

    private void Save_Click(object sender, RoutedEventArgs e)
    {
        // The edited model goes into a new wall in the shared state, so the change is recorded in
        // the history and marks the model unsaved; DialogResult true lets the caller know it was
        // saved.
        var wall = _stateService.Model;
        _stateService.Model = new Models.V2.Wall(wall.Width, wall.Height, wall.StringerDistanceLeft, wall.StringerDistanceTop,
            wall.StringerDistanceRight, wall.StringerDistanceBottom, wall.Openings, wall.StringerSettings, wall.LoadCombinations,
            wall.MaxCompression, wall.XDistanceLeftAnchorage, wall.XDistanceRightAnchorage, wall.CalculateReaction, Model);
        DialogResult = true;
        Close();
    }
    private void Cancel_Click(object sender, RoutedEventArgs e) => Close();

    private void Model_PropertyChangedEvent(object sender, EventArgs e)
    {
        // Each model change records a snapshot, which is what Undo and Redo step through.
        _undoRedoService.SetStateForUndoRedo();
    }

    private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Unsubscribing during the restore keeps it from being recorded as a new snapshot, and
        // resubscribing afterwards attaches the handler to whatever Model then holds.
        Model.PropertiesChangedEvent -= Model_PropertyChangedEvent;
        _undoRedoService.Undo();
        Model.PropertiesChangedEvent += Model_PropertyChangedEvent;
        // The rebind makes the controls show the restored settings.
        ResetBinding();
    }

    private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        Model.PropertiesChangedEvent -= Model_PropertyChangedEvent;
        _undoRedoService.Redo();
        Model.PropertiesChangedEvent += Model_PropertyChangedEvent;
        ResetBinding();
    }

    public event PropertyChangedEventHandler PropertyChanged;
    private void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    Models.V2.DocumentationSettings IUndoRedoable<Models.V2.DocumentationSettings>.GetUndoRedoModel() => Model;
    /// <summary>
    /// The undo service uses this to install a restored snapshot, which replaces Model without
    /// touching the bindings.
    /// </summary>
    void IUndoRedoable<Models.V2.DocumentationSettings>.SetUndoRedoModel(Models.V2.DocumentationSettings model) => Model = model;
}
