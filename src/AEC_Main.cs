/*
 * Edits the timeline colour and size settings stored in an exedit.auf binary and shows them in a
 * drawn sample timeline. ReadExedit looks up the file's version, loads that version's offset table
 * from Config\<version>.xml, reads each setting into Config, and pushes Config into the generated
 * input controls through UpdateConfig(Config). Edits flow back from the controls into Config
 * through UpdateConfig() (via UpdateForm), and UpdatePreview redraws from Config. WriteExedit
 * patches the loaded buffer at the same offsets before saving it, so a successful ReadExedit must
 * come first. Settings can also be kept in or loaded from an XML list without touching the binary.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AviUtlExedit_ConstChanger
{
	/// <summary>
	/// メインウィンドウ
	/// </summary>
	public class AEC_Main : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private MenuStrip AEC_Menu_Main;
		private ToolStripMenuItem Menu_Main_File;
		private ToolStripMenuItem Menu_Main_File_Open;
		private ToolStripMenuItem Menu_Main_File_Save;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem Menu_Main_File_Exit;
		private ToolStripMenuItem Menu_Main_Help;
		private ToolStripMenuItem Menu_Main_Help_Version;
		private ToolStripMenuItem Menu_Main_File_SaveConfig;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem Menu_Main_File_OpenConfig;
		private ToolStripMenuItem Menu_Main_View;
		private ToolStripMenuItem Menu_Main_View_Timeline;
		private ToolStripMenuItem Menu_Main_View_Timeline_Large;
		private ToolStripMenuItem Menu_Main_View_Timeline_Medium;
		private ToolStripMenuItem Menu_Main_View_Timeline_Small;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem Menu_Main_View_ConfigDialog;
		#region Exeditデータ操作
		/// <summary>
		/// Whole loaded exedit.auf image. It stays null until ReadExedit runs and is replaced on
		/// every read, even when the version check that follows fails.
		/// </summary>
		private Exedit.File ExeditData = null;
		/// <summary>
		/// Current settings and the single source the preview draws from. Control values reach it
		/// only through UpdateConfig().
		/// </summary>
		private Exedit.Config Config = null;
		/// <summary>
		/// Per-version offsets into ExeditData. It starts empty and is replaced only when a
		/// version's XML table loads, so a failed read keeps the previous table.
		/// </summary>
		private Exedit.Address Address = null;
		#endregion
		#region フォーム操作
		const int ObjectTextSize = 12; //タイムラインオブジェクト描画：テキストフォントサイズ
		/// <summary>
		/// Holds the wrappers that build and own the input controls for each setting group. Entry i
		/// of Objects matches entry i of Config.TimelineWindow.Objects.
		/// </summary>
		struct SettingForm
		{
			public Exedit.Form_ObjectColor[] Objects;
			public Exedit.Form_LayerHeight LayerHeight;
			public Exedit.Form_MidPoint MidPointSize;
			public Exedit.Form_ObjectNameColor ObjectName;
			public Exedit.Form_LayerLink LayerLink;
			public Exedit.Form_LayerClipping LayerClipping;
			public Exedit.Form_ObjectClipping ObjectClipping;
			public Exedit.Form_LayerHide LayerHide;
		}
		private SettingForm FormObj = new SettingForm();
		/// <summary>
		/// Index into Config.TimelineWindow.LayerHeight, chosen by the View menu in item order: 0
		/// for the large height, 1 for medium and 2 for small.
		/// </summary>
		private int TimelineHeightIndex = 0; //タイムラインの縦幅のインデックス
		/// <summary>
		/// Starting size of the preview box; Init sizes the window's client area from it.
		/// </summary>
		private System.Drawing.Size PreviewSize = new System.Drawing.Size(542, 200); //プレビューの大きさ
		#endregion
		#region プレビュー描画
		/// <summary>
		/// Both indices are 0, so the first object's colours are used for the hidden sample and the
		/// clipping sample.
		/// </summary>
		const int PreviewSelectObjectIndex = 0; //プレビュー：選択オブジェクト
		const int PreviewClippingObjectIndex = 0; //プレビュー：クリッピングオブジェクト
		const int PreviewWidth = 128; //プレビュー：オブジェクトの長さ
		const int Preview_SelectObjectMargin = 8; //プレビュー：選択オブジェクトと中央のオブジェクトの間隔
		private System.Windows.Forms.PictureBox Preview;
		/// <summary>
		/// Entry i describes sample layer i in the preview. For example, entry 4 is set in both
		/// LayerLink and LayerClipping, so that row shows two bars side by side, and entry 5 is
		/// shown as a hidden layer.
		/// </summary>
		private BoolList LayerEnable = new BoolList(new bool[] { true, true, true, true, true, false }, true); //プレビュー：レイヤーの表示状態
		private BoolList LayerLock = new BoolList(new bool[] { false, true, false, false, false, false }, false); //プレビュー：レイヤーのロック状態
		private BoolList LayerLink = new BoolList(new bool[] { false, false, true, false, true, false }, false); //プレビュー：レイヤーのリンク状態
		private BoolList LayerClipping = new BoolList(new bool[] { false, false, false, true, true, false }, false); //プレビュー：レイヤーのクリッピング状態
		/// <summary>
		/// Pixel widths of the bars drawn at the left edge of the layer-name column. A clipping bar
		/// is placed just right of a link bar.
		/// </summary>
		private int LayerLink_Width = 3; //プレビュー：レイヤーリンク表示の横幅
		private int LayerClipping_Width = 3; //プレビュー：レイヤークリッピング表示の横幅

		/// <summary>
		/// タイムラインを描画する
		/// </summary>
		/// <param name="bmp">描画先</param>
		/// <param name="LayerHeight">縦幅</param>
		private void DrawTimeline(ref Bitmap bmp, int LayerHeight)
		{
			// Draws only the layer grid. This is a vertical divider at LayerNameWidth, then for
			// each layer a black top line, a white bottom line, a name cell and any link or
			// clipping bars. UpdatePreview draws the objects over it afterwards.
			Graphics g = Graphics.FromImage(bmp);
			Pen BlackPen = new Pen(Color.Black);
			Pen WhitePen = new Pen(Color.White);
			double LayerHideAlpha = Config.TimelineWindow.LayerHideAlpha;
			Color BackgroundColor = System.Drawing.SystemColors.Control;
			// The hidden-layer fill is the control colour scaled per channel by LayerHideAlpha, so
			// 0.5 turns a 240 channel into 120. An alpha outside 0..1 gives a channel above 255 or
			// below 0, which Color.FromArgb rejects.
			Color HideBackgroundColor = Color.FromArgb((int)(BackgroundColor.R * LayerHideAlpha), (int)(BackgroundColor.G * LayerHideAlpha), (int)(BackgroundColor.B * LayerHideAlpha));
			Brush HideBackground = new SolidBrush(HideBackgroundColor);
			Pen GrayPen = new Pen(Color.FromArgb(160, 160, 160));
			int LayerNameWidth = (int)Config.TimelineWindow.LayerNameWidth;
			int width = bmp.Width;
			int height = bmp.Height;
			int i = 0;
			int y1;

			g.DrawLine(BlackPen, new Point(LayerNameWidth, 0), new Point(LayerNameWidth, height));

			// The loop runs at least once and keeps going while the top of the row just drawn is
			// inside the bitmap, so the last row may extend past the bottom and be clipped.
			// UpdatePreview raises LayerHeight to at least 2 first, so y1 grows on every pass.
			do
			{
				bool enable = LayerEnable[i];
				bool link = LayerLink[i];
				bool clipping = LayerClipping[i];
				// y2 is the last pixel row of the layer. With LayerHeight 20 and i = 1, the layer
				// spans rows 20 to 39.
				y1 = LayerHeight * i;
				int y2 = LayerHeight * (i + 1) - 1;

				Point p1 = new Point(LayerNameWidth, y1);
				Point p2 = new Point(width, y1);
				Point p3 = new Point(LayerNameWidth, y2);
				Point p4 = new Point(width, y2);

				// A hidden layer gets the darkened fill across the full width. The divider is then
				// drawn again because the fill covered it.
				if (!enable)
				{
					g.FillRectangle(HideBackground, new Rectangle(0, y1, bmp.Width, LayerHeight));
					g.DrawLine(BlackPen, new Point(LayerNameWidth, y1), new Point(LayerNameWidth, y2));
				}
				g.DrawLine(BlackPen, p1, p2);
				g.DrawLine(WhitePen, p3, p4);

				// An enabled name cell gets a raised 3D border. A hidden one gets a flat border by
				// hand, gray on the top and left and white on the right and bottom.
				Rectangle r = new Rectangle(0, y1, LayerNameWidth, LayerHeight);
				if (enable)
					System.Windows.Forms.ControlPaint.DrawBorder3D(g, r);
				else
				{
					g.DrawLine(GrayPen, 0, y1, 0, y2 - 1);
					g.DrawLine(GrayPen, 0, y1, LayerNameWidth - 1, y1);
					g.DrawLine(WhitePen, LayerNameWidth - 1, y1, LayerNameWidth - 1, y2 - 1);
					g.DrawLine(WhitePen, 0, y2, LayerNameWidth - 1, y2);
				}

				// r2 starts at x = 1 with no width. Each bar sets its width, draws, then moves X
				// on by its full width. Width is the bar width minus one because DrawRectangle
				// outlines width + 1 pixels, so with width 3 the link bar covers x 1..3 and a
				// clipping bar starts at x 4.
				Rectangle r2 = new Rectangle(1, y1 + 1, 0, LayerHeight - 3);
				if (link)
				{
					r2.Width = LayerLink_Width - 1;
					// Link and clipping colours go through DwColToSysCol, which reads the low byte
					// as red.
					uint border = Config.TimelineWindow.LayerLink.Border;
					uint center = Config.TimelineWindow.LayerLink.Center;
					Pen pen = new Pen(DwColToSysCol(border));
					Brush brush = new SolidBrush(DwColToSysCol(center));
					g.FillRectangle(brush, r2);
					g.DrawRectangle(pen, r2);
					pen.Dispose();
					brush.Dispose();
					r2.X += LayerLink_Width;
				}
				if (clipping)
				{
					r2.Width = LayerClipping_Width - 1;
					uint border = Config.TimelineWindow.LayerClipping.Border;
					uint center = Config.TimelineWindow.LayerClipping.Center;
					Pen pen = new Pen(DwColToSysCol(border));
					Brush brush = new SolidBrush(DwColToSysCol(center));
					g.FillRectangle(brush, r2);
					g.DrawRectangle(pen, r2);
					pen.Dispose();
					brush.Dispose();
					r2.X += LayerClipping_Width;
				}
				i++;
			}
			while (y1 <= height);
			BlackPen.Dispose();
			WhitePen.Dispose();
			HideBackground.Dispose();
			GrayPen.Dispose();
			g.Dispose();
		}
		/// <summary>
		/// オブジェクト描画
		/// </summary>
		/// <param name="bmp">描画先</param>
		/// <param name="rect">描画位置</param>
		/// <param name="col1">カラーの黒い方（グラデーション左）</param>
		/// <param name="col2">カラーの白い方（グラデーション右）</param>
		/// <param name="title">タイトル</param>
		/// <param name="enable">有効/無効</param>
		private void DrawObject(ref Bitmap bmp, Rectangle rect, uint col1, uint col2, string title, bool enable)
		{
			// Empty rectangles are skipped because LinearGradientBrush cannot be built from a
			// rectangle with no width or height.
			if (rect.Width <= 0 || rect.Height <= 0) return;

			// The title colour is taken from the Show or Hide entry of ObjectNameColor, depending
			// on enable.
			uint titleColor = enable ? Config.TimelineWindow.ObjectNameColor.Show : Config.TimelineWindow.ObjectNameColor.Hide;
			Graphics g = Graphics.FromImage(bmp);
			// col1 and col2 are 0x00RRGGBB values. ToSysCol makes them opaque, and the gradient
			// runs horizontally from col1 at the left edge to col2 at the right.
			Color BlackColor = ToSysCol(col1);
			Color WhiteColor = ToSysCol(col2);
			System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, BlackColor, WhiteColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
			FontFamily f = System.Windows.Forms.Control.DefaultFont.FontFamily;
			Font font = new Font(f, ObjectTextSize, FontStyle.Regular, GraphicsUnit.Pixel);
			SolidBrush textBrush = new SolidBrush(DwColToSysCol(titleColor));
			// Text sits 3 px in from the left and is centred vertically on the fixed 12 px font
			// size. With a rect height of 17, it starts (17 - 12) / 2 + 1 = 3 px below the top.
			Point textPoint = new Point(rect.X + 3, rect.Y + (rect.Height - ObjectTextSize) / 2 + 1);
			//描画
			g.FillRectangle(brush, rect);
			g.DrawString(title, font, textBrush, textPoint);
			brush.Dispose();
			font.Dispose();
			textBrush.Dispose();
			g.Dispose();
		}

		/// <summary>
		/// オブジェクト描画
		/// </summary>
		/// <param name="bmp">描画先</param>
		/// <param name="rect">描画位置</param>
		/// <param name="col">色</param>
		/// <param name="title">タイトル</param>
		/// <param name="enable">有効/無効</param>
		private void DrawObject(ref Bitmap bmp, Rectangle rect, Exedit.ObjectColor col, string title, bool enable)
		{
			// A normal object is a gradient from its Left colour to its Right colour.
			DrawObject(ref bmp, rect, col.Left, col.Right, title, enable);
		}

		/// <summary>
		/// オブジェクト描画（選択オブジェクト）
		/// </summary>
		/// <param name="bmp">描画先</param>
		/// <param name="rect">描画位置</param>
		/// <param name="col">色</param>
		/// <param name="title">タイトル</param>
		/// <param name="enable">有効/無効</param>
		private void DrawSelectObject(ref Bitmap bmp, Rectangle rect, Exedit.ObjectColor col, string title, bool enable)
		{
			// A selected object is drawn flat by passing its Point colour as both gradient ends.
			DrawObject(ref bmp, rect, col.Point, col.Point, title, enable);
		}

		/// <summary>
		/// オブジェクト描画（クリッピングオブジェクト）
		/// </summary>
		/// <param name="bmp">描画先</param>
		/// <param name="rect">描画位置</param>
		/// <param name="col">色</param>
		/// <param name="title">タイトル</param>
		/// <param name="enable">有効/無効</param>
		private void DrawClippingObject(ref Bitmap bmp, Rectangle rect, Exedit.ObjectColor col, string title, bool enable)
		{
			// The clipping sample is drawn as a normal object first, then a strip in the
			// ObjectClipping colour is painted over it.
			DrawObject(ref bmp, rect, col.Left, col.Right, title, enable);

			// The strip starts at the object's bottom edge plus Height and has height -Height. The
			// height is read as a signed char, and a negative value such as -3 on an object whose
			// bottom is at y = 40 gives rows 37 to 39, the object's last three rows.
			int height = Config.TimelineWindow.ObjectClipping.Height;
			Rectangle rect2 = new Rectangle(rect.X, rect.Y + rect.Height + height, rect.Width, -height);
			Graphics g = Graphics.FromImage(bmp);
			// This colour is taken channel by channel from the RGB fields, not through
			// DwColToSysCol like the link and clipping bar colours.
			Brush brush = new SolidBrush(Color.FromArgb(
				Config.TimelineWindow.ObjectClipping.Color.R,
				Config.TimelineWindow.ObjectClipping.Color.G,
				Config.TimelineWindow.ObjectClipping.Color.B));
			g.FillRectangle(brush, rect2);
			brush.Dispose();
			g.Dispose();
		}

		/// <summary>
		/// キーフレーム画像描画
		/// </summary>
		/// <param name="bmp">描画先</param>
		/// <param name="col">カラー</param>
		/// <param name="x">横座標</param>
		/// <param name="y">縦座標</param>
		/// <param name="height">オブジェクトの高さ</param>
		private void DrawKeyframe(ref Bitmap bmp, Exedit.ObjectColor col, int x, int y, int height)
		{
			// The keyframe mark uses the object's Right colour.
			Color c = Color.FromArgb(unchecked((int)0xFF000000) | ((int)col.Right)); //Alpha値が0だと描画できないので修正
			Size size = bmp.Size;
			// Row y - 1 - i is 2i + 1 pixels wide and centred on x, so the mark is a triangle with
			// its tip just above y that widens upward for height rows. With height 3 and x = 100,
			// the rows are x 100, then 99..101, then 98..102.
			y--;

			try
			{
				for (int i = 0; i < height; i++)
				{
					int yp = y - i;
					// Only the upper bounds are checked here. A negative coordinate makes SetPixel
					// throw ArgumentOutOfRangeException, and the catch below then ends the drawing
					// at that pixel.
					if (size.Height > yp)
					{
						for (int offset = -i; offset <= i; offset++)
						{
							int xp = x + offset;
							if (size.Width > xp)
								bmp.SetPixel(xp, yp, c);
						}
					}
				}
			}
			catch (ArgumentOutOfRangeException) { }
		}

		/// <summary>
		/// プレビュー画面を更新する
		/// </summary>
		private void UpdatePreview()
		{
			// Rebuilds the preview from nothing. It draws the grid, then on each object row a
			// normal object with its keyframe mark and a selected copy to its right, then a hidden
			// sample below the rows and a clipping sample in a third column on row 0.
			Bitmap bmp;
			Size PreviewPicBoxSize;
			try
			{
				//プレビューサイズ取得
				PreviewPicBoxSize = Preview.Size;

				//プレビューを初期化
				if (Preview.Image != null)
					Preview.Image.Dispose();
				// The old image is disposed and detached before the new bitmap is made. When the
				// box has no area (for example the window is minimised), new Bitmap throws
				// ArgumentException, a SystemException, and the method returns with no image.
				Preview.Image = null;
				bmp = new Bitmap(PreviewPicBoxSize.Width, PreviewPicBoxSize.Height);
				Preview.Image = bmp;
			}
			catch (System.SystemException)
			{
				//NGの場合は落とす
				return;
			}

			//描画前の諸々データ
			int LayerHeight = (int)Config.TimelineWindow.LayerHeight[TimelineHeightIndex];
			// The keyframe mark is MidPointSize + 1 rows tall. Objects start that many rows plus 2
			// below the layer top and fill the rest of the layer minus one row. With LayerHeight
			// 30 and MidPointSize 5, this gives mark 6, top 8 and object height 21.
			int MidPointSize = (int)Config.TimelineWindow.MidPointSize + 1;
			int width = PreviewWidth;
			int top = MidPointSize + 2;
			int height = LayerHeight - top - 1;
			// x2 puts objects just right of the name column, x1 is the gap before the selected
			// copy, and x3 is the object's middle. With LayerNameWidth 64, x3 = 64 + 64 = 128.
			int x1 = Preview_SelectObjectMargin;
			int x2 = (int)Config.TimelineWindow.LayerNameWidth;
			int x3 = x2 + width / 2;
			if (LayerHeight < 2)
				LayerHeight = 2;

			//タイムラインを描画
			DrawTimeline(ref bmp, LayerHeight);

			//オブジェクトを描画
			for (int i = 0; i < Setting.ObjectCount; i++)
			{
				//1行ずつ描画
				bool enable = LayerEnable[i];
				Exedit.ObjectColor c = FormObj.Objects[i].GetColor();
				// The mark is drawn from y - 1 upward for MidPointSize + 1 rows. Because top is
				// that size plus 2, the mark ends two rows below the layer's top line, inside the
				// margin above the object.
				int y = i * LayerHeight + top;
				Rectangle rect = new Rectangle(x2, y, width, height);
				DrawObject(ref bmp, rect, c, FormObj.Objects[i].Title, enable);
				DrawKeyframe(ref bmp, c, x3, y, MidPointSize);
				// The selected copy sits PreviewWidth + margin = 136 px to the right of the normal
				// object on the same row.
				rect.X += width + x1;
				DrawSelectObject(ref bmp, rect, c, FormObj.Objects[i].Title, enable);
			}
			//オブジェクト（非表示）を描画
			Rectangle rect2 = new Rectangle(x2, Setting.ObjectCount * LayerHeight + top, width, height);
			DrawObject(ref bmp, rect2, FormObj.Objects[PreviewSelectObjectIndex].GetColor(), Setting.ObjectDesc_Invisible, false);
			//オブジェクト（クリッピング）を描画
			rect2.X = x2 + (width + x1) * 2;
			rect2.Y = top;
			DrawClippingObject(ref bmp, rect2, FormObj.Objects[PreviewClippingObjectIndex].GetColor(), Setting.ObjectDesc_Clipping, true);
		}
		#endregion
		#region 色情報変換
		/// <summary>
		/// DirectX色形式をSystem.Drawingで使用される色形式に変換
		/// </summary>
		/// <param name="col">色</param>
		/// <returns>変換後の色</returns>
		private Color DwColToSysCol(uint col)
		{
			// Reads the low byte as red, the next as green and the third as blue, ignoring the top
			// byte. For example, 0x00FF8040 gives R 0x40, G 0x80 and B 0xFF, always opaque.
			return Color.FromArgb((int)(col & 0xFF), (int)(col >> 8 & 0xFF), (int)(col >> 16 & 0xFF));
		}

		/// <summary>
		/// 0x00RRGGBB形式をColor.FormArgb(int)形式に変換
		/// </summary>
		/// <param name="col">色</param>
		/// <returns>変換後の色</returns>
		private Color ToSysCol(uint col)
		{
			// Keeps the 0xRRGGBB layout and sets every alpha bit, so 0x00123456 becomes opaque R
			// 0x12, G 0x34, B 0x56 whatever the top byte was.
			return Color.FromArgb(unchecked((int)0xFF000000) | (int)col);
		}
		#endregion
		#region フォーム更新
		/// <summary>
		/// タイムライン縦幅と上下の隙間の設定を、タイムライン縦幅に割当てるメソッド
		/// </summary>
		/// <param name="i">添え字</param>
		/// <param name="isSelect">チェック状態</param>
		private void SetTimelineHeightSelect(int i, bool isSelect)
		{
			// i must be 0..2, in the same order as TimelineHeightIndex. Unchecking an item leaves
			// the index alone; only a checked call moves it.
			ToolStripMenuItem[] objs = {
				this.Menu_Main_View_Timeline_Large,
				this.Menu_Main_View_Timeline_Medium,
				this.Menu_Main_View_Timeline_Small
			};
			objs[i].CheckState = (isSelect ? CheckState.Checked : CheckState.Unchecked);
			if (isSelect)
				TimelineHeightIndex = i;
		}
		
		/// <summary>
		/// タイムラインの縦幅と上下の隙間の設定を変更するメソッド
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ChangeTimelineHeightSelect(object sender, System.EventArgs e)
		{
			// Makes the three height items act as a radio group: the clicked item is checked and
			// the others are cleared. UpdateForm then copies the control values into Config and
			// redraws at the new row height.
			ToolStripMenuItem[] objs = {
				this.Menu_Main_View_Timeline_Large,
				this.Menu_Main_View_Timeline_Medium,
				this.Menu_Main_View_Timeline_Small
			};
			for (int i = 0; i < objs.Length; i++)
				SetTimelineHeightSelect(i, object.Equals(sender, objs[i]));
			UpdateForm();
		}

		#endregion
		/// <summary>
		/// コンストラクタ。フォームの初期化。
		/// </summary>
		public AEC_Main()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			// Init runs after InitializeComponent because it configures menu items that method
			// creates.
			Init();
		}

		/// <summary>
		/// 初期化（コンストラクタでも使用したくないので別メソッド）
		/// </summary>
		private void Init()
		{
			//フォーム初期値設定
			ExeditData = null;
			// A fresh Config and an empty Address are set before the controls are built. Address
			// stays empty until an exedit.auf is read.
			Config = new Exedit.Config();
			Address = new Exedit.Address();
			FormObj.Objects = new Exedit.Form_ObjectColor[Setting.ObjectName.Length];
			this.Text = Info.Title;
			// Saving the binary stays disabled until ReadExedit succeeds, because WriteExedit
			// needs both ExeditData and a loaded Address.
			Menu_Main_File_Save.Enabled = false;

			//タイムラインの縦幅設定
			EventHandler TimelineHeightSelect = new EventHandler(ChangeTimelineHeightSelect);
			// All three height items share one handler. The large height starts checked, so
			// TimelineHeightIndex starts at 0.
			Menu_Main_View_Timeline_Large.Click += TimelineHeightSelect;
			SetTimelineHeightSelect(0, true);
			Menu_Main_View_Timeline_Medium.Click += TimelineHeightSelect;
			SetTimelineHeightSelect(1, false);
			Menu_Main_View_Timeline_Small.Click += TimelineHeightSelect;
			SetTimelineHeightSelect(2, false);

			//フォームドラッグ
			this.AllowDrop = true;
			// Dragging files over the window shows a copy cursor, and dropping opens the first
			// file as an exedit.auf.
			this.DragDrop += new DragEventHandler(this.Form_DragDrop);
			this.DragEnter += new DragEventHandler(this.AllowFormDragEnter);
			//フォーム再描画
			this.Resize += (sender, e) => UpdatePreview();

			//フォームレイアウト
			int rows = 0;
			// The left column starts one margin below the menu bar. The right column starts after
			// a label width, three text-box widths and four margins.
			int left = Setting.WindowMargin;
			int top = SystemInformation.MenuHeight + Setting.WindowMargin;
			int right = left + Setting.TextLabelSize.Width + Setting.TextBoxSize.Width * 3 + Setting.WindowMargin * 4;
			{ //オブジェクト設定
				Size TextArea = Setting.TextBoxSize;
				int LineSize = TextArea.Height + Setting.WindowMargin;
				// rows keeps the top of the header row so the right column can line up with the
				// first object row.
				rows = top;
				//項目名
				for (int i = 0; i < Setting.ObjectColorNameList.Length; i++)
				{
					// One header label is placed above each colour text-box column, with its
					// bottom edge aligned to the text-box bottom.
					int x = Setting.WindowMargin + Setting.TextLabelSize.Width + (Setting.TextBoxSize.Width + Setting.WindowMargin) * i;
					int y = rows;
					Label NewLabel = new Label();
					NewLabel.Text = Setting.ObjectColorNameList[i];
					NewLabel.Location = new Point(x, y + (Setting.TextBoxSize.Height - Setting.TextLabelSize.Height));
					NewLabel.Size = new Size(Setting.TextBoxSize.Width, Setting.TextLabelSize.Height);
					Controls.Add(NewLabel);
				}
				//オブジェクト色テキストエリア
				top += Setting.TextLabelSize.Height + Setting.WindowMargin;
				// Each wrapper adds its own controls to this form at (left, top), and each row
				// moves top down by one box height plus a margin.
				for (int i = 0; i < Setting.ObjectCount; i++)
				{
					FormObj.Objects[i] = new Exedit.Form_ObjectColor(this, left, top, Setting.ObjectName[i]);
					top += LineSize;
				}
				//デフォルトの長さ
				FormObj.LayerHeight = new Exedit.Form_LayerHeight(this, left, top);
				top += LineSize;
				//キーフレーム位置の大きさ
				FormObj.MidPointSize = new Exedit.Form_MidPoint(this, left, top);
				top += LineSize;

				//プレビュー（横幅は決まっているので後で下げる）
				int previewTop = top;

				//色表示設定
				top = rows + Setting.TextLabelSize.Height + Setting.WindowMargin;
				//オブジェクトの表示色
				FormObj.ObjectName = new Exedit.Form_ObjectNameColor(this, right, top);
				// The object-name colour group takes two rows, so top moves down twice.
				top += LineSize;
				top += LineSize;
				//レイヤーリンク
				FormObj.LayerLink = new Exedit.Form_LayerLink(this, right, top);
				top += LineSize;
				//レイヤークリッピング
				FormObj.LayerClipping = new Exedit.Form_LayerClipping(this, right, top);
				top += LineSize;
				//オブジェクトクリッピングの色
				FormObj.ObjectClipping = new Exedit.Form_ObjectClipping(this, right, top);
				top += LineSize;
				//非表示レイヤーの色
				FormObj.LayerHide = new Exedit.Form_LayerHide(this, right, top);
				top += LineSize;
				top += LineSize;

				//プレビューを配置
				Preview = new System.Windows.Forms.PictureBox();
				Preview.Location = new Point(left, previewTop);
				Preview.Size = PreviewSize;
				this.ClientSize = new Size(
					Preview.Width + Setting.WindowMargin * 2,
					previewTop + Preview.Height + Setting.WindowMargin);
				Preview.Anchor =
					AnchorStyles.Top |
					AnchorStyles.Bottom |
					AnchorStyles.Left |
					AnchorStyles.Right;
				Controls.AddRange(new Control[] { Preview });
			}

			//初期設定を表示
			Exedit.ObjectColor Default = new Exedit.ObjectColor();
			for (int i = 0; i < Setting.ObjectCount; i++)
			{
				FormObj.Objects[i].SetColor(Default, true);
				Config.TimelineWindow.Objects[i] = Default;
			}
			ReadConfig(Path.Combine(Application.StartupPath, "Default.xml"));

			UpdatePreview();

			// A file named on the command line is read last, so its values replace both the
			// defaults and Default.xml.
			CommandlineArg();
		}
		
		//ファイルダイアログの初期ファイル名
		private string prevFile = "exedit.auf";
		public void UpdateForm()
		{
			// Control values are copied into Config before drawing, so the preview always shows
			// the current inputs.
			UpdateConfig();
			UpdatePreview();
		}

		#region コマンドライン引数

		private void CommandlineArg()
		{
			// Element 0 is the program path, so only the first real argument is opened as an
			// exedit.auf; any others are ignored.
			string[] s = System.Environment.GetCommandLineArgs();
			if (s.Length > 1)
				ReadExedit(s[1]);
		}

		#endregion
		#region メニューイベント

		//ファイル→開く
		private void Menu_Main_File_Open_Click(object sender, System.EventArgs e)
		{
			OpenExedit();
		}
		//ファイル→保存
		private void Menu_Main_File_Save_Click(object sender, System.EventArgs e)
		{
			SaveExedit();
		}
		//ファイル→リストを開く
		private void Menu_Main_File_OpenConfig_Click(object sender, System.EventArgs e)
		{
			OpenConfig();
		}
		//ファイル→リストを保存
		private void Menu_Main_File_SaveConfig_Click(object sender, System.EventArgs e)
		{
			SaveConfig();
		}
		//ファイル→終了
		private void Menu_Main_File_Exit_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}
		//ヘルプ→バージョン情報
		private void Menu_Main_Help_Version_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show(Info.GetInfo(), Info.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		
		//ファイルドラッグ（ファイルのものを通す・他は弾く）
		private void AllowFormDragEnter(object sender, DragEventArgs e)
		{
			// Only file drops get a copy effect, so Form_DragDrop receives file lists only.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.Copy;
			else
				e.Effect = DragDropEffects.None;
		}
		//ファイルドロップ
		private void Form_DragDrop(object sender, DragEventArgs e)
		{
			// Only the first of several dropped files is opened.
			string[] fileName = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			ReadExedit(fileName[0]);
		}
		
		#endregion
		#region メニューイベント補佐関数

		/// <summary>
		/// exeditファイルが開かれた時の動作
		/// </summary>
		private void ExeditFileOpened()
		{
			// Called only after both the version check and the address table succeed.
			Menu_Main_File_Save.Enabled = true;
			Menu_Main_File_SaveConfig.Enabled = true;
		}

		#endregion
		#region .aufファイル操作補佐関数
		/// <summary>
		/// ExeditデータからObjectColorオブジェクトへ変換する
		/// </summary>
		/// <param name="address">InActual.Config以下のアドレス</param>
		/// <returns>変換後のObjectColorオブジェクト</returns>
		private Exedit.ObjectColor ExeditData_ReadObjectColor(uint address)
		{
			// Left, Right and Point are stored one after another, 12 bytes apart. Each one is
			// three 4-byte ints, one per channel, and they are combined with the first int in the
			// highest byte. For example, ints 0x12, 0x34 and 0x56 give 0x123456.
			Exedit.ObjectColor c = default(Exedit.ObjectColor);
			int[] bytes = new int[3];
			for (int i = 0; i < bytes.Length; i++)
			{
				int tmp = 0;
				for (int j = 0; j < 3; j++)
					tmp = (tmp << 8) | ExeditData.ReadInt((uint)(address + (i * 4 * 3) + (j * 4)), false);
				bytes[i] = tmp;
			}
			c.Left = (uint)bytes[0];
			c.Right = (uint)bytes[1];
			c.Point = (uint)bytes[2];
			return c;
		}

		/// <summary>
		/// ExeditデータからObjectsオブジェクトへ変換する
		/// </summary>
		/// <param name="objects">InActual.Config.TimelineWindow.Objects以下のアドレス</param>
		/// <returns>変換されたObjectColor</returns>
		private Exedit.ObjectColor[] ExeditData_ReadObjectColor(Exedit.Address.tagObjects objects)
		{
			// One colour set per object, each read at the address the table gives for that object.
			Exedit.ObjectColor[] ret = new Exedit.ObjectColor[Setting.ObjectCount];
			for (int i = 0; i < Setting.ObjectCount; i++)
				ret[i] = ExeditData_ReadObjectColor(objects[i]);
			return ret;
		}

		/// <summary>
		/// ExeditデータからRGBColorオブジェクトへ変換する
		/// </summary>
		/// <param name="address">InActual.Config.TimelineWindow.ObjectClipping.Color以下のアドレス</param>
		/// <returns>変換後のRGBColorオブジェクト</returns>
		private RGBColor ExeditData_ReadRGBColor(RGBColorAddress address)
		{
			// One byte per channel, each at its own address, so the channels need not sit next to
			// each other in the file.
			RGBColor r = new RGBColor();
			for (int i = 0; i < r.Length; i++)
				r[i] = ExeditData.ReadByte(address[i]);
			return r;
		}

		/// <summary>
		/// ExeditデータからBorderColorオブジェクトへ変換する
		/// </summary>
		/// <param name="address">InActual.Config.TimelineWindowlayerLink以下のアドレス</param>
		/// <returns>変換後のBorderColorオブジェクト</returns>
		private BorderColor ExeditData_ReadBorderColor(BorderColorAddress address)
		{
			// Each element is a 32-bit int read at its own address and taken as an unsigned bit
			// pattern.
			BorderColor r = new BorderColor();
			for (int i = 0; i < r.Length; i++)
				r[i] = (uint)ExeditData.ReadInt(address[i], false);
			return r;
		}

		/// <summary>
		/// ObjectColorからExeditデータへ書込む
		/// </summary>
		/// <param name="address">InActual.Config以下のアドレス</param>
		/// <param name="color">ObjectColor</param>
		private void ExeditData_WriteObjectColor(uint address, Exedit.ObjectColor color)
		{
			// The reverse of the read. Byte j of the value is (value >> (2 - j) × 8) & 0xFF, so
			// 0x123456 is written as 0x12, 0x34 and 0x56 at offsets +0, +4 and +8. Any top byte is
			// dropped.
			int[] bytes = new int[] {
				(int)color.Left,
				(int)color.Right,
				(int)color.Point
			};
			for (int i = 0; i < bytes.Length; i++)
				for (int j = 0; j < 3; j++)
					ExeditData.WriteInt((uint)(address + (i * 4 * 3) + (j * 4)), (bytes[i] >> ((2 - j) * 8)) & 0xFF, false);
		}

		/// <summary>
		/// Config.TimelineWindow.ObjectsオブジェクトからExeditデータへ書込む
		/// </summary>
		/// <param name="objects">InActual.Config.TimelineWindow.Objects以下のアドレス</param>
		/// <param name="config">Configオブジェクト</param>
		private void ExeditData_WriteObjectColor(Exedit.Address.tagObjects objects, Exedit.Config config)
		{
			// The loop is sized by Config's object array, so the address table must have at least
			// that many entries.
			for (int i = 0; i < config.TimelineWindow.Objects.Length; i++)
				ExeditData_WriteObjectColor(objects[i], config.TimelineWindow.Objects[i]);
		}

		/// <summary>
		/// RGBColorからExeditデータへ書込む
		/// </summary>
		/// <param name="address">InActual.Config以下のアドレス</param>
		/// <param name="color">RGBColor</param>
		private void ExeditData_WriteRGBColor(RGBColorAddress address, RGBColor color)
		{
			for (int i = 0; i < color.Length; i++)
				ExeditData.WriteByte(address[i], color[i]);
		}

		/// <summary>
		/// BorderColorからExeditデータへ書込む
		/// </summary>
		/// <param name="address">InActual.Config以下のアドレス</param>
		/// <param name="color">BorderColor</param>
		private void ExeditData_WriteBorderColor(BorderColorAddress address, BorderColor color)
		{
			for (int i = 0; i < color.Length; i++)
				ExeditData.WriteInt(address[i], (int)color[i], false);
		}

		/// <summary>
		/// ExeditデータかららIntリストへ変換する
		/// </summary>
		/// <param name="address">InActual.Config以下のアドレス</param>
		/// <returns>変換式のintリスト</returns>
		private int[] ExeditData_ReadIntList(uint[] address)
		{
			// Each value is a 32-bit int read at its own address. The result has the same length
			// and order as the address list.
			int[] r = new int[address.Length];
			for (int i = 0; i < address.Length; i++)
				r[i] = ExeditData.ReadInt(address[i], false);
			return r;
		}

		/// <summary>
		/// IntリストからExeditデータへ書込む
		/// </summary>
		/// <param name="address">InActual.Config以下のアドレス</param>
		/// <param name="list">リスト</param>
		private void ExeditData_WriteIntList(uint[] address, int[] list)
		{
			// The address list sets the count, so list must be at least as long.
			for (int i = 0; i < address.Length; i++)
				ExeditData.WriteInt(address[i], list[i], false);
		}

		/// <summary>
		/// Exeditデータかららuintリストへ変換する
		/// </summary>
		/// <param name="address">InActual.Config以下のアドレス</param>
		/// <returns>変換式のuintリスト</returns>
		private uint[] ExeditData_ReadUIntList(uint[] address)
		{
			// Each value is a 32-bit int reinterpreted as unsigned, so the bit pattern is kept.
			uint[] r = new uint[address.Length];
			for (int i = 0; i < address.Length; i++)
				r[i] = (uint)ExeditData.ReadInt(address[i], false);
			return r;
		}

		/// <summary>
		/// uintリストからExeditデータへ書込む
		/// </summary>
		/// <param name="address">InActual.Config以下のアドレス</param>
		/// <param name="list">リスト</param>
		private void ExeditData_WriteUIntList(uint[] address, uint[] list)
		{
			// Values are cast back to int for writing, so high-bit colours keep their bit pattern.
			for (int i = 0; i < address.Length; i++)
				ExeditData.WriteInt(address[i], (int)list[i], false);
		}
		#endregion
		#region メニュー画面操作関数
		/// <summary>
		/// Exedit.aufを開く
		/// </summary>
		/// <returns>成功可否</returns>
		private bool OpenExedit()
		{
			// Returns true when the user confirms a file, even if ReadExedit then rejects it.
			OpenFileDialog f = new OpenFileDialog();
			f.FileName = prevFile;
			f.Filter = "AviUtl Exedit Plugin|exedit.auf";
			f.FilterIndex = 1;
			f.RestoreDirectory = true;
			f.CheckPathExists = true;
			if (f.ShowDialog() == DialogResult.OK)
			{
				ReadExedit(f.FileName);
				return true;
			}
			return false;
		}

		/// <summary>
		/// exedit.aufを保存する
		/// </summary>
		private void SaveExedit()
		{
			// Whatever Config currently holds is written. Control edits reach Config through
			// UpdateForm.
			SaveFileDialog f = new SaveFileDialog();
			f.Filter = "AviUtl Exedit Plugin|exedit.auf";
			f.FilterIndex = 1;
			f.RestoreDirectory = true;
			f.OverwritePrompt = true;
			f.CheckPathExists = true;
			if (f.ShowDialog() == DialogResult.OK)
				WriteExedit(f.FileName);
		}

		/// <summary>
		/// Xmlを読込む
		/// </summary>
		private void OpenConfig()
		{
			OpenFileDialog f = new OpenFileDialog();
			f.Filter = "Xml File(*.xml)|*.xml";
			f.FilterIndex = 1;
			f.RestoreDirectory = true;
			f.CheckPathExists = true;
			if (f.ShowDialog() == DialogResult.OK)
				ReadConfig(f.FileName);
		}

		/// <summary>
		/// Xmlを保存する
		/// </summary>
		private void SaveConfig()
		{
			SaveFileDialog f = new SaveFileDialog();
			f.Filter = "Xml File(*.xml)|*.xml";
			f.FilterIndex = 1;
			f.RestoreDirectory = true;
			f.OverwritePrompt = true;
			f.CheckPathExists = true;
			if (f.ShowDialog() == DialogResult.OK)
				WriteConfig(f.FileName);
		}

		/// <summary>
		/// exedit.aufを読込
		/// </summary>
		/// <param name="FileName">ファイル名</param>
		private void ReadExedit(string FileName)
		{
			// ExeditData is replaced and Save disabled before any checks, so a rejected file can
			// never be saved against the old address table. A null version means the file was not
			// recognised as exedit.auf.
			ExeditData = new Exedit.File(FileName);
			Menu_Main_File_Save.Enabled = false;
			string Version = ExeditData.GetVersion();
			if (Version == null)
			{
				MessageBox.Show(this, ErrorMessage.ReadExedit_NoExedit, Info.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// The address table is loaded from the startup folder's Config subfolder, with the
			// version string as the file name. ReadXML returns null for a missing or unparsable
			// file, which is reported as an unsupported version.
			object tmpAddress = ReadXML(typeof(Exedit.Address), Path.Combine(Application.StartupPath, @"Config\" + Version + ".xml"));
			if (tmpAddress == null)
			{
				MessageBox.Show(this, Version + ErrorMessage.ReadExedit_Unsupport, Info.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			this.Address = (Exedit.Address)tmpAddress;
			ExeditFileOpened();
			
			// Each setting is read at its table address using its own width: one byte for
			// LayerNameWidth, a double for LayerHideAlpha and a signed char for the clipping
			// height.
			Config.TimelineWindow.ScaleColor = ExeditData_ReadUIntList((uint[])Address.TimelineWindow.ScaleColor);
			Config.TimelineWindow.LayerNameWidth = ExeditData.ReadByte(Address.TimelineWindow.LayerNameWidth);
			Config.TimelineWindow.LayerHeight = ExeditData_ReadUIntList((uint[])Address.TimelineWindow.LayerHeight);
			Config.TimelineWindow.LayerLink = ExeditData_ReadBorderColor(Address.TimelineWindow.LayerLink);
			Config.TimelineWindow.LayerClipping = ExeditData_ReadBorderColor(Address.TimelineWindow.LayerClipping);
			Config.TimelineWindow.LayerHideAlpha = ExeditData.ReadDouble(Address.TimelineWindow.LayerHideAlpha);
			Config.TimelineWindow.Objects = ExeditData_ReadObjectColor(Address.TimelineWindow.ObjectsColor);
			Config.TimelineWindow.ObjectNameColor = new Exedit.ObjectNameColor(ExeditData_ReadUIntList((uint[])Address.TimelineWindow.ObjectNameColor));
			Config.TimelineWindow.MidPointSize = (uint)ExeditData.ReadInt(Address.TimelineWindow.MidPointSize, false);
			Config.TimelineWindow.ObjectClipping.Color = ExeditData_ReadRGBColor(Address.TimelineWindow.ObjectClipping.Color);
			Config.TimelineWindow.ObjectClipping.Height = ExeditData.ReadChar(Address.TimelineWindow.ObjectClipping.Height);
			Config.TimelineWindow.BPMGridColor = new Exedit.BPMGridColor(ExeditData_ReadUIntList((uint[])Address.TimelineWindow.BPMGridColor));

			// Pushes the values just read into the controls, which also redraws the preview.
			UpdateConfig(Config);
		}

		/// <summary>
		/// exedit.aufを保存
		/// </summary>
		/// <param name="FileName">ファイル名</param>
		private void WriteExedit(string FileName)
		{
			// Writes into the in-memory image at the same addresses ReadExedit used, then saves
			// the whole image. The buffer keeps these changes even if writing the file fails.
			ExeditData_WriteUIntList((uint[])Address.TimelineWindow.ScaleColor, Config.TimelineWindow.ScaleColor);
			ExeditData_WriteUIntList((uint[])Address.TimelineWindow.LayerHeight, Config.TimelineWindow.LayerHeight);
			ExeditData_WriteBorderColor(Address.TimelineWindow.LayerLink, Config.TimelineWindow.LayerLink);
			ExeditData_WriteBorderColor(Address.TimelineWindow.LayerClipping, Config.TimelineWindow.LayerClipping);
			ExeditData.WriteDouble(Address.TimelineWindow.LayerHideAlpha, Config.TimelineWindow.LayerHideAlpha);
			ExeditData_WriteObjectColor(Address.TimelineWindow.ObjectsColor, Config);
			ExeditData_WriteUIntList((uint[])Address.TimelineWindow.ObjectNameColor, Config.TimelineWindow.ObjectNameColor.GetList());
			ExeditData.WriteInt(Address.TimelineWindow.MidPointSize, (int)Config.TimelineWindow.MidPointSize, false);
			ExeditData_WriteRGBColor(Address.TimelineWindow.ObjectClipping.Color, Config.TimelineWindow.ObjectClipping.Color);
			// The height is stored as one signed byte, so values outside -128..127 wrap.
			ExeditData.WriteChar(Address.TimelineWindow.ObjectClipping.Height, (sbyte)Config.TimelineWindow.ObjectClipping.Height);
			ExeditData_WriteUIntList((uint[])Address.TimelineWindow.BPMGridColor, Config.TimelineWindow.BPMGridColor.GetList());

			if (!ExeditData.WriteFile(FileName))
				MessageBox.Show(ErrorMessage.WriteExedit_Failed, Info.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// 設定ファイルを読込
		/// </summary>
		/// <param name="FileName">ファイル名</param>
		private void ReadConfig(string FileName)
		{
			// On any load failure, Obj is null and the previous Config is kept. The controls are
			// still synced from Config either way.
			object Obj = ReadXML(typeof(Exedit.Config), FileName);
			if (Obj != null) 
				Config = (Exedit.Config)Obj;
			UpdateConfig(Config);
			UpdatePreview();
		}

		/// <summary>
		/// 設定ファイルを保存
		/// </summary>
		/// <param name="FileName">ファイル名</param>
		private void WriteConfig(string FileName)
		{
			// Control values are copied into Config first so the XML matches the screen.
			UpdateConfig();
			if (!WriteXML(typeof(Exedit.Config), FileName, Config))
				MessageBox.Show(ErrorMessage.WriteExedit_Failed, Info.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// FormValue→Configの変換
		/// </summary>
		private void UpdateConfig()
		{
			// Copies every control group into the Config field, in place.
			for (int i = 0; i < Setting.ObjectCount; i++)
				Config.TimelineWindow.Objects[i] = FormObj.Objects[i].GetColor();
			Config.TimelineWindow.LayerHeight = FormObj.LayerHeight.GetValue();
			Config.TimelineWindow.MidPointSize = FormObj.MidPointSize.GetValue();
			Config.TimelineWindow.ObjectNameColor = FormObj.ObjectName.GetColor();
			Config.TimelineWindow.LayerLink = FormObj.LayerLink.GetColor();
			Config.TimelineWindow.LayerClipping = FormObj.LayerClipping.GetColor();
			Config.TimelineWindow.ObjectClipping.Color = FormObj.ObjectClipping.GetColor();
			Config.TimelineWindow.ObjectClipping.Height = FormObj.ObjectClipping.GetHeight();
			Config.TimelineWindow.LayerHideAlpha = FormObj.LayerHide.GetAlpha();
		}

		/// <summary>
		/// Config→FormValueの変換
		/// </summary>
		/// <param name="Config">Configオブジェクト</param>
		private void UpdateConfig(Exedit.Config Config)
		{
			// The parameter hides the Config field, so this pushes whatever Config is passed into
			// the controls and then redraws.
			for (int i = 0; i < Setting.ObjectCount; i++)
				FormObj.Objects[i].SetColor(Config.TimelineWindow.Objects[i], true);
			FormObj.LayerHeight.SetValue(Config.TimelineWindow.LayerHeight);
			FormObj.MidPointSize.SetValue(Config.TimelineWindow.MidPointSize);
			FormObj.ObjectName.SetColor(Config.TimelineWindow.ObjectNameColor, true);
			FormObj.LayerLink.SetColor(Config.TimelineWindow.LayerLink, true);
			FormObj.LayerClipping.SetColor(Config.TimelineWindow.LayerClipping, true);
			FormObj.ObjectClipping.SetColor(Config.TimelineWindow.ObjectClipping.Color, true);
			FormObj.ObjectClipping.SetHeight(Config.TimelineWindow.ObjectClipping.Height, true);
			FormObj.LayerHide.SetAlpha(Config.TimelineWindow.LayerHideAlpha);
			UpdatePreview();
		}

		/// <summary>
		/// XmlからConfigデータを読込む
		/// </summary>
		/// <param name="type"></param>
		/// <param name="FileName">Xmlファイルパス</param>
		/// <returns>types指定のクラスオブジェクト</returns>
		private object ReadXML(Type type, string FileName)
		{
			// DTDs are refused and no resolver is set, so no external entities are loaded. Any
			// exception, whether a missing file, bad XML or the wrong root type, returns null, and
			// callers treat all of these the same way.
			StreamReader f = null;
			try
			{
				f = new StreamReader(FileName, new UTF8Encoding(false));
				XmlSerializer xml = new XmlSerializer(type);
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.DtdProcessing = DtdProcessing.Prohibit;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(f, settings))
					return xml.Deserialize(reader);
			}
			catch (Exception)
			{
				return null;
			}
			finally
			{
				if(f != null)
					f.Close();
			}
		}
		
		/// <summary>
		/// ConfigデータをXmlへ書込む
		/// </summary>
		/// <param name="type"></param>
		/// <param name="FileName">Xmlファイルパス</param>
		/// <returns>成否</returns>
		private bool WriteXML(Type type, string FileName, object obj)
		{
			// Overwrites the target as UTF-8 without a byte-order mark. Any exception returns
			// false, and the finally block closes the stream either way.
			StreamWriter f = null;
			try
			{
				f = new StreamWriter(FileName, false, new UTF8Encoding(false));
				XmlSerializer xml = new XmlSerializer(type);
				xml.Serialize(f, obj);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				if (f != null)
					f.Close();
			}
		}

		#endregion
		
		#region Windows.Formの生成コンポーネント管理
		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Frees designer-owned components only on an explicit dispose; the base class then
			// releases the form.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.AEC_Menu_Main = new System.Windows.Forms.MenuStrip();
			this.Menu_Main_File = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_Main_File_Open = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_Main_File_Save = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.Menu_Main_File_OpenConfig = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_Main_File_SaveConfig = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.Menu_Main_File_Exit = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_Main_View = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_Main_View_Timeline = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_Main_View_Timeline_Large = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_Main_View_Timeline_Medium = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_Main_View_Timeline_Small = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.Menu_Main_View_ConfigDialog = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_Main_Help = new System.Windows.Forms.ToolStripMenuItem();
			this.Menu_Main_Help_Version = new System.Windows.Forms.ToolStripMenuItem();
			this.AEC_Menu_Main.SuspendLayout();
			this.SuspendLayout();
			// 
			// AEC_Menu_Main
			// 
			this.AEC_Menu_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.Menu_Main_File,
									this.Menu_Main_View,
									this.Menu_Main_Help});
			this.AEC_Menu_Main.Location = new System.Drawing.Point(0, 0);
			this.AEC_Menu_Main.Name = "AEC_Menu_Main";
			this.AEC_Menu_Main.Size = new System.Drawing.Size(284, 26);
			this.AEC_Menu_Main.TabIndex = 0;
			this.AEC_Menu_Main.Text = "menuStrip1";
			// 
			// Menu_Main_File
			// 
			this.Menu_Main_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.Menu_Main_File_Open,
									this.Menu_Main_File_Save,
									this.toolStripSeparator2,
									this.Menu_Main_File_OpenConfig,
									this.Menu_Main_File_SaveConfig,
									this.toolStripSeparator1,
									this.Menu_Main_File_Exit});
			this.Menu_Main_File.Name = "Menu_Main_File";
			this.Menu_Main_File.Size = new System.Drawing.Size(85, 22);
			this.Menu_Main_File.Text = "ファイル(&F)";
			// 
			// Menu_Main_File_Open
			// 
			this.Menu_Main_File_Open.Name = "Menu_Main_File_Open";
			this.Menu_Main_File_Open.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
			this.Menu_Main_File_Open.Size = new System.Drawing.Size(167, 22);
			this.Menu_Main_File_Open.Text = "開く(&O)";
			this.Menu_Main_File_Open.Click += new System.EventHandler(this.Menu_Main_File_Open_Click);
			// 
			// Menu_Main_File_Save
			// 
			this.Menu_Main_File_Save.Name = "Menu_Main_File_Save";
			this.Menu_Main_File_Save.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.Menu_Main_File_Save.Size = new System.Drawing.Size(167, 22);
			this.Menu_Main_File_Save.Text = "保存(&S)";
			this.Menu_Main_File_Save.Click += new System.EventHandler(this.Menu_Main_File_Save_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(164, 6);
			// 
			// Menu_Main_File_OpenConfig
			// 
			this.Menu_Main_File_OpenConfig.Name = "Menu_Main_File_OpenConfig";
			this.Menu_Main_File_OpenConfig.Size = new System.Drawing.Size(167, 22);
			this.Menu_Main_File_OpenConfig.Text = "変更を読込";
			this.Menu_Main_File_OpenConfig.Click += new System.EventHandler(this.Menu_Main_File_OpenConfig_Click);
			// 
			// Menu_Main_File_SaveConfig
			// 
			this.Menu_Main_File_SaveConfig.Name = "Menu_Main_File_SaveConfig";
			this.Menu_Main_File_SaveConfig.Size = new System.Drawing.Size(167, 22);
			this.Menu_Main_File_SaveConfig.Text = "変更を保存";
			this.Menu_Main_File_SaveConfig.Click += new System.EventHandler(this.Menu_Main_File_SaveConfig_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(164, 6);
			// 
			// Menu_Main_File_Exit
			// 
			this.Menu_Main_File_Exit.Name = "Menu_Main_File_Exit";
			this.Menu_Main_File_Exit.Size = new System.Drawing.Size(167, 22);
			this.Menu_Main_File_Exit.Text = "終了(&X)";
			this.Menu_Main_File_Exit.Click += new System.EventHandler(this.Menu_Main_File_Exit_Click);
			// 
			// Menu_Main_View
			// 
			this.Menu_Main_View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.Menu_Main_View_Timeline,
									this.toolStripSeparator3,
									this.Menu_Main_View_ConfigDialog});
			this.Menu_Main_View.Name = "Menu_Main_View";
			this.Menu_Main_View.Size = new System.Drawing.Size(62, 22);
			this.Menu_Main_View.Text = "表示(&V)";
			// 
			// Menu_Main_View_Timeline
			// 
			this.Menu_Main_View_Timeline.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.Menu_Main_View_Timeline_Large,
									this.Menu_Main_View_Timeline_Medium,
									this.Menu_Main_View_Timeline_Small});
			this.Menu_Main_View_Timeline.Name = "Menu_Main_View_Timeline";
			this.Menu_Main_View_Timeline.Size = new System.Drawing.Size(178, 22);
			this.Menu_Main_View_Timeline.Text = "タイムライン縦幅";
			// 
			// Menu_Main_View_Timeline_Large
			// 
			this.Menu_Main_View_Timeline_Large.Name = "Menu_Main_View_Timeline_Large";
			this.Menu_Main_View_Timeline_Large.Size = new System.Drawing.Size(88, 22);
			this.Menu_Main_View_Timeline_Large.Text = "大";
			// 
			// Menu_Main_View_Timeline_Medium
			// 
			this.Menu_Main_View_Timeline_Medium.Name = "Menu_Main_View_Timeline_Medium";
			this.Menu_Main_View_Timeline_Medium.Size = new System.Drawing.Size(88, 22);
			this.Menu_Main_View_Timeline_Medium.Text = "中";
			// 
			// Menu_Main_View_Timeline_Small
			// 
			this.Menu_Main_View_Timeline_Small.Name = "Menu_Main_View_Timeline_Small";
			this.Menu_Main_View_Timeline_Small.Size = new System.Drawing.Size(88, 22);
			this.Menu_Main_View_Timeline_Small.Text = "小";
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(175, 6);
			// 
			// Menu_Main_View_ConfigDialog
			// 
			this.Menu_Main_View_ConfigDialog.Enabled = false;
			this.Menu_Main_View_ConfigDialog.Name = "Menu_Main_View_ConfigDialog";
			this.Menu_Main_View_ConfigDialog.Size = new System.Drawing.Size(178, 22);
			this.Menu_Main_View_ConfigDialog.Text = "設定ダイアログ(&C)";
			// 
			// Menu_Main_Help
			// 
			this.Menu_Main_Help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.Menu_Main_Help_Version});
			this.Menu_Main_Help.Name = "Menu_Main_Help";
			this.Menu_Main_Help.Size = new System.Drawing.Size(75, 22);
			this.Menu_Main_Help.Text = "ヘルプ(&H)";
			// 
			// Menu_Main_Help_Version
			// 
			this.Menu_Main_Help_Version.Name = "Menu_Main_Help_Version";
			this.Menu_Main_Help_Version.Size = new System.Drawing.Size(178, 22);
			this.Menu_Main_Help_Version.Text = "バージョン情報(&V)";
			this.Menu_Main_Help_Version.Click += new System.EventHandler(this.Menu_Main_Help_Version_Click);
			// 
			// AEC_Main
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 262);
			this.Controls.Add(this.AEC_Menu_Main);
			this.MainMenuStrip = this.AEC_Menu_Main;
			this.Name = "AEC_Main";
			this.Text = "Form1";
			this.AEC_Menu_Main.ResumeLayout(false);
			this.AEC_Menu_Main.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
