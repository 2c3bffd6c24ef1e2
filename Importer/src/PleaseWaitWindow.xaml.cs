using System.Windows;

namespace Importer
{
	/// <summary>
	/// Shown while the chosen file is checked.
	/// </summary>
	public partial class PleaseWaitWindow : Window
	{
		public PleaseWaitWindow()
		{
			InitializeComponent();
		}
	}
}
