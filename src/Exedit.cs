/*
 * Models the timeline colors and sizes of an editing module and the form controls that edit them,
 * plus a byte-level editor for the module file. File loads the whole file into memory, finds a
 * version string by pattern search, and reads or writes bytes, integers and doubles at given
 * offsets. Config holds the values, and Address mirrors its layout with uint fields. The Form_
 * classes bind values to labelled text boxes and report each handled edit through
 * Owner.UpdateForm. Boxes show colors as 0xRRGGBB, and ABGRToRGB swaps the red and blue bytes for
 * fields kept in the other order.
 */
using System;
using System.Windows.Forms;

namespace AviUtlExedit_ConstChanger
{
	public class RGBColor
	{
		public byte R { get; set; }
		public byte G { get; set; }
		public byte B { get; set; }

		public RGBColor()
		{
			this.R = 0;
			this.G = 0;
			this.B = 0;
		}
		public RGBColor( byte r, byte g, byte b )
		{
			this.R = r;
			this.G = g;
			this.B = b;
		}
		/// <summary>
		/// Packs the channels as 0xRRGGBB, so R=0x12, G=0x34 and B=0x56 give 0x123456.
		/// </summary>
		public uint GetRGB()
		{
			return (uint)R << 16 | (uint)G << 8 | (uint)B;
		}
		/// <summary>
		/// Each byte cast keeps only the low eight bits of the shifted value, so anything above bit
		/// 23 is dropped.
		/// </summary>
		public void SetRGB( uint rgb )
		{
			R = (byte)(rgb >> 16);
			G = (byte)(rgb >> 8);
			B = (byte)(rgb >> 00);
		}
		/// <summary>
		/// Indices 0, 1 and 2 map to R, G and B, the same order RGBColorAddress uses.
		/// </summary>
		public byte this[int index]
		{
			get
			{
				switch( index )
				{
				case 0: return R;
				case 1: return G;
				case 2: return B;
				default:
					throw new IndexOutOfRangeException();
				}
			}
			set
			{
				switch( index )
				{
				case 0: R = value; break;
				case 1: G = value; break;
				case 2: B = value; break;
				default:
					throw new IndexOutOfRangeException();
				}
			}
		}
		public int Length { get { return 3; } }
	}
	public struct RGBColorAddress
	{
		public uint R;
		public uint G;
		public uint B;

		public uint this[int index]
		{
			get
			{
				switch( index )
				{
				case 0: return R;
				case 1: return G;
				case 2: return B;
				default:
					throw new IndexOutOfRangeException();
				}
			}
			set
			{
				switch( index )
				{
				case 0: R = value; break;
				case 1: G = value; break;
				case 2: B = value; break;
				default:
					throw new IndexOutOfRangeException();
				}
			}
		}
		public int Length { get { return 3; } }
	}
	public class BorderColor
	{
		public uint Border;
		public uint Center;

		public BorderColor()
		{
			Border = 0;
			Center = 0;
		}
		public uint this[int index]
		{
			get
			{
				switch( index )
				{
				case 0: return Border;
				case 1: return Center;
				default:
					throw new IndexOutOfRangeException();
				}
			}
			set
			{
				switch( index )
				{
				case 0: Border = value; break;
				case 1: Center = value; break;
				default:
					throw new IndexOutOfRangeException();
				}
			}
		}
		public int Length { get { return 2; } }
	}
	public struct BorderColorAddress
	{
		public uint Border;
		public uint Center;

		public uint this[int index]
		{
			get
			{
				switch( index )
				{
				case 0: return Border;
				case 1: return Center;
				default:
					throw new IndexOutOfRangeException();
				}
			}
			set
			{
				switch( index )
				{
				case 0: Border = value; break;
				case 1: Center = value; break;
				default:
					throw new IndexOutOfRangeException();
				}
			}
		}
		public int Length { get { return 2; } }
	}

