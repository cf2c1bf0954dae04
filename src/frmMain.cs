using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Text;
using Microsoft.WindowsCE.Forms;
using uk.org.elrara.common;


namespace uk.org.elrara.todolistppc
{
  public class frmMain : System.Windows.Forms.Form
  {
    private System.Windows.Forms.MenuItem mnuView;
    private System.Windows.Forms.MenuItem mnuViewAll;
    private System.Windows.Forms.MenuItem mnuViewActive;
    private System.Windows.Forms.MenuItem mnuViewComplete;
    private System.Windows.Forms.ImageList imglstTodo;
    private System.Windows.Forms.MenuItem menuItem1;
    private System.Windows.Forms.MenuItem mnuViewRefresh;
    private System.Windows.Forms.MenuItem menuItem2;
    private System.Windows.Forms.MenuItem mnuViewDetails;
    private System.Windows.Forms.MenuItem mnuNew;
    private System.Windows.Forms.MenuItem mnuNewTask;
    private System.Windows.Forms.MenuItem mnuTools;
    private System.Windows.Forms.MenuItem mnuToolsExit;
    private System.Windows.Forms.MenuItem mnuToolsAbout;
    private System.Windows.Forms.SaveFileDialog m_saveFileDialog;
    private System.Windows.Forms.TabControl tcDetails;
    private System.Windows.Forms.TabPage m_tpTaskDetails;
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
    private System.Windows.Forms.TabPage m_tpTaskDates;
    private System.Windows.Forms.TextBox m_tbxCompletedDate;
    private System.Windows.Forms.TextBox m_tbxDueDate;
    private System.Windows.Forms.Label m_lblDateCompleted;
    private System.Windows.Forms.TextBox m_tbxStartDate;
    private System.Windows.Forms.Label m_lblDateDue;
    private System.Windows.Forms.Label m_lblDateStart;
    private System.Windows.Forms.TabPage m_tpProjectDetails;
    private System.Windows.Forms.ComboBox m_cmbSortBy;
    private System.Windows.Forms.ComboBox m_cmbSortDirection;
    private System.Windows.Forms.Label m_lblSortDirection;
    private System.Windows.Forms.Label m_lblSortBy;
    private System.Windows.Forms.TextBox m_tbxProjectName;
    private System.Windows.Forms.Label m_lblProjectName;
    private System.Windows.Forms.TabPage m_tpTaskNotes;
    private System.Windows.Forms.TextBox txtNotes;
    private System.Windows.Forms.Panel m_pnlTask;
    private System.Windows.Forms.Label m_lblProject;
    private System.Windows.Forms.TreeView m_tvTodoList;
    private System.Windows.Forms.Panel m_pnlTodoList;
    private System.Windows.Forms.Panel m_pnlDetails;
    private System.Windows.Forms.MainMenu m_mnuMain;
    private System.Windows.Forms.ContextMenu m_mnuCntxt;
    private System.Windows.Forms.MenuItem m_mnuCntxtDetails;
    private System.Windows.Forms.MenuItem m_mnuCntxtRefresh;
    private System.Windows.Forms.MenuItem m_mnuCntxtNewChild;
    private System.Windows.Forms.MenuItem m_mnuCntxtDelete;
    private System.Windows.Forms.MenuItem menuItem3;
    private System.Windows.Forms.MenuItem menuItem4;
    private System.Windows.Forms.MainMenu mainMenu1;
    private Microsoft.WindowsCE.Forms.InputPanel m_inputPanel;
    private System.Windows.Forms.MenuItem mnuToolsOpen;
    private System.Windows.Forms.MenuItem mnuToolsSave;
    private System.Windows.Forms.MenuItem mnuToolsSaveAs;

    /// <summary>
    /// Used both as the CTask title and as the node text for tasks made by New &gt; Task and by New
    /// Child, so the two stay in step until the title is edited.
    /// </summary>
    private const string M_NEW_TASK_NAME = "New Task";

    private PreferencesXml m_preferences = null;
    /// <summary>
    /// True while the details panel is shown; both Details menu items toggle it by calling
    /// EnableDetailsView with its inverse.
    /// </summary>
    private bool m_fNotes = false;
    /// <summary>
    /// View filter read by AppendTask: 0 shows all tasks, 1 shows active tasks, 2 shows complete
    /// tasks. SetViewFilter sets it and frmMain_Load resets it to 0.
    /// </summary>
    private int m_iLevel;
    /// <summary>
    /// Tasks the view filter hides, each with its parent node (null at the top) in Tag, so that a
    /// save still writes them.
    /// </summary>
    private ArrayList m_alHiddenNodes = new ArrayList();
    private TodoListTreeNode m_SelectedNode = null;
    private CTask m_selectedTask = null;
    private bool m_bEncrypt = false;
    /// <summary>
    /// Set in the constructor before InitializeComponent and cleared in frmMain_Load. While it is
    /// true, EnableDetailsView does nothing, so resize events raised during control setup neither
    /// move the panels nor save the DetailsViewEnabled preference.
    /// </summary>
    private bool m_bStarting = false;

    /// <summary>
    /// Replaced in frmMain_Load by the LastOpenedFile preference. When it is empty, the save paths
    /// go through SaveAs, and writeTodoListFile falls back to this default name.
    /// </summary>
    private string m_strFile = "TodoList.xml";

    private bool m_bLoadingData = false;
    /// <summary>
    /// True while FillTree fills the tree and while a new file is being opened. Only
    /// m_tbxProjectName_TextChanged checks it, so filling the project name box is not counted as an
    /// edit.
    /// </summary>
    private bool LoadingData
    {
        set 
        {
            m_bLoadingData = value;
        }
        get
        {
            return m_bLoadingData;
        }
    }

    private bool m_bDataChanged = false;
    /// <summary>
    /// Set by any edit and cleared after a successful write or before an open. When it is set,
    /// FillTree asks before dropping changes, and open and close offer to save. When it is false,
    /// writeTodoListFile writes nothing.
    /// </summary>
    private bool DataChanged
    {
        set 
        {
            m_bDataChanged = value;
        }
        get
        {
            return m_bDataChanged;
        }
    }

    private bool m_bNodeDataChanged = false;
    private bool m_bResizeRunning = false;
    private int m_iPrevWidth = 0;
    private int m_iPrevHeight = 0;
    /// <summary>
    /// Tahoma at the point size m_htFontSizes gives for m_sCurrFontSize. With "VSmall" that is 8.
    /// frmMain_Load applies it to the controls and FillTree applies it to the tree.
    /// </summary>
    private System.Drawing.Font m_Font;

    // File related variables
    string m_sFileFormat = "6";
    string m_sProjectName = null;
    /// <summary>
    /// Read from NEXTUNIQUEID with Convert.ToInt16, so a value above 32767 throws and FillTree
    /// shows its error node instead. New tasks take the current value and post-increment it.
    /// </summary>
    short m_iNextUniqueID = -1;
    /// <summary>
    /// Incremented on each write, so "1" is saved as "2". It must parse as an integer, because
    /// writeTodoListFile converts it with Convert.ToInt32.
    /// </summary>
    string m_sFileVersion = "1";
    string m_sLastModified = null;
    string m_sLastSortBy = null;
    string m_sLastSortDir = null;

    string m_sCurrFontSize = "VSmall";
    /// <summary>
    /// Maps size names to point sizes, from "VSmall" at 8 up to "VLarge" at 16. The constructor
    /// casts the looked-up value to int, so every value must be a boxed int.
    /// </summary>
    Hashtable m_htFontSizes = new Hashtable();


