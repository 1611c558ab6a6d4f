/*
 * Holds a color as six upper-case hex digits in a text box. Each edit is parsed into Color. Text
 * that fails to parse is replaced by a fallback color, which is written back into the box.
 * SetColor and UpdateColor work the other way, formatting Color as six hex digits.
 */
using System;

namespace AviUtlExedit_ConstChanger
{
	public class ColorTextBox : System.Windows.Forms.TextBox
	{
		uint Color;

		/// <summary>
		/// Parses hexadecimal, returning -1 for empty text and -2 for invalid text, a minus sign
		/// included; other exceptions are logged and rethrown.
		/// </summary>
		int HexToInt32( string str )
		{
			if( str.Length <= 0 )
				return -1;
			try
			{
				return Convert.ToInt32( str, 16 );
			}
			catch( FormatException )
			{
			}
			catch( ArgumentException )
			{
			}
			catch( Exception e )
			{
				Console.WriteLine( e.Message );
				throw;
			}
			return -2;
		}
		//テキストボックスから色を取得
		bool GetTextboxColor( string tb, out int color )
		{
			color = HexToInt32( tb );
			if( color >= 0 )
				return true;
			if( color == -1 )
				color = 0;
			else
				color = 0xffffff;
			return false;
		}
		/// <summary>
		/// Empty text falls back to 0 and is rewritten as "000000", and an entry such as "G"
		/// becomes "FFFFFF". The rewrite fires this handler again, and that second pass parses
		/// cleanly and stops.
		/// </summary>
		void OnTextChanged( object sender, EventArgs e )
		{
			int color;
			bool b = GetTextboxColor( Text, out color );
			Color = (uint)color;
			if( !b )
				UpdateColor();
		}
		public void SetColor( uint color )
		{
			Color = color;
			UpdateColor();
		}
		public uint GetColor()
		{
			return Color;
		}
		public void UpdateColor()
		{
			Text = Color.ToString( "X6" );
		}

		public ColorTextBox()
		{
			TextChanged += new System.EventHandler( this.OnTextChanged );
			MaxLength = 6;
			CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
		}
	}
}