	public class Exedit
	{
		/// <summary>
		/// Finds the first match of pat in str, Horspool style, and returns its start index, or -1.
		/// The skip table gives each byte's distance from the pattern end at its last occurrence.
		/// Bytes absent from the pattern get the full pattern length. Comparison runs right to left
		/// from i, and after a mismatch i advances by the skip of the text byte where comparison
		/// stopped. For "abc", a=2, b=1, c=0 and every other byte is 3.
		/// </summary>
		static int SearchBM( byte[] str, byte[] pat )
		{
			int i, j;
			int s_len = str.Length;
			int p_len = pat.Length;
			int[] skip = new int[256];

			for( i = 0; i < 256; i++ )
			{
				skip[i] = p_len;
			}
			for( i = 0; i < p_len; i++ )
			{
				// Later occurrences overwrite earlier ones, so for pattern "abca" byte 'a' ends at
				// 0, 'b' at 2 and 'c' at 1.
				skip[pat[i]] = p_len - i - 1;
			}
			for( i = p_len - 1; i < s_len; )
			{
				int j0 = i;
				for( j = p_len - 1; str[i] == pat[j]; j--, i-- )
				{
					if( j == 0 )
					{
						return i;
					}
				}
				i += skip[str[i]];
				// The last pattern byte has skip 0, and a partial match has already moved i
				// backwards, so the jump can land at or behind the window's old end j0. Forcing i
				// to j0+1 keeps the search moving forward.
				if( i <= j0 )
				{
					i = j0 + 1;
				}
			}
			return -1;
		}
		/// <summary>
		/// Parses decimal text. Empty text gives -1 and non-numeric text gives -2, and callers
		/// treat both like any other negative result.
		/// </summary>
		static int ToInt( string str )
		{
			if( str.Length <= 0 )
				return -1;
			try
			{
				return Convert.ToInt32( str );
			}
			catch( System.FormatException )
			{
			}
			return -2;
		}
		/// <summary>
		/// Empty and non-numeric text both give NaN, so a caller sees only that parsing failed, not
		/// why.
		/// </summary>
		static double ToDouble( string str )
		{
			if( str.Length <= 0 )
				return double.NaN;
			try
			{
				return Convert.ToDouble( str );
			}
			catch( System.FormatException )
			{
			}
			return double.NaN;
		}
		/// <summary>
		/// Swaps the low and high bytes of the 24-bit color and drops the top byte, so 0xAA112233
		/// becomes 0x00332211. Applying it twice restores the low 24 bits, which is why RGBToABGR
		/// just calls it.
		/// </summary>
		public static uint ABGRToRGB( uint color )
		{
			return ( color << 16 & 0xFF0000 ) | ( color & 0x00FF00 ) | ( color >> 16 & 0x0000FF );
		}
		public static uint RGBToABGR( uint color )
		{
			return ABGRToRGB( color );
		}

		/// <summary>
		/// Lock is index 0 and Link is index 1. Both fields start null until assigned.
		/// </summary>
		public class LayerLabelLeft
		{
			public BorderColor Lock;
			public BorderColor Link;
			public BorderColor this[int index]
			{
				get
				{
					switch( index )
					{
					case 0: return Lock;
					case 1: return Link;
					default:
						throw new IndexOutOfRangeException();
					}
				}
				set
				{
					switch( index )
					{
					case 0: Lock = value; break;
					case 1: Link = value; break;
					default:
						throw new IndexOutOfRangeException();
					}
				}
			}
		}
		public class LayerLabelClipping
		{
			public BorderColor Color;
			public uint Size;
		}
		public struct ObjectColor
		{
			public uint Left;
			public uint Right;
			public uint Point;
			public uint this[int index]
			{
				get
				{
					switch( index )
					{
					case 0: return Left;
					case 1: return Right;
					case 2: return Point;
					default:
						throw new IndexOutOfRangeException();
					}
				}
				set
				{
					switch( index )
					{
					case 0: Left = value; break;
					case 1: Right = value; break;
					case 2: Point = value; break;
					default:
						throw new IndexOutOfRangeException();
					}
				}
			}
		}
		public class ObjectNameColor
		{
			public uint Show;
			public uint Hide;

			public ObjectNameColor()
			{
				Show = 0;
				Hide = 0;
			}
			/// <summary>
			/// Reads Show then Hide from the first two entries, the same order GetList returns.
			/// </summary>
			public ObjectNameColor( uint[] list )
			{
				this[0] = list[0];
				this[1] = list[1];
			}
			public uint[] GetList()
			{
				return new uint[] { Show, Hide };
			}
			public uint this[int index]
			{
				get
				{
					switch( index )
					{
					case 0: return Show;
					case 1: return Hide;
					default:
						throw new IndexOutOfRangeException();
					}
				}
				set
				{
					switch( index )
					{
					case 0: Show = value; break;
					case 1: Hide = value; break;
					default:
						throw new IndexOutOfRangeException();
					}
				}
			}
		}
		public class ObjectClipping
		{
			public RGBColor Color;
			public int Height;

			public ObjectClipping()
			{
				Color = new RGBColor();
				Height = 0;
			}
		}

		public class BPMGridColor
		{
			public uint Measure;
			public uint Beat;

			public BPMGridColor()
			{
				Measure = 0;
				Beat = 0;
			}
			/// <summary>
			/// Reads Measure then Beat from the first two entries, mirroring GetList.
			/// </summary>
			public BPMGridColor( uint[] list )
			{
				Measure = list[0];
				Beat = list[1];
			}
			public uint[] GetList()
			{
				return new uint[] { Measure, Beat };
			}
		}



