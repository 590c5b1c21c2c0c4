/*
 * A text field paired with a unit label and an on/off flag. All three are dependency properties so
 * the XAML can bind and style them, and the class only forwards to them.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenraTor.WPF.Library.UserControls;

/// <summary>
/// Interaction logic for DeactivatableTextBoxWithUnit.xaml
/// </summary>
public partial class DeactivatableTextBoxWithUnit : UserControl
{
    /// <summary>
    /// ValueText and UnitText both default to null, so neither shows anything until it is set.
    /// </summary>
    public static readonly DependencyProperty ValueTextProperty = DependencyProperty.Register(
        "ValueText", typeof(string), typeof(DeactivatableTextBoxWithUnit),
        new UIPropertyMetadata(null));

    public static readonly DependencyProperty UnitTextProperty = DependencyProperty.Register(
        "UnitText", typeof(string), typeof(DeactivatableTextBoxWithUnit),
        new UIPropertyMetadata(null));

    public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
        "IsActive", typeof(bool), typeof(DeactivatableTextBoxWithUnit),
        new UIPropertyMetadata(false));

    public DeactivatableTextBoxWithUnit()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// These wrappers only call GetValue and SetValue. Bindings set the dependency property
    /// directly and skip them, so logic added here would not run.
    /// </summary>
    public string ValueText
    {
        get { return (string)GetValue(ValueTextProperty); }
        set { SetValue(ValueTextProperty, value); }
    }

    public string UnitText
    {
        get { return (string)GetValue(UnitTextProperty); }
        set { SetValue(UnitTextProperty, value); }
    }

    public bool IsActive
    {
        get { return (bool)GetValue(IsActiveProperty); }
        set { SetValue(IsActiveProperty, value); }
    }
}
