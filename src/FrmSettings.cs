/*
 * Dialog that lets the user choose a font size. It starts from the font it is given, preselects
 * the matching size on load, and on Save stores a font of the same family and style at the chosen
 * size in its own Font property with an OK result. Cancel leaves the result at Cancel, and the
 * caller reads GetDialogResult and Font after the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace uk.org.elrara.todolistppc
{
	/// <summary>
	/// Summary description for FrmSettings.
	/// </summary>
	public class FrmSettings : Form
	{
		#region Members
		private MainMenu m_mnuMain;
		private InputPanel m_inputPanel;
		private Label m_lblFontSize;
		private ComboBox m_cmbFontSize;
		private Button m_btnSave;
		private Button m_btnCancel;
		private System.Drawing.Font m_Font;
		/// <summary>
		/// Stays Cancel unless Save is pressed.
		/// </summary>
		private System.Windows.Forms.DialogResult m_drResult = System.Windows.Forms.DialogResult.Cancel;

		public System.Windows.Forms.DialogResult GetDialogResult
		{
			get { return m_drResult; }
			set { m_drResult = value; }
		}
		#endregion

		public FrmSettings
			(System.Drawing.Font pFont,
			 int piParentHeight)
		{
			InitializeComponent();
			
			ControlBox = false;

			m_Font = pFont;
			Font = pFont;
			m_btnSave.Font = m_Font;
			m_btnCancel.Font = m_Font; 
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		private void m_btnCancel_Click(object sender, EventArgs e)
		{
			m_drResult = DialogResult.Cancel;
			Close();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			this.m_mnuMain = new System.Windows.Forms.MainMenu();
			this.m_lblFontSize = new System.Windows.Forms.Label();
			this.m_cmbFontSize = new System.Windows.Forms.ComboBox();
			this.m_btnSave = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			// 
			// m_lblFontSize
			// 
			this.m_lblFontSize.Location = new System.Drawing.Point(8, 16);
			this.m_lblFontSize.Size = new System.Drawing.Size(40, 16);
			this.m_lblFontSize.Text = "Font";
			// 
			// m_cmbFontSize
			// 
			this.m_cmbFontSize.Items.Add("Largest - 14");
			this.m_cmbFontSize.Items.Add("Large - 12");
			this.m_cmbFontSize.Items.Add("Medium - 10");
			this.m_cmbFontSize.Items.Add("Smaller - 8");
			this.m_cmbFontSize.Items.Add("Smallest - 6");
			this.m_cmbFontSize.Location = new System.Drawing.Point(48, 8);
			this.m_cmbFontSize.Size = new System.Drawing.Size(136, 21);
			// 
			// m_btnSave
			// 
			this.m_btnSave.Location = new System.Drawing.Point(32, 224);
			this.m_btnSave.Size = new System.Drawing.Size(50, 19);
			this.m_btnSave.Text = "Save";
			this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Location = new System.Drawing.Point(152, 224);
			this.m_btnCancel.Size = new System.Drawing.Size(50, 19);
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// FrmSettings
			// 
			this.Controls.Add(this.m_btnSave);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_cmbFontSize);
			this.Controls.Add(this.m_lblFontSize);
			this.Menu = m_mnuMain;
			this.Text = "Settings";
			this.Resize += new System.EventHandler(this.FrmSettings_Resize);
			this.Load += new System.EventHandler(this.FrmSettings_Load);

		}
		#endregion

		/// <summary>
		/// Hands the chosen size back through Font.
		/// </summary>
		private void m_btnSave_Click(object sender, EventArgs e)
		{
			// When no entry is selected, for example because the current size is none of 14, 12,
			// 10, 8 or 6, Font keeps the size passed in, yet the result is still OK.
			if (m_cmbFontSize.SelectedIndex >= 0)
			{
				// The new size is taken from the entry text by FontSize. The family and style of
				// the font passed in are kept.
				Font = new System.Drawing.Font(m_Font.FontFamily, FontSize((string)m_cmbFontSize.SelectedItem), m_Font.Style);
			}
			m_drResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Shows the entry for the font's current size.
		/// </summary>
		private void FrmSettings_Load(object sender, EventArgs e)
		{
			foreach (string _sSize in m_cmbFontSize.Items)
			{
				if (FontSize(_sSize) == m_Font.Size)
					m_cmbFontSize.SelectedItem = _sSize;
			}
		}

		/// <summary>
		/// The point size at the end of an entry, for example 12 for "Large - 12".
		/// </summary>
		private static float FontSize(string psEntry)
		{
			// The text after the last space is parsed. In Medium - 10 the last space is at index
			// 8, so the substring from 9 is 10.
			return Convert.ToSingle(psEntry.Substring(psEntry.LastIndexOf(' ') + 1));
		}

		private void FrmSettings_Resize(object sender, EventArgs e)
		{
			// The form is sized to fill the whole screen each time it resizes.
			Width = Screen.PrimaryScreen.Bounds.Width;
			Height = Screen.PrimaryScreen.Bounds.Height;

			if (Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height) 
			{
			}
			else
			{
			}
		}
	}
}