		/// <summary>
		/// Binds one unsigned number to a single labelled text box. isUpdate is false until the
		/// first SetValue, so text set while the box is built is ignored. After that, every edit
		/// calls Owner.UpdateForm, and only text that parses as a non-negative integer changes
		/// Value.
		/// </summary>
		public abstract class Form_UInt
		{
			static readonly int BoxCount = 1;

			protected AEC_Main Owner;
			protected uint Value;
			protected LTextBoxs<TextBox> Box;
			protected bool isUpdate;

			//テキストボックスから数値を取得
			uint GetTextboxNumber( TextBox tb, uint def )
			{
				// Negative results, including the -1 and -2 failure codes, return def, so empty or
				// non-numeric text leaves the previous value in place.
				int n = Exedit.ToInt( tb.Text );
				if( n >= 0 ) return (uint)n;
				return def;
			}
			void TextBox_TextChanged( object sender, EventArgs e )
			{
				if( !isUpdate ) return;
				TextBox tb = (TextBox)sender;
				Value = GetTextboxNumber( tb, Value );
				Owner.UpdateForm();
			}

			public void UpdateValue()
			{
				// Rewrites the box text from the stored value, replacing any text that did not
				// parse.
				SetValue( GetValue() );
			}
			public uint GetValue()
			{
				return Value;
			}
			public void SetValue( uint value )
			{
				// The flag is cleared while the text is written, so TextBox_TextChanged does not
				// treat this programmatic change as a user edit.
				isUpdate = false;
				Value = value;
				Box.Box[0].Text = value.ToString();
				isUpdate = true;
			}

			public Form_UInt( AEC_Main Owner, int x, int y, string title, int MaxLength = 2 )
			{
				this.Owner = Owner;

				Value = 0;
				Box = new LTextBoxs<TextBox>( Owner, title, x, y, BoxCount );
				EventHandler eh = new EventHandler( TextBox_TextChanged );
				Box.SetTextChangeEventHandler( eh );
				// Only box 0 exists because BoxCount is 1, and a MaxLength of 2 caps typed input
				// at 99.
				Box.Box[0].MaxLength = MaxLength;
				Box.Box[0].TextAlign = HorizontalAlignment.Right;
				Box.Box[0].ImeMode = ImeMode.Off;
			}
		}
		/// <summary>
		/// Multi-box form of Form_UInt. Each box's Tag holds its index, set by LTextBoxs, and
		/// selects which Value element an edit updates.
		/// </summary>
		public abstract class Form_UInts
		{
			protected AEC_Main Owner;
			protected uint[] Value;
			protected LTextBoxs<TextBox> Box;
			protected int Count;
			protected bool isUpdate;

			//テキストボックスから数値を取得
			uint GetTextboxNumber( TextBox tb, uint def )
			{
				int n = Exedit.ToInt( tb.Text );
				if( n >= 0 ) return (uint)n;
				return def;
			}
			void TextBox_TextChanged( object sender, EventArgs e )
			{
				if( !isUpdate ) return;
				TextBox tb = (TextBox)sender;

				int i = (int)tb.Tag;
				Value[i] = GetTextboxNumber( tb, Value[i] );
				Owner.UpdateForm();
			}

			public void UpdateValue()
			{
				SetValue( GetValue() );
			}
			public uint[] GetValue()
			{
				return Value;
			}
			public void SetValue( uint[] value )
			{
				// The array must hold at least Count entries, and each element goes through the
				// single-element setter.
				for( int i = 0; i < Count; i++ )
					SetValue( value[i], i );
			}
			public uint GetValue( int i )
			{
				// An out-of-range index reads element 0 instead of throwing.
				if( i < 0 || Count <= i ) i = 0;
				return Value[i];
			}
			public void SetValue( uint value, int i )
			{
				// An out-of-range index is ignored without writing anything.
				if( i < 0 || Count <= i ) return;
				isUpdate = false;
				Value[i] = value;
				Box.Box[i].Text = value.ToString();
				isUpdate = true;
			}

			public Form_UInts( AEC_Main Owner, int x, int y, string title, int BoxCount, int MaxLength = 2 )
			{
				this.Owner = Owner;

				Count = BoxCount;
				Value = new uint[BoxCount];

				Box = new LTextBoxs<TextBox>( Owner, title, x, y, BoxCount );
				EventHandler eh = new System.EventHandler( TextBox_TextChanged );
				Box.SetTextChangeEventHandler( eh );
				for( int i = 0; i < BoxCount; i++ )
				{
					Box.Box[i].MaxLength = MaxLength;
					Box.Box[i].TextAlign = HorizontalAlignment.Right;
					Box.Box[i].ImeMode = ImeMode.Off;
				}
			}
		}

