using System.Windows;
using System.Windows.Controls;
using CGLibs.Serialization;

namespace LorriTo.REST.NotificationManagement
{
	/// <summary>
	/// Interaction logic for fieldModRow.xaml
	/// </summary>
	public partial class fieldModRow : UserControl
	{
		/// <summary>
		/// FieldPicker.apply_Click reads these flags. Both start false, so a row does nothing
		/// unless the user sets one.
		/// </summary>
		public fieldModRow(string field)
		{
			InitializeComponent();
			removeAll = false;
			addHere = false;
			fieldName = field;
			// Set last: the view reads these properties when bound, and they raise no change notice.
			this.DataContext = this;
		}

		public bool removeAll { get; set; }
		public bool addHere { get; set; }
		public string fieldName { get; set; }
	}
}
