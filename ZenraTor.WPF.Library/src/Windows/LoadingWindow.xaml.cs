namespace ZenraTor.WPF.Library.Windows;

/// <summary>
/// Borderless window showing a message and a running progress bar while the caller starts up;
/// the caller shows and closes it.
/// </summary>
public partial class LoadingWindow : Window
{
	public LoadingWindow(string message)
	{
		InitializeComponent();
		MessageTextBlock.Text = message;
	}
}