		/// <summary>
		/// Binds a color object of type Type to Count ColorTextBox controls, and subclasses convert
		/// between box values and the object's fields. isUpdate has the opposite sense to
		/// Form_UInt: it is true only while SetColor writes into the boxes, and the change handler
		/// acts only while it is false.
		/// </summary>
		public abstract class Form_Colors<Type> where Type : new()
		{
			protected AEC_Main Owner;
			protected Type Color;
			protected LTextBoxs<ColorTextBox> Box;
			protected int Count;
			protected bool isUpdate;

			public abstract Type GetColor();
			/// <summary>
			/// With isUpdate true the color is also written into the boxes. With false, the object
			/// is only stored.
			/// </summary>
			public abstract void SetColor( Type Color, bool isUpdate = false );

			public void UpdateColor()
			{
				SetColor( GetColor() );
			}

			/// <summary>
			/// Each ColorTextBox adds its own TextChanged handler in its constructor, before this
			/// one is added, so the box's parsed color is already current here. UpdateColor copies
			/// the box values into Color without rewriting the boxes.
			/// </summary>
			void TextBox_TextChanged( object sender, EventArgs e )
			{
				if( !isUpdate )
				{
					UpdateColor();
					Owner.UpdateForm();
				}
			}

			public Form_Colors( AEC_Main Owner, int x, int y, string title, int BoxCount )
			{
				this.Owner = Owner;

				Count = BoxCount;
				// Type's parameterless constructor supplies the initial color object, which
				// SetColor later replaces.
				Color = new Type();
				Box = new LTextBoxs<ColorTextBox>( Owner, title, x, y, BoxCount );
				EventHandler eh = new EventHandler( TextBox_TextChanged );
				Box.SetTextChangeEventHandler( eh );
				for( int i = 0; i < BoxCount; i++ )
				{
					Box.Box[i].MaxLength = 6;
					Box.Box[i].ImeMode = ImeMode.Off;
				}
			}
		}

		public class Form_LayerLabelLeft : Form_Colors<BorderColor>
		{
			static readonly int BoxCount = 2;

			/// <summary>
			/// Converts each box's 0xRRGGBB value into the stored byte order and writes it into the
			/// current BorderColor. An object passed earlier to SetColor is therefore updated in
			/// place.
			/// </summary>
			public override BorderColor GetColor()
			{
				for( int i = 0; i < BoxCount; i++ )
					Color[i] = Exedit.RGBToABGR( Box.Box[i].GetColor() );
				return Color;
			}
			/// <summary>
			/// The reference is stored as is. With isUpdate true, the flag stays set while the
			/// boxes are rewritten so their change events are ignored, and it is cleared on every
			/// path.
			/// </summary>
			public override void SetColor( BorderColor Color, bool isUpdate = false )
			{
				this.Color = Color;
				if( isUpdate )
				{
					this.isUpdate = isUpdate;
					for( int i = 0; i < BoxCount; i++ )
						Box.Box[i].SetColor( Exedit.ABGRToRGB( Color[i] ) );
				}
				this.isUpdate = false;
			}
			public Form_LayerLabelLeft( AEC_Main Owner, int x, int y, string title )
				: base( Owner, x, y, title, BoxCount )
			{
			}
		}

		public class Form_LayerHeight : Form_UInts
		{
			/// <summary>
			/// Three boxes, indices 0 to 2, each taking up to three digits.
			/// </summary>
			static readonly int BoxCount = 3;
			static readonly int MaxLength = 3;
			public Form_LayerHeight( AEC_Main Owner, int x, int y )
				: base( Owner, x, y, Setting.Label_LayerName, BoxCount, MaxLength )
			{ }
		}
		/// <summary>
		/// Reuses the two-box Border/Center layout of Form_LayerLabelLeft under a different label.
		/// </summary>
		public class Form_LayerLink : Form_LayerLabelLeft
		{
			public Form_LayerLink( AEC_Main Owner, int x, int y )
				: base( Owner, x, y, Setting.Label_LayerLink )
			{ }
		}
		public class Form_LayerClipping : Form_LayerLabelLeft
		{
			public Form_LayerClipping( AEC_Main Owner, int x, int y )
				: base( Owner, x, y, Setting.Label_LayerClipping )
			{ }
		}

		public class Form_ObjectColor : Form_Colors<ObjectColor>
		{
			static readonly int BoxCount = 3;
			public string Title { get; private set; }

