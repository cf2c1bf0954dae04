namespace uk.org.elrara.todolistppc
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Xml;
	using Microsoft.WindowsCE.Forms;
	using uk.org.elrara.common;

	/// <summary>
	/// Keeps all list state itself: the tree nodes carry the tasks, and the fields below track the
	/// open file, its header attributes and the edit flags.
	/// </summary>
	public class frmMain2 : System.Windows.Forms.Form
	{
		#region Private Member Decalarations
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MainMenu m_mnuMain;
		private const string M_NEW_TASK_NAME = "New Task";
		private System.Windows.Forms.TabControl tabCtrlMain;
		private System.Windows.Forms.TabPage tabPgItems;
		private System.Windows.Forms.TabPage tabPgDetails;
		private PreferencesXml m_preferences = null;		// Preferences used by Application
		private Microsoft.WindowsCE.Forms.InputPanel m_inputPanel;
		private System.Windows.Forms.TreeView m_tvTodoList;
		private System.Windows.Forms.MenuItem mnuTools;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem mnuHelpAbout;
		private System.Windows.Forms.MenuItem mnuToolsOpen;
		private System.Windows.Forms.MenuItem mnuToolsClose;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem mnuToolsSave;
		private System.Windows.Forms.MenuItem mnuToolsSaveAs;
		private System.Windows.Forms.MenuItem mnuToolsSettings;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem mnuToolsExit;
		private System.Windows.Forms.MenuItem mnuViewAll;
		private System.Windows.Forms.MenuItem mnuViewActive;
		private System.Windows.Forms.MenuItem mnuViewComplete;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem mnuViewDetails;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem mnuViewRefresh;
		private System.Windows.Forms.MenuItem mnuNewTask;
		private System.Windows.Forms.SaveFileDialog m_saveFileDialog;
		private System.Windows.Forms.ContextMenu m_mnuCntxt;
		private System.Windows.Forms.MenuItem m_mnuCntxtDetails;
		private System.Windows.Forms.MenuItem m_mnuCntxtRefresh;
		private System.Windows.Forms.MenuItem m_mnuCntxtNewChild;
		private System.Windows.Forms.MenuItem m_mnuCntxtDelete;
		private System.Windows.Forms.TabControl tabCtrlDetails;
		private System.Windows.Forms.TabPage tabPgDetails2;
		private System.Windows.Forms.TabPage tabPgDates;
		private System.Windows.Forms.TabPage tabPgNotes;
		private System.Windows.Forms.TextBox txtTitle;
		private System.Windows.Forms.Label m_lblName;
		private System.Windows.Forms.TextBox txtAllocatedTo;
		private System.Windows.Forms.TextBox txtTimeEstimate;
		private System.Windows.Forms.TextBox m_tbxPercentComplete;
		private System.Windows.Forms.Label m_lblAllocatedTo;
		private System.Windows.Forms.Label m_lblTimeEst;
		private System.Windows.Forms.Label m_lblPcntComplete;
		private System.Windows.Forms.TextBox m_tbxPriority;
		private System.Windows.Forms.Label m_lblPriority;
		private System.Windows.Forms.TextBox m_tbxCompletedDate;
		private System.Windows.Forms.TextBox m_tbxDueDate;
		private System.Windows.Forms.Label m_lblDateCompleted;
		private System.Windows.Forms.TextBox m_tbxStartDate;
		private System.Windows.Forms.Label m_lblDateDue;
		private System.Windows.Forms.Label m_lblDateStart;
		private System.Windows.Forms.TextBox txtNotes;
		private System.Windows.Forms.Label m_lblProject;
		private bool m_bEncrypt = false;
		/// <summary>
		/// File path used for loading and saving. The Load handler replaces this default with the
		/// LastOpenedFile preference. An empty value sends Save to the Save As dialog instead.
		/// </summary>
		private string m_strFile = "TodoList.xml";
		private bool m_bStarting = false;
		private bool m_bLoadingData = false;
		private bool m_bDataChanged = false;
		/// <summary>
		/// Set by the View menu through SetViewFilter and read by AppendTask while the tree is
		/// filled; it starts at 0, so every task shows until another view is picked.
		/// </summary>
		private int m_iLevel;
		/// <summary>
		/// Tasks the view filter hides, each with its parent node (null at the top) in Tag, so that
		/// a save still writes them.
		/// </summary>
		private ArrayList m_alHiddenNodes = new ArrayList();
		private bool m_bNodeDataChanged = false;
		private TodoListTreeNode m_SelectedNode = null;
		private CTask m_selectedTask;
		private System.Windows.Forms.TabPage tabPgProject;
        private System.Windows.Forms.ComboBox m_cmbSortBy;
		private System.Windows.Forms.ComboBox m_cmbSortDirection;
		private System.Windows.Forms.Label m_lblSortDirection;
		private System.Windows.Forms.Label m_lblSortBy;
		private System.Windows.Forms.TextBox m_tbxProjectName;
		private System.Windows.Forms.Label m_lblProjectName;
		/// <summary>
		/// Written as the FILEFORMAT attribute on save; a loaded file's value replaces it, so a
		/// file keeps its own format value.
		/// </summary>
		private string m_sFileFormat = "6";
		private string m_sProjectName = null;
		private System.DateTime m_dtEarliestDueDate;
        /// <summary>
        /// Id for the next new task, read from NEXTUNIQUEID on load and written back on save.
        /// </summary>
        private short m_iNextUniqueID = -1;
        /// <summary>
        /// Incremented on each save that writes: a loaded FILEVERSION of 7 is saved as 8, and
        /// without a loaded file the first save writes 2.
        /// </summary>
        private string m_sFileVersion = "1";
		private string m_sLastModified = null;
		private string m_sLastSortBy = null;
		private string m_sLastSortDir = null;
		private System.Windows.Forms.ImageList imglstTodo;
		private string m_sCurrFontSize = "VSmall";
        /// <summary>
        /// Maps size names to point sizes; only the constructor reads it, for the starting 8-point
        /// font, while the settings and the FontSize preference carry the point size itself.
        /// </summary>
        private System.Collections.Hashtable m_htFontSizes = new System.Collections.Hashtable();
        private System.Drawing.Font m_Font;
        #endregion
		#region Properties
		private bool DataChanged
		{
			get { return m_bDataChanged; }
			set { m_bDataChanged = value; }
		}
		private bool LoadingData
		{
			get { return m_bLoadingData; }
			set { m_bLoadingData = value; }
		}
		#endregion
	
		#region windows designer generated code
		#region Constructor & Destructor
		#region Constructor
		public frmMain2()
		{
			m_htFontSizes.Add("VSmall",8);
			m_htFontSizes.Add("Small",10);
			m_htFontSizes.Add("Normal",12);
			m_htFontSizes.Add("Large",14);
			m_htFontSizes.Add("VLarge",16);
			m_sCurrFontSize = "VSmall";
			this.m_Font = new System.Drawing.Font("Tahoma",(int)this.m_htFontSizes[this.m_sCurrFontSize],FontStyle.Regular);

			m_preferences = new PreferencesXml();
			// Preferences are read before the controls exist but are only applied in
			// frmMain2_Load, once the tree view has been created.
			LoadPreferences();
			m_bStarting = true;
			InitializeComponent();
		}
		#endregion
		#region Destructor
		/// <summary>
		/// Clean up any resources being used.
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
		#endregion

		#region InitializeComponent
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{         
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain2));
			this.m_mnuMain = new System.Windows.Forms.MainMenu();
			this.mnuTools = new System.Windows.Forms.MenuItem();
			this.mnuToolsOpen = new System.Windows.Forms.MenuItem();
			this.mnuToolsClose = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.mnuToolsSave = new System.Windows.Forms.MenuItem();
			this.mnuToolsSaveAs = new System.Windows.Forms.MenuItem();
			this.mnuToolsSettings = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.mnuToolsExit = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnuViewAll = new System.Windows.Forms.MenuItem();
			this.mnuViewActive = new System.Windows.Forms.MenuItem();
			this.mnuViewComplete = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.mnuViewDetails = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.mnuViewRefresh = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuNewTask = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuHelpAbout = new System.Windows.Forms.MenuItem();
			this.tabCtrlMain = new System.Windows.Forms.TabControl();
			this.tabPgItems = new System.Windows.Forms.TabPage();
			this.m_lblProject = new System.Windows.Forms.Label();
			this.m_tvTodoList = new System.Windows.Forms.TreeView();
			this.tabPgDetails = new System.Windows.Forms.TabPage();
			this.tabCtrlDetails = new System.Windows.Forms.TabControl();
			this.tabPgDetails2 = new System.Windows.Forms.TabPage();
			this.txtTitle = new System.Windows.Forms.TextBox();
			this.m_mnuCntxt = new System.Windows.Forms.ContextMenu();
			this.m_mnuCntxtDetails = new System.Windows.Forms.MenuItem();
			this.m_mnuCntxtRefresh = new System.Windows.Forms.MenuItem();
			this.m_mnuCntxtNewChild = new System.Windows.Forms.MenuItem();
			this.m_mnuCntxtDelete = new System.Windows.Forms.MenuItem();
			this.m_lblName = new System.Windows.Forms.Label();
			this.txtAllocatedTo = new System.Windows.Forms.TextBox();
			this.txtTimeEstimate = new System.Windows.Forms.TextBox();
			this.m_tbxPercentComplete = new System.Windows.Forms.TextBox();
			this.m_lblAllocatedTo = new System.Windows.Forms.Label();
			this.m_lblTimeEst = new System.Windows.Forms.Label();
			this.m_lblPcntComplete = new System.Windows.Forms.Label();
			this.m_tbxPriority = new System.Windows.Forms.TextBox();
			this.m_lblPriority = new System.Windows.Forms.Label();
			this.tabPgDates = new System.Windows.Forms.TabPage();
			this.m_tbxCompletedDate = new System.Windows.Forms.TextBox();
			this.m_tbxDueDate = new System.Windows.Forms.TextBox();
			this.m_lblDateCompleted = new System.Windows.Forms.Label();
			this.m_tbxStartDate = new System.Windows.Forms.TextBox();
			this.m_lblDateDue = new System.Windows.Forms.Label();
			this.m_lblDateStart = new System.Windows.Forms.Label();
			this.tabPgNotes = new System.Windows.Forms.TabPage();
			this.txtNotes = new System.Windows.Forms.TextBox();
			this.tabPgProject = new System.Windows.Forms.TabPage();
			this.m_cmbSortBy = new System.Windows.Forms.ComboBox();
			this.m_cmbSortDirection = new System.Windows.Forms.ComboBox();
			this.m_lblSortDirection = new System.Windows.Forms.Label();
			this.m_lblSortBy = new System.Windows.Forms.Label();
			this.m_tbxProjectName = new System.Windows.Forms.TextBox();
			this.m_lblProjectName = new System.Windows.Forms.Label();
			this.m_inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			this.m_saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.imglstTodo = new System.Windows.Forms.ImageList();
			this.tabCtrlMain.SuspendLayout();
			this.tabPgItems.SuspendLayout();
			this.tabPgDetails.SuspendLayout();
			this.tabCtrlDetails.SuspendLayout();
			this.tabPgDetails2.SuspendLayout();
			this.tabPgDates.SuspendLayout();
			this.tabPgNotes.SuspendLayout();
			this.tabPgProject.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_mnuMain
			// 
			this.m_mnuMain.MenuItems.Add(this.mnuTools);
			this.m_mnuMain.MenuItems.Add(this.menuItem2);
			this.m_mnuMain.MenuItems.Add(this.menuItem3);
			this.m_mnuMain.MenuItems.Add(this.menuItem4);
			// 
			// mnuTools
			// 
			this.mnuTools.MenuItems.Add(this.mnuToolsOpen);
			this.mnuTools.MenuItems.Add(this.mnuToolsClose);
			this.mnuTools.MenuItems.Add(this.menuItem8);
			this.mnuTools.MenuItems.Add(this.mnuToolsSave);
			this.mnuTools.MenuItems.Add(this.mnuToolsSaveAs);
			this.mnuTools.MenuItems.Add(this.mnuToolsSettings);
			this.mnuTools.MenuItems.Add(this.menuItem11);
			this.mnuTools.MenuItems.Add(this.mnuToolsExit);
			this.mnuTools.Text = "Tools";
			// 
			// mnuToolsOpen
			// 
			this.mnuToolsOpen.Text = "Open List";
			this.mnuToolsOpen.Click += new System.EventHandler(this.mnuToolsOpen_Click);
			// 
			// mnuToolsClose
			// 
			this.mnuToolsClose.Text = "Close List";
			this.mnuToolsClose.Click += new System.EventHandler(this.mnuToolsClose_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Text = "-";
			// 
			// mnuToolsSave
			// 
			this.mnuToolsSave.Text = "Save";
			this.mnuToolsSave.Click += new System.EventHandler(this.mnuToolsSave_Click);
			// 
			// mnuToolsSaveAs
			// 
			this.mnuToolsSaveAs.Text = "Save As...";
			this.mnuToolsSaveAs.Click += new System.EventHandler(this.mnuToolsSaveAs_Click);
			// 
			// mnuToolsSettings
			// 
			this.mnuToolsSettings.Text = "Settings";
			this.mnuToolsSettings.Click += new System.EventHandler(this.mnuToolsSettings_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Text = "-";
			// 
			// mnuToolsExit
			// 
			this.mnuToolsExit.Text = "Exit";
			this.mnuToolsExit.Click += new System.EventHandler(this.mnuToolsExit_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.MenuItems.Add(this.mnuViewAll);
			this.menuItem2.MenuItems.Add(this.mnuViewActive);
			this.menuItem2.MenuItems.Add(this.mnuViewComplete);
			this.menuItem2.MenuItems.Add(this.menuItem7);
			this.menuItem2.MenuItems.Add(this.mnuViewDetails);
			this.menuItem2.MenuItems.Add(this.menuItem10);
			this.menuItem2.MenuItems.Add(this.mnuViewRefresh);
			this.menuItem2.Text = "View";
			// 
			// mnuViewAll
			// 
			this.mnuViewAll.Text = "All";
			this.mnuViewAll.Click += new System.EventHandler(this.mnuViewAll_Click);
			// 
			// mnuViewActive
			// 
			this.mnuViewActive.Text = "Active";
			this.mnuViewActive.Click += new System.EventHandler(this.mnuViewActive_Click);
			// 
			// mnuViewComplete
			// 
			this.mnuViewComplete.Text = "Complete";
			this.mnuViewComplete.Click += new System.EventHandler(this.mnuViewComplete_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "-";
			// 
			// mnuViewDetails
			// 
			this.mnuViewDetails.Text = "Details";
			this.mnuViewDetails.Click += new System.EventHandler(this.mnuViewDetails_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Text = "-";
			// 
			// mnuViewRefresh
			// 
			this.mnuViewRefresh.Text = "Refresh";
			this.mnuViewRefresh.Click += new System.EventHandler(this.mnuViewRefresh_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.MenuItems.Add(this.mnuNewTask);
			this.menuItem3.Text = "New";
			// 
			// mnuNewTask
			// 
			this.mnuNewTask.Text = "Task";
			this.mnuNewTask.Click += new System.EventHandler(this.mnuNewTask_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.MenuItems.Add(this.mnuHelpAbout);
			this.menuItem4.Text = "Help";
			// 
			// mnuHelpAbout
			// 
			this.mnuHelpAbout.Text = "About";
			this.mnuHelpAbout.Click += new System.EventHandler(this.mnuHelpAbout_Click);
			// 
			// m_mnuCntxt
			// 
			this.m_mnuCntxt.MenuItems.Add(this.m_mnuCntxtDetails);
			this.m_mnuCntxt.MenuItems.Add(this.m_mnuCntxtRefresh);
			this.m_mnuCntxt.MenuItems.Add(this.m_mnuCntxtNewChild);
			this.m_mnuCntxt.MenuItems.Add(this.m_mnuCntxtDelete);
			// 
			// m_mnuCntxtDetails
			// 
			this.m_mnuCntxtDetails.Text = "Details";
			this.m_mnuCntxtDetails.Click += new System.EventHandler(this.mnuViewDetails_Click);
			// 
			// m_mnuCntxtRefresh
			// 
			this.m_mnuCntxtRefresh.Text = "Refresh";
			this.m_mnuCntxtRefresh.Click += new System.EventHandler(this.mnuViewRefresh_Click);
			// 
			// m_mnuCntxtNewChild
			// 
			this.m_mnuCntxtNewChild.Text = "New Child";
			this.m_mnuCntxtNewChild.Click += new System.EventHandler(this.m_mnuCntxtNewChild_Click);
			// 
			// m_mnuCntxtDelete
			// 
			this.m_mnuCntxtDelete.Text = "Delete";
			this.m_mnuCntxtDelete.Click += new System.EventHandler(this.m_mnuCntxtDelete_Click);
			// 
			// tabCtrlMain
			// 
			this.tabCtrlMain.Controls.Add(this.tabPgItems);
			this.tabCtrlMain.Controls.Add(this.tabPgDetails);
			this.tabCtrlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabCtrlMain.Location = new System.Drawing.Point(0, 0);
			this.tabCtrlMain.Name = "tabCtrlMain";
			this.tabCtrlMain.SelectedIndex = 0;
			this.tabCtrlMain.Size = new System.Drawing.Size(240, 268);
			this.tabCtrlMain.TabIndex = 0;
			// 
			// tabPgItems
			// 
			this.tabPgItems.Controls.Add(this.m_lblProject);
			this.tabPgItems.Controls.Add(this.m_tvTodoList);
			this.tabPgItems.Location = new System.Drawing.Point(0, 0);
			this.tabPgItems.Name = "tabPgItems";
			this.tabPgItems.Size = new System.Drawing.Size(240, 245);
			this.tabPgItems.Text = "items";
			// 
			// m_lblProject
			// 
			this.m_lblProject.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_lblProject.Location = new System.Drawing.Point(0, 0);
			this.m_lblProject.Name = "m_lblProject";
			this.m_lblProject.Size = new System.Drawing.Size(240, 20);
			this.m_lblProject.Text = "label1";
			// 
			// m_tvTodoList
			// 
			this.m_tvTodoList.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.m_tvTodoList.CheckBoxes = true;
			this.m_tvTodoList.ContextMenu = this.m_mnuCntxt;
			this.m_tvTodoList.ImageList = this.imglstTodo;
			this.m_tvTodoList.Location = new System.Drawing.Point(0, 23);
			this.m_tvTodoList.Name = "m_tvTodoList";
			this.m_tvTodoList.Size = new System.Drawing.Size(240, 222);
			this.m_tvTodoList.TabIndex = 0;
			this.m_tvTodoList.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.m_tvTodoList_AfterCheck);
			this.m_tvTodoList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_tvTodoList_AfterSelect);
			// 
			// tabPgDetails
			// 
			this.tabPgDetails.Controls.Add(this.tabCtrlDetails);
			this.tabPgDetails.Location = new System.Drawing.Point(0, 0);
			this.tabPgDetails.Name = "tabPgDetails";
			this.tabPgDetails.Size = new System.Drawing.Size(240, 245);
			this.tabPgDetails.Text = "details";
			// 
			// tabCtrlDetails
			// 
			this.tabCtrlDetails.Controls.Add(this.tabPgDetails2);
			this.tabCtrlDetails.Controls.Add(this.tabPgDates);
			this.tabCtrlDetails.Controls.Add(this.tabPgNotes);
			this.tabCtrlDetails.Controls.Add(this.tabPgProject);
			this.tabCtrlDetails.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabCtrlDetails.Location = new System.Drawing.Point(0, 0);
			this.tabCtrlDetails.Name = "tabCtrlDetails";
			this.tabCtrlDetails.SelectedIndex = 0;
			this.tabCtrlDetails.Size = new System.Drawing.Size(240, 245);
			this.tabCtrlDetails.TabIndex = 0;
			// 
			// tabPgDetails2
			// 
			this.tabPgDetails2.Controls.Add(this.txtTitle);
			this.tabPgDetails2.Controls.Add(this.m_lblName);
			this.tabPgDetails2.Controls.Add(this.txtAllocatedTo);
			this.tabPgDetails2.Controls.Add(this.txtTimeEstimate);
			this.tabPgDetails2.Controls.Add(this.m_tbxPercentComplete);
			this.tabPgDetails2.Controls.Add(this.m_lblAllocatedTo);
			this.tabPgDetails2.Controls.Add(this.m_lblTimeEst);
			this.tabPgDetails2.Controls.Add(this.m_lblPcntComplete);
			this.tabPgDetails2.Controls.Add(this.m_tbxPriority);
			this.tabPgDetails2.Controls.Add(this.m_lblPriority);
			this.tabPgDetails2.Location = new System.Drawing.Point(0, 0);
			this.tabPgDetails2.Name = "tabPgDetails2";
			this.tabPgDetails2.Size = new System.Drawing.Size(240, 222);
			this.tabPgDetails2.Text = "details";
			// 
			// txtTitle
			// 
			this.txtTitle.ContextMenu = this.m_mnuCntxt;
			this.txtTitle.Location = new System.Drawing.Point(86, 7);
			this.txtTitle.Name = "txtTitle";
			this.txtTitle.Size = new System.Drawing.Size(136, 21);
			this.txtTitle.TabIndex = 10;
			this.txtTitle.TextChanged += new System.EventHandler(this.txtTitle_TextChanged);
			// 
			// m_lblName
			// 
			this.m_lblName.ContextMenu = this.m_mnuCntxt;
			this.m_lblName.Location = new System.Drawing.Point(6, 7);
			this.m_lblName.Name = "m_lblName";
			this.m_lblName.Size = new System.Drawing.Size(72, 20);
			this.m_lblName.Text = "Name";
			// 
			// txtAllocatedTo
			// 
			this.txtAllocatedTo.ContextMenu = this.m_mnuCntxt;
			this.txtAllocatedTo.Location = new System.Drawing.Point(86, 67);
			this.txtAllocatedTo.Name = "txtAllocatedTo";
			this.txtAllocatedTo.Size = new System.Drawing.Size(136, 21);
			this.txtAllocatedTo.TabIndex = 12;
			this.txtAllocatedTo.TextChanged += new System.EventHandler(this.txtAllocatedTo_TextChanged);
			// 
			// txtTimeEstimate
			// 
			this.txtTimeEstimate.ContextMenu = this.m_mnuCntxt;
			this.txtTimeEstimate.Location = new System.Drawing.Point(86, 27);
			this.txtTimeEstimate.Name = "txtTimeEstimate";
			this.txtTimeEstimate.ReadOnly = true;
			this.txtTimeEstimate.Size = new System.Drawing.Size(48, 21);
			this.txtTimeEstimate.TabIndex = 13;
			// 
			// m_tbxPercentComplete
			// 
			this.m_tbxPercentComplete.ContextMenu = this.m_mnuCntxt;
			this.m_tbxPercentComplete.Location = new System.Drawing.Point(86, 47);
			this.m_tbxPercentComplete.Name = "m_tbxPercentComplete";
			this.m_tbxPercentComplete.Size = new System.Drawing.Size(48, 21);
			this.m_tbxPercentComplete.TabIndex = 14;
			this.m_tbxPercentComplete.TextChanged += new System.EventHandler(this.m_tbxPercentComplete_TextChanged);
			// 
			// m_lblAllocatedTo
			// 
			this.m_lblAllocatedTo.ContextMenu = this.m_mnuCntxt;
			this.m_lblAllocatedTo.Location = new System.Drawing.Point(6, 67);
			this.m_lblAllocatedTo.Name = "m_lblAllocatedTo";
			this.m_lblAllocatedTo.Size = new System.Drawing.Size(72, 20);
			this.m_lblAllocatedTo.Text = "Allocated To";
			// 
			// m_lblTimeEst
			// 
			this.m_lblTimeEst.ContextMenu = this.m_mnuCntxt;
			this.m_lblTimeEst.Location = new System.Drawing.Point(6, 27);
			this.m_lblTimeEst.Name = "m_lblTimeEst";
			this.m_lblTimeEst.Size = new System.Drawing.Size(80, 20);
			this.m_lblTimeEst.Text = "Time Est (hr)";
			// 
			// m_lblPcntComplete
			// 
			this.m_lblPcntComplete.ContextMenu = this.m_mnuCntxt;
			this.m_lblPcntComplete.Location = new System.Drawing.Point(6, 47);
			this.m_lblPcntComplete.Name = "m_lblPcntComplete";
			this.m_lblPcntComplete.Size = new System.Drawing.Size(72, 20);
			this.m_lblPcntComplete.Text = "% Complete";
			// 
			// m_tbxPriority
			// 
			this.m_tbxPriority.ContextMenu = this.m_mnuCntxt;
			this.m_tbxPriority.Location = new System.Drawing.Point(190, 27);
			this.m_tbxPriority.Name = "m_tbxPriority";
			this.m_tbxPriority.Size = new System.Drawing.Size(32, 21);
			this.m_tbxPriority.TabIndex = 18;
			this.m_tbxPriority.TextChanged += new System.EventHandler(this.m_tbxPriority_TextChanged);
			// 
			// m_lblPriority
			// 
			this.m_lblPriority.ContextMenu = this.m_mnuCntxt;
			this.m_lblPriority.Location = new System.Drawing.Point(142, 28);
			this.m_lblPriority.Name = "m_lblPriority";
			this.m_lblPriority.Size = new System.Drawing.Size(48, 20);
			this.m_lblPriority.Text = "Priority";
			// 
			// tabPgDates
			// 
			this.tabPgDates.Controls.Add(this.m_tbxCompletedDate);
			this.tabPgDates.Controls.Add(this.m_tbxDueDate);
			this.tabPgDates.Controls.Add(this.m_lblDateCompleted);
			this.tabPgDates.Controls.Add(this.m_tbxStartDate);
			this.tabPgDates.Controls.Add(this.m_lblDateDue);
			this.tabPgDates.Controls.Add(this.m_lblDateStart);
			this.tabPgDates.Location = new System.Drawing.Point(0, 0);
			this.tabPgDates.Name = "tabPgDates";
			this.tabPgDates.Size = new System.Drawing.Size(240, 222);
			this.tabPgDates.Text = "dates";
			// 
			// m_tbxCompletedDate
			// 
			this.m_tbxCompletedDate.ContextMenu = this.m_mnuCntxt;
			this.m_tbxCompletedDate.Location = new System.Drawing.Point(109, 55);
			this.m_tbxCompletedDate.Name = "m_tbxCompletedDate";
			this.m_tbxCompletedDate.ReadOnly = true;
			this.m_tbxCompletedDate.Size = new System.Drawing.Size(112, 21);
			this.m_tbxCompletedDate.TabIndex = 6;
			this.m_tbxCompletedDate.TextChanged += new System.EventHandler(this.m_tbxCompletedDate_TextChanged);
			// 
			// m_tbxDueDate
			// 
			this.m_tbxDueDate.ContextMenu = this.m_mnuCntxt;
			this.m_tbxDueDate.Location = new System.Drawing.Point(109, 31);
			this.m_tbxDueDate.Name = "m_tbxDueDate";
			this.m_tbxDueDate.ReadOnly = true;
			this.m_tbxDueDate.Size = new System.Drawing.Size(112, 21);
			this.m_tbxDueDate.TabIndex = 7;
			this.m_tbxDueDate.TextChanged += new System.EventHandler(this.m_tbxDueDate_TextChanged);
			// 
			// m_lblDateCompleted
			// 
			this.m_lblDateCompleted.ContextMenu = this.m_mnuCntxt;
			this.m_lblDateCompleted.Location = new System.Drawing.Point(6, 56);
			this.m_lblDateCompleted.Name = "m_lblDateCompleted";
			this.m_lblDateCompleted.Size = new System.Drawing.Size(97, 20);
			this.m_lblDateCompleted.Text = "Completed Date";
			this.m_lblDateCompleted.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// m_tbxStartDate
			// 
			this.m_tbxStartDate.ContextMenu = this.m_mnuCntxt;
			this.m_tbxStartDate.Location = new System.Drawing.Point(109, 7);
			this.m_tbxStartDate.Name = "m_tbxStartDate";
			this.m_tbxStartDate.ReadOnly = true;
			this.m_tbxStartDate.Size = new System.Drawing.Size(112, 21);
			this.m_tbxStartDate.TabIndex = 9;
			this.m_tbxStartDate.TextChanged += new System.EventHandler(this.m_tbxStartDate_TextChanged);
			// 
			// m_lblDateDue
			// 
			this.m_lblDateDue.ContextMenu = this.m_mnuCntxt;
			this.m_lblDateDue.Location = new System.Drawing.Point(6, 32);
			this.m_lblDateDue.Name = "m_lblDateDue";
			this.m_lblDateDue.Size = new System.Drawing.Size(97, 20);
			this.m_lblDateDue.Text = "Due Date";
			this.m_lblDateDue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// m_lblDateStart
			// 
			this.m_lblDateStart.ContextMenu = this.m_mnuCntxt;
			this.m_lblDateStart.Location = new System.Drawing.Point(6, 8);
			this.m_lblDateStart.Name = "m_lblDateStart";
			this.m_lblDateStart.Size = new System.Drawing.Size(97, 20);
			this.m_lblDateStart.Text = "Start Date";
			this.m_lblDateStart.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tabPgNotes
			// 
			this.tabPgNotes.Controls.Add(this.txtNotes);
			this.tabPgNotes.Location = new System.Drawing.Point(0, 0);
			this.tabPgNotes.Name = "tabPgNotes";
			this.tabPgNotes.Size = new System.Drawing.Size(240, 222);
			this.tabPgNotes.Text = "notes";
			// 
			// txtNotes
			// 
			this.txtNotes.BackColor = System.Drawing.Color.White;
			this.txtNotes.ContextMenu = this.m_mnuCntxt;
			this.txtNotes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtNotes.Location = new System.Drawing.Point(0, 0);
			this.txtNotes.Multiline = true;
			this.txtNotes.Name = "txtNotes";
			this.txtNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNotes.Size = new System.Drawing.Size(240, 222);
			this.txtNotes.TabIndex = 1;
			this.txtNotes.TextChanged += new System.EventHandler(this.txtNotes_TextChanged);
			// 
			// tabPgProject
			// 
			this.tabPgProject.Controls.Add(this.m_cmbSortBy);
			this.tabPgProject.Controls.Add(this.m_cmbSortDirection);
			this.tabPgProject.Controls.Add(this.m_lblSortDirection);
			this.tabPgProject.Controls.Add(this.m_lblSortBy);
			this.tabPgProject.Controls.Add(this.m_tbxProjectName);
			this.tabPgProject.Controls.Add(this.m_lblProjectName);
			this.tabPgProject.Location = new System.Drawing.Point(0, 0);
			this.tabPgProject.Name = "tabPgProject";
			this.tabPgProject.Size = new System.Drawing.Size(240, 222);
			this.tabPgProject.Text = "project";
			// 
			// m_cmbSortBy
			// 
			this.m_cmbSortBy.Items.Add("Task Id");
			this.m_cmbSortBy.Items.Add("Title");
			this.m_cmbSortBy.Items.Add("Status");
			this.m_cmbSortBy.Items.Add("Priority");
			this.m_cmbSortBy.Items.Add("Percent Complete");
			this.m_cmbSortBy.Location = new System.Drawing.Point(58, 27);
			this.m_cmbSortBy.Name = "m_cmbSortBy";
			this.m_cmbSortBy.Size = new System.Drawing.Size(164, 22);
			this.m_cmbSortBy.TabIndex = 6;
			this.m_cmbSortBy.SelectedIndexChanged += new System.EventHandler(this.m_cmbSortBy_SelectedIndexChanged);
			// 
			// m_cmbSortDirection
			// 
			this.m_cmbSortDirection.Items.Add("Ascending");
			this.m_cmbSortDirection.Items.Add("Decending");
			this.m_cmbSortDirection.Location = new System.Drawing.Point(58, 47);
			this.m_cmbSortDirection.Name = "m_cmbSortDirection";
			this.m_cmbSortDirection.Size = new System.Drawing.Size(164, 22);
			this.m_cmbSortDirection.TabIndex = 7;
			this.m_cmbSortDirection.SelectedIndexChanged += new System.EventHandler(this.m_cmbSortDirection_SelectedIndexChanged);
			// 
			// m_lblSortDirection
			// 
			this.m_lblSortDirection.Location = new System.Drawing.Point(6, 51);
			this.m_lblSortDirection.Name = "m_lblSortDirection";
			this.m_lblSortDirection.Size = new System.Drawing.Size(56, 16);
			this.m_lblSortDirection.Text = "Direction";
			// 
			// m_lblSortBy
			// 
			this.m_lblSortBy.Location = new System.Drawing.Point(6, 27);
			this.m_lblSortBy.Name = "m_lblSortBy";
			this.m_lblSortBy.Size = new System.Drawing.Size(52, 16);
			this.m_lblSortBy.Text = "Sort By:";
			// 
			// m_tbxProjectName
			// 
			this.m_tbxProjectName.Location = new System.Drawing.Point(58, 7);
			this.m_tbxProjectName.Name = "m_tbxProjectName";
			this.m_tbxProjectName.Size = new System.Drawing.Size(164, 21);
			this.m_tbxProjectName.TabIndex = 10;
			this.m_tbxProjectName.TextChanged += new System.EventHandler(this.m_tbxProjectName_TextChanged);
			// 
			// m_lblProjectName
			// 
			this.m_lblProjectName.Location = new System.Drawing.Point(6, 7);
			this.m_lblProjectName.Name = "m_lblProjectName";
			this.m_lblProjectName.Size = new System.Drawing.Size(40, 16);
			this.m_lblProjectName.Text = "Name:";
			// 
			// imglstTodo
			// 
            this.imglstTodo.Images.Clear();
            this.imglstTodo.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imglstTodo.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			//
			// frmMain2
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.tabCtrlMain);
			this.Menu = this.m_mnuMain;
			this.Name = "frmMain2";
			this.Text = "ToDoListPPC";
			this.Load += new System.EventHandler(this.frmMain2_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain2_Closing);
			this.tabCtrlMain.ResumeLayout(false);
			this.tabPgItems.ResumeLayout(false);
			this.tabPgDetails.ResumeLayout(false);
			this.tabCtrlDetails.ResumeLayout(false);
			this.tabPgDetails2.ResumeLayout(false);
			this.tabPgDates.ResumeLayout(false);
			this.tabPgNotes.ResumeLayout(false);
			this.tabPgProject.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region menu Event Handlers
		#region mnuToolsOpen_Click
		/// <summary>
		/// Offers to save pending edits, then lets the user pick a file to load. Answering No
		/// discards them once another file is loaded.
		/// </summary>
		private void mnuToolsOpen_Click(object sender, System.EventArgs e)
		{
			DialogResult result = DialogResult.Yes;
			OpenFileDialog openFileDialog;

			if (DataChanged)
			{
				result = MessageBox.Show("Save Changes you have made to this todo list?","Save Changes?", MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2);
			}
			else
			{
				result = DialogResult.No;
			}
			if (result == DialogResult.Yes)
			{
				// An empty path means no file is bound, so the user must choose one before
				// anything can be written.
				if (m_strFile == "")
					SaveAs();
				else
					writeTodoListFile();
			}

			openFileDialog = new OpenFileDialog();
			// Browsing starts at the root of the device file system.
			openFileDialog.InitialDirectory = @"" + System.IO.Path.DirectorySeparatorChar ;
			openFileDialog.Filter = "Todolist files (*.xml,*.tdl)|*.xml;*.tdl|All files (*.*)|*.*" ;
			openFileDialog.FilterIndex = 1 ;  
			
			if(openFileDialog.ShowDialog() == DialogResult.OK)
			{
				this.LoadingData = true;
				m_strFile=openFileDialog.FileName;
				// The new path is stored as the start-up file before it is loaded.
				SetPref("LastOpenedFile",m_strFile);
				// Cleared so FillTree does not ask again about losing edits the user has just
				// chosen not to save.
				this.DataChanged = false;
				this.FillTree();
				this.LoadingData = false;
			}
		}
		#endregion
		#region mnuToolsClose_Click
		/// <summary>
		/// Offers to save pending edits, as closing the window does, then empties the tree and
		/// forgets the file, so that the next start opens no list.
		/// </summary>
		private void mnuToolsClose_Click(object sender, System.EventArgs e)
		{
			// Reuses the exit prompt; the CancelEventArgs is discarded, so the list is closed
			// whatever the answer.
			frmMain2_Closing(sender, new CancelEventArgs());
			m_tvTodoList.Nodes.Clear();
			m_alHiddenNodes.Clear();
			m_strFile = "";
			// Clearing the name box raises its TextChanged handler, which empties the project
			// label and sets DataChanged; the flag is reset on the last line.
			m_tbxProjectName.Text = "";
			SetPref("LastOpenedFile", m_strFile);
			DataChanged = false;
		}
		#endregion
		#region mnuToolsSave_Click
		private void mnuToolsSave_Click(object sender, System.EventArgs e)
		{
			// Writes nothing while DataChanged is false, because writeTodoListFile checks it; an
			// unbound list goes through the file dialog instead.
			if (m_strFile == "")
				SaveAs();
			else
				writeTodoListFile();
		}
		#endregion
		#region mnuToolsSaveAs_Click
		private void mnuToolsSaveAs_Click(object sender, System.EventArgs e)
		{
			// writeTodoListFile skips unchanged lists, so the flag is forced on to make Save As
			// always write the chosen file.
			DataChanged = true;
			SaveAs();
		}
		#endregion
		#region mnuToolsSettings_Click
		/// <summary>
		/// After Save in the settings, the tree shows the chosen font size, which is kept for the
		/// next start.
		/// </summary>
		private void mnuToolsSettings_Click(object sender, System.EventArgs e)
		{
			// The settings form gets the current font and form height; its font replaces the
			// tree's only when it reports OK.
			using( FrmSettings _frmSettings = new FrmSettings(m_Font, Height) )
			{
				_frmSettings.ShowDialog();
				if (_frmSettings.GetDialogResult == DialogResult.OK)
				{
					m_Font = _frmSettings.Font;
					m_tvTodoList.Font = m_Font;
					// Stored as the point-size text, which frmMain2_Load parses with
					// Convert.ToSingle under the same culture.
					SetPref("FontSize", m_Font.Size.ToString());
				}
			}
		}
		#endregion
		#region mnuToolsExit_Click
 
		private void mnuToolsExit_Click(object sender, System.EventArgs e)
		{
			// Close raises frmMain2_Closing, which offers to save pending edits.
			this.Close();
		}
		#endregion
		#region mnuHelpAbout_Click
		private void mnuHelpAbout_Click(object sender, System.EventArgs e)
		{
			using( FrmAboutBox _frmAbout = new FrmAboutBox() )
			{
				_frmAbout.AppTitle = "ToDoListPPC";
				_frmAbout.AppDescription = "Pocket PC Todolist";
				string _strTitle = this.Text;
				// The form's caption moves to the about box while it is shown and is restored
				// after the dialog returns.
				this.Text = "";
				_frmAbout.Text = _strTitle;
				_frmAbout.ShowDialog();
				this.Text = _strTitle;
				_frmAbout.Dispose();
			}
		}
		#endregion
		#region mnuViewAll_Click
		private void mnuViewAll_Click(object sender, System.EventArgs e)
		{
			// Each View item passes its filter level to SetViewFilter, which refills the tree from
			// the file.
			SetViewFilter(0);
		}
		#endregion
		#region mnuViewActive_Click
		private void mnuViewActive_Click(object sender, System.EventArgs e)
		{
			SetViewFilter(1);
		}
		#endregion
		#region mnuViewComplete_Click
		private void mnuViewComplete_Click(object sender, System.EventArgs e)
		{
			SetViewFilter(2);
		}
		#endregion
		#region mnuViewDetails_Click
		private void mnuViewDetails_Click(object sender, System.EventArgs e)
		{
			tabCtrlMain.SelectedTab = tabPgDetails;
		}
		#endregion
		#region mnuViewRefresh_Click 
		private void mnuViewRefresh_Click(object sender, System.EventArgs e)
		{
			// Rereads the file, so FillTree asks before discarding unsaved edits.
			FillTree();
		}
		#endregion
		#region mnuNewTask_Click
		private void mnuNewTask_Click(object sender, System.EventArgs e)
		{
			// The new task becomes the last top-level node.
			AddNewTask(m_tvTodoList.Nodes);
		}
		#endregion
		#region m_mnuCntxtNewChild_Click
		private void m_mnuCntxtNewChild_Click(object sender, System.EventArgs e)
		{
			TodoListTreeNode selectedNode = m_tvTodoList.SelectedNode as TodoListTreeNode;
			if (selectedNode == null)
				return;
			AddNewTask(selectedNode.Nodes);
		}
		#endregion
		#region m_mnuCntxtDelete_Click
		/// <summary>
		/// Removes the selected task with its subtasks.
		/// </summary>
		private void m_mnuCntxtDelete_Click(object sender, System.EventArgs e)
		{
			TodoListTreeNode selectedNode = m_tvTodoList.SelectedNode as TodoListTreeNode;
			if (selectedNode == null)
				return;
			// The subtree leaves the save with the node. Hidden subtasks whose Tag is this node
			// stay in m_alHiddenNodes, but they are only written through their parent, so they are
			// not saved either.
			selectedNode.Remove();
			DataChanged = true;
		}
		#endregion
		#region AddNewTask
		private void AddNewTask(TreeNodeCollection pNodes)
		{
			CTask _newTask = new CTask();
			// Post-increment: after loading NEXTUNIQUEID 12, the task gets 12 and 13 is saved for
			// the next one; with no file loaded the first new task gets -1.
			_newTask.TaskId=this.m_iNextUniqueID++;
			_newTask.Title = M_NEW_TASK_NAME;
			TodoListTreeNode _treeNode = new TodoListTreeNode(M_NEW_TASK_NAME);

            _treeNode.Task = _newTask;
            _treeNode.TaskId = _newTask.TaskId;

			this.DataChanged = true;
			// New tasks are added after any existing nodes.
			pNodes.Add(_treeNode);
		}
		#endregion
		#endregion

		#region m_tbxProjectName_TextChanged
		private void m_tbxProjectName_TextChanged(object sender, System.EventArgs e)
		{
			m_sProjectName = m_tbxProjectName.Text;
			// The label follows the typed name, which drops the version suffix added by loads and
			// saves until the next one.
			m_lblProject.Text = m_sProjectName;
			if (!LoadingData)
				DataChanged = true;
		}
		#endregion

		#region Node data change Event handlers
		#region m_tvTodoList_AfterSelect 
		private void m_tvTodoList_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TodoListTreeNode selectedNode = e.Node as TodoListTreeNode;

			// Selecting a node without a task leaves the boxes showing the previous task's values.
			if (selectedNode.Task != null)
			{
				m_selectedTask = selectedNode.Task;

				// Assigning these text boxes raises their TextChanged handlers, which write the
				// values back to the task and set DataChanged. Selecting is no edit, so the flag
				// is put back below.
				bool _bDataChanged = DataChanged;
				// Zero or negative values show as an empty box; that box's TextChanged handler
				// then fails to parse the empty text and leaves the task's value unchanged.
				if (m_selectedTask.Priority > 0)
				{
					m_tbxPriority.Text =  m_selectedTask.Priority.ToString();
				}
				else
				{
					m_tbxPriority.Text = "";
				}
                                                                                               
				if (m_selectedTask.HoursEst > 0)
				{
					txtTimeEstimate.Text = m_selectedTask.HoursEst.ToString();
				}
				else
				{
					txtTimeEstimate.Text = "";
				}
                                        
				if (m_selectedTask.PercentComplete > 0)
				{
					m_tbxPercentComplete.Text = m_selectedTask.PercentComplete.ToString();
				}
				else
				{
					m_tbxPercentComplete.Text = "";
				}

                
				// Raises txtTitle_TextChanged, which writes the same title back to the task and
				// the node caption.
				txtTitle.Text = m_selectedTask.Title;

				txtAllocatedTo.Text = m_selectedTask.AllocatedTo;
                                
				// The date boxes are read-only, so they only show these formatted strings from the
				// task.
				m_tbxStartDate.Text = m_selectedTask.StartDateStr;
				m_tbxDueDate.Text = m_selectedTask.DueDateStr;
				m_tbxCompletedDate.Text = m_selectedTask.DoneDateStr;

				txtNotes.Text = m_selectedTask.CommentsStr;
				DataChanged = _bDataChanged;
			}
		}
		#endregion
		#region treeView1_AfterSelect
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			m_tvTodoList_AfterSelect(sender, e);
		}
		#endregion
		#region txtTitle_TextChanged
		private void txtTitle_TextChanged(object sender, System.EventArgs e)
		{
			// The handlers look up the tree's selected node rather than using m_selectedTask, so
			// an edit goes to whichever node is selected when the text changes.
			TodoListTreeNode selectedNode = m_tvTodoList.SelectedNode as TodoListTreeNode;
			if (selectedNode == null)
				return;
			CTask _selectedTask = selectedNode.Task;

			_selectedTask.Title = txtTitle.Text;
			// The node caption follows the title as it is typed.
			selectedNode.Text = _selectedTask.Title;

			DataChanged = true;
		}
		#endregion
		#region txtTitle_GotFocus
		private void txtTitle_GotFocus(object sender, System.EventArgs e)
		{
		
		}
		#endregion
		#region txtAllocatedTo_TextChanged
		private void txtAllocatedTo_TextChanged(object sender, System.EventArgs e)
		{
			TodoListTreeNode selectedNode = m_tvTodoList.SelectedNode as TodoListTreeNode;
			if (selectedNode == null)
				return;
			selectedNode.Task.AllocatedTo = txtAllocatedTo.Text;

			DataChanged = true;
		}
		#endregion
		#region m_tbxPercentComplete_TextChanged
		private void m_tbxPercentComplete_TextChanged(object sender, System.EventArgs e)
		{
			TodoListTreeNode selectedNode = m_tvTodoList.SelectedNode as TodoListTreeNode;
			if (selectedNode == null)
				return;
			CTask _selectedTask = selectedNode.Task;
			try
			{
				// Text that is empty, not a number or outside the Int16 range, such as 40000,
				// throws and is ignored. The previous percentage stays, yet DataChanged is still
				// set.
				_selectedTask.PercentComplete = Convert.ToInt16(m_tbxPercentComplete.Text);
			}
			catch
			{}
			// show complete if completed
			if (_selectedTask.Complete)
			{
				// Image 1 marks a complete task; only this image is set here, so a lower
				// percentage leaves the node's image as it was.
				selectedNode.ImageIndex = 1;
				selectedNode.SelectedImageIndex=1;

			}

			DataChanged = true;
		}
		#endregion
		#region m_tbxPriority_TextChanged
		private void m_tbxPriority_TextChanged(object sender, System.EventArgs e)
		{
			TodoListTreeNode selectedNode = m_tvTodoList.SelectedNode as TodoListTreeNode;
			if (selectedNode == null)
				return;
			CTask _selectedTask = selectedNode.Task;
			try
			{
				// Same parsing rule as the percentage box: unparsable or out-of-range text leaves
				// the priority unchanged.
				_selectedTask.Priority = Convert.ToInt16(m_tbxPriority.Text);
			}
			catch
			{}

			DataChanged = true;
		}
		#endregion
		#region m_tbxCompletedDate_TextChanged
		private void m_tbxCompletedDate_TextChanged(object sender, System.EventArgs e)
		{
			TodoListTreeNode selectedNode = m_tvTodoList.SelectedNode as TodoListTreeNode;
			if (selectedNode == null)
				return;

			// The completed-date text is not copied to the task; only the change flag is set.
			DataChanged = true;
		}
		#endregion
		#region m_tbxDueDate_TextChanged
		private void m_tbxDueDate_TextChanged(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region m_tbxStartDate_TextChanged
		private void m_tbxStartDate_TextChanged(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region txtNotes_TextChanged
		private void txtNotes_TextChanged(object sender, System.EventArgs e)
		{
			TodoListTreeNode selectedNode = m_tvTodoList.SelectedNode as TodoListTreeNode;
			if (selectedNode == null)
				return;
			CTask _selectedTask = selectedNode.Task;

			// Stored as the task's comments, the same field that AppendTask fills from a COMMENTS
			// element.
			_selectedTask.CommentsStr=txtNotes.Text;

			DataChanged = true;
		}
		#endregion
		#region m_cmbSortBy_SelectedIndexChanged
		/// <summary>
		/// Re-orders every level of the tree by the chosen field; nothing is re-ordered until a
		/// field is chosen.
		/// </summary>
		private void m_cmbSortBy_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index -1 means no field is chosen; DataChanged is set either way, so choosing a
			// direction first still marks the list changed.
			if (m_cmbSortBy.SelectedIndex >= 0)
				SortNodes(m_tvTodoList.Nodes);
			DataChanged = true;
		}
		#endregion
		#region m_cmbSortDirection_SelectedIndexChanged
		private void m_cmbSortDirection_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A new direction re-sorts with the current Sort By field.
			m_cmbSortBy_SelectedIndexChanged(sender, e);
		}
		#endregion
		#region SortNodes
		/// <summary>
		/// Sorts these nodes and all below them, ascending unless Decending is chosen. Tasks that
		/// compare equal keep their order.
		/// </summary>
		private void SortNodes(TreeNodeCollection pNodes)
		{
			TodoListTreeNode[] _nodes = new TodoListTreeNode[pNodes.Count];
			// The nodes are copied out, ordered with LINQ and re-added, because a
			// TreeNodeCollection cannot be sorted in place.
			pNodes.CopyTo(_nodes, 0);
			// Direction index 1 is Decending; any other index, including none chosen, sorts
			// ascending.
			IEnumerable<TodoListTreeNode> _sorted = (m_cmbSortDirection.SelectedIndex == 1) ? _nodes.OrderByDescending(SortKey) : _nodes.OrderBy(SortKey);
			// Only shown nodes are re-ordered; hidden tasks are still saved after their shown
			// siblings.
			pNodes.Clear();
			foreach (TodoListTreeNode _node in _sorted)
			{
				pNodes.Add(_node);
				// Each node's children are sorted after the node is re-added, giving the same
				// ordering at every depth.
				SortNodes(_node.Nodes);
			}
		}
		#endregion
		#region SortKey
		/// <summary>
		/// The task's field for the Sort By choice: Task Id, Title, Status, Priority, Percent Complete.
		/// </summary>
		private IComparable SortKey(TodoListTreeNode pNode)
		{
			// Index 0 and any unlisted index fall to the default, the task id. All keys come from
			// one field, so OrderBy always compares values of a single type.
			switch (m_cmbSortBy.SelectedIndex)
			{
				case 1: return pNode.Task.Title;
				case 2: return pNode.Task.Status;
				case 3: return pNode.Task.Priority;
				case 4: return pNode.Task.PercentComplete;
				default: return pNode.Task.TaskId;
			}
		}
		#endregion
		#endregion
		#region m_tvTodoList_AfterCheck
		private void m_tvTodoList_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{			
			TodoListTreeNode _setnode = e.Node as TodoListTreeNode;
			// The node's Clicked receives the new check state, and its task may be updated there.
			_setnode.Clicked( _setnode.Checked );
			// see if currently selected node
			TodoListTreeNode _selectedNode = m_tvTodoList.SelectedNode as TodoListTreeNode;
			// Matched by TaskId, not by reference, to decide whether the details box shows this
			// task.
			if (_selectedNode != null && _selectedNode.TaskId==_setnode.TaskId)
			{
				if (_setnode.Task.PercentComplete > 0)
				{
					// Setting the box raises m_tbxPercentComplete_TextChanged, which parses the
					// value back into the task.
					m_tbxPercentComplete.Text = _setnode.Task.PercentComplete.ToString();
				}
				else
				{
					m_tbxPercentComplete.Text = "";
				}
			}
			DataChanged=true;
		}
		#endregion

		#region SavePreferences
		/// <summary>
		/// SetPref - sets preference in preferences class and saves the preferences
		/// </summary>
		/// <param name="psName">string: param name</param>
		/// <param name="psValue">string: value to be stored</param>
		private void SetPref(string psName, string psValue)
		{			
			m_preferences.setPreference(psName,psValue);
			// Each preference change is written to the file at once.
			this.SavePreferences();
		}
		/// <summary>
		/// GetPref - returns string value of preference stored in prefences class
		/// </summary>
		/// <param name="psName">string: name of preference</param>
		/// <returns></returns>
		private string GetPref(string psName)
		{
			return m_preferences.getPreference(psName);			
		}
		/// <summary>
		/// SavePreferences
		/// 
		/// Saves Preferences ammendments to XML file.
		/// </summary>
		private void SavePreferences()
		{
			m_preferences.writeToFile();
		}
		private void LoadPreferences()
		{
			m_preferences.readFromFile();
		}
		#endregion

		#region frmMain2_Load
		/// <summary>
		/// Opens the list last opened, when that file still exists.
		/// </summary>
		private void frmMain2_Load(object sender, System.EventArgs e)
		{
			m_bStarting = false;
			string _sFontSize = GetPref("FontSize");
			// A stored size replaces the size of the 8-point default font and keeps its family and
			// style.
			if (_sFontSize != "")
			{
				m_Font = new System.Drawing.Font(m_Font.FontFamily, Convert.ToSingle(_sFontSize), m_Font.Style);
				m_tvTodoList.Font = m_Font;
			}
			// m_strFile takes the stored value even when no file is found there, and the tree then
			// stays empty.
			m_strFile = GetPref("LastOpenedFile");
			if (System.IO.File.Exists(m_strFile))
			{
				DataChanged = false;
				FillTree();
			}
		}
		#endregion
		#region frmMain2_Closing
		private void frmMain2_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			DialogResult result = DialogResult.Yes;
			if (DataChanged)
			{
				// The prompt defaults to No.
				result = MessageBox.Show("Save Changes you have made to this todo list?","Save Changes?", MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2);
			}
			else
			{
				result = DialogResult.No;
			}
			// Answering No lets the window close without saving; this handler never sets e.Cancel.
			if (result == DialogResult.Yes)
			{
				if (m_strFile == "")
					SaveAs();
				else
					writeTodoListFile();
			}
		}
		#endregion
		#region SaveAs
		private void SaveAs()
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "Todolist files (*.tdl,*.xml)|*.tdl;*.xml|All files (*.*)|*.*";
			saveFileDialog.FilterIndex = 1; 
			// The dialog opens on the current file name; cancelling leaves the path and the
			// project name unchanged.
			saveFileDialog.FileName = m_strFile;

			if(saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				m_strFile = saveFileDialog.FileName;
				// The chosen path also becomes the project name, which is written as the
				// PROJECTNAME attribute and shown in the label after saving.
				m_sProjectName = m_strFile;
				writeTodoListFile();
			}
		}
		#endregion
		#region writeTodoListFile
		private void writeTodoListFile()
		{
			if (m_strFile == "")
				m_strFile = "TodoList.xml";

			// Unchanged lists are not written and keep their file version.
			if (DataChanged)
			{
				if (System.IO.File.Exists(m_strFile))
				{
					if (System.IO.File.Exists(m_strFile + ".bak"))
						System.IO.File.Delete(m_strFile + ".bak");
					System.IO.File.Move(m_strFile, m_strFile + ".bak");
				}
				XmlTextWriter _XmlWriter = new XmlTextWriter(m_strFile,System.Text.Encoding.UTF8);
				try
				{
					_XmlWriter.Formatting=Formatting.Indented;
					// Indented output with zero indentation puts each element on its own line
					// without leading spaces.
					_XmlWriter.Indentation=0;
					_XmlWriter.IndentChar=' ';
					_XmlWriter.WriteStartDocument();

					if (m_bEncrypt)
					{
					}
					else
					{
						_XmlWriter.WriteStartElement("TODOLIST");
						_XmlWriter.WriteAttributeString("","FILEFORMAT","",m_sFileFormat);
						_XmlWriter.WriteAttributeString("","PROJECTNAME","",m_sProjectName);
						_XmlWriter.WriteAttributeString("","NEXTUNIQUEID","",m_iNextUniqueID.ToString());
						// Stored as an OLE date number in the invariant culture, matching how
						// FillTree parses it back.
						_XmlWriter.WriteAttributeString("","EARLIESTDUEDATE","",CommonFunctions.DateTimeToOleDate(m_dtEarliestDueDate).ToString(System.Globalization.CultureInfo.InvariantCulture));

						// FILEVERSION must be integer text; Convert.ToInt32 throws on anything
						// else, and the exception leaves this method after the finally block
						// closes the writer.
						int iver = Convert.ToInt32(m_sFileVersion);
						iver+=1;
						m_sFileVersion = iver.ToString();
						_XmlWriter.WriteAttributeString("","FILEVERSION","",m_sFileVersion);
						// Date only, with the four-digit year first.
						m_sLastModified = DateTime.Now.ToString("yyyy-MM-dd");
						_XmlWriter.WriteAttributeString("","LASTMODIFIED","",m_sLastModified);

						// Tasks hidden by the Active or Complete filter are not part of m_tvTodoList.
						// They are written from m_alHiddenNodes, after the shown tasks of their level.
						foreach (TodoListTreeNode _node in m_tvTodoList.Nodes)
						{
							OutputNodes(_XmlWriter, _node);
						}
						foreach (TodoListTreeNode _node in m_alHiddenNodes)
						{
							if (_node.Tag == null)
								OutputNodes(_XmlWriter, _node);
						}
						_XmlWriter.WriteEndElement();
						_XmlWriter.WriteEndDocument();
						_XmlWriter.Flush();
						_XmlWriter.Close();
						DataChanged = false;
						// After a save the label shows the date as well as the version shown after
						// a load.
						m_lblProject.Text = m_sProjectName + " [v" + m_sFileVersion + " - " + m_sLastModified  + "]";

					}
				}
				finally
				{
					// Closed even when writing fails, so the file is not left open.
					_XmlWriter.Close();
				}
			}
		}
		#endregion
		#region OutputNodes
		private void	OutputNodes(XmlTextWriter pXmlWriter, TodoListTreeNode pNode)
		{
			CTask _task = pNode.Task;
			_task.writeToXml(pXmlWriter);
			// Shown children are written between the task's writeToXml and endWriteToXml calls, so
			// they nest inside it, the layout AppendTask reads back.
			foreach ( TodoListTreeNode childNode in pNode.Nodes)
			{
				OutputNodes(pXmlWriter,childNode);
			}
			// The whole hidden list is scanned for each written task, picking the hidden children
			// whose Tag is this node.
			foreach ( TodoListTreeNode childNode in m_alHiddenNodes)
			{
				if (childNode.Tag == pNode)
					OutputNodes(pXmlWriter,childNode);
			}
			_task.endWriteToXml(pXmlWriter);
		}
		#endregion
		
		#region SetViewFilter
		private void SetViewFilter(short iLevel)
		{
			mnuViewAll.Checked=false;
			mnuViewActive.Checked=false;
			mnuViewComplete.Checked=false;

			if (iLevel==0) 
			{
				mnuViewAll.Checked=true;
			}
			else if (iLevel==1) 
			{
				mnuViewActive.Checked=true;
			}
			else if (iLevel==2) 
			{
				mnuViewComplete.Checked=true;
			}
			// Set before FillTree, so AppendTask applies the new filter while rebuilding.
			m_iLevel = iLevel;
			this.FillTree();
		}
		#endregion
		#region FillTree
		private void FillTree()
		{
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			DialogResult _result = DialogResult.No;
			// Yes here means go ahead and reload, so an unchanged list skips the prompt; answering
			// No keeps the tree and its unsaved edits.
			if (DataChanged)
			{
				_result = MessageBox.Show("Lose Changes you have made to this todo list?","Lose Changes?", MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2);
			}
			else
			{
				_result = DialogResult.Yes;
			}
			if (_result == DialogResult.Yes)
			{
				// Filling the project name box is no edit.
				LoadingData = true;
				try
				{
					XmlDocument _xmlDoc = new XmlDocument();
					// With no resolver, external DTDs or entities named in the file are not
					// fetched while loading.
					_xmlDoc.XmlResolver = null;
					_xmlDoc.Load(this.m_strFile);
					m_tvTodoList.BeginUpdate();
					m_tvTodoList.Nodes.Clear();
					// The hidden list is cleared with the tree, so both are rebuilt from the same
					// load.
					m_alHiddenNodes.Clear();
					if (_xmlDoc.GetElementsByTagName("TODOLIST").Count > 0)
					{
						XmlNode _xmlNode = _xmlDoc.GetElementsByTagName("TODOLIST").Item(0);

						// read header stuff
						m_sProjectName = _xmlNode.Attributes.GetNamedItem("PROJECTNAME").InnerText;
						// PROJECTNAME, FILEFORMAT and NEXTUNIQUEID are required: GetNamedItem
						// returns null for a missing one, and the exception that follows is caught
						// below.
						m_tbxProjectName.Text = m_sProjectName;
						m_sFileFormat = _xmlNode.Attributes.GetNamedItem("FILEFORMAT").InnerText;
						m_iNextUniqueID = Convert.ToInt16(_xmlNode.Attributes.GetNamedItem("NEXTUNIQUEID").InnerText);
						// The remaining attributes are optional; a missing one keeps the value the
						// field already held, such as the previous file's version.
						try
						{
							m_dtEarliestDueDate = CommonFunctions.OleDateToDateTime(Convert.ToDouble(_xmlNode.Attributes.GetNamedItem("EARLIESTDUEDATE").InnerText, System.Globalization.CultureInfo.InvariantCulture));
						}
						catch
						{}
						try
						{
							m_sLastSortBy = _xmlNode.Attributes.GetNamedItem("LASTSORTBY").InnerText;
						}
						catch
						{}
						try
						{
							m_sFileVersion = _xmlNode.Attributes.GetNamedItem("FILEVERSION").InnerText;
						}
						catch
						{}
						try
						{
							m_sLastSortDir = _xmlNode.Attributes.GetNamedItem("LASTSORTDIR").InnerText;
						}
						catch
						{}
						try
						{
							m_sLastModified = _xmlNode.Attributes.GetNamedItem("LASTMODIFIED").InnerText;
						}
						catch
						{}

						// The label shows the version only after a load; saving adds the date.
						m_lblProject.Text=m_sProjectName+ " [v" + m_sFileVersion + "]";
						
						if (_xmlNode.HasChildNodes)
						{
							for (int i = 0; i < _xmlNode.ChildNodes.Count; i++) 
							{
								AppendTask(null, _xmlNode.ChildNodes.Item(i));
							}
						}
					}
					m_tvTodoList.Font = this.m_Font;
				}
				catch (Exception)
				{
					// Any exception, such as a missing file, bad XML or a missing required
					// attribute, adds one placeholder node whose task is empty.
					TodoListTreeNode _treeNode = new TodoListTreeNode("Invalid Todo List File");
						
					_treeNode.Task = new CTask();
					_treeNode.ImageIndex = 4;
					_treeNode.SelectedImageIndex = 4;
					m_tvTodoList.Nodes.Add(_treeNode);
					_treeNode.Expand();
				}
				// Also after a failed load, so that the tree is drawn again.
				m_tvTodoList.EndUpdate();
				LoadingData = false;
			}
			// Now set all the node checks...
			foreach (TodoListTreeNode _setnode in this.m_tvTodoList.Nodes)
			{
				// Runs even when the reload was declined, setting every shown check box again from
				// its task's Complete flag.
				SetChecked(_setnode);
			}
            
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}
		#endregion
		#region SetChecked
		private void SetChecked(TodoListTreeNode pNode)
		{
			// Children are set before their parent, depth first.
			if (pNode.Nodes.Count > 0)
			{
				foreach (TodoListTreeNode _setnode in pNode.Nodes)
				{
					SetChecked(_setnode);
				}
			}
			CTask _task = pNode.Task;
			pNode.Checked = _task.Complete;

		}
		#endregion
		
		#region AppendTask
		private void AppendTask(TodoListTreeNode tnParent, XmlNode xndTask)
		{
			// Element names match in any case, so task and TASK both count; elements other than
			// TASK and COMMENTS are ignored.
			if ( xndTask.Name.ToUpper() == "TASK" )
			{
				TodoListTreeNode tnNode;
				CTask _task = new CTask();
				_task.readFromXml(xndTask);
				
				tnNode = new TodoListTreeNode(_task.Title);
				tnNode.TaskId=_task.TaskId;
				tnNode.Task = _task;
				if (tnParent != null)
				{
					tnNode.ParentTaskId = tnParent.TaskId;
				}
				// Children are built before this task's filter test, so the test can count the
				// children already shown under it.
				if (xndTask.HasChildNodes)
				{
					for (int i = 0; i < xndTask.ChildNodes.Count; i++) 
					{
						AppendTask(tnNode, xndTask.ChildNodes.Item(i));
					}
				}
				tnNode.Checked=_task.Complete;
				// Filter by m_iLevel: 0 shows all tasks, 1 shows incomplete tasks, 2 shows
				// complete tasks. A task that fails the filter is still kept when it has visible
				// children, so matching subtasks are never orphaned. A hidden node and its subtree
				// are kept aside in m_alHiddenNodes.
				if (m_iLevel == 0 ||
					(m_iLevel == 1 && ! _task.Complete) ||
					(m_iLevel == 1 && _task.Complete && tnNode.GetNodeCount(false) > 0) ||
					(m_iLevel == 2 && _task.Complete) ||
					(m_iLevel == 2 && !_task.Complete && tnNode.GetNodeCount(false) > 0))
				{
					if (tnParent==null)
					{
						m_tvTodoList.Nodes.Add(tnNode);				
					}
					else
					{
						tnParent.Nodes.Add(tnNode);
					}
				}
				else
				{
					// Tag records the parent, null for a top-level task, which writeTodoListFile
					// and OutputNodes use to write the task back under it.
					tnNode.Tag = tnParent;
					m_alHiddenNodes.Add(tnNode);
				}
			}
			else if( xndTask.Name.ToUpper() == "COMMENTS" )
			{
				// A top-level COMMENTS element has no task and is ignored; otherwise its text
				// replaces the parent task's comments.
				if (tnParent != null)
				{
					tnParent.Task.CommentsStr=xndTask.InnerText;
				}
			}  
		}
		#endregion
	}
}
