/*
 * A tooltip body built from an optional title and an optional text, each shown only when given.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenraTor.WPF.Library.UserControls.ToolTip;

/// <summary>
/// Interaction logic for SimpleToolTip.xaml
/// </summary>
public partial class SimpleToolTip : UserControl
{
    public SimpleToolTip(string title, string text)
    {
        this.InitializeComponent();
        // A null or empty part is collapsed rather than left blank, so it takes no space in the
        // layout.
        if (string.IsNullOrEmpty(title))
        {
            Title.Visibility = Visibility.Collapsed;
        }
        else
        {
            Title.Text = title;
        }

        if (string.IsNullOrEmpty(text))
        {
            TheTextTextBlock.Visibility = Visibility.Collapsed;
        }
        else
        {
            this.TheTextTextBlock.Text = text;
        }
    }
}