			/// <summary>
			/// Values pass between the boxes and ObjectColor without any byte swap.
			/// </summary>
			public override void SetColor( ObjectColor Color, bool isUpdate = false )
			{
				this.Color = Color;
				if( isUpdate )
				{
					this.isUpdate = isUpdate;
					for( int i = 0; i < BoxCount; i++ )
						Box.Box[i].SetColor( Color[i] );
				}
				this.isUpdate = false;
			}
			/// <summary>
			/// ObjectColor is a struct, so the caller gets a copy, and later box edits do not
			/// change values already returned.
			/// </summary>
			public override ObjectColor GetColor()
			{
				for( int i = 0; i < BoxCount; i++ )
					Color[i] = Box.Box[i].GetColor();
				return Color;
			}

			public Form_ObjectColor( AEC_Main Owner, int x, int y, string Title )
				: base( Owner, x, y, Title, BoxCount )
			{
				this.Title = Title;
			}
		}

		public class Form_ObjectNameColor : Form_Colors<ObjectNameColor>
		{
			static readonly int BoxCount = 2;

			/// <summary>
			/// Same byte swap as Form_LayerLabelLeft, with index 0 for Show and 1 for Hide.
			/// </summary>
			public override ObjectNameColor GetColor()
			{
				for( int i = 0; i < BoxCount; i++ )
					Color[i] = Exedit.RGBToABGR( Box.Box[i].GetColor() );
				return Color;
			}
			public override void SetColor( ObjectNameColor Color, bool isUpdate = false )
			{
				this.Color = Color;
				if( isUpdate )
				{
					this.isUpdate = isUpdate;
					for( int i = 0; i < BoxCount; i++ )
						Box.Box[i].SetColor( Exedit.ABGRToRGB( Color[i] ) );
				}
				this.isUpdate = false;
			}

			public Form_ObjectNameColor( AEC_Main Owner, int x, int y )
				: base( Owner, x, y, Setting.Label_ObjectNameColor, BoxCount )
			{ }
		}

		public class Form_MidPoint : Form_UInt
		{
			static readonly int MaxLength = 2;
			public Form_MidPoint( AEC_Main Owner, int x, int y )
				: base( Owner, x, y, Setting.Label_MidPointSize, MaxLength )
			{ }
		}

		public class Form_ObjectClipping : Form_Colors<RGBColor>
		{
			static readonly int BoxCount = 1;
			static readonly int MaxLength = 3;
			TextBox tbHeight;
			int Height;

			/// <summary>
			/// Uses RGBColor's 0xRRGGBB packing directly, with no byte swap.
			/// </summary>
			public override void SetColor( RGBColor Color, bool isUpdate = false )
			{
				this.Color = Color;
				if( isUpdate )
				{
					this.isUpdate = isUpdate;
					Box.Box[0].SetColor( Color.GetRGB() );
				}
				this.isUpdate = false;
			}
			public override RGBColor GetColor()
			{
				Color.SetRGB( Box.Box[0].GetColor() );
				return Color;
			}

			//テキストボックスから数値を取得
			int GetTextboxNumber( TextBox tb, int def )
			{
				int n = Exedit.ToInt( tb.Text );
				if( n >= 0 ) return n;
				return def;
			}
			/// <summary>
			/// Attached only to tbHeight, while the color box keeps the base class handler. With
			/// isUpdate false, the typed height is parsed and stored negated.
			/// </summary>
			void TextBox_TextChanged( object sender, EventArgs e )
			{
				if( !isUpdate )
				{
					SetHeight( GetHeight() );
					Owner.UpdateForm();
				}
			}
			public int GetHeight()
			{
				// The height is kept negated: typing 12 gives -12, and unparsable input keeps
				// the stored value.
				return -GetTextboxNumber( tbHeight, -Height );
			}
			/// <summary>
			/// With isUpdate true the box shows the positive height, so -12 appears as 12, while
			/// the flag keeps the handler from reacting.
			/// </summary>
			public void SetHeight( int height, bool isUpdate = false )
			{
				Height = height;
				if( isUpdate )
				{
					this.isUpdate = isUpdate;
					tbHeight.Text = ( -height ).ToString();
				}
				this.isUpdate = false;
			}

			public Form_ObjectClipping( AEC_Main Owner, int x, int y )
				: base( Owner, x, y, Setting.Label_ObjectClipping, BoxCount )
			{
				// Index 1 puts the height box one column right of the color box, at x + 112 + 64.
				// Its Y is copied from that box, which LTextBoxs already placed 4 pixels above the
				// label.
				int i = 1;
				tbHeight = new TextBox();
				tbHeight.Location = new System.Drawing.Point( x + Setting.TextLabelSize.Width + ( Setting.TextBoxSize.Width + Setting.WindowMargin ) * i, Box.Box[0].Location.Y );
				tbHeight.Size = Setting.TextBoxSize;
				tbHeight.MaxLength = MaxLength;
				tbHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
				tbHeight.ImeMode = System.Windows.Forms.ImeMode.Off;
				tbHeight.GotFocus += new System.EventHandler( ( object sender, System.EventArgs e ) =>
				{
					tbHeight.SelectAll();
				} );
				tbHeight.TextChanged += new System.EventHandler( this.TextBox_TextChanged );
				tbHeight.Tag = i;
				Owner.Controls.Add( this.tbHeight );
			}
		}

