/*
 * Runs the AEC_Main window on a single-threaded apartment message loop.
 */
using System;
using System.Windows.Forms;

namespace AviUtlExedit_ConstChanger
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run( new AEC_Main() );
		}
	}
}
