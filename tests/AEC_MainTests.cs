/*
 * Drives the AEC_Main window through its menus, text boxes and drag-drop handler, checking what it
 * shows, draws and writes. Each test gets a fresh form and an empty temporary file, and Dispose
 * releases both. Private methods and fields are reached by reflection. Boxes are found by their
 * order in the form's control list, which the index constants and the expected arrays depend on.
 * Files written to the temporary path are read back as raw bytes or through XmlSerializer.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;

namespace AviUtlExedit_ConstChanger.Tests
{
	/// <summary>
	/// Runs from the test exe's folder, where the build puts Default.xml, Config/stub.xml and exedit.auf.
	/// </summary>
	public class AEC_MainTests : IDisposable
	{
		/// <summary>
		/// Box texts in control order at start-up: fifteen colours (three per object row), then
		/// layer heights 40, 30, 20 at LayerHeightLarge, then single values ending with clipping
		/// height and hidden-layer alpha.
		/// </summary>
		static readonly string[] DefaultBoxes = {
			"2040A0", "80A0FF", "4060C0", "20A040", "80FFA0", "40C060", "A04020", "FFA080", "C06040",
			"A0A020", "FFFF80", "C0C040", "8020A0", "E080FF", "A040C0",
			"40", "30", "20", "5", "FFFFFF", "909090", "C00000", "FF6060", "0000C0", "6080FF", "FF4040", "4", "50" };
		/// <summary>
		/// Expected texts after dropping the test exedit.auf; a config saved from that state must
		/// load back to this same list.
		/// </summary>
		static readonly string[] StubBoxes = {
			"3050B0", "7090F0", "4060C0", "31A151", "71E191", "41C161", "B25232", "F29272", "C26242",
			"A3A433", "E3E473", "C3C443", "8534A5", "D574F5", "9544B5",
			"36", "28", "22", "7", "D0E0F0", "9F8F7F", "B01818", "F07070", "1818B0", "7070F0", "E63757", "6", "37" };
		/// <summary>
		/// Indexes into Boxes(), so adding or reordering text boxes on the form shifts them.
		/// </summary>
		const int LayerHeightLarge = 15, MidPoint = 18, ObjectClippingHeight = 26, LayerHide = 27;
		/// <summary>
		/// Byte offset in exedit.auf of the midpoint value.
		/// </summary>
		const uint MidPointAddress = 412;

		AEC_Main Form = new AEC_Main();
		/// <summary>
		/// GetTempFileName creates the empty file, so Dispose always has a file to delete.
		/// </summary>
		string Temp = Path.GetTempFileName();

		public void Dispose()
		{
			Form.Dispose();
			File.Delete( Temp );
		}

		TextBoxBase[] Boxes()
		{
			return Form.Controls.OfType<TextBoxBase>().ToArray();
		}
		string[] BoxTexts()
		{
			return Boxes().Select( b => b.Text ).ToArray();
		}
		Bitmap PreviewImage()
		{
			return (Bitmap)Form.Controls.OfType<PictureBox>().Single().Image;
		}
		object Call( string name, object arg )
		{
			// Picks the overload whose single parameter is exactly the argument's runtime type, so
			// passing a string selects the path overload.
			MethodInfo m = typeof( AEC_Main ).GetMethod( name, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { arg.GetType() }, null );
			return m.Invoke( Form, new object[] { arg } );
		}
		void Drop( string file )
		{
			// Calls the protected handler directly with a one-file FileDrop payload, so no real
			// drag or visible window is needed.
			Call( "OnDragDrop", new DragEventArgs( new DataObject( DataFormats.FileDrop, new string[] { file } ), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy ) );
		}
		Exedit.Config SavedConfig()
		{
			Call( "WriteConfig", Temp );
			using( StreamReader r = new StreamReader( Temp ) )
				return (Exedit.Config)new XmlSerializer( typeof( Exedit.Config ) ).Deserialize( r );
		}

		[Fact]
		public void StartShowsDefaultXmlAndDrawsPreview()
		{
			Assert.Equal( DefaultBoxes, BoxTexts() );
			Assert.NotNull( PreviewImage() );

			// Started from another folder, it still reads Default.xml from beside the exe.
			string folder = Directory.GetCurrentDirectory();
			// Starting the form from another working directory shows that Default.xml is found
			// beside the exe. The directory is restored in finally so later tests still find
			// exedit.auf by its relative path.
			Directory.SetCurrentDirectory( Path.GetTempPath() );
			try
			{
				Form.Dispose();
				Form = new AEC_Main();
			}
			finally
			{
				Directory.SetCurrentDirectory( folder );
			}
			Assert.Equal( DefaultBoxes, BoxTexts() );
		}

		[Fact]
		public void ExitMenuClosesTheWindow()
		{
			// Shown first, because Close disposes a form only once it has been shown.
			Form.Show();
			ToolStripMenuItem file = (ToolStripMenuItem)Form.MainMenuStrip.Items[0];

			file.DropDownItems.OfType<ToolStripMenuItem>().Last().PerformClick();

			Assert.True( Form.IsDisposed );
		}

		[Fact]
		public void TimelineHeightMenuChecksOneItemAndRedrawsAtThatHeight()
		{
			ToolStripMenuItem timeline = (ToolStripMenuItem)( (ToolStripMenuItem)Form.MainMenuStrip.Items[1] ).DropDownItems[0];
			ToolStripMenuItem[] items = timeline.DropDownItems.OfType<ToolStripMenuItem>().ToArray();
			Bitmap large = PreviewImage();
			// Large layers are 40 pixels high, so y = 30 lies inside the first row and is not
			// black.
			Assert.NotEqual( Color.Black.ToArgb(), large.GetPixel( large.Width - 1, 30 ).ToArgb() );

			items[1].PerformClick();

			Assert.Equal( new bool[] { false, true, false }, items.Select( m => m.Checked ).ToArray() );
			Bitmap medium = PreviewImage();
			// Medium layers are 30 pixels high, so a row border is drawn at y = 30, and rows go on to the bottom.
			Assert.Equal( Color.Black.ToArgb(), medium.GetPixel( medium.Width - 1, 30 ).ToArgb() );
			// 180 is six rows of 30, so it is also a border.
			Assert.Equal( Color.Black.ToArgb(), medium.GetPixel( medium.Width - 1, 180 ).ToArgb() );
		}

		[Fact]
		public void DroppedExeditShowsItsValuesAndEnablesSave()
		{
			Drop( "exedit.auf" );

			Assert.Equal( StubBoxes, BoxTexts() );
			ToolStripMenuItem file = (ToolStripMenuItem)Form.MainMenuStrip.Items[0];
			Assert.True( file.DropDownItems[1].Enabled );
		}

		[Fact]
		public void SaveWritesOnlyTheEditedValue()
		{
			Drop( "exedit.auf" );
			Boxes()[MidPoint].Text = "9";

			Call( "WriteExedit", Temp );

			byte[] before = File.ReadAllBytes( "exedit.auf" );
			byte[] after = File.ReadAllBytes( Temp );
			Assert.Equal( before.Length, after.Length );
			int[] changed = Enumerable.Range( 0, before.Length ).Where( i => before[i] != after[i] ).ToArray();
			// Changing the midpoint from 7 to 9 must alter only the byte at offset 412 and keep
			// the file length.
			Assert.Equal( new int[] { (int)MidPointAddress }, changed );
			Drop( Temp );
			Assert.Equal( "9", Boxes()[MidPoint].Text );
		}

		[Fact]
		public void FileFindsTheVersionMarkerAnywhereAndReportsFailures()
		{
			byte[] marker = { 0x8a, 0x67, 0x92, 0xa3, 0x95, 0xd2, 0x8f, 0x57, 0x20, 0x76, 0x65, 0x72, 0x73, 0x69, 0x6f, 0x6e, 0x20 };
			// The version is the text after the marker up to the next zero byte, here "v1".
			File.WriteAllBytes( Temp, marker.Concat( new byte[] { (byte)'v', (byte)'1', 0 } ).ToArray() );
			Assert.Equal( "v1", new Exedit.File( Temp ).GetVersion() );
			Assert.Equal( "stub", new Exedit.File( "exedit.auf" ).GetVersion() );

			File.WriteAllBytes( Temp, marker.Skip( 1 ).Concat( new byte[] { (byte)'v', (byte)'1', 0 } ).ToArray() );
			Assert.Null( new Exedit.File( Temp ).GetVersion() );
			// Temp is a file, so no path below it can be created, and WriteFile returns false
			// instead of throwing.
			Assert.False( new Exedit.File( "exedit.auf" ).WriteFile( Path.Combine( Temp, "x.auf" ) ) );
		}

		[Fact]
		public void EditedBoxesReachTheSavedConfig()
		{
			TextBoxBase[] boxes = Boxes();
			Bitmap before = PreviewImage();

			boxes[0].Text = "123ABC";
			boxes[1].Text = "";
			boxes[2].Text = "XYZ";
			boxes[3].Text = "-";
			boxes[LayerHeightLarge].Text = "";
			boxes[LayerHeightLarge + 1].Text = "ab";

			// Each edit redraws the preview into a new bitmap.
			Assert.NotSame( before, PreviewImage() );
			// An emptied colour box is reset to 000000, while unreadable hex such as "XYZ" or "-"
			// becomes FFFFFF.
			Assert.Equal( "000000", boxes[1].Text );
			Assert.Equal( "FFFFFF", boxes[2].Text );
			Assert.Equal( "FFFFFF", boxes[3].Text );
			Exedit.Config saved = SavedConfig();
			Assert.Equal( new uint[] { 0x123ABC, 0, 0xFFFFFF }, new uint[] { saved.TimelineWindow.Objects[0].Left, saved.TimelineWindow.Objects[0].Right, saved.TimelineWindow.Objects[0].Point } );
			// Empty or non-numeric layer-height edits leave the saved heights at 40, 30, 20.
			Assert.Equal( new uint[] { 40, 30, 20 }, saved.TimelineWindow.LayerHeight );
		}

		[Fact]
		public void SavedConfigLoadsBackEveryValue()
		{
			Drop( "exedit.auf" );
			Call( "WriteConfig", Temp );
			Form.Dispose();
			// A new form starts from Default.xml, so matching StubBoxes proves ReadConfig restored
			// every value.
			Form = new AEC_Main();

			Call( "ReadConfig", Temp );

			Assert.Equal( StubBoxes, BoxTexts() );
		}

		[Fact]
		public void EachObjectRowEditsTheColourOfTheObjectItNames()
		{
			Drop( "exedit.auf" );
			Func<string, string> firstBoxOf = name =>
			{
				Label label = Form.Controls.OfType<Label>().Single( l => l.Text == name );
				// The row's first box sits one label width to the right of the label and 4 pixels
				// above it.
				return Boxes().Single( b => b.Location == new Point( label.Left + Setting.TextLabelSize.Width, label.Top - 4 ) ).Text;
			};

			// The expected texts are StubBoxes[3] and StubBoxes[6], the first colours of the
			// second and third object rows.
			Assert.Equal( "31A151", firstBoxOf( "音声オブジェクト" ) );
			Assert.Equal( "B25232", firstBoxOf( "フィルタオブジェクト" ) );
		}

		[Fact]
		public void ClippingHeightKeepsItsSignAfterInvalidEdits()
		{
			Boxes()[ObjectClippingHeight].Text = "";
			Boxes()[ObjectClippingHeight].Text = "a";

			// The box shows 4 but the config stores -4, and empty or non-numeric edits must keep
			// that negative value.
			Assert.Equal( -4, SavedConfig().TimelineWindow.ObjectClipping.Height );
		}

		[Fact]
		public void HiddenLayerAlphaLoadsAsTheNearestPercent()
		{
			object forms = typeof( AEC_Main ).GetField( "FormObj", BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( Form );
			Exedit.Form_LayerHide hide = (Exedit.Form_LayerHide)forms.GetType().GetField( "LayerHide" ).GetValue( forms );

			// A double product of 0.29, 0.57 or 0.58 with 100 lands just below 29, 57 or 58.
			// Truncating it would show one less, so the box must round.
			hide.SetAlpha( 0.29 );
			Assert.Equal( "29", Boxes()[LayerHide].Text );
			hide.SetAlpha( 0.57 );
			Assert.Equal( "57", Boxes()[LayerHide].Text );
			hide.SetAlpha( 0.58 );
			Assert.Equal( "58", Boxes()[LayerHide].Text );
		}
	}
}
