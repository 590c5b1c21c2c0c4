/*
 * Lets the user edit stringer settings in a modal dialog. The constructor turns the stored SI
 * distances into values in the current axis unit and fills the coordinates control, and after
 * Save, GetStringerSettings converts every value back to SI. The window binds to itself and its
 * properties don't notify changes, so they are set before InitializeComponent to be seen by the
 * first binding pass.
 */
using System.Linq;
using System.Windows;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.ViewModels;
using CyveVik.Tool.Wall.DesktopUI.Services;
using PolyUnits.Library;
using PolyUnits.Library.Units;

namespace CyveVik.Tool.Wall.DesktopUI.Windows.StringerSettings
{
    /// <summary>
    /// Interaction logic for StringerSettingsWindow.xaml
    /// </summary>
    public partial class StringerSettingsWindow : Window
    {
        public StringerSettingsWindow(Models.V2.StringerSettings stringerSettings, Models.V2.Wall wall)
        {
            XOpening = stringerSettings.XOpening;
            YOpening = stringerSettings.YOpening;
            XDistance = UnitService.AxesConverter.CreateValueWithUnit(stringerSettings.XDistance);
            YDistance = UnitService.AxesConverter.CreateValueWithUnit(stringerSettings.YDistance);
            InitializeComponent();
            StringersCoordinates.SetStringerCoordinates(stringerSettings, wall);
        }

        #region Properties
        public bool XOpening { get; set; }
        public bool YOpening { get; set; }
        public ValueWithUnit<Length> XDistance { get; set; }
        public ValueWithUnit<Length> YDistance { get; set; }
        #endregion

        public string AxesUnit
        {
            get
            {
                // Falls back to an empty string when no display unit is set, so the label stays
                // blank.
                return UnitService.AxesConverter.DisplayUnit ?? "";
            }
        }

        internal Models.V2.StringerSettings GetStringerSettings()
        {
            // Coordinates come from the control's lists, each turned back into SI, so entries in
            // any display unit end up stored alike.
            return new Models.V2.StringerSettings()
            {
                UserXValues = StringersCoordinates.UserXValues.Select(item => item.DataPoint.GetSIValue()).ToList(),
                UserYValues = StringersCoordinates.UserYValues.Select(item => item.DataPoint.GetSIValue()).ToList(),
                XOpening = XOpening,
                YOpening = YOpening,
                XDistance = XDistance.GetSIValue(),
                YDistance = YDistance.GetSIValue()
            };
        }

        /// <summary>
        /// Leaving DialogResult unset makes ShowDialog return false.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true makes ShowDialog return true, the signal to read
            // GetStringerSettings.
            DialogResult = true;
            Close();
        }
    }
}