		public class Form_LayerHide : Form_UInt
		{
			static readonly int MaxLength = 2;

			/// <summary>
			/// Value is a whole percentage, so 29 gives 0.29, and two digits limit the result to
			/// 0.99.
			/// </summary>
			public double GetAlpha()
			{
				return Value / 100.0;
			}
			public void SetAlpha( double Alpha )
			{
				// Zero and negative alphas are ignored; the product is rounded to the nearest
				// percent, so 0.29 stays 29.
				if( Alpha > 0.0 )
				{
					uint Percentage = (uint)Math.Round( Alpha * 100 );
					SetValue( Percentage );
				}
			}
			public Form_LayerHide( AEC_Main Owner, int x, int y )
				: base( Owner, x, y, Setting.Label_LayerHideAlpha, MaxLength )
			{ }
		}


		/// <summary>
		/// exedit.aufファイルの操作
		/// </summary>
		public class File
		{
			string Version;
			byte[] Data;


			/// <summary>
			/// ファイルを開いてメモリにロードする
			/// </summary>
			/// <param name="FileName">ファイル名</param>
			void ReadFile( string FileName )
			{
				// If the file cannot be opened, Data stays null, and WriteFile then returns false.
				try
				{
					System.IO.FileStream fs = new System.IO.FileStream( FileName,
						System.IO.FileMode.Open, System.IO.FileAccess.Read );
					try
					{
						Data = new byte[fs.Length];
						fs.Read( Data, 0, Data.Length );
					}
					finally
					{
						fs.Close();
						AnalysisVersion();
					}
				}
				//ファイル開くのミスったら入れてなかったことにすっぽ
				catch( Exception ) { }
			}
			/// <summary>
			/// メモリ上のファイルを保存する
			/// </summary>
			/// <param name="FileName">ファイル名</param>
			/// <returns>成功か失敗</returns>
			public bool WriteFile( string FileName )
			{
				// FileMode.Create replaces any existing file, and any exception while opening or
				// writing returns false.
				if( Data == null ) return false;
				try
				{
					System.IO.FileStream fs = new System.IO.FileStream( FileName,
						System.IO.FileMode.Create, System.IO.FileAccess.Write );
					try
					{
						fs.Write( Data, 0, Data.Length );
					}
					finally
					{
						fs.Close();
					}
					return true;
				}
				catch( Exception ) { return false; }
			}
			/// <summary>
			/// Searches Data for the fixed marker bytes and reads the bytes after it, up to the
			/// next zero byte, as the version text. If the marker is absent, Version keeps its
			/// previous value, which is null for a newly built File.
			/// </summary>
			void AnalysisVersion()
			{
				byte[] VersionMarker = new byte[] { 0x8a, 0x67, 0x92, 0xa3, 0x95, 0xd2, 0x8f, 0x57, 0x20, 0x76, 0x65, 0x72, 0x73, 0x69, 0x6f, 0x6e, 0x20 };
				int Pos = Exedit.SearchBM( Data, VersionMarker );
				if( Pos < 0 ) return;
				Pos += VersionMarker.Length;
				int i = 0;
				while( Data[Pos + i] != 0 ) ++i;
				char[] ch = new char[i];
				for( int j = 0; j < i; ++j )
					ch[j] = (char)( Data[Pos + j] );//utf8→utf16変換せんのでasciiになる
				Version = new string( ch );
			}
			/// <summary>
			/// 拡張編集のバージョン情報を取得
			/// </summary>
			/// <returns>拡張編集のバージョン情報</returns>
			public string GetVersion()
			{
				return Version;
			}


