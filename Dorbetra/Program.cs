using System;
using System.Windows.Forms;

namespace Dorbetra
{
	static class Program
	{
		/// <summary>
		/// Windows Forms dialogs and the clipboard need a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new DorbetraMain());
		}
	}
}