    /// <summary>
    /// The order matters. The size table is filled before m_Font looks up a size, preferences are
    /// read before any control exists, and m_bStarting is raised before InitializeComponent can
    /// fire resize handlers.
    /// </summary>
    public frmMain()
        {
            m_htFontSizes.Add("VSmall",  8);
            m_htFontSizes.Add("Small",   10);
            m_htFontSizes.Add("Normal",  12);
            m_htFontSizes.Add("Large",   14);
            m_htFontSizes.Add("VLarge",  16);

            m_sCurrFontSize = "VSmall";
            m_Font = new System.Drawing.Font("Tahoma", (int) m_htFontSizes[m_sCurrFontSize], System.Drawing.FontStyle.Regular);

        m_preferences = new PreferencesXml();
        LoadPreferences();

        m_bStarting = true;
        InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
      this.m_mnuMain = new System.Windows.Forms.MainMenu();
      this.mnuTools = new System.Windows.Forms.MenuItem();
      this.mnuToolsOpen = new System.Windows.Forms.MenuItem();
      this.menuItem4 = new System.Windows.Forms.MenuItem();
      this.mnuToolsSave = new System.Windows.Forms.MenuItem();
      this.mnuToolsSaveAs = new System.Windows.Forms.MenuItem();
      this.menuItem3 = new System.Windows.Forms.MenuItem();
      this.mnuToolsAbout = new System.Windows.Forms.MenuItem();
      this.mnuToolsExit = new System.Windows.Forms.MenuItem();
      this.mnuView = new System.Windows.Forms.MenuItem();
      this.mnuViewAll = new System.Windows.Forms.MenuItem();
      this.mnuViewActive = new System.Windows.Forms.MenuItem();
      this.mnuViewComplete = new System.Windows.Forms.MenuItem();
      this.menuItem1 = new System.Windows.Forms.MenuItem();
      this.mnuViewDetails = new System.Windows.Forms.MenuItem();
      this.menuItem2 = new System.Windows.Forms.MenuItem();
      this.mnuViewRefresh = new System.Windows.Forms.MenuItem();
      this.mnuNew = new System.Windows.Forms.MenuItem();
      this.mnuNewTask = new System.Windows.Forms.MenuItem();
      this.m_mnuCntxt = new System.Windows.Forms.ContextMenu();
      this.m_mnuCntxtDetails = new System.Windows.Forms.MenuItem();
      this.m_mnuCntxtRefresh = new System.Windows.Forms.MenuItem();
      this.m_mnuCntxtNewChild = new System.Windows.Forms.MenuItem();
      this.m_mnuCntxtDelete = new System.Windows.Forms.MenuItem();
      this.imglstTodo = new System.Windows.Forms.ImageList();
      this.m_saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      this.m_inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
      this.m_pnlTodoList = new System.Windows.Forms.Panel();
      this.m_lblProject = new System.Windows.Forms.Label();
      this.m_pnlDetails = new System.Windows.Forms.Panel();
      this.tcDetails = new System.Windows.Forms.TabControl();
      this.m_tpTaskDetails = new System.Windows.Forms.TabPage();
      this.txtTitle = new System.Windows.Forms.TextBox();
      this.m_lblName = new System.Windows.Forms.Label();
      this.txtAllocatedTo = new System.Windows.Forms.TextBox();
      this.txtTimeEstimate = new System.Windows.Forms.TextBox();
      this.m_tbxPercentComplete = new System.Windows.Forms.TextBox();
      this.m_lblAllocatedTo = new System.Windows.Forms.Label();
      this.m_lblTimeEst = new System.Windows.Forms.Label();
      this.m_lblPcntComplete = new System.Windows.Forms.Label();
      this.m_tbxPriority = new System.Windows.Forms.TextBox();
      this.m_lblPriority = new System.Windows.Forms.Label();
      this.m_tpTaskDates = new System.Windows.Forms.TabPage();
      this.m_tbxCompletedDate = new System.Windows.Forms.TextBox();
      this.m_tbxDueDate = new System.Windows.Forms.TextBox();
      this.m_lblDateCompleted = new System.Windows.Forms.Label();
      this.m_tbxStartDate = new System.Windows.Forms.TextBox();
      this.m_lblDateDue = new System.Windows.Forms.Label();
      this.m_lblDateStart = new System.Windows.Forms.Label();
      this.m_tpTaskNotes = new System.Windows.Forms.TabPage();
      this.txtNotes = new System.Windows.Forms.TextBox();
      this.m_tpProjectDetails = new System.Windows.Forms.TabPage();
      this.m_cmbSortBy = new System.Windows.Forms.ComboBox();
      this.m_cmbSortDirection = new System.Windows.Forms.ComboBox();
      this.m_lblSortDirection = new System.Windows.Forms.Label();
      this.m_lblSortBy = new System.Windows.Forms.Label();
      this.m_tbxProjectName = new System.Windows.Forms.TextBox();
      this.m_lblProjectName = new System.Windows.Forms.Label();
      this.m_pnlTask = new System.Windows.Forms.Panel();
      this.m_tvTodoList = new System.Windows.Forms.TreeView();
      this.mainMenu1 = new System.Windows.Forms.MainMenu();
      this.m_pnlTodoList.SuspendLayout();
      this.m_pnlDetails.SuspendLayout();
      this.tcDetails.SuspendLayout();
      this.m_tpTaskDetails.SuspendLayout();
      this.m_tpTaskDates.SuspendLayout();
      this.m_tpTaskNotes.SuspendLayout();
      this.m_tpProjectDetails.SuspendLayout();
      this.m_pnlTask.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_mnuMain
      // 
      this.m_mnuMain.MenuItems.Add(this.mnuTools);
      this.m_mnuMain.MenuItems.Add(this.mnuView);
      this.m_mnuMain.MenuItems.Add(this.mnuNew);
      // 
      // mnuTools
      // 
      this.mnuTools.MenuItems.Add(this.mnuToolsOpen);
      this.mnuTools.MenuItems.Add(this.menuItem4);
      this.mnuTools.MenuItems.Add(this.mnuToolsSave);
      this.mnuTools.MenuItems.Add(this.mnuToolsSaveAs);
      this.mnuTools.MenuItems.Add(this.menuItem3);
      this.mnuTools.MenuItems.Add(this.mnuToolsAbout);
      this.mnuTools.MenuItems.Add(this.mnuToolsExit);
      this.mnuTools.Text = "Tools";
      // 
      // mnuToolsOpen
      // 
      this.mnuToolsOpen.Text = "Open List";
      this.mnuToolsOpen.Click += new System.EventHandler(this.mnuToolsOpen_Click);
      // 
      // menuItem4
      // 
      this.menuItem4.Text = "-";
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
      // menuItem3
      // 
      this.menuItem3.Text = "-";
      // 
      // mnuToolsAbout
      // 
      this.mnuToolsAbout.Text = "About";
      this.mnuToolsAbout.Click += new System.EventHandler(this.mnuToolsAbout_Click);
      // 
      // mnuToolsExit
      // 
      this.mnuToolsExit.Text = "Exit";
      this.mnuToolsExit.Click += new System.EventHandler(this.mnuToolsExit_Click);
      // 
      // mnuView
      // 
      this.mnuView.MenuItems.Add(this.mnuViewAll);
      this.mnuView.MenuItems.Add(this.mnuViewActive);
      this.mnuView.MenuItems.Add(this.mnuViewComplete);
      this.mnuView.MenuItems.Add(this.menuItem1);
      this.mnuView.MenuItems.Add(this.mnuViewDetails);
      this.mnuView.MenuItems.Add(this.menuItem2);
      this.mnuView.MenuItems.Add(this.mnuViewRefresh);
      this.mnuView.Text = "View";
      // 
      // mnuViewAll
      // 
      this.mnuViewAll.Checked = true;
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
      // menuItem1
      // 
      this.menuItem1.Text = "-";
      // 
      // mnuViewDetails
      // 
      this.mnuViewDetails.Text = "Details";
      this.mnuViewDetails.Click += new System.EventHandler(this.mnuViewDetails_Click);
      // 
      // menuItem2
      // 
      this.menuItem2.Text = "-";
      // 
      // mnuViewRefresh
      // 
      this.mnuViewRefresh.Text = "Refresh";
      this.mnuViewRefresh.Click += new System.EventHandler(this.mnuViewRefresh_Click);
      // 
      // mnuNew
      // 
      this.mnuNew.MenuItems.Add(this.mnuNewTask);
      this.mnuNew.Text = "New";
      // 
      // mnuNewTask
      // 
      this.mnuNewTask.Text = "Task";
      this.mnuNewTask.Click += new System.EventHandler(this.mnuNewTask_Click);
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
      this.m_mnuCntxtDetails.Click += new System.EventHandler(this.m_mnuCntxtDetails_Click);
      // 
      // m_mnuCntxtRefresh
      // 
      this.m_mnuCntxtRefresh.Text = "Refresh";
      this.m_mnuCntxtRefresh.Click += new System.EventHandler(this.m_mnuCntxtRefresh_Click);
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
      // imglstTodo
      // 
      this.imglstTodo.Images.Clear();
      this.imglstTodo.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
      this.imglstTodo.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
      // 
      // m_inputPanel
      // 
      this.m_inputPanel.EnabledChanged += new System.EventHandler(this.m_inputPanel_EnabledChanged);
      // 
      // m_pnlTodoList
      // 
      this.m_pnlTodoList.Controls.Add(this.m_lblProject);
      this.m_pnlTodoList.Controls.Add(this.m_pnlDetails);
      this.m_pnlTodoList.Controls.Add(this.m_pnlTask);
      this.m_pnlTodoList.Location = new System.Drawing.Point(0, 0);
      this.m_pnlTodoList.Name = "m_pnlTodoList";
      this.m_pnlTodoList.Size = new System.Drawing.Size(256, 289);
      this.m_pnlTodoList.Resize += new System.EventHandler(this.m_pnlTodoList_Resize);
      // 
      // m_lblProject
      // 
      this.m_lblProject.ContextMenu = this.m_mnuCntxt;
      this.m_lblProject.Location = new System.Drawing.Point(0, 8);
      this.m_lblProject.Name = "m_lblProject";
      this.m_lblProject.Size = new System.Drawing.Size(240, 16);
      // 
      // m_pnlDetails
      // 
      this.m_pnlDetails.Controls.Add(this.tcDetails);
      this.m_pnlDetails.Location = new System.Drawing.Point(0, 168);
      this.m_pnlDetails.Name = "m_pnlDetails";
      this.m_pnlDetails.Size = new System.Drawing.Size(240, 112);
      // 
      // tcDetails
      // 
      this.tcDetails.ContextMenu = this.m_mnuCntxt;
      this.tcDetails.Controls.Add(this.m_tpTaskDetails);
      this.tcDetails.Controls.Add(this.m_tpTaskDates);
      this.tcDetails.Controls.Add(this.m_tpTaskNotes);
      this.tcDetails.Controls.Add(this.m_tpProjectDetails);
      this.tcDetails.Location = new System.Drawing.Point(0, 0);
      this.tcDetails.Name = "tcDetails";
      this.tcDetails.SelectedIndex = 0;
      this.tcDetails.Size = new System.Drawing.Size(240, 112);
      this.tcDetails.TabIndex = 0;
      // 
      // m_tpTaskDetails
      // 
      this.m_tpTaskDetails.ContextMenu = this.m_mnuCntxt;
      this.m_tpTaskDetails.Controls.Add(this.txtTitle);
      this.m_tpTaskDetails.Controls.Add(this.m_lblName);
      this.m_tpTaskDetails.Controls.Add(this.txtAllocatedTo);
      this.m_tpTaskDetails.Controls.Add(this.txtTimeEstimate);
      this.m_tpTaskDetails.Controls.Add(this.m_tbxPercentComplete);
      this.m_tpTaskDetails.Controls.Add(this.m_lblAllocatedTo);
      this.m_tpTaskDetails.Controls.Add(this.m_lblTimeEst);
      this.m_tpTaskDetails.Controls.Add(this.m_lblPcntComplete);
      this.m_tpTaskDetails.Controls.Add(this.m_tbxPriority);
      this.m_tpTaskDetails.Controls.Add(this.m_lblPriority);
      this.m_tpTaskDetails.Location = new System.Drawing.Point(0, 0);
      this.m_tpTaskDetails.Name = "m_tpTaskDetails";
      this.m_tpTaskDetails.Size = new System.Drawing.Size(240, 89);
      this.m_tpTaskDetails.Text = "Details";
      // 
      // txtTitle
      // 
      this.txtTitle.ContextMenu = this.m_mnuCntxt;
      this.txtTitle.Location = new System.Drawing.Point(88, 4);
      this.txtTitle.Name = "txtTitle";
      this.txtTitle.Size = new System.Drawing.Size(136, 21);
      this.txtTitle.TabIndex = 0;
      this.txtTitle.TextChanged += new System.EventHandler(this.txtTitle_TextChanged);
      this.txtTitle.GotFocus += new System.EventHandler(this.txtTitle_GotFocus);
      // 
      // m_lblName
      // 
      this.m_lblName.ContextMenu = this.m_mnuCntxt;
      this.m_lblName.Location = new System.Drawing.Point(8, 4);
      this.m_lblName.Name = "m_lblName";
      this.m_lblName.Size = new System.Drawing.Size(72, 20);
      this.m_lblName.Text = "Name";
      // 
      // txtAllocatedTo
      // 
      this.txtAllocatedTo.ContextMenu = this.m_mnuCntxt;
      this.txtAllocatedTo.Location = new System.Drawing.Point(88, 64);
      this.txtAllocatedTo.Name = "txtAllocatedTo";
      this.txtAllocatedTo.Size = new System.Drawing.Size(136, 21);
      this.txtAllocatedTo.TabIndex = 2;
      this.txtAllocatedTo.TextChanged += new System.EventHandler(this.txtAllocatedTo_TextChanged);
      // 
      // txtTimeEstimate
      // 
      this.txtTimeEstimate.ContextMenu = this.m_mnuCntxt;
      this.txtTimeEstimate.Location = new System.Drawing.Point(88, 24);
      this.txtTimeEstimate.Name = "txtTimeEstimate";
      this.txtTimeEstimate.ReadOnly = true;
      this.txtTimeEstimate.Size = new System.Drawing.Size(48, 21);
      this.txtTimeEstimate.TabIndex = 3;
      // 
      // m_tbxPercentComplete
      // 
      this.m_tbxPercentComplete.ContextMenu = this.m_mnuCntxt;
      this.m_tbxPercentComplete.Location = new System.Drawing.Point(88, 44);
      this.m_tbxPercentComplete.Name = "m_tbxPercentComplete";
      this.m_tbxPercentComplete.Size = new System.Drawing.Size(48, 21);
      this.m_tbxPercentComplete.TabIndex = 4;
      this.m_tbxPercentComplete.TextChanged += new System.EventHandler(this.m_tbxPercentComplete_TextChanged);
      // 
      // m_lblAllocatedTo
      // 
      this.m_lblAllocatedTo.ContextMenu = this.m_mnuCntxt;
      this.m_lblAllocatedTo.Location = new System.Drawing.Point(8, 64);
      this.m_lblAllocatedTo.Name = "m_lblAllocatedTo";
      this.m_lblAllocatedTo.Size = new System.Drawing.Size(72, 20);
      this.m_lblAllocatedTo.Text = "Allocated To";
      // 
      // m_lblTimeEst
      // 
      this.m_lblTimeEst.ContextMenu = this.m_mnuCntxt;
      this.m_lblTimeEst.Location = new System.Drawing.Point(8, 24);
      this.m_lblTimeEst.Name = "m_lblTimeEst";
      this.m_lblTimeEst.Size = new System.Drawing.Size(80, 20);
      this.m_lblTimeEst.Text = "Time Est (hr)";
      // 
      // m_lblPcntComplete
      // 
      this.m_lblPcntComplete.ContextMenu = this.m_mnuCntxt;
      this.m_lblPcntComplete.Location = new System.Drawing.Point(8, 44);
      this.m_lblPcntComplete.Name = "m_lblPcntComplete";
      this.m_lblPcntComplete.Size = new System.Drawing.Size(72, 20);
      this.m_lblPcntComplete.Text = "% Complete";
      // 
      // m_tbxPriority
      // 
      this.m_tbxPriority.ContextMenu = this.m_mnuCntxt;
      this.m_tbxPriority.Location = new System.Drawing.Point(192, 24);
      this.m_tbxPriority.Name = "m_tbxPriority";
      this.m_tbxPriority.Size = new System.Drawing.Size(32, 21);
      this.m_tbxPriority.TabIndex = 8;
      this.m_tbxPriority.TextChanged += new System.EventHandler(this.m_tbxPriority_TextChanged);
      // 
      // m_lblPriority
      // 
      this.m_lblPriority.ContextMenu = this.m_mnuCntxt;
      this.m_lblPriority.Location = new System.Drawing.Point(144, 25);
      this.m_lblPriority.Name = "m_lblPriority";
      this.m_lblPriority.Size = new System.Drawing.Size(48, 20);
      this.m_lblPriority.Text = "Priority";
      // 
      // m_tpTaskDates
      // 
      this.m_tpTaskDates.ContextMenu = this.m_mnuCntxt;
      this.m_tpTaskDates.Controls.Add(this.m_tbxCompletedDate);
      this.m_tpTaskDates.Controls.Add(this.m_tbxDueDate);
      this.m_tpTaskDates.Controls.Add(this.m_lblDateCompleted);
      this.m_tpTaskDates.Controls.Add(this.m_tbxStartDate);
      this.m_tpTaskDates.Controls.Add(this.m_lblDateDue);
      this.m_tpTaskDates.Controls.Add(this.m_lblDateStart);
      this.m_tpTaskDates.Location = new System.Drawing.Point(0, 0);
      this.m_tpTaskDates.Name = "m_tpTaskDates";
      this.m_tpTaskDates.Size = new System.Drawing.Size(232, 86);
      this.m_tpTaskDates.Text = "Dates";
      // 
      // m_tbxCompletedDate
      // 
      this.m_tbxCompletedDate.ContextMenu = this.m_mnuCntxt;
      this.m_tbxCompletedDate.Location = new System.Drawing.Point(104, 56);
      this.m_tbxCompletedDate.Name = "m_tbxCompletedDate";
      this.m_tbxCompletedDate.ReadOnly = true;
      this.m_tbxCompletedDate.Size = new System.Drawing.Size(112, 21);
      this.m_tbxCompletedDate.TabIndex = 0;
      this.m_tbxCompletedDate.TextChanged += new System.EventHandler(this.m_tbxCompletedDate_TextChanged);
      // 
      // m_tbxDueDate
      // 
      this.m_tbxDueDate.ContextMenu = this.m_mnuCntxt;
      this.m_tbxDueDate.Location = new System.Drawing.Point(104, 32);
      this.m_tbxDueDate.Name = "m_tbxDueDate";
      this.m_tbxDueDate.ReadOnly = true;
      this.m_tbxDueDate.Size = new System.Drawing.Size(112, 21);
      this.m_tbxDueDate.TabIndex = 1;
      this.m_tbxDueDate.TextChanged += new System.EventHandler(this.m_tbxDueDate_TextChanged);
      // 
      // m_lblDateCompleted
      // 
      this.m_lblDateCompleted.ContextMenu = this.m_mnuCntxt;
      this.m_lblDateCompleted.Location = new System.Drawing.Point(8, 57);
      this.m_lblDateCompleted.Name = "m_lblDateCompleted";
      this.m_lblDateCompleted.Size = new System.Drawing.Size(88, 20);
      this.m_lblDateCompleted.Text = "Completed Date";
      this.m_lblDateCompleted.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // m_tbxStartDate
      // 
      this.m_tbxStartDate.ContextMenu = this.m_mnuCntxt;
      this.m_tbxStartDate.Location = new System.Drawing.Point(104, 8);
      this.m_tbxStartDate.Name = "m_tbxStartDate";
      this.m_tbxStartDate.ReadOnly = true;
      this.m_tbxStartDate.Size = new System.Drawing.Size(112, 21);
      this.m_tbxStartDate.TabIndex = 3;
      this.m_tbxStartDate.TextChanged += new System.EventHandler(this.m_tbxStartDate_TextChanged);
      // 
      // m_lblDateDue
      // 
      this.m_lblDateDue.ContextMenu = this.m_mnuCntxt;
      this.m_lblDateDue.Location = new System.Drawing.Point(8, 33);
      this.m_lblDateDue.Name = "m_lblDateDue";
      this.m_lblDateDue.Size = new System.Drawing.Size(88, 20);
      this.m_lblDateDue.Text = "Due Date";
      this.m_lblDateDue.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // m_lblDateStart
      // 
      this.m_lblDateStart.ContextMenu = this.m_mnuCntxt;
      this.m_lblDateStart.Location = new System.Drawing.Point(8, 9);
      this.m_lblDateStart.Name = "m_lblDateStart";
      this.m_lblDateStart.Size = new System.Drawing.Size(88, 20);
      this.m_lblDateStart.Text = "Start Date";
      this.m_lblDateStart.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // m_tpTaskNotes
      // 
      this.m_tpTaskNotes.ContextMenu = this.m_mnuCntxt;
      this.m_tpTaskNotes.Controls.Add(this.txtNotes);
      this.m_tpTaskNotes.Location = new System.Drawing.Point(0, 0);
      this.m_tpTaskNotes.Name = "m_tpTaskNotes";
      this.m_tpTaskNotes.Size = new System.Drawing.Size(232, 86);
      this.m_tpTaskNotes.Text = "Notes";
      // 
      // txtNotes
      // 
      this.txtNotes.BackColor = System.Drawing.Color.White;
      this.txtNotes.ContextMenu = this.m_mnuCntxt;
      this.txtNotes.Location = new System.Drawing.Point(0, 0);
      this.txtNotes.Multiline = true;
      this.txtNotes.Name = "txtNotes";
      this.txtNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.txtNotes.Size = new System.Drawing.Size(232, 80);
      this.txtNotes.TabIndex = 0;
      this.txtNotes.TextChanged += new System.EventHandler(this.txtNotes_TextChanged);
      // 
      // m_tpProjectDetails
      // 
      this.m_tpProjectDetails.ContextMenu = this.m_mnuCntxt;
      this.m_tpProjectDetails.Controls.Add(this.m_cmbSortBy);
      this.m_tpProjectDetails.Controls.Add(this.m_cmbSortDirection);
      this.m_tpProjectDetails.Controls.Add(this.m_lblSortDirection);
      this.m_tpProjectDetails.Controls.Add(this.m_lblSortBy);
      this.m_tpProjectDetails.Controls.Add(this.m_tbxProjectName);
      this.m_tpProjectDetails.Controls.Add(this.m_lblProjectName);
      this.m_tpProjectDetails.Location = new System.Drawing.Point(0, 0);
      this.m_tpProjectDetails.Name = "m_tpProjectDetails";
      this.m_tpProjectDetails.Size = new System.Drawing.Size(232, 86);
      this.m_tpProjectDetails.Text = "Project";
      // 
      // m_cmbSortBy
      // 
      this.m_cmbSortBy.Items.Add("Task Id");
      this.m_cmbSortBy.Items.Add("Title");
      this.m_cmbSortBy.Items.Add("Status");
      this.m_cmbSortBy.Items.Add("Priority");
      this.m_cmbSortBy.Items.Add("Percent Complete");
      this.m_cmbSortBy.Location = new System.Drawing.Point(56, 24);
      this.m_cmbSortBy.Name = "m_cmbSortBy";
      this.m_cmbSortBy.Size = new System.Drawing.Size(164, 22);
      this.m_cmbSortBy.TabIndex = 0;
      this.m_cmbSortBy.SelectedIndexChanged += new System.EventHandler(this.m_cmbSortBy_SelectedIndexChanged);
      // 
      // m_cmbSortDirection
      // 
      this.m_cmbSortDirection.Items.Add("Ascending");
      this.m_cmbSortDirection.Items.Add("Decending");
      this.m_cmbSortDirection.Location = new System.Drawing.Point(56, 44);
      this.m_cmbSortDirection.Name = "m_cmbSortDirection";
      this.m_cmbSortDirection.Size = new System.Drawing.Size(164, 22);
      this.m_cmbSortDirection.TabIndex = 1;
      this.m_cmbSortDirection.SelectedIndexChanged += new System.EventHandler(this.m_cmbSortDirection_SelectedIndexChanged);
      // 
      // m_lblSortDirection
      // 
      this.m_lblSortDirection.Location = new System.Drawing.Point(4, 48);
      this.m_lblSortDirection.Name = "m_lblSortDirection";
      this.m_lblSortDirection.Size = new System.Drawing.Size(56, 16);
      this.m_lblSortDirection.Text = "Direction";
      // 
      // m_lblSortBy
      // 
      this.m_lblSortBy.Location = new System.Drawing.Point(4, 24);
      this.m_lblSortBy.Name = "m_lblSortBy";
      this.m_lblSortBy.Size = new System.Drawing.Size(52, 16);
      this.m_lblSortBy.Text = "Sort By:";
      // 
      // m_tbxProjectName
      // 
      this.m_tbxProjectName.Location = new System.Drawing.Point(56, 4);
      this.m_tbxProjectName.Name = "m_tbxProjectName";
      this.m_tbxProjectName.Size = new System.Drawing.Size(164, 21);
      this.m_tbxProjectName.TabIndex = 4;
      this.m_tbxProjectName.TextChanged += new System.EventHandler(this.m_tbxProjectName_TextChanged);
      // 
      // m_lblProjectName
      // 
      this.m_lblProjectName.Location = new System.Drawing.Point(4, 4);
      this.m_lblProjectName.Name = "m_lblProjectName";
      this.m_lblProjectName.Size = new System.Drawing.Size(40, 16);
      this.m_lblProjectName.Text = "Name:";
      // 
      // m_pnlTask
      // 
      this.m_pnlTask.Controls.Add(this.m_tvTodoList);
      this.m_pnlTask.Location = new System.Drawing.Point(0, 0);
      this.m_pnlTask.Name = "m_pnlTask";
      this.m_pnlTask.Size = new System.Drawing.Size(240, 156);
      this.m_pnlTask.Resize += new System.EventHandler(this.m_pnlTask_Resize);
      // 
      // m_tvTodoList
      // 
      this.m_tvTodoList.CheckBoxes = true;
      this.m_tvTodoList.ContextMenu = this.m_mnuCntxt;
      this.m_tvTodoList.Location = new System.Drawing.Point(0, 16);
      this.m_tvTodoList.Name = "m_tvTodoList";
      this.m_tvTodoList.Size = new System.Drawing.Size(240, 140);
      this.m_tvTodoList.TabIndex = 0;
      this.m_tvTodoList.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.m_tvTodoList_AfterCheck);
      this.m_tvTodoList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_tvTodoList_AfterSelect);
      // 
      // frmMain
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.ClientSize = new System.Drawing.Size(277, 302);
      this.Controls.Add(this.m_pnlTodoList);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Menu = this.m_mnuMain;
      this.Name = "frmMain";
      this.Text = "ToDoListPPC";
      this.Load += new System.EventHandler(this.frmMain_Load);
      this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
      this.Resize += new System.EventHandler(this.frmMain_Resize);
      this.m_pnlTodoList.ResumeLayout(false);
      this.m_pnlDetails.ResumeLayout(false);
      this.tcDetails.ResumeLayout(false);
      this.m_tpTaskDetails.ResumeLayout(false);
      this.m_tpTaskDates.ResumeLayout(false);
      this.m_tpTaskNotes.ResumeLayout(false);
      this.m_tpProjectDetails.ResumeLayout(false);
      this.m_pnlTask.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    private void SetPref(string psName, string psValue)
    {
      // Every preference change is written to file at once through SavePreferences, so the
      // details-view choice and the last file survive even an abrupt exit.
      m_preferences.setPreference(psName, psValue);
      SavePreferences();
    }

