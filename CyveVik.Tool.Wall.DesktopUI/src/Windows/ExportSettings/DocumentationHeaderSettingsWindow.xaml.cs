/*
 * Code-behind for a modal dialog that edits a DocumentationSettings header in place. The nine text
 * boxes bind two-way to Model's header fields, and the image button binds to ImageSource, which
 * wraps Model.HeaderImage. Every PropertiesChangedEvent from Model records a snapshot through the
 * undo/redo service. Undo and redo detach that handler while they restore a snapshot, then
 * ResetBinding pushes the restored values back into the controls. The caller reads the outcome
 * from DialogResult.
 */
using CyveVik.Tool.Wall.DesktopUI.Extensions;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.Properties;
using CyveVik.Tool.Wall.DesktopUI.Services;
using CyveVik.Tool.Wall.DesktopUI.Services.UndoRedo;
using CyveVik.Tool.Wall.DesktopUI.Windows.ExportSettings;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CyveVik.Tool.Wall.DesktopUI.Windows.ExportSettings
{
    /// <summary>
    /// Interaction logic for DocumentationHeaderSettingsWindow.xaml
    /// </summary>
    public partial class DocumentationHeaderSettingsWindow : Window, INotifyPropertyChanged, IUndoRedoable<DocumentationSettings>
    {
        /// <summary>
        /// Built with this window as its IUndoRedoable, so the service reads and writes state only
        /// through GetUndoRedoModel and SetUndoRedoModel below.
        /// </summary>
        private readonly UndoRedoService<DocumentationHeaderSettingsWindow, DocumentationSettings> _undoRedoService;
        private readonly StateService _stateService = StateService.GetInstance();
        public DocumentationHeaderSettingsWindow(DocumentationSettings model)
        {
            Model = model;
            _undoRedoService = new UndoRedoService<DocumentationHeaderSettingsWindow, DocumentationSettings>(this);
            // The first snapshot is taken before subscribing, so the untouched model is the base
            // state that later edits are recorded after.
            _undoRedoService.SetStateForUndoRedo();
            Model.PropertiesChangedEvent += Model_PropertyChangedEvent;
            // Runs after Model is set, because the XAML DataContext is this window and the
            // bindings resolve Model.* when the components load.
            InitializeComponent();
            // The marker shown over a set image, telling that a click removes it.
            DeleteImage.Source = Properties.Resources.DeleteButton.ConvertToImageSource();
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        public DocumentationSettings Model { get; set; }
        /// <summary>
        /// This getter has a side effect: each read shows the delete marker when an image exists,
        /// or hides it and falls back to the AddImage resource. Hidden keeps the marker's layout
        /// space. The getter touches DeleteImage, so it only works after InitializeComponent.
        /// </summary>
        public System.Windows.Media.ImageSource? ImageSource
        {
            get
            {
                var imgsrc = Image.ConvertToImageSource();
                if (imgsrc is not null)
                {
                    DeleteImage.Visibility = Visibility.Visible;
                    return imgsrc;
                }
                DeleteImage.Visibility = Visibility.Hidden;
                return Properties.Resources.AddImage.ConvertToImageSource();
            }
        }
        /// <summary>
        /// The setter raises ImageSource rather than Image, because the XAML binds to ImageSource
        /// only.
        /// </summary>
        private System.Drawing.Bitmap? Image
        {
            get { return Model.HeaderImage; }
            set
            {
                Model.HeaderImage = value;
                OnPropertyChanged(nameof(ImageSource));
            }
        }
        /// <summary>
        /// Forces every text box and the header image to reread from Model after code changes it
        /// directly. The Model property raises no change notification, so a swapped or bulk-edited
        /// Model would otherwise leave stale text on screen. UpdateTarget re-evaluates the full
        /// path from the DataContext.
        /// </summary>
        private void ResetBinding()
        {
            // Get the binding expression
            var bindingExpression = HeaderTopLeftBox.GetBindingExpression(TextBox.TextProperty);
            var bindingExpression2 = HeaderTopCenterBox.GetBindingExpression(TextBox.TextProperty);
            var bindingExpression3 = HeaderTopRightBox.GetBindingExpression(TextBox.TextProperty);
            var bindingExpression4 = HeaderMiddleLeftBox.GetBindingExpression(TextBox.TextProperty);
            var bindingExpression5 = HeaderMiddleCenterBox.GetBindingExpression(TextBox.TextProperty);
            var bindingExpression6 = HeaderMiddleRightBox.GetBindingExpression(TextBox.TextProperty);
            var bindingExpression7 = HeaderBottomLeftBox.GetBindingExpression(TextBox.TextProperty);
            var bindingExpression8 = HeaderBottomCenterBox.GetBindingExpression(TextBox.TextProperty);
            var bindingExpression9 = HeaderBottomRightBox.GetBindingExpression(TextBox.TextProperty);
            bindingExpression.UpdateTarget();
            bindingExpression2.UpdateTarget();
            bindingExpression3.UpdateTarget();
            bindingExpression4.UpdateTarget();
            bindingExpression5.UpdateTarget();
            bindingExpression6.UpdateTarget();
            bindingExpression7.UpdateTarget();
            bindingExpression8.UpdateTarget();
            bindingExpression9.UpdateTarget();
            OnPropertyChanged(nameof(ImageSource));
            var imageBindingExpression = DocumentationHeaderSettingsWindowImageSource.GetBindingExpression(System.Windows.Controls.Image.SourceProperty);
            imageBindingExpression.UpdateTarget();
        }
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is set before Close so that ShowDialog returns true to the caller.
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult stays unset, so ShowDialog returns false. Escape reaches this button
            // too, through IsCancel in the XAML.
            Close();
        }
        /// <summary>
        /// One button toggles between two actions: with no image it opens a file picker, and with
        /// an image present it removes it.
        /// </summary>
        private void AddImageButton_Click(object sender, RoutedEventArgs e)
        {
            if (Image is null)
            {
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog()
                {
                    Filter = "Image files (*.jpg, *.jpeg, *.jpe, *.jfif, *.png) | *.jpg; *.jpeg; *.jpe; *.jfif; *.png",
                };
                if (openFileDialog.ShowDialog() == true)
                {
                    try
                    {
                        // Reading throws on unreadable or unsupported files. The catch shows a
                        // message and leaves Image unchanged. The image is read from the file's
                        // bytes, so the file is not held locked while the image lives.
                        var img = System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(openFileDialog.FileName)));
                        // The as-cast yields null for a non-Bitmap image, which leaves the header
                        // without an image.
                        Image = img as Bitmap;
                    }
                    catch
                    {
                        MessageBox.Show("Unable to open image");
                    }
                }
            }
            else
            {
                Image = null;
            }
        }
        private void OnPropertyChanged([CallerMemberName] string? propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        private void SaveAsDefault_Click(object sender, RoutedEventArgs e)
        {
            // The image is stored as JSON through JsonService, while the nine text fields are
            // copied as they are. Save persists the user settings.
            Properties.Settings.Default.PDFHeaderImage = JsonService.ConvertToJson(Model.HeaderImage);
            Properties.Settings.Default.PDFHeaderTopLeft = Model.HeaderTopLeft;
            Properties.Settings.Default.PDFHeaderBottomCenter = Model.HeaderBottomCenter;
            Properties.Settings.Default.PDFHeaderBottomLeft = Model.HeaderBottomLeft;
            Properties.Settings.Default.PDFHeaderBottomRight = Model.HeaderBottomRight;
            Properties.Settings.Default.PDFHeaderMiddleCenter = Model.HeaderMiddleCenter;
            Properties.Settings.Default.PDFHeaderMiddleLeft = Model.HeaderMiddleLeft;
            Properties.Settings.Default.PDFHeaderMiddleRight = Model.HeaderMiddleRight;
            Properties.Settings.Default.PDFHeaderTopCenter = Model.HeaderTopCenter;
            Properties.Settings.Default.PDFHeaderTopRight = Model.HeaderTopRight;
            Properties.Settings.Default.Save();
            MessageBox.Show("The page header has been saved to default");
        }

        private void Default_Click(object sender, RoutedEventArgs e)
        {
            // The fields are copied onto the existing Model instead of replacing it, so the event
            // subscription and undo history stay attached. The assignments go through Model's
            // setters, so any change events they raise are recorded as edits.
            var defaultSetting = DocumentationSettingsService.GetDefaultDocumentationSettings();
            Model.HeaderImage = defaultSetting.HeaderImage;
            Model.HeaderTopLeft = defaultSetting.HeaderTopLeft;
            Model.HeaderBottomCenter = defaultSetting.HeaderBottomCenter;
            Model.HeaderBottomLeft = defaultSetting.HeaderBottomLeft;
            Model.HeaderBottomRight = defaultSetting.HeaderBottomRight;
            Model.HeaderMiddleCenter = defaultSetting.HeaderMiddleCenter;
            Model.HeaderMiddleLeft = defaultSetting.HeaderMiddleLeft;
            Model.HeaderMiddleRight = defaultSetting.HeaderMiddleRight;
            Model.HeaderTopCenter = defaultSetting.HeaderTopCenter;
            Model.HeaderTopRight = defaultSetting.HeaderTopRight;
            ResetBinding();
        }

        /// <summary>
        /// With UpdateSourceTrigger=PropertyChanged, every keystroke writes to Model, so each
        /// change can become its own undo step.
        /// </summary>
        private void Model_PropertyChangedEvent(object? sender, EventArgs e)
        {
            _undoRedoService.SetStateForUndoRedo();
        }
        private void CommandBinding_Undo(object sender, ExecutedRoutedEventArgs e)
        {
            // The handler is detached so that restoring a snapshot is not recorded as a new edit.
            // If the service swaps Model through SetUndoRedoModel, the -= hits the old instance
            // and the += hits the new one, so this order keeps the handler on whichever object is
            // current.
            Model.PropertiesChangedEvent -= Model_PropertyChangedEvent;
            _undoRedoService.Undo();
            Model.PropertiesChangedEvent += Model_PropertyChangedEvent;
            ResetBinding();
        }

        private void CommandBinding_Redo(object sender, ExecutedRoutedEventArgs e)
        {
            Model.PropertiesChangedEvent -= Model_PropertyChangedEvent;
            _undoRedoService.Redo();
            Model.PropertiesChangedEvent += Model_PropertyChangedEvent;
            ResetBinding();
        }

        DocumentationSettings IUndoRedoable<DocumentationSettings>.GetUndoRedoModel() => Model;

        void IUndoRedoable<DocumentationSettings>.SetUndoRedoModel(DocumentationSettings model)
        {
            // Replaces the instance rather than copying fields, which is why ResetBinding must
            // follow.
            Model = model;
            ResetBinding(); 
        }
    }
}