			/// <summary>
			/// 1バイト読み込み
			/// </summary>
			/// <param name="address">アドレス</param>
			/// <returns>読み込み値</returns>
			public sbyte ReadChar( uint address )
			{
				// The byte is reinterpreted as signed, so 0xFF reads as -1.
				return (sbyte)Data[address];
			}
			/// <summary>
			/// 1バイト書き込み
			/// </summary>
			/// <param name="address">アドレス</param>
			/// <param name="value">書き込み値</param>
			public void WriteChar( uint address, sbyte value )
			{
				Data[address] = (byte)value;
			}
			/// <summary>
			/// 1バイト読み込み
			/// </summary>
			/// <param name="address">アドレス</param>
			/// <returns>読み込み値</returns>
			public byte ReadByte( uint address )
			{
				return Data[address];
			}
			/// <summary>
			/// 1バイト書き込み
			/// </summary>
			/// <param name="address">アドレス</param>
			/// <param name="value">書き込み値</param>
			public void WriteByte( uint address, byte value )
			{
				Data[address] = value;
			}
			/// <summary>
			/// 4バイトint読み込み
			/// </summary>
			/// <param name="address">アドレス</param>
			/// <param name="endian">byteオーダー(true = big,false = little)</param>
			/// <returns>読み込み値</returns>
			public int ReadInt( uint address, bool endian = false )
			{
				// With endian true, bytes 01 02 03 04 read as 0x01020304. The default
				// little-endian order reads them as 0x04030201.
				int n = 0;
				if( endian )
					n = Data[address] << 24 | Data[address + 1] << 16 | Data[address + 2] << 8 | Data[address + 3];
				else
					n = Data[address] | Data[address + 1] << 8 | Data[address + 2] << 16 | Data[address + 3] << 24;
				return n;
			}
			/// <summary>
			/// 4バイトint書き込み
			/// </summary>
			/// <param name="address">アドレス</param>
			/// <param name="value">書き込み値</param>
			/// <param name="endian">byteオーダー(true = big,false = little)</param>
			public void WriteInt( uint address, int value, bool endian = false )
			{
				// Mirrors ReadInt, so writing and then reading with the same endian flag returns
				// the original value.
				if( endian )
				{
					Data[address] = (byte)( value >> 24 );
					Data[address + 1] = (byte)( value >> 16 );
					Data[address + 2] = (byte)( value >> 8 );
					Data[address + 3] = (byte)value;
				}
				else
				{
					Data[address] = (byte)value;
					Data[address + 1] = (byte)( value >> 8 );
					Data[address + 2] = (byte)( value >> 16 );
					Data[address + 3] = (byte)( value >> 24 );
				}
			}
			/// <summary>
			/// 8バイトdouble読み込み
			/// </summary>
			/// <param name="address">アドレス</param>
			/// <returns>読み込み値</returns>
			public double ReadDouble( uint address )
			{
				try
				{
					// BitConverter uses the machine's byte order, the same order WriteDouble
					// writes in.
					return BitConverter.ToDouble( Data, (int)address );
				}
				catch( ArgumentOutOfRangeException )
				{
					// An ArgumentOutOfRangeException from BitConverter becomes 0 instead of
					// propagating.
					return 0;
				}
			}
			/// <summary>
			/// 8バイトdouble書き込み
			/// </summary>
			/// <param name="address">アドレス</param>
			/// <param name="value">書き込み値</param>
			public void WriteDouble( uint address, double value )
			{
				byte[] buffer = BitConverter.GetBytes( value );
				// GetBytes returns eight bytes for a double, so n is 8 and exactly eight bytes
				// from address are overwritten.
				int i, n = Math.Min( buffer.Length, 8 );
				for( i = 0; i < n; i++ )
					Data[address + i] = buffer[i];
			}

			/// <summary>
			/// exedit.aufファイルの操作を開始、モジュールをメモリ上にロードする
			/// </summary>
			/// <param name="FileName">ファイル名</param>
			public File( string FileName )
			{
				ReadFile( FileName );
			}
		}

		/// <summary>
		/// 変更したい配置のパラメータ集
		/// </summary>
		public class Config
		{
			public tagTimelineWindow TimelineWindow = new tagTimelineWindow();
			public tagConfigWindow ConfigWindow = new tagConfigWindow();

			/// <summary>
			/// 変更したいタイムラインウィンドウの配置のパラメータ
			/// </summary>
			public class tagTimelineWindow
			{
				/// <summary>レイヤー縦幅名表示領域横幅</summary>
				public uint LayerNameWidth;
				/// <summary>レイヤー隠しの透明度%</summary>
				public double LayerHideAlpha;
				/// <summary>中間点サイズ</summary>
				public uint MidPointSize;

				/// <summary>目盛りの配色</summary>
				public uint[] ScaleColor = new uint[2];
				/// <summary>レイヤー縦幅 [0] = 大, [1] = 中, [2] = 小</summary>
				public uint[] LayerHeight = new uint[3];
				/// <summary>座標のリンク(View_SetColor)の色</summary>
				public BorderColor LayerLink = new BorderColor();
				/// <summary>レイヤークリッピング(View_SetColorClipping)の色</summary>
				public BorderColor LayerClipping = new BorderColor();

				/// <summary>オブジェクトの配色</summary>
				public ObjectColor[] Objects = new ObjectColor[Setting.ObjectCount];
				/// <summary>オブジェクト名の色</summary>
				public ObjectNameColor ObjectNameColor = new ObjectNameColor();
				/// <summary>オブジェクトクリッピング色</summary>
				public ObjectClipping ObjectClipping = new ObjectClipping();

