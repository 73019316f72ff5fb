/*
 * Entry point: enables visual styles and runs the main frmSubTool window.
 */
using System;
using System.Windows.Forms;

namespace SubTool
{
	static class Program
	{
		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new frmSubTool());
		}
	}
}