    private string GetPref(string psName)
    {
      // Returns whatever PreferencesXml holds. frmMain_Load compares it with the literal "Yes" and
      // passes it to File.Exists.
      return m_preferences.getPreference(psName);
    }

    private void SavePreferences()
    {
      m_preferences.writeToFile();
    }

    private void LoadPreferences()
    {
      m_preferences.readFromFile();
    }

    // Fill the gui tree list
    private void FillTree()
    {
      // Reloads the whole tree from m_strFile on disk, not from memory. Every refresh, filter
      // change and open goes through here.
      Cursor.Current = Cursors.WaitCursor;
      DialogResult result = DialogResult.No;

      if (DataChanged)
      {
        // Button2 makes No the default, so an unconsidered tap keeps the current tree and its
        // edits.
        result = MessageBox.Show("Lose Changes you have made to this todo list?",
          "Lose Changes?",
          MessageBoxButtons.YesNo,
          MessageBoxIcon.Question,
          MessageBoxDefaultButton.Button2);
      }
      else
      {
        result = DialogResult.Yes;
      }

      // On No, nothing is reloaded, but the SetChecked pass below still runs over the current
      // tree.
      if (result == DialogResult.Yes)    // Carry on and load the data regardless
      {
        // Filling the project name box is no edit.
        LoadingData = true;
        try
        {
          XmlDocument xdTodo = new XmlDocument();
          // With no resolver, the document's DTDs and external entities are not fetched while
          // loading.
          xdTodo.XmlResolver = null;
          // A missing or malformed file throws here. The catch below then replaces the tree with a
          // single error node.
          xdTodo.Load(m_strFile);

          // Empty tree
          m_tvTodoList.BeginUpdate();
          m_tvTodoList.Nodes.Clear();
          // Hidden tasks belong to the list being replaced. Clearing them with the tree keeps
          // stale tasks out of the next save.
          m_alHiddenNodes.Clear();

          // Fill from xml
          if (xdTodo.GetElementsByTagName("TODOLIST").Count > 0)
          {
            XmlNode xndList = xdTodo.GetElementsByTagName("TODOLIST").Item(0);

            // Get header info
            m_sProjectName = xndList.Attributes.GetNamedItem("PROJECTNAME").InnerText;
            m_tbxProjectName.Text = m_sProjectName;
            m_sFileFormat = xndList.Attributes.GetNamedItem("FILEFORMAT").InnerText;
            // PROJECTNAME, FILEFORMAT and NEXTUNIQUEID are required. GetNamedItem returns null for
            // a missing attribute, the InnerText access then throws, and the error node is shown.
            m_iNextUniqueID = Convert.ToInt16(xndList.Attributes.GetNamedItem("NEXTUNIQUEID").InnerText);
            // Each optional attribute has its own try, so a missing one keeps whatever value the
            // field held before, possibly one from a previously loaded list.
            try {m_sLastSortBy = xndList.Attributes.GetNamedItem("LASTSORTBY").InnerText;} catch{};
            try {m_sFileVersion = xndList.Attributes.GetNamedItem("FILEVERSION").InnerText;} catch{};
            try {m_sLastSortDir = xndList.Attributes.GetNamedItem("LASTSORTDIR").InnerText;} catch{};
            try {m_sLastModified = xndList.Attributes.GetNamedItem("LASTMODIFIED").InnerText;} catch{};
            // For project "Home" at version "3", the label reads "Home [v3 - " followed by the
            // last-modified text and "]".
            m_lblProject.Text = m_sProjectName + " [v" + m_sFileVersion + " - " + m_sLastModified + "]";

            if (xndList.HasChildNodes)
            {
              for (int i = 0; i < xndList.ChildNodes.Count; i++)
              {
                // A null parent puts top-level tasks at the tree root. A COMMENTS element at this
                // level is ignored, because it has no parent task.
                AppendTask(null, xndList.ChildNodes.Item(i));
              }

            }
          }

          // Set font
          m_tvTodoList.Font = m_Font;
        }
        catch
        {
          // Add debug node showing colud not open the file
          TodoListTreeNode tnError = new TodoListTreeNode("Invalid Todo List File");
          // The error node gets an empty CTask, so AfterSelect and SetChecked find a task on it
          // like on any other node.
          tnError.Task = new CTask();
          tnError.ImageIndex = 4;
          tnError.SelectedImageIndex = 4;
          m_tvTodoList.Nodes.Add(tnError);
          tnError.Expand();

        }
        // Also after a failed load, so that the tree is drawn again.
        m_tvTodoList.EndUpdate();
        // Project name edits count as changes again from here on.
        LoadingData = false;
      }

      // Mark complete based on percent complete
      foreach (TodoListTreeNode tnTask in m_tvTodoList.Nodes)
      {
        // Runs after every FillTree call, including one where the user declined the reload.
        SetChecked(tnTask);
      }

      Cursor.Current = Cursors.Default;
    }   

