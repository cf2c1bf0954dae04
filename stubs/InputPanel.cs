// Stand-in for the Compact Framework's Microsoft.WindowsCE.Forms.InputPanel, the Pocket PC's
// soft-keyboard panel, which no registry serves. A desktop has no soft keyboard: Enabled only
// records the state and raises EnabledChanged, and VisibleDesktop is the primary screen's
// working area.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel
	{
		private bool m_bEnabled = false;

		public event EventHandler EnabledChanged;

		public bool Enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled != value)
				{
					m_bEnabled = value;
					if (EnabledChanged != null)
						EnabledChanged(this, EventArgs.Empty);
				}
			}
		}

		public Rectangle VisibleDesktop
		{
			get { return Screen.PrimaryScreen.WorkingArea; }
		}
	}
}
