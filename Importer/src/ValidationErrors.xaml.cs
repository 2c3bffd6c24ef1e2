/*
 * A window that shows a list of validation error strings through the bindable ErrorLog property.
 * Close shuts the window. Export asks for a target file, writes the errors there as an
 * XML-serialized string array and confirms with a message box.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Windows;

namespace Importer
{
	public partial class ValidationErrors : Window
	{
		/// <summary>
		/// The default value is one list object held in the metadata, so every window whose
		/// ErrorLog is never set shares that same empty list.
		/// </summary>
		private static readonly DependencyProperty ErrorLogProperty = DependencyProperty.Register("ErrorLog", typeof(IList<string>), typeof(ValidationErrors), new PropertyMetadata(new List<string>()));  

		public ValidationErrors()
		{
			InitializeComponent();
		}

		public IList<string> ErrorLog
		{
			get { return ((IList<string>) GetValue(ErrorLogProperty)); }
			set { SetValue(ErrorLogProperty, value); }
		}

		private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void ExportButton_Click(object sender, RoutedEventArgs e)
		{
			var serializer = new XmlSerializer(typeof(string[]));
			var saveFileDialog = new SaveFileDialog
			                     	{
			                     		Title = "Save Error Log",
			                     		Filter = "XML Document (*.xml)|*.xml"
			                     	};

			var doSave = false;

			// doSave becomes true only when the user confirms a file name. Cancelling leaves it
			// false, and nothing is written.
			saveFileDialog.FileOk += (s, o) => doSave = true;
			saveFileDialog.ShowDialog();
			if (!doSave) return;

			using (	var fileStream = saveFileDialog.OpenFile() )
			{
				// ToArray copies the list into the string[] the serializer was built for, and
				// XmlSerializer writes it as an ArrayOfString element with one string child per
				// error.
				serializer.Serialize(fileStream, ErrorLog.ToArray());
				MessageBox.Show("Error log sucessfully exported.");
			}
		}
	}
}