    // Use recursion to check nodes based on percentage complete
    // This procedure is needed because there is no PropertyChanged
    // event which gets triggered when the task is completed - this
    // would work just nicely.
    private void SetChecked(TodoListTreeNode pNode)
    {
      // Children are set before their parent. Each node's check box simply mirrors its task's
      // Complete value.
      if (pNode.Nodes.Count > 0)
      {
        foreach (TodoListTreeNode tnTask in pNode.Nodes)
        {
          SetChecked(tnTask);
        }
      }

      CTask task = pNode.Task;
      pNode.Checked = task.Complete;
    }

    /// <summary>
    /// Builds a tree node for a TASK element and its subtree. The node is added only if the view
    /// filter allows it; otherwise it is kept aside in m_alHiddenNodes. A COMMENTS element instead
    /// sets the notes of its parent task. Other element names are ignored.
    /// </summary>
    private void AppendTask(TodoListTreeNode tnParent, XmlNode xndTask)
    {
      if (xndTask.Name.ToUpper() == "TASK")
      {
        CTask task = new CTask();
        task.readFromXml(xndTask);
        TodoListTreeNode tnTask = new TodoListTreeNode(task.Title);
        // The id is copied onto the node because m_tvTodoList_AfterCheck matches nodes by TaskId.
        tnTask.TaskId = task.TaskId;
        tnTask.Task = task;

        if (tnParent != null)
        {
          tnTask.ParentTaskId = tnParent.TaskId;
        }

        // Recurse down the tree if any children
        if (xndTask.HasChildNodes)
        {
          // Children are appended before this node is placed. This means GetNodeCount(false) below
          // counts only the children that passed the filter.
          for (int i = 0; i < xndTask.ChildNodes.Count; i++)
          {
            AppendTask(tnTask, xndTask.ChildNodes.Item(i));
          }
        }

        // Mark checked for any tasks that are 100% complete
        tnTask.Checked = task.Complete;

        // If we only want to see active tasks, skip the rest
        if (m_iLevel == 0 ||
          (m_iLevel == 1 && !task.Complete) ||
          (m_iLevel == 1 && task.Complete && tnTask.GetNodeCount(false) > 0) ||
          (m_iLevel == 2 && task.Complete) ||
          (m_iLevel == 2 && !task.Complete && tnTask.GetNodeCount(false) > 0))
        {
          if (tnParent == null)
          {
            m_tvTodoList.Nodes.Add(tnTask);
          }
          else
          {
            tnParent.Nodes.Add(tnTask);
          }
        }
        else
        {
          // Tag records the real parent, which may itself be a hidden node. OutputNodes finds
          // hidden tasks through this link, so they are written back under the right parent.
          tnTask.Tag = tnParent;
          m_alHiddenNodes.Add(tnTask);
        }
      }
      // process comments
      else if (xndTask.Name.ToUpper() == "COMMENTS")
      {
        // The COMMENTS text of a task becomes that task's notes, which AfterSelect shows in
        // txtNotes.
        if (tnParent != null)
        {
          // Add comments to selected node
          tnParent.Task.CommentsStr = xndTask.InnerText;
        }
      }
    }

