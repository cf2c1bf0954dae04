/*
 * Entry point: shows frmMain2 and runs the message loop until that form closes.
 */
using System;
using System.Windows.Forms;

namespace uk.org.elrara.todolistppc
{
	static class Program
	{
		[MTAThread]
		static void Main()
		{
			Application.Run(new frmMain2());
		}
	}
}