				/// <summary>BPMグリッド色</summary>
				public BPMGridColor BPMGridColor = new BPMGridColor();
			}
			/// <summary>
			/// 変更したい設定ウィンドウの配置のパラメータ
			/// </summary>
			public class tagConfigWindow
			{
			}
		}
		/// <summary>
		/// アドレス集
		/// </summary>
		public class Address
		{
			public tagTimelineWindow TimelineWindow = new tagTimelineWindow();
			public tagConfigWindow ConfigWindow = new tagConfigWindow();


			/// <summary>目盛り色アドレス</summary>
			public struct tagScaleColor
			{
				public uint Background;
				public uint Foreground;

				/// <summary>
				/// The explicit casts turn each group into an array in field order, here Background
				/// then Foreground, for access by index.
				/// </summary>
				public static explicit operator uint[]( tagScaleColor o )
				{
					return new uint[] { o.Background, o.Foreground };
				}
			}
			/// <summary>オブジェクトアドレス</summary>
			public struct tagObjects
			{
				public uint Media;
				public uint Sound;
				public uint MFilter;
				public uint SFilter;
				public uint Control;
				/// <summary>
				/// Five indices, the same count as Setting.ObjectCount.
				/// </summary>
				public uint this[int index]
				{
					get
					{
						switch( index )
						{
						case 0: return Media;
						case 1: return Sound;
						case 2: return MFilter;
						case 3: return SFilter;
						case 4: return Control;
						default:
							throw new IndexOutOfRangeException();
						}
					}
					set
					{
						switch( index )
						{
						case 0: Media = value; break;
						case 1: Sound = value; break;
						case 2: MFilter = value; break;
						case 3: SFilter = value; break;
						case 4: Control = value; break;
						default:
							throw new IndexOutOfRangeException();
						}
					}
				}
			}
			/// <summary>レイヤー縦幅アドレス 大,中,小</summary>
			public class tagLayerHeight
			{
				public uint Large;
				public uint Medium;
				public uint Small;

				/// <summary>
				/// Large, Medium and Small map to indices 0, 1 and 2, the order Config's
				/// LayerHeight uses.
				/// </summary>
				public static explicit operator uint[]( tagLayerHeight o )
				{
					return new uint[] { o.Large, o.Medium, o.Small };
				}
			};
			/// <summary>オブジェクト名アドレス</summary>
			public struct tagObjectNameColor
			{
				public uint Show;
				public uint Hide;

				public static explicit operator uint[]( tagObjectNameColor o )
				{
					return new uint[] { o.Show, o.Hide };
				}
			}
			/// <summary>BPMグリッド色アドレス</summary>
			public struct tagBPMGridColor
			{
				public uint Measure;
				public uint Beat;

				public static explicit operator uint[]( tagBPMGridColor o )
				{
					return new uint[] { o.Measure, o.Beat };
				}
			}

			/// <summary>
			/// 変更したいタイムラインウィンドウの配置のパラメータ
			/// </summary>
			public class tagTimelineWindow
			{
				/// <summary>目盛り色アドレス</summary>
				public tagScaleColor ScaleColor;
				/// <summary>レイヤー縦幅名表示領域横幅</summary>
				public uint LayerNameWidth;
				/// <summary>レイヤー縦幅</summary>
				public tagLayerHeight LayerHeight;
				/// <summary>座標のリンク(View_SetColor)の色</summary>
				public BorderColorAddress LayerLink;
				/// <summary>レイヤークリッピング(View_SetColorClipping)の色</summary>
				public BorderColorAddress LayerClipping;

				/// <summary>レイヤー隠し透明度</summary>
				public uint LayerHideAlpha;

				/// <summary>オブジェクトの配色</summary>
				public tagObjects ObjectsColor;
				/// <summary>オブジェクト名の色</summary>
				public tagObjectNameColor ObjectNameColor;

				/// <summary>中間点サイズ</summary>
				public uint MidPointSize;
				/// <summary>オブジェクトクリッピング色</summary>
				public tagObjectClipping ObjectClipping;

				/// <summary>BPMグリッド色</summary>
				public tagBPMGridColor BPMGridColor;
			}
			/// <summary>
			/// 変更したい設定ウィンドウの配置のパラメータ
			/// </summary>
			public class tagConfigWindow
			{
			}
			/// <summary>オブジェクトクリッピング色アドレス</summary>
			public struct tagObjectClipping
			{
				/// <summary>
				/// Separate R, G and B fields, indexed 0 to 2 like RGBColor.
				/// </summary>
				public RGBColorAddress Color;
				public uint Height;
			}
		}
	}
}
