/*
 * Builds a row of one label followed by n text boxes of any TextBoxBase type on a form, and lets
 * one handler receive every box's text changes. Each box stores its column index in Tag and
 * selects all its text on focus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AviUtlExedit_ConstChanger
{
	public class LTextBoxs<TextBox> where TextBox : TextBoxBase, new()
	{
		Form Owner;
		Label Title;
		public TextBox[] Box;

		TextBox CreateTextBox( int x, int y, int i )
		{
			TextBox box = new TextBox();
			Point p = new Point( x, y - 4 );
			// Box i starts at x + 112 + 64·i, so box 1 sits at x + 176, and every box sits 4
			// pixels above the label's top.
			p.X += Setting.TextLabelSize.Width + ( Setting.TextBoxSize.Width + Setting.WindowMargin ) * i;
			box.Location = p;
			box.Size = Setting.TextBoxSize;
			box.ImeMode = ImeMode.Off;
			box.GotFocus += new EventHandler( ( object sender, EventArgs e ) =>
			{
				box.SelectAll();
			} );
			box.Tag = i;
			Owner.Controls.Add( box );
			return box;
		}
		public void SetTextChangeEventHandler( EventHandler eh )
		{
			int n = Box.Length;
			for( int i = 0; i < n; i++ )
				Box[i].TextChanged += eh;
		}

		public LTextBoxs( Form Owner, string Title, int x, int y, int n )
		{
			this.Owner = Owner;
			Label label = new Label();
			label.Text = Title;
			label.Location = new Point( x, y );
			label.Size = Setting.TextLabelSize;
			this.Title = label;
			Owner.Controls.Add( label );
			Box = new TextBox[n];
			for( int i = 0; i < n; i++ )
			{
				Box[i] = CreateTextBox( x, y, i );
			}
		}
	}
}