    private void mnuToolsOpen_Click(object sender, System.EventArgs e)
    {
      // Offers to save before opening, with No as the default. If the user declines, the edits are
      // dropped without the second prompt in FillTree, because DataChanged is cleared before
      // FillTree runs.
      DialogResult result = DialogResult.Yes;

      if (DataChanged)
      {
        result = MessageBox.Show("Save Changes you have made to this todo list?",
          "Save Changes?",
          MessageBoxButtons.YesNo,
          MessageBoxIcon.Question,
          MessageBoxDefaultButton.Button2);
      }
      else
      {
        result = DialogResult.No;
      }

      if (result == DialogResult.Yes)    // Save current list before opening a new one
      {
        if (m_strFile == "")
        {
          SaveAs();
        }
        else
        {
          writeTodoListFile();
        }
      }

      // Continue with the file dialog
      OpenFileDialog dlgOpen = new OpenFileDialog();
      // The dialog starts at the device root.
      dlgOpen.InitialDirectory = "" + Path.DirectorySeparatorChar;
      dlgOpen.Filter = "Todolist files (*.xml,*.tdl)|*.xml;*.tdl|All files (*.*)|*.*";
      dlgOpen.FilterIndex = 1;

      // Cancel leaves the current list and file name untouched.
      if (dlgOpen.ShowDialog() == DialogResult.OK)
      {
        // Prevent any data being written while loading new data.
        LoadingData = true;

        // Load new data
        m_strFile = dlgOpen.FileName;
        // Stored before loading, so even a file that fails to load is retried at the next start.
        SetPref("LastOpenedFile", m_strFile);
        DataChanged = false;
        FillTree();

        // Restore processing data
        LoadingData = false;
      }
    }

