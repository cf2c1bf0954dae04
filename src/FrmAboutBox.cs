/*
 * An About dialog whose designer code places title, description, author and website labels and a
 * Done button on a 240-pixel-wide form. Callers change the title and description through AppTitle
 * and AppDescription, which read and write the labels directly. Description and setDescription
 * only store a string in a field. On load the Done button is centred horizontally, and clicking it
 * closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace uk.org.elrara.todolistppc
{
	/// <summary>
	/// Summary description for FrmAboutBox.
	/// </summary>
	public class FrmAboutBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblAuthor;
		private System.Windows.Forms.Label m_lnklblWebsite;
		private System.Windows.Forms.Button m_btnDone;
		private System.Windows.Forms.Label m_lblAppTitle;
		private System.Windows.Forms.Label m_lblAppDescription;
		/// <summary>
		/// Set through Description or setDescription.
		/// </summary>
		private string m_sDesc = null;
		private System.ComponentModel.Container components = null;

		#region AppTitle property
		public string AppTitle
		{
			get
			{
				return m_lblAppTitle.Text;
			}
			set
			{
				m_lblAppTitle.Text = value;
			}
		}
		#endregion

		#region AppDescription property
		public string AppDescription
		{
			get
			{
				return m_lblAppDescription.Text;
			}
			set
			{
				m_lblAppDescription.Text = value;
			}
		}
		#endregion

		#region AboutBox constructor
		public FrmAboutBox()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void setDescription(string aString)
		{
			Description = aString;
		}

		public string Description
		{
			set
			{
				m_sDesc = value;
			}
		}
				#endregion

		#region AboutBox Dispose
		/// <summary>
		/// Disposes the designer container, when one exists, only on an explicit dispose, then
		/// always calls the base Dispose.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion 

		#region Windows Form Controls Designer code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_lnklblWebsite = new System.Windows.Forms.Label();
            this.m_lblAuthor = new System.Windows.Forms.Label();
            this.m_btnDone = new System.Windows.Forms.Button();
            this.m_lblAppTitle = new System.Windows.Forms.Label();
            this.m_lblAppDescription = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_lnklblWebsite
            // 
            this.m_lnklblWebsite.Location = new System.Drawing.Point(0, 184);
            this.m_lnklblWebsite.Name = "m_lnklblWebsite";
            this.m_lnklblWebsite.Size = new System.Drawing.Size(240, 20);
            this.m_lnklblWebsite.Text = "http://www.todolist-author.example/";
            this.m_lnklblWebsite.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // m_lblAuthor
            // 
            this.m_lblAuthor.ForeColor = System.Drawing.Color.Orchid;
            this.m_lblAuthor.Location = new System.Drawing.Point(0, 160);
            this.m_lblAuthor.Name = "m_lblAuthor";
            this.m_lblAuthor.Size = new System.Drawing.Size(240, 20);
            this.m_lblAuthor.Text = "Jane Doe";
            this.m_lblAuthor.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // m_btnDone
            // 
            this.m_btnDone.Location = new System.Drawing.Point(80, 224);
            this.m_btnDone.Name = "m_btnDone";
            this.m_btnDone.Size = new System.Drawing.Size(72, 20);
            this.m_btnDone.TabIndex = 2;
            this.m_btnDone.Text = "Done";
            this.m_btnDone.Click += new System.EventHandler(this.m_btnDone_Click);
            // 
            // m_lblAppTitle
            // 
            this.m_lblAppTitle.Location = new System.Drawing.Point(0, 0);
            this.m_lblAppTitle.Name = "m_lblAppTitle";
            this.m_lblAppTitle.Size = new System.Drawing.Size(240, 48);
            this.m_lblAppTitle.Text = "App Title";
            this.m_lblAppTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // m_lblAppDescription
            // 
            this.m_lblAppDescription.Location = new System.Drawing.Point(0, 48);
            this.m_lblAppDescription.Name = "m_lblAppDescription";
            this.m_lblAppDescription.Size = new System.Drawing.Size(240, 104);
            this.m_lblAppDescription.Text = "App Description";
            this.m_lblAppDescription.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // FrmAboutBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.m_lblAppDescription);
            this.Controls.Add(this.m_lblAppTitle);
            this.Controls.Add(this.m_btnDone);
            this.Controls.Add(this.m_lnklblWebsite);
            this.Controls.Add(this.m_lblAuthor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAboutBox";
            this.Text = "About...";
            this.Load += new System.EventHandler(this.FrmAboutBox_Load);
            this.ResumeLayout(false);

        }
		#endregion

		#region Done Button Click Event
		private void m_btnDone_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Form_Load Event
		private void FrmAboutBox_Load(object sender, System.EventArgs e)
		{
			// Centres the button by width. With the form 240 wide and the button 72 wide, Left
			// becomes 120-36=84, replacing the designed 80.
			m_btnDone.Left = (this.Width/2) - (m_btnDone.Width/2);
		}
		#endregion

	}
}
