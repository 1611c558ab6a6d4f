/*
 * Holds the tool's title, version and editor constants. GetInfo puts title and version on one line
 * and the editor on the next.
 */
using System;

namespace AviUtlExedit_ConstChanger
{
	public static class Info
	{
		public const string Title = "AviUtl Exedit ConstChanger";
		public const string Version = "0.02";
		public const string Editor = "caltevan";
		/// <returns>ツール情報</returns>
		public static string GetInfo()
		{
			return Title + " " + Version + "\n" + Editor;
		}
	}
}
