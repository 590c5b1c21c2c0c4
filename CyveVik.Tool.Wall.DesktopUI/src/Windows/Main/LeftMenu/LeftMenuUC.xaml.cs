/*
 * Hosts the wall panels and collapses their edits into one PropertiesChangedEvent, always sent
 * with this control as the sender. The load-combination selector drives the four load panels. On a
 * user selection change, SetUpCombination pushes the selected view model into those panels, and
 * then SelectedChangedEvent is raised. SetWall fills the geometry, openings and combination panels
 * from one wall and then pushes the selection again.
 */
using CyveVik.Tool.Wall.DesktopUI.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using WallModel = CyveVik.Tool.Wall.DesktopUI.Models.V2.Wall;
using CyveVik.Tool.Wall.DesktopUI.Services;

namespace CyveVik.Tool.Wall.DesktopUI.Windows.Main.LeftMenu
{
    /// <summary>
    /// Interaction logic for LeftMenuUC.xaml
    /// </summary>
    public partial class LeftMenuUC : UserControl
    {

        public WallModel? Model { get; set; }

        public event EventHandler<EventArgs>? PropertiesChangedEvent;
        public event EventHandler<EventArgs>? SelectedChangedEvent;

        public LeftMenuUC()
        {
            InitializeComponent();
            // Gives the load panels the selector's selection as it stands at construction, before
            // any wall has been assigned.
            SetUpCombination();

            WallGeometryView.PropertiesChangedEvent += this._PropertiesChangedEvent;

            OpeningView.PropertiesChangedEvent += this._PropertiesChangedEvent;

            UniformLoadView.PropertiesChangedEvent += this._PropertiesChangedEvent;

            PointLoadView.PropertiesChangedEvent += this._PropertiesChangedEvent;

            // A selection change takes a separate path from an edit, because the load panels must
            // be rebound before listeners are told.
            LoadCombinationView.SelectedChangedEvent += LoadCombination_SelectedChangedEvent;
            LoadCombinationView.PropertiesChangedEvent += this._PropertiesChangedEvent;

            StringerFxLoadView.PropertiesChangedEvent += this._PropertiesChangedEvent;

            StringerFyLoadView.PropertiesChangedEvent += this._PropertiesChangedEvent;
        }

        /// <summary>
        /// The order matters: the combinations are loaded before SetUpCombination, so the load
        /// panels receive a view model from the new list rather than the previous wall's.
        /// </summary>
        internal void SetWall(WallModel wall)
        {
            this.Model = wall;
            this.WallGeometryView.SetWallGeometry(wall);
            this.OpeningView.SetOpenings(wall.Openings, wall);

            this.LoadCombinationView.SetLoadCombinations(wall.LoadCombinations, wall);

            this.SetUpCombination();

        }

        /// <summary>
        /// Only these four panels have advanced options, so the combination and stringer panels are
        /// left unchanged.
        /// </summary>
        internal void ShowAdvancedOptions()
        {
            this.OpeningView.ShowAdvancedOptions();
            this.PointLoadView.ShowAdvancedOptions();
            this.UniformLoadView.ShowAdvancedOptions();
            this.WallGeometryView.ShowAdvancedOptions();
        }

        internal void HideAdvancedOptions()
        {
            this.OpeningView.HideAdvancedOptions();
            this.PointLoadView.HideAdvancedOptions();
            this.UniformLoadView.HideAdvancedOptions();
            this.WallGeometryView.HideAdvancedOptions();
        }

        /// <summary>
        /// The originating panel's sender is replaced with this control, so subscribers cannot tell
        /// which panel changed.
        /// </summary>
        private void _PropertiesChangedEvent(object? sender, EventArgs e)
        {
            this.PropertiesChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        private void LoadCombination_SelectedChangedEvent(object? sender, EventArgs e)
        {
            // The panels are rebound first so that SelectedChangedEvent listeners already see the
            // new combination.
            this.SetUpCombination();
            this.SelectedChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// All four panels receive the same view model instance, so they all edit one selected
        /// combination.
        /// </summary>
        private void SetUpCombination()
        {
            this.UniformLoadView.SetLoadCombination(this.LoadCombinationView.SelectedLoadCombination!);
            this.PointLoadView.SetLoadCombination(this.LoadCombinationView.SelectedLoadCombination!);
            this.StringerFxLoadView.SetLoadCombination(this.LoadCombinationView.SelectedLoadCombination!);
            this.StringerFyLoadView.SetLoadCombination(this.LoadCombinationView.SelectedLoadCombination!);
        }
    }
}
