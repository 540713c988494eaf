/*
 * A dialog with one fieldModRow per field name that, on Apply, edits the given MSHTML document.
 * For each row it can remove every bold marker for that field name, paste a new marker at the
 * current selection, or do both, in that order. Cancel closes the dialog without touching the
 * document.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using mshtml;
namespace LorriTo.REST.NotificationManagement
{
	/// <summary>
	/// Interaction logic for FieldPicker.xaml
	/// </summary>
	public partial class FieldPicker : Window
	{
		public FieldPicker(IHTMLDocument2 in_doc, System.Collections.Generic.List<string> fields)
		{
			InitializeComponent();
			foreach (string field in fields)
			{
				fieldPanel.Children.Add(new fieldModRow(field));
			}
			this.doc = in_doc;
		}

		public mshtml.IHTMLDocument2 doc
		{
			get;
			set;
		}

		private void apply_Click(object sender, RoutedEventArgs e)
		{
			foreach (fieldModRow row in fieldPanel.Children)
			{
				if (row.removeAll)
				{
					// The match is plain text on the body's serialized HTML, so only markers
					// serialized in exactly this bold, entity-escaped form are removed.
					doc.body.innerHTML = doc.body.innerHTML.Replace("<B>&nbsp;&lt;DWFIELD&gt;" + row.fieldName + "&lt;/DWFIELD&gt;&nbsp;</B>", "&nbsp");
				}
				if (row.addHere)
				{
					IHTMLTxtRange t = doc.selection.createRange();
					t.pasteHTML("<B>&nbsp&ltDWFIELD&gt" + row.fieldName + "&lt/DWFIELD&gt&nbsp</B>");
				}
			}
			this.Close();
		}

		private void cancel_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
	}
}
