using System.Windows;
using System.Windows.Input;
using BelveNex.Plugins.Dissection.Shelob;

namespace BelveNex.Plugins.Dissection.UI.Windows
{
	/// <summary>
	/// Interaction logic for SelectionInfoWindow.xaml
	/// </summary>
	public partial class SelectionInfoWindow
	{
		public SelectionInfoWindow()
		{
			InitializeComponent();
			Loaded += SelectionWindow_Loaded;
		}

		private void SelectionWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// move the info window to the lower right (hard coded for now)
			Top = SystemParameters.WorkArea.Bottom - Height;
			Left = SystemParameters.WorkArea.Right - Width;
		}

		public void SetSelection(IHtmlElement element)
		{
			DataContext = element;
		}

		private void Window_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			// Moves the window to the opposite side when the pointer comes over it, so it never
			// blocks what is being picked.
			if (Left > SystemParameters.WorkArea.Left) Left = SystemParameters.WorkArea.Left;
			else Left = SystemParameters.WorkArea.Right - Width;
		}
	}
}