    private void mnuListExit_Click(object sender, System.EventArgs e)
    {
      Close();
    }

    // View all of the todo entries
    private void mnuViewAll_Click(object sender, System.EventArgs e)
    {
      SetViewFilter(0);
    }

    // View active todo entries
    private void mnuViewActive_Click(object sender, System.EventArgs e)
    {
      SetViewFilter(1);
    }

    private void mnuViewComplete_Click(object sender, System.EventArgs e)
    {
      SetViewFilter(2);
    }

    /// <summary>
    /// Rereads the file, asking first if there are unsaved edits.
    /// </summary>
    private void mnuViewRefresh_Click(object sender, System.EventArgs e)
    {
      FillTree();
    }

    private void mnuViewDetails_Click(object sender, System.EventArgs e)
    {
      // Toggles the details panel on or off from its current state.
      EnableDetailsView(!m_fNotes);
    }

    private void m_mnuCntxtRefresh_Click(object sender, System.EventArgs e)
    {
      FillTree();
    }

    private void m_mnuCntxtDetails_Click(object sender, System.EventArgs e)
    {
      EnableDetailsView(!m_fNotes);
    }

    // Task Selected
    private void m_tvTodoList_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
      TodoListTreeNode tnTask = e.Node as TodoListTreeNode;
      if (tnTask.Task != null)
      {
        // SelectedNode is already this node, so the TextChanged handlers fired below write the
        // displayed values back into this same task.
        m_selectedTask = tnTask.Task;
        // The details boxes' TextChanged handlers set DataChanged, but selecting is no edit.
        bool bDataChanged = DataChanged;

        // Populate client window information
        if (m_selectedTask.Priority > 0)
        {
          // A value of 0 is shown as an empty box. Empty text then fails Convert.ToInt16 in the
          // handler, the exception is swallowed, and the stored 0 is kept.
          m_tbxPriority.Text = m_selectedTask.Priority.ToString();
        }
        else
        {
          m_tbxPriority.Text = "";
        }
        if (m_selectedTask.HoursEst > 0.0)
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

        txtTitle.Text = m_selectedTask.Title;
        txtAllocatedTo.Text = m_selectedTask.AllocatedTo;
        m_tbxStartDate.Text = m_selectedTask.StartDateStr;
        m_tbxDueDate.Text = m_selectedTask.DueDateStr;
        m_tbxCompletedDate.Text = m_selectedTask.DoneDateStr;
        txtNotes.Text = m_selectedTask.CommentsStr;
        // Restores the flag that the TextChanged handlers just set, so selecting a task never
        // counts as an edit.
        DataChanged = bDataChanged;
      }
    }

    private void SetViewFilter(short iLevel)
    {
      // Exactly one of the three View items ends up checked.
      mnuViewAll.Checked = false;
      mnuViewActive.Checked = false;
      mnuViewComplete.Checked = false;

      if (iLevel == 0)
      {
        mnuViewAll.Checked = true;
      }
      else if (iLevel == 1)
      {
        mnuViewActive.Checked = true;
      }
      else if (iLevel == 2)
      {
        mnuViewComplete.Checked = true;
      }
      m_iLevel = iLevel;
      // The filter is applied by reloading from the file. Unsaved edits therefore trigger the
      // "Lose Changes" prompt, and declining keeps the old view.
      FillTree();
    }

    private void frmMain_Load(object sender, System.EventArgs e)
    { 
      // Once m_bStarting is cleared, EnableDetailsView can lay out the panels and save the
      // preference.
      m_lblProject.Height = 19;
      m_iLevel = 0;

      this.Font = m_Font;
      m_lblName.Font = m_Font;
      txtTitle.Font = m_Font;
      txtAllocatedTo.Font = m_Font;
      txtTimeEstimate.Font = m_Font;
      m_tbxPercentComplete.Font = m_Font;
      m_lblAllocatedTo.Font = m_Font;
      m_lblTimeEst.Font = m_Font;
      m_lblProject.Font = m_Font;
      m_lblAllocatedTo.Font = m_Font;
      m_lblDateCompleted.Font = m_Font;
      m_lblPcntComplete.Font = m_Font;
      m_tbxPriority.Font = m_Font;
      m_lblPriority.Font = m_Font;
      m_tbxCompletedDate.Font = m_Font;
      m_tbxDueDate.Font = m_Font;
      m_lblDateCompleted.Font = m_Font;
      m_tbxStartDate.Font = m_Font;
      m_lblDateDue.Font = m_Font;
      m_lblDateStart.Font = m_Font;
      m_cmbSortBy.Font = m_Font;
      m_cmbSortDirection.Font = m_Font;
      m_lblSortBy.Font = m_Font;
      m_tbxProjectName.Font = m_Font;
      m_lblProjectName.Font = m_Font;
      txtNotes.Font = m_Font;
      m_lblProject.Font = m_Font;
      txtNotes.Width = m_tpTaskNotes.Width;
      txtNotes.Height = m_tpTaskNotes.Height;
      // The list panel is kept 22 pixels shorter than the visible desktop area at start, so the
      // soft keys stay visible.
      m_pnlTodoList.Height = m_inputPanel.VisibleDesktop.Height - 22;

      this.m_bStarting = false;

      // Any stored value other than "Yes", including none at all, starts with the details panel
      // hidden.
      if (GetPref("DetailsViewEnabled") == "Yes")
      {
        EnableDetailsView(true);
      }
      else
      {
        EnableDetailsView(false);
      }
      
      m_strFile = GetPref("LastOpenedFile");
      // A missing or empty preference fails File.Exists, and the form then opens with an empty
      // tree.
      if (File.Exists(m_strFile))
      {
        DataChanged = false;
        try
        {
          // Errors that FillTree does not handle itself are swallowed here, so a bad last file
          // never stops the form from opening.
          FillTree();
        }
        catch
        {
        }
      }
    }

    private void frmMain_Resize(object sender, System.EventArgs e)
    {
      if (!m_bResizeRunning && ((m_iPrevHeight != this.Height) || (m_iPrevWidth != this.Width)))
      {
        // The list panel is stretched to the full screen width and one pixel taller than the form.
        m_pnlTodoList.Size = new Size(Screen.PrimaryScreen.Bounds.Width, ((Form)sender).Height + 1);
      }
      this.m_bResizeRunning = false;
    }


    private void doResize()
    {
      // Resize main window
      if (Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height)
      {
        Landscape();
      }
      else
      {
        Portrait();
      }
    }

    private void Portrait()
    {
      m_pnlTodoList.Size = new Size(Screen.PrimaryScreen.Bounds.Width, m_inputPanel.VisibleDesktop.Height);
    }

    private void Landscape()
    {
      m_pnlTodoList.Size = new Size(Screen.PrimaryScreen.Bounds.Width, m_inputPanel.VisibleDesktop.Height);
    }

    private void m_pnlTodoList_Resize(object sender, System.EventArgs e)
    {
      // Reapplies the current state to lay out the two panels again. As a side effect, the
      // preference file is rewritten on each resize.
      EnableDetailsView(m_pnlDetails.Visible);
    }

    private void EnableDetailsView(bool pbEnabled)
    {
      if (!m_bStarting)
      {
        if (!pbEnabled)
        {
          m_pnlDetails.Visible = false;
          // With details hidden, the task panel takes the whole list panel.
          m_pnlTask.Bounds = new Rectangle(0, 0, m_pnlTodoList.Width, m_pnlTodoList.Height);
          mnuViewDetails.Checked = false;
          m_mnuCntxtDetails.Checked = false;
          m_fNotes = false;
        }
        else
        {
          m_pnlDetails.Visible = true;
          // Example: a list panel 289 high with a details panel 112 high gives a task panel 177
          // high, and the details panel is placed at y 177. Changing the task panel's bounds
          // triggers m_pnlTask_Resize.
          m_pnlTask.Bounds = new Rectangle(0, 0, m_pnlTodoList.Width, m_pnlTodoList.Height - m_pnlDetails.Height);
          m_pnlDetails.Bounds = new Rectangle(0, m_pnlTask.Height, m_pnlTodoList.Width, m_pnlDetails.Height);
          mnuViewDetails.Checked = true;
          m_mnuCntxtDetails.Checked = true;
          m_fNotes = true;
        }

        if (pbEnabled)
        {
          SetPref("DetailsViewEnabled", "Yes");
        }
        else
        {
          SetPref("DetailsViewEnabled","No");
        }
      }
    }

    private void m_pnlTask_Resize(object sender, System.EventArgs e)
    {
      // The project label is fixed at 20 pixels and the tree fills the rest. A task panel 177 high
      // gives a tree 157 high at y 20.
      m_lblProject.Bounds = new Rectangle(0, 0, m_pnlTodoList.Width, 20);
      m_tvTodoList.Bounds = new Rectangle(0, m_lblProject.Height, m_pnlTask.Width, m_pnlTask.Height - m_lblProject.Height);
    }

    private void m_inputPanel_EnabledChanged(object sender, System.EventArgs e)
    {
      // Resize main window to match virtual keyboard
      if (m_inputPanel.Enabled)
      {
        //Resize
        m_pnlTodoList.Height = m_inputPanel.VisibleDesktop.Height;
      }
      else
      {
        // Restore size so soft keys are visible
        m_pnlTodoList.Height = m_inputPanel.VisibleDesktop.Height - 22;
      }
    }

    /// <summary>
    /// Adds a new task under the selected node, taking the next unique id. With no node selected
    /// nothing is added.
    /// </summary>
    private void m_mnuCntxtNewChild_Click(object sender, System.EventArgs e)
    {
      TodoListTreeNode tnSelected = m_tvTodoList.SelectedNode as TodoListTreeNode;
      if (tnSelected == null) return;
      CTask newTask = new CTask();
      // The counter is post-incremented. With 12 stored, the new task gets id 12 and 13 is written
      // as NEXTUNIQUEID on the next save.
      newTask.TaskId = m_iNextUniqueID++;
      newTask.Title = M_NEW_TASK_NAME;
      TodoListTreeNode tnNewTask = new TodoListTreeNode(M_NEW_TASK_NAME);
      tnNewTask.Task = newTask;
      tnNewTask.TaskId = newTask.TaskId;
      DataChanged = true;
      tnSelected.Nodes.Add(tnNewTask);
    }

    private void m_mnuCntxtDelete_Click(object sender, System.EventArgs e)
    {
      TodoListTreeNode tnSelected = m_tvTodoList.SelectedNode as TodoListTreeNode;
      if (tnSelected == null) return;
      // Removes the node from its parent, at any level of the tree.
      tnSelected.Remove();
      DataChanged = true;
    }

    // Recurse nodes
    private void OutputNodes(XmlTextWriter pXmlWriter, TodoListTreeNode pNode)
    {
      CTask task = pNode.Task;
      // writeToXml opens the task's element and endWriteToXml closes it, so everything written in
      // between is nested inside that task in the file.
      task.writeToXml(pXmlWriter);
      foreach (TodoListTreeNode tn in pNode.Nodes)
      {
        OutputNodes(pXmlWriter, tn);
      }
      // Hidden children are written after the visible ones. A save can therefore change their
      // order in the file relative to their visible siblings.
      foreach (TodoListTreeNode tn in m_alHiddenNodes)
      {
        if (tn.Tag == pNode) OutputNodes(pXmlWriter, tn);
      }
      task.endWriteToXml(pXmlWriter);
    }

    private void mnuToolsExit_Click(object sender, System.EventArgs e)
    {
      Close();
    }

    private void mnuToolsAbout_Click(object sender, System.EventArgs e)
    {
      using (FrmAboutBox dlg = new FrmAboutBox())
      {
        dlg.AppTitle = "ToDoListPPC";
        dlg.AppDescription = "Pocket PC Todolist";
        // The form title is moved onto the dialog while it is shown, and put back once ShowDialog
        // returns.
        string strTitleString = this.Text;
        this.Text = "";
        dlg.Text = strTitleString;
        dlg.ShowDialog();
        this.Text = strTitleString;
        dlg.Dispose();
      }
    }

    private void mnuNewTask_Click(object sender, System.EventArgs e)
    {
      CTask newTask = new CTask();
      // Same id rule as New Child, but the task always goes to the tree root, whatever node is
      // selected.
      newTask.TaskId = m_iNextUniqueID++;
      newTask.Title = M_NEW_TASK_NAME;
      TodoListTreeNode tnNewTask = new TodoListTreeNode(M_NEW_TASK_NAME);
      tnNewTask.Task = newTask;
      tnNewTask.TaskId = newTask.TaskId;
      DataChanged = true;
      m_tvTodoList.Nodes.Add(tnNewTask);
    }

    private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      DialogResult result = DialogResult.Yes;

      if (DataChanged)
      {
        // The close is never cancelled. Choosing No, or cancelling SaveAs, still closes the form
        // and drops the edits.
        result = MessageBox.Show("Save Changes you have made to this todo list?",
          "Save Changes?",
          MessageBoxButtons.YesNo,
          MessageBoxIcon.Question,
          MessageBoxDefaultButton.Button2);
      }
      else
      {
        result = DialogResult.No;
      }

      if (result == DialogResult.Yes)
      {
        if (m_strFile == "")
        {
          SaveAs();
        }
        else
        {
          writeTodoListFile();
        }
      }
    }

    private void mnuToolsSave_Click(object sender, System.EventArgs e)
    {
      // With no edits, writeTodoListFile writes nothing, so Save then leaves the file as it is.
      if (m_strFile == "")
      {
        SaveAs();
      }
      else
      {
        writeTodoListFile();
      }
    }

    private void mnuToolsSaveAs_Click(object sender, System.EventArgs e)
    {
      // Forcing the flag makes writeTodoListFile write the new file even when nothing has been
      // edited.
      DataChanged = true;
      SaveAs();
    }

    private void SaveAs()
    {
      System.Windows.Forms.SaveFileDialog dlgSave = new SaveFileDialog();
      dlgSave.Filter = "Todolist files (*.tdl,*.xml)|*.tdl;*.xml|All files (*.*)|*.*";
      dlgSave.FilterIndex = 1;
      // The dialog opens on the current path.
      dlgSave.FileName = m_strFile;

      if(dlgSave.ShowDialog() == DialogResult.OK)
      {
        m_strFile = dlgSave.FileName;
        // The project name becomes the chosen file path. That path is written as PROJECTNAME and
        // shown in the header label.
        m_sProjectName = m_strFile;
        writeTodoListFile();
      }
    }

    private void writeOutEncryptedFile()
    {

    }

    private void writeTodoListFile()
    {
      // If we have no file set for writinng, then use the default app location.
      if (m_strFile == "")  
      { 
        // The fallback name is relative, like the initial m_strFile.
        m_strFile = "TodoList.xml"; 
      }

      if (DataChanged)
      {
        // Make a backup copy
        if (File.Exists(m_strFile))
        {
          // Exactly one backup is kept. The old .bak is deleted and the current file becomes the
          // new .bak before the new file is created.
          if (File.Exists(m_strFile + ".bak"))
          {
            File.Delete(m_strFile + ".bak");
          }
          File.Move(m_strFile, m_strFile + ".bak");
        }

        // The writer creates the file, or overwrites it, in UTF-8 from the start.
        XmlTextWriter xmlWriter = new XmlTextWriter(m_strFile, Encoding.UTF8);
        try
        {
          xmlWriter.WriteStartDocument();

          if (m_bEncrypt == true)
          {
            writeOutEncryptedFile();
          }
          else
          {
            xmlWriter.WriteStartElement("TODOLIST");
            xmlWriter.WriteAttributeString("", "FILEFORMAT", "", m_sFileFormat);
            xmlWriter.WriteAttributeString("", "PROJECTNAME", "", m_sProjectName);
            xmlWriter.WriteAttributeString("", "NEXTUNIQUEID", "", m_iNextUniqueID.ToString());
            // The version goes up once per write. A file at "3" is saved as "4".
            int iFileVersion = Convert.ToInt32(m_sFileVersion);
            iFileVersion++;
            m_sFileVersion = iFileVersion.ToString();
            xmlWriter.WriteAttributeString("", "FILEVERSION", "", m_sFileVersion);
            // LASTMODIFIED is stored as the date in yyyy-MM-dd form.
            m_sLastModified = System.DateTime.Now.ToString("yyyy-MM-dd");
            xmlWriter.WriteAttributeString("", "LASTMODIFIED", "", m_sLastModified);

            // Tasks hidden by the current view filter are not in the tree. They are written from
            // m_alHiddenNodes, after the shown tasks of their level.
            foreach (TodoListTreeNode tn in m_tvTodoList.Nodes)
            {
              // Visible top-level tasks are written first, each with its whole subtree.
              OutputNodes(xmlWriter, tn);
            }
            foreach (TodoListTreeNode tn in m_alHiddenNodes)
            {
              // A null Tag marks hidden top-level tasks. Hidden nested tasks are written by
              // OutputNodes under their parent instead.
              if (tn.Tag == null) OutputNodes(xmlWriter, tn);
            }

            xmlWriter.WriteEndElement();    // Close root
            xmlWriter.WriteEndDocument();   // Close doc

            xmlWriter.Flush();
            xmlWriter.Close();

            // Cleared only after a complete write. If writing throws, the flag stays set and the
            // save prompts keep appearing.
            DataChanged = false;
            m_lblProject.Text = m_sProjectName + " [v" + m_sFileVersion + " - " + m_sLastModified + "]";
          }
        }
        finally
        {
          // Closed even when writing fails, so the file is not left open.
          xmlWriter.Close();
        }
      }
    }

    private void txtTimeEstimate_TextChanged(object sender, System.EventArgs e)
    {
      TodoListTreeNode tnSelected = m_tvTodoList.SelectedNode as TodoListTreeNode;
      if (tnSelected == null) return;
      DataChanged = true;
    }

    /// <summary>
    /// Each details box writes into the task of the selected node. With no node selected the text
    /// changes nothing.
    /// </summary>
    private void m_tbxPriority_TextChanged(object sender, System.EventArgs e)
    {
      TodoListTreeNode tnSelected = m_tvTodoList.SelectedNode as TodoListTreeNode;
      if (tnSelected == null) return;
      CTask task = tnSelected.Task;
      try
      {
        // Text that is not a valid short, such as "abc" or an empty box, leaves the priority
        // unchanged, but the list is still marked changed.
        task.Priority = Convert.ToInt16(m_tbxPriority.Text);
      }
      catch
      {
        // Nothing
      }
      DataChanged = true;
    }

    private void m_tbxPercentComplete_TextChanged(object sender, System.EventArgs e)
    {
      TodoListTreeNode tnSelected = m_tvTodoList.SelectedNode as TodoListTreeNode;
      if (tnSelected == null) return;
      CTask task = tnSelected.Task;
      try
      {
        task.PercentComplete = Convert.ToInt16(m_tbxPercentComplete.Text);
      }
      catch
      {
        // Nothing
      }
      // A task that becomes complete switches to image 1.
      if (task.Complete)
      {
        tnSelected.ImageIndex = 1;
        tnSelected.SelectedImageIndex = 1;
      }
      DataChanged = true;
    }

    private void txtAllocatedTo_TextChanged(object sender, System.EventArgs e)
    {
      TodoListTreeNode tnSelected = m_tvTodoList.SelectedNode as TodoListTreeNode;
      if (tnSelected == null) return;
      CTask task = tnSelected.Task;
      task.AllocatedTo = txtAllocatedTo.Text;
      DataChanged = true;
    }

    private void m_tbxStartDate_TextChanged(object sender, System.EventArgs e)
    {
      TodoListTreeNode tnSelected = m_tvTodoList.SelectedNode as TodoListTreeNode;
      if (tnSelected == null) return;
      // The date boxes are read-only, so their text comes only from AfterSelect, which restores
      // DataChanged afterwards.
      DataChanged = true;
    }

    private void m_tbxDueDate_TextChanged(object sender, System.EventArgs e)
    {
      TodoListTreeNode tnSelected = m_tvTodoList.SelectedNode as TodoListTreeNode;
      if (tnSelected == null) return;
      DataChanged = true;
    }

    private void m_tbxCompletedDate_TextChanged(object sender, System.EventArgs e)
    {
      TodoListTreeNode tnSelected = m_tvTodoList.SelectedNode as TodoListTreeNode;
      if (tnSelected == null) return;
      DataChanged = true;
    }

    private void txtNotes_TextChanged(object sender, System.EventArgs e)
    {
      TodoListTreeNode tnSelected = m_tvTodoList.SelectedNode as TodoListTreeNode;
      if (tnSelected == null) return;
      CTask task = tnSelected.Task;
      // Stored as the task's notes, the same field that a COMMENTS element fills on load.
      task.CommentsStr = txtNotes.Text;
      DataChanged = true;
    }

    private void txtTitle_TextChanged(object sender, System.EventArgs e)
    {
      TodoListTreeNode tnSelected = m_tvTodoList.SelectedNode as TodoListTreeNode;
      if (tnSelected == null) return;
      CTask task = tnSelected.Task;
      task.Title = txtTitle.Text;
      // The node text follows the title, so the tree label changes as the user types.
      tnSelected.Text = task.Title;
      DataChanged = true;
    }

    private void tcDetails_SelectedIndexChanged(object sender, System.EventArgs e)
    {
    }

    private void m_tbxProjectName_TextChanged(object sender, System.EventArgs e)
    {
      m_sProjectName = m_tbxProjectName.Text;
      // The label shows only the name here. The version and date suffix return on the next load or
      // save.
      m_lblProject.Text = m_sProjectName;
      if (!LoadingData) 
      { 
        DataChanged = true; 
      }
    }

    private void m_cmbSortBy_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Any change of the sort selection marks the list as changed.
      DataChanged = true;
    }

    private void m_cmbSortDirection_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      DataChanged = true;
    }

    private void txtTitle_GotFocus(object sender, System.EventArgs e)
    {
      // Make sure software keyboard is visible
      m_inputPanel.Enabled = true;
    }

    private void m_tvTodoList_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
      // When a check is clicked, mark the task completed and save to the data set.
      // No need to click ok to save the item.
      TodoListTreeNode tn = e.Node as TodoListTreeNode;
      // The check state is passed to the node's Clicked method.
      tn.Clicked(tn.Checked);

      // If the task is being updated in another tab with details at the same time.
      // Update the data set so that the latest data is saved.
      TodoListTreeNode tnSelected = m_tvTodoList.SelectedNode as TodoListTreeNode;
      if (tnSelected != null && tnSelected.TaskId == tn.TaskId)
      {
        if (tn.Task.PercentComplete > 0)
        {
          // Setting the box fires m_tbxPercentComplete_TextChanged, which writes the value back
          // into the same task and can update its image.
          m_tbxPercentComplete.Text = tn.Task.PercentComplete.ToString();
        }
        else
        {
          m_tbxPercentComplete.Text = "";
        }
      }
      DataChanged = true;
    }
  }
}
