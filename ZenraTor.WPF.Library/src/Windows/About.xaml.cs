using System.Windows.Media;

namespace ZenraTor.WPF.Library.Windows;

/// <summary>
/// About dialog: the program's logo, its version, the user's licence and, when given, extra
/// content below them.
/// </summary>
public partial class About : Window
{
	public About(ImageSource logo, string version, string licenceName, object? extra)
	{
		InitializeComponent();
		LogoImage.Source = logo;
		VersionTextBlock.Text = "Version: " + version;
		LicenceTextBlock.Text = "Licence: " + licenceName;
		ExtraContent.Content = extra;
	}

	private void Close_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
