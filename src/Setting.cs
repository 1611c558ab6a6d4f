/*
 * Keeps layout sizes, display labels and error texts as static read-only values shared by the form
 * classes.
 */
using System.Drawing;

namespace AviUtlExedit_ConstChanger
{
	public static class Setting
	{
		public static readonly int WindowMargin = 8;

		/// <summary>
		/// LTextBoxs places boxes after a label of this width, stepping by box width plus
		/// WindowMargin, which is 64 pixels per column.
		/// </summary>
		public static readonly Size TextLabelSize = new Size( 112, 16 );
		public static readonly Size TextBoxSize = new Size( 56, 19 );

		public static readonly string[] ObjectName = new string[] { "メディアオブジェクト", "音声オブジェクト", "フィルタオブジェクト", "音声フィルタ", "制御オブジェクト" };
		public static readonly string ObjectDesc_Invisible = "非表示オブジェクト";
		public static readonly string ObjectDesc_Clipping = "クリッピングオブジェクト";

		/// <summary>
		/// Derived from ObjectName, so it is 5, which is also the length of Config's Objects array.
		/// </summary>
		public static readonly int ObjectCount = ObjectName.Length;
		/// <summary>
		/// Names for ObjectColor indices 0, 1 and 2, in that order.
		/// </summary>
		public static readonly string[] ObjectColorNameList = new string[] { "Left", "Right", "Point" };

		public static readonly string Label_LayerName = "レイヤー縦幅";
		public static readonly string Label_MidPointSize = "中間点サイズ";
		public static readonly string Label_ObjectNameColor = "オブジェクト名";
		public static readonly string Label_LayerLock = "レイヤーのロック";
		public static readonly string Label_LayerLink = "座標のリンク";
		public static readonly string Label_LayerClipping = "レイヤークリッピング";
		public static readonly string Label_ObjectClipping = "オブジェクトクリッピング";
		public static readonly string Label_LayerHideAlpha = "非表示レイヤー背景";
		public static readonly string Label_BPMGridColor = "BPMグリッド色";
	}

	/// <summary>
	/// ReadExedit_Unsupport begins mid-sentence, so it reads correctly only when appended to
	/// another string.
	/// </summary>
	public static class ErrorMessage
	{
		/// <summary>拡張編集ファイルではない</summary>
		public static readonly string ReadExedit_NoExedit = "このファイルは拡張編集プラグインではありません";
		/// <summary>対応するアドレスファイルがない</summary>
		public static readonly string ReadExedit_Unsupport = "に対応するアドレスファイルが見つかりません";

		public static readonly string WriteExedit_Failed = "ファイルの出力に失敗しました";
	}
}
