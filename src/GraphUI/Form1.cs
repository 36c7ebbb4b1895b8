/*
 * Hosts the main editing window: it builds the menus, toolbars and status bar, and sends every
 * drawing action to one GLRemoteControl. That control wraps the multi-page drawing area, the
 * connection control and the shape assembly name, and handles adding pages, shapes and
 * connections. Connection events from the ConnectionControl update the status bar and turn menu
 * items and the active page on or off. Open, Save and Save As share the path field and read or
 * write the whole drawing through XMLDataHandler. The constructor must create the connection
 * control, then the designer controls, then the remote control, and only then the first page.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Threading;
using System.Reflection;
using System.Runtime.Serialization.Formatters;

using GraphLibrary;
using p2p;
using ColorPicker;
using ShapeControl;
using ToolBarManagerProj;



namespace GraphUI
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	/// 

	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem menuItem3;
		protected System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem16;

		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.StatusBarPanel statusBarPanel2;
		private System.Windows.Forms.StatusBarPanel statusBarPanel3;

			private System.Windows.Forms.StatusBarPanel statusBarProgress;

			/// <summary>
			/// Created in the constructor before InitializeComponent, so its event handlers are
			/// attached before any connection can start.
			/// </summary>
			public p2p.ConnectionControl m_ConnControl;

		private System.Windows.Forms.MenuItem menuItem22;
		private System.Windows.Forms.MenuItem menuItem23;
		private System.Windows.Forms.ImageList ilImageList;
		private System.Windows.Forms.MenuItem menuItem25;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.MenuItem menuItem27;
		private System.Windows.Forms.ImageList imageListIco;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.MenuItem menuItem10;
		private bool dragActive;
		/// <summary>
		/// Last file opened or saved; empty until one is chosen. Save writes here without asking,
		/// so after Open a plain Save overwrites the opened file.
		/// </summary>
		private string path = "";
		private int lastItemInIOList = -1;
		private System.Windows.Forms.MenuItem menuItem20;
		private System.Windows.Forms.MenuItem menuItem21;
		private System.Windows.Forms.PageSetupDialog pageSetupDialog;
		private System.Windows.Forms.MenuItem menuItem24;
		private System.Windows.Forms.PrintDialog printDialog;
		private System.Windows.Forms.MenuItem menuItem26;
		private Transparent_Form transForm;
		private string shapeAssemblyName;
		

		/// <summary>
		/// Holds the pages. ActivePage is the target of the grid, colour, delete, print, page-size
		/// and text-format actions below.
		/// </summary>
		public GraphLibrary.MultiPageControl multiPageControl;
		protected System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.MenuItem menuItem11;
		/// <summary>
		/// Every add of a page, shape or connection goes through this object rather than straight
		/// to multiPageControl. It is null until the constructor builds it after
		/// InitializeComponent.
		/// </summary>
		public p2p.GLRemoteControl m_GLRemoteControl;
		private System.Windows.Forms.ImageList imageListToolBar;
		private System.Windows.Forms.ToolBarButton tbbSave;
		/// <summary>
		/// Built in the constructor and shown by the AddShape toolbar button. Its OnShapeAdd event
		/// places new items beside it.
		/// </summary>
		public ShapeControl.ShapeControl sc;
		private System.Windows.Forms.ToolBarButton tbbExit;
		private System.Windows.Forms.ToolBarButton tbbConnect;
		private System.Windows.Forms.ToolBarButton tbbShapes;
		private System.Windows.Forms.ToolBarButton tbbNew;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton tbbUndo;

		private System.Windows.Forms.ToolBarButton tbbRedo;
		private System.Windows.Forms.ToolBarButton tbbOpenFile;
		private System.Windows.Forms.ToolBarButton tbbPrint;
		private System.Windows.Forms.ToolBar toolBar2;
		private System.Windows.Forms.ToolBarButton tbbLeft;
		private System.Windows.Forms.ToolBarButton tbbRight;
		private System.Windows.Forms.ToolBarButton tbbCenter;
		private System.Windows.Forms.ToolBarButton tbbTop;
		private System.Windows.Forms.ToolBarButton tbbMiddle;
		private System.Windows.Forms.ToolBarButton tbbBottom;
		private System.Windows.Forms.ToolBarButton tbbBold;
		private System.Windows.Forms.ToolBarButton tbbItalic;
		private System.Windows.Forms.ToolBarButton tbbUnderlined;
		private System.Windows.Forms.ToolBarButton toolBarButton4;

		/// <summary>
		/// Given toolBar1 and toolBar2 at the end of the constructor, after their captions are set.
		/// </summary>
		public ToolBarManagerProj.ToolBarManager _toolBarManager;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.ToolStrip tsVideo;
		private System.Windows.Forms.ToolStripButton tspPlay;
		private System.Windows.Forms.ToolStripButton tspStop;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton tsbBox;
		private System.Windows.Forms.ToolStripButton tsbConnection;
		private System.Windows.Forms.ToolStripButton tsbIO;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tsbCloud;
		private System.Windows.Forms.ToolStripButton tsbSketch;
		private System.Windows.Forms.ToolStripButton tsbNote;
		private System.Windows.Forms.ToolStripButton toolStripButton7;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
		private System.Windows.Forms.ToolStripMenuItem local1024x768ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem local1280x1024ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem network1024x768ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem network1280x1024ToolStripMenuItem;

		 
		
		
		#region  Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		public void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.ilImageList = new System.Windows.Forms.ImageList(this.components);
			this.imageListIco = new System.Windows.Forms.ImageList(this.components);
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem24 = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.menuItem25 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem27 = new System.Windows.Forms.MenuItem();
			this.menuItem26 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItem22 = new System.Windows.Forms.MenuItem();
			this.menuItem23 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.statusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarProgress = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel3 = new System.Windows.Forms.StatusBarPanel();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
			this.printDialog = new System.Windows.Forms.PrintDialog();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.tbbNew = new System.Windows.Forms.ToolBarButton();
			this.tbbSave = new System.Windows.Forms.ToolBarButton();
			this.tbbOpenFile = new System.Windows.Forms.ToolBarButton();
			this.tbbPrint = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.tbbUndo = new System.Windows.Forms.ToolBarButton();
			this.tbbRedo = new System.Windows.Forms.ToolBarButton();
			this.tbbShapes = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.tbbConnect = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.tbbExit = new System.Windows.Forms.ToolBarButton();
			this.toolBar2 = new System.Windows.Forms.ToolBar();
			this.tbbLeft = new System.Windows.Forms.ToolBarButton();
			this.tbbCenter = new System.Windows.Forms.ToolBarButton();
			this.tbbRight = new System.Windows.Forms.ToolBarButton();
			this.tbbTop = new System.Windows.Forms.ToolBarButton();
			this.tbbMiddle = new System.Windows.Forms.ToolBarButton();
			this.tbbBottom = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.tbbBold = new System.Windows.Forms.ToolBarButton();
			this.tbbItalic = new System.Windows.Forms.ToolBarButton();
			this.tbbUnderlined = new System.Windows.Forms.ToolBarButton();
			this.imageListToolBar = new System.Windows.Forms.ImageList(this.components);
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tsbBox = new System.Windows.Forms.ToolStripButton();
			this.tsbConnection = new System.Windows.Forms.ToolStripButton();
			this.tsbIO = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbCloud = new System.Windows.Forms.ToolStripButton();
			this.tsbSketch = new System.Windows.Forms.ToolStripButton();
			this.tsbNote = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
			this.tsVideo = new System.Windows.Forms.ToolStrip();
			this.tspPlay = new System.Windows.Forms.ToolStripButton();
			this.tspStop = new System.Windows.Forms.ToolStripButton();
			this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
			this.local1024x768ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.local1280x1024ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.network1024x768ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.network1280x1024ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.multiPageControl = new GraphLibrary.MultiPageControl();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarProgress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).BeginInit();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.LeftToolStripPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.tsVideo.SuspendLayout();
			this.SuspendLayout();
			// 
			// ilImageList
			// 
			this.ilImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilImageList.ImageStream")));
			this.ilImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.ilImageList.Images.SetKeyName(0, "");
			this.ilImageList.Images.SetKeyName(1, "");
			this.ilImageList.Images.SetKeyName(2, "");
			this.ilImageList.Images.SetKeyName(3, "");
			this.ilImageList.Images.SetKeyName(4, "");
			this.ilImageList.Images.SetKeyName(5, "");
			// 
			// imageListIco
			// 
			this.imageListIco.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIco.ImageStream")));
			this.imageListIco.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListIco.Images.SetKeyName(0, "");
			this.imageListIco.Images.SetKeyName(1, "");
			this.imageListIco.Images.SetKeyName(2, "");
			this.imageListIco.Images.SetKeyName(3, "");
			this.imageListIco.Images.SetKeyName(4, "");
			this.imageListIco.Images.SetKeyName(5, "");
			this.imageListIco.Images.SetKeyName(6, "");
			this.imageListIco.Images.SetKeyName(7, "");
			this.imageListIco.Images.SetKeyName(8, "");
			this.imageListIco.Images.SetKeyName(9, "");
			this.imageListIco.Images.SetKeyName(10, "");
			this.imageListIco.Images.SetKeyName(11, "");
			this.imageListIco.Images.SetKeyName(12, "");
			this.imageListIco.Images.SetKeyName(13, "");
			this.imageListIco.Images.SetKeyName(14, "");
			this.imageListIco.Images.SetKeyName(15, "");
			this.imageListIco.Images.SetKeyName(16, "");
			this.imageListIco.Images.SetKeyName(17, "");
			this.imageListIco.Images.SetKeyName(18, "");
			this.imageListIco.Images.SetKeyName(19, "");
			this.imageListIco.Images.SetKeyName(20, "");
			this.imageListIco.Images.SetKeyName(21, "");
			this.imageListIco.Images.SetKeyName(22, "");
			this.imageListIco.Images.SetKeyName(23, "");
			this.imageListIco.Images.SetKeyName(24, "");
			this.imageListIco.Images.SetKeyName(25, "");
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem7,
            this.menuItem1,
            this.menuItem3,
            this.menuItem13});
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 0;
			this.menuItem7.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem20,
            this.menuItem5,
            this.menuItem10,
            this.menuItem6,
            this.menuItem24,
            this.menuItem21,
            this.menuItem25,
            this.menuItem4,
            this.menuItem8});
			this.menuItem7.Text = "File";
			// 
			// menuItem20
			// 
			this.menuItem20.Index = 0;
			this.menuItem20.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.menuItem20.Text = "New";
			this.menuItem20.Click += new System.EventHandler(this.menuItem20_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuItem5.Text = "Open...";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 2;
			this.menuItem10.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuItem10.Text = "Save";
			this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click_1);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 3;
			this.menuItem6.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
			this.menuItem6.Text = "Save as...";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// menuItem24
			// 
			this.menuItem24.Index = 4;
			this.menuItem24.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.menuItem24.Text = "Print...";
			this.menuItem24.Click += new System.EventHandler(this.menuItem24_Click);
			// 
			// menuItem21
			// 
			this.menuItem21.Index = 5;
			this.menuItem21.Text = "Page Settings...";
			this.menuItem21.Click += new System.EventHandler(this.menuItem21_Click);
			// 
			// menuItem25
			// 
			this.menuItem25.Enabled = false;
			this.menuItem25.Index = 6;
			this.menuItem25.Text = "Update from Server...";
			this.menuItem25.Click += new System.EventHandler(this.menuItem25_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 7;
			this.menuItem4.Text = "-";
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 8;
			this.menuItem8.Shortcut = System.Windows.Forms.Shortcut.CtrlQ;
			this.menuItem8.Text = "Exit";
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem27,
            this.menuItem26,
            this.menuItem11});
			this.menuItem1.Text = "Objects";
			this.menuItem1.Visible = false;
			// 
			// menuItem27
			// 
			this.menuItem27.Index = 0;
			this.menuItem27.Text = "Transparent";
			this.menuItem27.Visible = false;
			this.menuItem27.Click += new System.EventHandler(this.menuItem27_Click_1);
			// 
			// menuItem26
			// 
			this.menuItem26.Index = 1;
			this.menuItem26.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.menuItem26.Text = "Delete";
			this.menuItem26.Visible = false;
			this.menuItem26.Click += new System.EventHandler(this.menuItem26_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 2;
			this.menuItem11.Text = "";
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem9,
            this.menuItem16});
			this.menuItem3.Text = "Socket";
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 0;
			this.menuItem9.Text = "Connect";
			this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
			// 
			// menuItem16
			// 
			this.menuItem16.Enabled = false;
			this.menuItem16.Index = 1;
			this.menuItem16.Text = "Disconnect";
			this.menuItem16.Click += new System.EventHandler(this.menuItem16_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 3;
			this.menuItem13.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem14,
            this.menuItem15,
            this.menuItem22,
            this.menuItem23,
            this.menuItem2,
            this.menuItem12});
			this.menuItem13.Text = "Window";
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 0;
			this.menuItem14.Text = "Transparent";
			this.menuItem14.Click += new System.EventHandler(this.menuItem14_Click);
			// 
			// menuItem15
			// 
			this.menuItem15.Enabled = false;
			this.menuItem15.Index = 1;
			this.menuItem15.Text = "Opaque";
			this.menuItem15.Click += new System.EventHandler(this.menuItem15_Click);
			// 
			// menuItem22
			// 
			this.menuItem22.Index = 2;
			this.menuItem22.Text = "-";
			// 
			// menuItem23
			// 
			this.menuItem23.Index = 3;
			this.menuItem23.Text = "Show Grids";
			this.menuItem23.Click += new System.EventHandler(this.menuItem23_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 4;
			this.menuItem2.Text = "-";
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 5;
			this.menuItem12.Text = "Preferences";
			this.menuItem12.Click += new System.EventHandler(this.menuItem12_Click);
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 540);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanel2,
            this.statusBarProgress,
            this.statusBarPanel3});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(843, 32);
			this.statusBar1.TabIndex = 0;
			// 
			// statusBarPanel2
			// 
			this.statusBarPanel2.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarPanel2.Name = "statusBarPanel2";
			this.statusBarPanel2.Width = 427;
			// 
			// statusBarProgress
			// 
			this.statusBarProgress.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.statusBarProgress.Name = "statusBarProgress";
			this.statusBarProgress.Width = 200;
			// 
			// statusBarPanel3
			// 
			this.statusBarPanel3.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.statusBarPanel3.Name = "statusBarPanel3";
			this.statusBarPanel3.Text = "Disconnected";
			this.statusBarPanel3.Width = 200;
			// 
			// pageSetupDialog
			// 
			this.pageSetupDialog.AllowMargins = false;
			this.pageSetupDialog.AllowOrientation = false;
			this.pageSetupDialog.AllowPaper = false;
			this.pageSetupDialog.AllowPrinter = false;
			this.pageSetupDialog.MinMargins = new System.Drawing.Printing.Margins(0, 0, 100, 100);
			this.pageSetupDialog.ShowNetwork = false;
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tbbNew,
            this.tbbSave,
            this.tbbOpenFile,
            this.tbbPrint,
            this.toolBarButton2,
            this.tbbUndo,
            this.tbbRedo,
            this.tbbShapes,
            this.toolBarButton3,
            this.tbbConnect,
            this.toolBarButton1,
            this.tbbExit});
			this.toolBar1.ButtonSize = new System.Drawing.Size(25, 25);
			this.toolBar1.Divider = false;
			this.toolBar1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageListIco;
			this.toolBar1.Location = new System.Drawing.Point(31, 50);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(253, 26);
			this.toolBar1.TabIndex = 4;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// tbbNew
			// 
			this.tbbNew.ImageIndex = 1;
			this.tbbNew.Name = "tbbNew";
			this.tbbNew.Tag = "NewPage";
			this.tbbNew.ToolTipText = "New Page";
			// 
			// tbbSave
			// 
			this.tbbSave.ImageIndex = 0;
			this.tbbSave.Name = "tbbSave";
			this.tbbSave.Tag = "Save";
			this.tbbSave.ToolTipText = "Save";
			// 
			// tbbOpenFile
			// 
			this.tbbOpenFile.ImageIndex = 13;
			this.tbbOpenFile.Name = "tbbOpenFile";
			this.tbbOpenFile.Tag = "OpenFile";
			// 
			// tbbPrint
			// 
			this.tbbPrint.ImageIndex = 15;
			this.tbbPrint.Name = "tbbPrint";
			this.tbbPrint.Tag = "Print";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Name = "toolBarButton2";
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbUndo
			// 
			this.tbbUndo.ImageIndex = 2;
			this.tbbUndo.Name = "tbbUndo";
			// 
			// tbbRedo
			// 
			this.tbbRedo.ImageIndex = 3;
			this.tbbRedo.Name = "tbbRedo";
			// 
			// tbbShapes
			// 
			this.tbbShapes.ImageIndex = 11;
			this.tbbShapes.Name = "tbbShapes";
			this.tbbShapes.Tag = "AddShape";
			this.tbbShapes.ToolTipText = "Add Shape Control";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Name = "toolBarButton3";
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbConnect
			// 
			this.tbbConnect.ImageIndex = 6;
			this.tbbConnect.Name = "tbbConnect";
			this.tbbConnect.Tag = "Connect";
			this.tbbConnect.ToolTipText = "Connect";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Name = "toolBarButton1";
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbExit
			// 
			this.tbbExit.ImageIndex = 14;
			this.tbbExit.Name = "tbbExit";
			this.tbbExit.Tag = "Exit";
			this.tbbExit.ToolTipText = "Exit";
			// 
			// toolBar2
			// 
			this.toolBar2.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar2.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tbbLeft,
            this.tbbCenter,
            this.tbbRight,
            this.tbbTop,
            this.tbbMiddle,
            this.tbbBottom,
            this.toolBarButton4,
            this.tbbBold,
            this.tbbItalic,
            this.tbbUnderlined});
			this.toolBar2.ButtonSize = new System.Drawing.Size(25, 25);
			this.toolBar2.Divider = false;
			this.toolBar2.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBar2.DropDownArrows = true;
			this.toolBar2.ImageList = this.imageListIco;
			this.toolBar2.Location = new System.Drawing.Point(31, 82);
			this.toolBar2.Name = "toolBar2";
			this.toolBar2.ShowToolTips = true;
			this.toolBar2.Size = new System.Drawing.Size(374, 26);
			this.toolBar2.TabIndex = 5;
			this.toolBar2.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar2_ButtonClick);
			// 
			// tbbLeft
			// 
			this.tbbLeft.ImageIndex = 23;
			this.tbbLeft.Name = "tbbLeft";
			this.tbbLeft.Tag = "Left";
			// 
			// tbbCenter
			// 
			this.tbbCenter.ImageIndex = 25;
			this.tbbCenter.Name = "tbbCenter";
			this.tbbCenter.Tag = "Center";
			// 
			// tbbRight
			// 
			this.tbbRight.ImageIndex = 24;
			this.tbbRight.Name = "tbbRight";
			this.tbbRight.Tag = "Right";
			// 
			// tbbTop
			// 
			this.tbbTop.ImageIndex = 16;
			this.tbbTop.Name = "tbbTop";
			this.tbbTop.Tag = "Top";
			// 
			// tbbMiddle
			// 
			this.tbbMiddle.ImageIndex = 18;
			this.tbbMiddle.Name = "tbbMiddle";
			this.tbbMiddle.Tag = "Middle";
			// 
			// tbbBottom
			// 
			this.tbbBottom.ImageIndex = 17;
			this.tbbBottom.Name = "tbbBottom";
			this.tbbBottom.Tag = "Bottom";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Name = "toolBarButton4";
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbBold
			// 
			this.tbbBold.ImageIndex = 20;
			this.tbbBold.Name = "tbbBold";
			this.tbbBold.Tag = "Bold";
			// 
			// tbbItalic
			// 
			this.tbbItalic.ImageIndex = 21;
			this.tbbItalic.Name = "tbbItalic";
			this.tbbItalic.Tag = "Italic";
			// 
			// tbbUnderlined
			// 
			this.tbbUnderlined.ImageIndex = 22;
			this.tbbUnderlined.Name = "tbbUnderlined";
			this.tbbUnderlined.Tag = "Underline";
			// 
			// imageListToolBar
			// 
			this.imageListToolBar.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageListToolBar.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListToolBar.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// toolStripContainer1
			// 
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.toolBar2);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.toolBar1);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.multiPageControl);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(766, 515);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// toolStripContainer1.LeftToolStripPanel
			// 
			this.toolStripContainer1.LeftToolStripPanel.Controls.Add(this.toolStrip1);
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(843, 540);
			this.toolStripContainer1.TabIndex = 7;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// toolStripContainer1.TopToolStripPanel
			// 
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.tsVideo);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip1.ImageScalingSize = new System.Drawing.Size(72, 72);
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbBox,
            this.tsbConnection,
            this.tsbIO,
            this.toolStripSeparator1,
            this.tsbCloud,
            this.tsbSketch,
            this.tsbNote,
            this.toolStripButton7});
			this.toolStrip1.Location = new System.Drawing.Point(0, 3);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(77, 512);
			this.toolStrip1.TabIndex = 1;
			// 
			// tsbBox
			// 
			this.tsbBox.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbBox.Image = ((System.Drawing.Image)(resources.GetObject("tsbBox.Image")));
			this.tsbBox.ImageTransparentColor = System.Drawing.Color.LightSteelBlue;
			this.tsbBox.Name = "tsbBox";
			this.tsbBox.Size = new System.Drawing.Size(75, 76);
			this.tsbBox.Text = "toolStripButton1";
			this.tsbBox.Click += new System.EventHandler(this.tsbBox_Click);
			// 
			// tsbConnection
			// 
			this.tsbConnection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbConnection.Image = ((System.Drawing.Image)(resources.GetObject("tsbConnection.Image")));
			this.tsbConnection.ImageTransparentColor = System.Drawing.Color.LightSteelBlue;
			this.tsbConnection.Name = "tsbConnection";
			this.tsbConnection.Size = new System.Drawing.Size(75, 76);
			this.tsbConnection.Text = "toolStripButton2";
			this.tsbConnection.Click += new System.EventHandler(this.tsbConnection_Click);
			// 
			// tsbIO
			// 
			this.tsbIO.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbIO.Image = ((System.Drawing.Image)(resources.GetObject("tsbIO.Image")));
			this.tsbIO.ImageTransparentColor = System.Drawing.Color.LightSteelBlue;
			this.tsbIO.Name = "tsbIO";
			this.tsbIO.Size = new System.Drawing.Size(75, 76);
			this.tsbIO.Text = "toolStripButton3";
			this.tsbIO.Click += new System.EventHandler(this.tsbIO_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(75, 6);
			// 
			// tsbCloud
			// 
			this.tsbCloud.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbCloud.Image = ((System.Drawing.Image)(resources.GetObject("tsbCloud.Image")));
			this.tsbCloud.ImageTransparentColor = System.Drawing.Color.LightSteelBlue;
			this.tsbCloud.Name = "tsbCloud";
			this.tsbCloud.Size = new System.Drawing.Size(75, 76);
			this.tsbCloud.Text = "toolStripButton4";
			this.tsbCloud.Click += new System.EventHandler(this.tsbCloud_Click);
			// 
			// tsbSketch
			// 
			this.tsbSketch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbSketch.Image = ((System.Drawing.Image)(resources.GetObject("tsbSketch.Image")));
			this.tsbSketch.ImageTransparentColor = System.Drawing.Color.LightSteelBlue;
			this.tsbSketch.Name = "tsbSketch";
			this.tsbSketch.Size = new System.Drawing.Size(75, 76);
			this.tsbSketch.Text = "toolStripButton5";
			this.tsbSketch.Click += new System.EventHandler(this.tsbSketch_Click);
			// 
			// tsbNote
			// 
			this.tsbNote.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbNote.Image = ((System.Drawing.Image)(resources.GetObject("tsbNote.Image")));
			this.tsbNote.ImageTransparentColor = System.Drawing.Color.LightSteelBlue;
			this.tsbNote.Name = "tsbNote";
			this.tsbNote.Size = new System.Drawing.Size(75, 76);
			this.tsbNote.Text = "toolStripButton6";
			this.tsbNote.Click += new System.EventHandler(this.tsbNote_Click);
			// 
			// toolStripButton7
			// 
			this.toolStripButton7.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButton7.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton7.Image")));
			this.toolStripButton7.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton7.Name = "toolStripButton7";
			this.toolStripButton7.Size = new System.Drawing.Size(76, 76);
			this.toolStripButton7.Text = "toolStripButton7";
			// 
			// tsVideo
			// 
			this.tsVideo.Dock = System.Windows.Forms.DockStyle.None;
			this.tsVideo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tspPlay,
            this.tspStop,
            this.toolStripDropDownButton1});
			this.tsVideo.Location = new System.Drawing.Point(3, 0);
			this.tsVideo.Name = "tsVideo";
			this.tsVideo.Size = new System.Drawing.Size(170, 25);
			this.tsVideo.TabIndex = 0;
			// 
			// tspPlay
			// 
			this.tspPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tspPlay.Image = ((System.Drawing.Image)(resources.GetObject("tspPlay.Image")));
			this.tspPlay.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tspPlay.Name = "tspPlay";
			this.tspPlay.Size = new System.Drawing.Size(23, 22);
			this.tspPlay.Text = "tsbPlay";
			this.tspPlay.Click += new System.EventHandler(this.tspPlay_Click);
			// 
			// tspStop
			// 
			this.tspStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tspStop.Image = ((System.Drawing.Image)(resources.GetObject("tspStop.Image")));
			this.tspStop.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tspStop.Name = "tspStop";
			this.tspStop.Size = new System.Drawing.Size(23, 22);
			this.tspStop.Text = "tspStop";
			this.tspStop.Click += new System.EventHandler(this.tspStop_Click);
			// 
			// toolStripDropDownButton1
			// 
			this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.local1024x768ToolStripMenuItem,
            this.local1280x1024ToolStripMenuItem,
            this.network1024x768ToolStripMenuItem,
            this.network1280x1024ToolStripMenuItem});
			this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
			this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
			this.toolStripDropDownButton1.Size = new System.Drawing.Size(114, 22);
			this.toolStripDropDownButton1.Text = "Select Video Source";
			// 
			// local1024x768ToolStripMenuItem
			// 
			this.local1024x768ToolStripMenuItem.Name = "local1024x768ToolStripMenuItem";
			this.local1024x768ToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.local1024x768ToolStripMenuItem.Text = "Local 1024x768";
			this.local1024x768ToolStripMenuItem.Click += new System.EventHandler(this.local1024x768ToolStripMenuItem_Click);
			// 
			// local1280x1024ToolStripMenuItem
			// 
			this.local1280x1024ToolStripMenuItem.Name = "local1280x1024ToolStripMenuItem";
			this.local1280x1024ToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.local1280x1024ToolStripMenuItem.Text = "Local 1280x 1024";
			this.local1280x1024ToolStripMenuItem.Click += new System.EventHandler(this.local1280x1024ToolStripMenuItem_Click);
			// 
			// network1024x768ToolStripMenuItem
			// 
			this.network1024x768ToolStripMenuItem.Name = "network1024x768ToolStripMenuItem";
			this.network1024x768ToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.network1024x768ToolStripMenuItem.Text = "Network 1024x768";
			// 
			// network1280x1024ToolStripMenuItem
			// 
			this.network1280x1024ToolStripMenuItem.Name = "network1280x1024ToolStripMenuItem";
			this.network1280x1024ToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.network1280x1024ToolStripMenuItem.Text = "Network 1280x 1024";
			// 
			// multiPageControl
			// 
			this.multiPageControl.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.multiPageControl.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.multiPageControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.multiPageControl.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.multiPageControl.Location = new System.Drawing.Point(0, 0);
			this.multiPageControl.Name = "multiPageControl";
			this.multiPageControl.Size = new System.Drawing.Size(766, 515);
			this.multiPageControl.TabIndex = 2;
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.SystemColors.ControlLight;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(843, 572);
			this.Controls.Add(this.toolStripContainer1);
			this.Controls.Add(this.statusBar1);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ImeMode = System.Windows.Forms.ImeMode.Off;
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "CollabStudio";
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarProgress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).EndInit();
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.ContentPanel.PerformLayout();
			this.toolStripContainer1.LeftToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.LeftToolStripPanel.PerformLayout();
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.tsVideo.ResumeLayout(false);
			this.tsVideo.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion


		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			this.m_ConnControl = new p2p.ConnectionControl();
			// Both handlers run for every state change and every received operation, whatever
			// started the connection: the menu, the toolbar or the preferences.
			this.m_ConnControl.ConnectionChanged += new p2p.ConnectionChangedEventHandler( OnConnectionChanged );
			this.m_ConnControl.OperationReceived += new p2p.OperationReceivedEventHandler( OnOperationReceived );

			InitializeComponent();
			// Mono lays out a ToolStrip in the left panel as a row unless told to stack it.
			this.toolStrip1.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
			// The subscription is made before newPage() runs below, so a page created there can
			// reach OnPageCreated and get its key and drag handlers.
			this.multiPageControl.OnPageCreatedChanged += new GraphLibrary.OnPageCreatedEventHandler(OnPageCreated);
			this.sc = new ShapeControl.ShapeControl();
			this.sc.OnShapeAdd += new OnShapeAddEventHandler(sc_OnShapeAdd);


			// The splash dialog runs modally on its own thread, and that thread lasts until the
			// splash closes. The 2200 ms sleep holds up the rest of construction, and so the main
			// window, for that long.
			Thread t = new Thread(new ThreadStart(DoSplash));
			t.Start();
			Thread.Sleep(2200);

			// save the assembly name
			// GLRemoteControl is built only after InitializeComponent, because it needs
			// multiPageControl. newPage() below in turn needs m_GLRemoteControl, so these steps
			// must stay in this order. The value passed is the full display name of the assembly
			// that contains SimpleRectangle.
			this.shapeAssemblyName = typeof(GraphLibrary.SimpleRectangle).Assembly.FullName;
			m_GLRemoteControl = new p2p.GLRemoteControl(multiPageControl, m_ConnControl,this.shapeAssemblyName);


			newPage();
			this.dragActive=false;
			// The toolbar texts are set before AddControl, so the manager receives both bars
			// already named.
			this._toolBarManager = new ToolBarManagerProj.ToolBarManager(this,this);
			this.toolBar1.Text = "Application Controls";
			this.toolBar2.Text = "Textfield Controls";
			this._toolBarManager.AddControl(this.toolBar1);   
			this._toolBarManager.AddControl(this.toolBar2);   
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>



		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose, not when called from a
			// finalizer. The base call always runs.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the message loop on the [STAThread] thread that Windows Forms needs, and
			// returns when the form closes or Application.Exit is called.
			Application.Run(new Form1());
		}

		private void DoSplash()
		{
			frmSplash f = new frmSplash();
			f.ShowDialog();
		}

		


	private void menuItem29_Click(object sender, System.EventArgs e)
		{
	for(int i = 1; i<100;i++)
	{
		m_GLRemoteControl.m_connection.send(i.ToString());
	}
		
		}



		private void menuItem23_Click(object sender, System.EventArgs e)
		{
			// ShowGrid is set from the check state before that state is flipped, so both end up
			// equal. Example: unchecked means the grid is turned on and the item becomes checked.
			multiPageControl.ActivePage.ShowGrid = !menuItem23.Checked;
			menuItem23.Checked = !menuItem23.Checked;
		}

		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		public void menuItem9_Click(object sender, System.EventArgs e)
		{
			// The dialog opens 100 px right of and 50 px below the form's top-left corner. A null
			// ipAddress after it closes means no connection attempt is made.
			FrmConnect dlg = new FrmConnect();
			dlg.Left = this.Location.X + 100;
			dlg.Top =  this.Location.Y + 50;
			dlg.ShowDialog(this);
			if(dlg.ipAddress != null)
			{
				m_ConnControl.StartConnecting(dlg.ipAddress);
			}
		}

		private void menuItem16_Click(object sender, System.EventArgs e)
		{
			m_ConnControl.disconnect();
		}

		private void menuItem14_Click(object sender, System.EventArgs e)
		{			
			// This item and Opaque switch each other's Enabled state, so only one of the two is
			// offered at a time.
			multiPageControl.ActivePage.BackColor = Color.Green;
			menuItem15.Enabled = true;
			menuItem14.Enabled = false;
																		   
		}

		private void menuItem15_Click(object sender, System.EventArgs e)
		{
			// Resets the active page to light grey (224,224,224) and offers Transparent again.
			multiPageControl.ActivePage.BackColor = Color.FromArgb(224,224, 224);
			menuItem14.Enabled = true;
			menuItem15.Enabled = false;
		}

		private void menuItem26_Click(object sender, System.EventArgs e)
		{
			multiPageControl.ActivePage.OnDelete(sender,e);
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			OpenFile();
		}
		private void OpenFile()
		{
			OpenFileDialog ld = new OpenFileDialog();
			ld.Filter = "XML Files (*.xml)|*.xml";
			ld.InitialDirectory = "C:\\Documents and Settings\\user\\My Documents\\Application\\xmlFiles";

			if(ld.ShowDialog() == DialogResult.OK)
			{
				path = ld.FileName;
			}
			else
			{
				return;
			}
			// The handler is built around the remote control, so a loaded drawing goes through the
			// same object that adds shapes and pages.
			p2p.XMLDataHandler xdh = new p2p.XMLDataHandler(this.m_GLRemoteControl);
			// A cancelled dialog leaves the drawing as it is; LoadAll runs only with a non-empty
			// path.
			if(path != "")
			{
				xdh.LoadAll(path);
				this.Text = "CollabStudio " + path;
			}

		
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{


			SaveFileDialog sd = new SaveFileDialog();
			sd.Filter = "XML Files (*.xml)|*.xml";
			sd.InitialDirectory = "C:\\Documents and Settings\\user\\My Documents\\Application\\xmlFiles";
			// A cancelled dialog returns at once and keeps the earlier path. It does not clear it.
			if(sd.ShowDialog() == DialogResult.OK)
			{
				path = sd.FileName;
			}
			else
			{
				return;
			}
			p2p.XMLDataHandler xdh = new p2p.XMLDataHandler(this.m_GLRemoteControl);
			if(path != "")
			{
				xdh.SaveAll(path);
				this.Text = "CollabStudio " + path;
			}
		}

		private void menuItem10_Click_1(object sender, System.EventArgs e)
		{
			SaveFileDialog sd; 
			// A dialog appears only when no path is known yet. If it is cancelled, path stays
			// empty and the check below skips the save.
			if(path == "")
			{
				sd = new SaveFileDialog();
				sd.Filter = "XML Files (*.xml)|*.xml";
				sd.InitialDirectory = "C:\\Documents and Settings\\user\\My Documents\\Application\\xmlFiles";
				if(sd.ShowDialog() == DialogResult.OK)
				{
					path = sd.FileName;
				}
			}
			p2p.XMLDataHandler xdh = new p2p.XMLDataHandler(this.m_GLRemoteControl);
			if(path != "")
			{
				xdh.SaveAll(path);
				this.Text = "CollabStudio " + path;
			}
		}

		private void menuItem20_Click(object sender, System.EventArgs e)
		{
			this.newPage();
		}

		private void menuItem25_Click(object sender, System.EventArgs e)
		{
			// Only enabled when a connection is up and this side is a MasterClient; see
			// OnConnectionChanged.
			m_GLRemoteControl.RequestUpdate();
		}

		private void menuItem27_Click(object sender, System.EventArgs e)
		{
			FrmLoading frmLoading = new FrmLoading();
			frmLoading.ShowDialog(this);
		}

		private void menuItem27_Click_1(object sender, System.EventArgs e)
		{
			// The check mark records the current state. Each click passes the opposite value to
			// AllTransparent and flips the mark.
			if(this.menuItem27.Checked)
			{
				multiPageControl.ActivePage.AllTransparent(false);
				this.menuItem27.Checked = false;
			}
			else
			{
				multiPageControl.ActivePage.AllTransparent(true);
				this.menuItem27.Checked = true;
			}
		}

		private void menuItem21_Click(object sender, System.EventArgs e)
		{
			// A fresh PageSettings is handed in, so the dialog starts from defaults each time, not
			// from earlier choices.
			PageSetupDialog d = new PageSetupDialog();
			PageSettings pSettings = new PageSettings();
			d.PageSettings = pSettings;
			
			if(d.ShowDialog() == DialogResult.OK)
			{
				// The chosen paper's Width and Height values become the active page's minimum
				// scroll area as they are.
				multiPageControl.ActivePage.AutoScrollMinSize = new Size(d.PageSettings.PaperSize.Width, d.PageSettings.PaperSize.Height);
			}

		}

		private void menuItem24_Click(object sender, System.EventArgs e)
		{
            PrintDocument p = new PrintDocument();
			PrintDialog dlg = new PrintDialog();
			dlg.Document = p;
            // The handler has to be attached before Print(), because Print() raises PrintPage for
            // each page it prints.
            p.PrintPage += new PrintPageEventHandler(pd_Printpage);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                p.Print();
            }
		}
		
		
		private void pd_Printpage(object sender, PrintPageEventArgs e)
		{
            // Draws the active page onto the printer's Graphics. HasMorePages keeps its default of
            // false, so each job prints one sheet.
            multiPageControl.ActivePage.OnPaint(e.Graphics);
		}

		private void OnConnectionChanged( Object sender, ConnectionChangedEventArgs e )
		{
			// The role is appended to the status text only in the Connected state.
			if ( this.m_ConnControl.connectionState == ConnectionState.Connected)
			{
				this.statusBarPanel3.Text = e.StateText + " as " + 
					this.m_ConnControl.role.ToString();
			}
			else
			{
				this.statusBarPanel3.Text = e.StateText;
			}

			// Disconnected and InProgress have their own cases, and Connected falls to default.
			// In default, a MasterClient loses Open and Save As but gains Update from Server.
			switch( this.m_ConnControl.connectionState )
			{
				case ConnectionState.Disconnected:
					// Disconnected brings back Connect, Open, Save As and the toolbar connect
					// button, and turns off Disconnect and Update from Server.
					this.multiPageControl.ActivePage.Enabled = true;
					this.menuItem16.Enabled = false;
					this.menuItem9.Enabled = true;
					this.menuItem5.Enabled = true;
					this.menuItem6.Enabled = true;
					this.menuItem25.Enabled = false;
					this.tbbConnect.Enabled = true	;

					break;
				case ConnectionState.InProgress :
					// While connecting, the active page is disabled and Disconnect is offered.
					// Save As and Update from Server keep whatever state they had.
					this.menuItem16.Enabled = true;
					this.menuItem9.Enabled = false;
					this.multiPageControl.ActivePage.Enabled = false;
					this.menuItem5.Enabled = false;
					this.tbbConnect.Enabled = false;
					break;

				default :
					this.multiPageControl.ActivePage.Enabled = true;
					this.menuItem16.Enabled = true;
					this.menuItem9.Enabled = false;
					this.menuItem5.Enabled = true;
					this.tbbConnect.Enabled = false;
					// For any other role nothing more changes here, so Save As and Update from
					// Server keep their earlier states.
					if (this.m_ConnControl.role == Role.MasterClient)
					{
						this.menuItem6.Enabled = false;
						this.menuItem25.Enabled = true;
						this.menuItem5.Enabled = false;
					}
					break;
			}
		}

		private void OnOperationReceived( Object sender, OperationReceivedEventArgs e )
		{
			// Shows the received operation text in the first, spring-sized status panel.
			this.statusBarPanel2.Text = e.OperationString;
		}

		private void activeGraphControl_DragOver(object sender, DragEventArgs e)
		{
			// Only a ListViewItem payload may be dropped, as a move. Anything else gets the
			// no-drop cursor.
			if (e.Data.GetDataPresent(typeof(ListViewItem)))
			{
				e.Effect = DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void activeGraphControl_DragDrop(object sender, DragEventArgs e)
		{
			// Converts the drop point from screen coordinates to page coordinates. It takes the
			// point relative to the active page's own screen position, then subtracts the scroll
			// position. AutoScrollPosition is negative when scrolled, so subtracting it adds the
			// scrolled distance. Example: e.X 300, page's screen left 100, AutoScrollPosition.X -40
			// gives 300 - 100 + 40 = 240.
			Point p = Point.Subtract(multiPageControl.ActivePage.PointToClient(new Point(e.X, e.Y)), new Size(multiPageControl.ActivePage.AutoScrollPosition));
			if (e.Data.GetDataPresent(typeof(ListViewItem)))
			{
				ListViewItem item = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
				// A connection item is told apart from a shape by its Tag. Items whose Text is
				// Input or Output are not added at all.
				if (item.Tag != "GraphLibrary.ConnectionBase")
				{
					if (item.Text == "Input" || item.Text == "Output")
					{
					}
					else
					{
						m_GLRemoteControl.AddShape(item.Tag.ToString(), p);
					}
				}
				else
				{
					// The connection runs diagonally 20 px on each side of the drop point.
					// Example: a drop at (240,100) gives (220,80) to (260,120).
					Point p1 = new Point(p.X - 20, p.Y - 20);
					Point p2 = new Point(p.X + 20, p.Y + 20);
					this.m_GLRemoteControl.AddConnection(item.Tag.ToString(), p1, p2);
					

				}
				// The flag is cleared on every path through the method, whether or not the drop
				// was accepted.
				this.dragActive=false;

			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
			this.dragActive=false;
		}

		private void activeGraphControl_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				multiPageControl.ActivePage.OnDelete(sender, e);
			}
		}

		public void newPage()
		{
			// The page is added through the remote control, as shapes and connections are.
			m_GLRemoteControl.AddPage();
		}

		private void OnPageCreated(object sender, OnPageCreatedEventArgs e)
		{
			Page p = e.page;

			// Every created page gets the same three handlers, so Delete and drag-and-drop work on
			// each page, not only the first.
			p.KeyDown += new KeyEventHandler(this.activeGraphControl_KeyDown);
			p.DragOver += new DragEventHandler(this.activeGraphControl_DragOver);
			p.DragDrop += new DragEventHandler(this.activeGraphControl_DragDrop);


		}


		private void OnColorChanged(object sender, ColorChangedEventArgs e)
		{
		
		}

		public void sc_OnShapeAdd(object sender, OnShapeAddEventArgs e)
		{
			if (e.type == "Shape")
			{				
				// New items appear just to the right of the shape control window, in scrolled page
				// coordinates. Example: sc.Right 400 and AutoScrollPosition.X -100 give x = 400 +
				// 10 + 100 = 510.
				m_GLRemoteControl.AddShape(e.name, new Point(sc.Right + 10 - multiPageControl.ActivePage.AutoScrollPosition.X, sc.Top + 30 - multiPageControl.ActivePage.AutoScrollPosition.Y));
			}
			if (e.type == "Connection")
			{
				// The connection spans 50 px each way, from 30 to 80 px past the window's right
				// edge and top. The same scroll correction is applied.
				m_GLRemoteControl.AddConnection(e.name,new Point(sc.Right + 30 - multiPageControl.ActivePage.AutoScrollPosition.X, sc.Top + 30 - multiPageControl.ActivePage.AutoScrollPosition.Y),
					new Point(sc.Right + 80 - multiPageControl.ActivePage.AutoScrollPosition.X, sc.Top + 80 - multiPageControl.ActivePage.AutoScrollPosition.Y));
			}
			if (e.type == "Close")
			{
 
			}
				
		}

		

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Each Tag is tested in its own if, not in a chain. Undo and Redo have no Tag, so
			// clicking them does nothing here.
			if (e.Button.Tag == "Print")
			{
				PrintDocument p = new PrintDocument();
				PrintDialog dlg = new PrintDialog();
				dlg.Document = p;
				p.PrintPage += new PrintPageEventHandler(pd_Printpage);
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					p.Print();
				}
			}

			if (e.Button.Tag == "Save")
			{
				// Goes through the Save menu handler, so the toolbar and the menu share the same
				// path and prompting logic.
				menuItem10_Click_1(sender, e);
			}

			if (e.Button.Tag == "OpenFile")
			{
				OpenFile();
			}
			
			if (e.Button.Tag == "Exit")
			{
				Application.Exit();
			}
			
			if (e.Button.Tag == "NewPage")
			{
				this.newPage();
			}
			
			if (e.Button.Tag == "Connect")
			{
				// The same steps as the Connect menu item, kept here so the toolbar button works
				// without that menu.
				FrmConnect dlg = new FrmConnect();
				dlg.Left = this.Location.X + 100;
				dlg.Top =  this.Location.Y + 50;
				dlg.ShowDialog(this);
				if(dlg.ipAddress != null)
				{
					m_ConnControl.StartConnecting(dlg.ipAddress);
				}
			}
			if (e.Button.Tag == "AddShape")
			{
				this.sc.Show();
			}
		}

		private void toolBar2_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Nothing is changed when no text control is active, but the page is still repainted
			// at the end.
			if(multiPageControl.ActivePage.AktiveTextControl != null)
			{
				TextControl ATC = multiPageControl.ActivePage.AktiveTextControl;
				// Each variable holds the current styles except one: all has no bold, bold has no
				// italic, italic has no underline. Toggling one style then keeps the other two.
				// Example: a bold underlined font with Italic clicked becomes Italic | bold = Bold
				// | Italic | Underline.
				FontStyle all = FontStyle.Regular;
				FontStyle bold = FontStyle.Regular;
				FontStyle italic = FontStyle.Regular;
				if(ATC.TextFont.Bold)
				{
					bold = (System.Drawing.FontStyle.Bold) | bold;
					italic = (System.Drawing.FontStyle.Bold) | italic;
				}
				if(ATC.TextFont.Italic)
				{
					all = (System.Drawing.FontStyle.Italic) | all;
					italic = (System.Drawing.FontStyle.Italic) | italic;
				}
				if(ATC.TextFont.Underline)
				{
					all = (System.Drawing.FontStyle.Underline) | all;
					bold = (System.Drawing.FontStyle.Underline) | bold;
				}

				// Right, Left and Center set horizontal alignment. Top, Middle and Bottom set
				// vertical alignment through StrTopAlignment.
				switch(e.Button.Tag.ToString())
				{
					case "Right":
						ATC.StrAlignment = StringAlignment.Far;
						break;
					case "Left":
						ATC.StrAlignment = StringAlignment.Near;
						break;
					case "Center":
						ATC.StrAlignment = StringAlignment.Center;
						break;
					case "Top":
						ATC.StrTopAlignment = StringAlignment.Near;
						break;
					case "Middle":
						ATC.StrTopAlignment = StringAlignment.Center;
						break;
					case "Bottom":
						ATC.StrTopAlignment = StringAlignment.Far;
						break;
					case "Bold":
						if(ATC.TextFont.Bold)
						{
							ATC.TextFont = new Font(ATC.TextFont.FontFamily,ATC.TextFont.Size,
								all);
						}
						else
						{
							ATC.TextFont = new Font(ATC.TextFont.FontFamily,ATC.TextFont.Size,
								FontStyle.Bold | all);
						}
						break;

					case "Italic":
						if(ATC.TextFont.Italic)
						{
							ATC.TextFont = new Font(ATC.TextFont.FontFamily,ATC.TextFont.Size,
								bold);
						}
						else
						{
							ATC.TextFont = new Font(ATC.TextFont.FontFamily,ATC.TextFont.Size,
								FontStyle.Italic | bold);
						}
						break;

					case "Underline":
						if(ATC.TextFont.Underline)
						{
							ATC.TextFont = new Font(ATC.TextFont.FontFamily,ATC.TextFont.Size,
								italic);
						}
						else
						{
							ATC.TextFont = new Font(ATC.TextFont.FontFamily,ATC.TextFont.Size,
								FontStyle.Underline | italic);
						}
						break;
				}

			}
			// Repaints so changes to alignment or font show at once.
			multiPageControl.ActivePage.Invalidate();
		}


		
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{   
			switch(m.Msg)
			{
				// WM_EXITSIZEMOVE
				case 0x232:  // 562
					// The base handler runs first, so the move or resize is complete before
					// FormResized runs.
					base.WndProc(ref m);
					FormResized();
					break;

				// WM_SYSCOMMAND
				case 0x112: // 274
					base.WndProc(ref m);
					// Only maximize and restore lead to FormResized. Minimize and the other listed
					// commands are passed on without it.
					switch(m.WParam.ToInt32())
					{
						// SC_MAXIMIZE
						case 0xF030: //61488:  
						case 0xF032: //61490:  
							FormResized();
							break;

						// SC_MINIMIZE
						case 0xF020: //61472:  
							break;

						// SC_RESTORE using keyboard ALT+F5
						case 0xF120: //61728:  
							FormResized();                
							break;

						// SC_RESTORE when form is maximized
						case 0xF122: //61730:  
							FormResized();					        
							break;

						case 0xF031: //61489:  
							break;

						case 0xF121: //61729:  
							break;
					}
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}

		private void FormResized()
		{
		}

		private void menuItem12_Click(object sender, System.EventArgs e)
		{
			FrmPreferences dlg = new FrmPreferences();
			dlg.Left = this.Location.X + 100;
			dlg.Top =  this.Location.Y + 50;
			dlg.ShowDialog(this);
		}

		private void tspPlay_Click(object sender, System.EventArgs e)
		{

			// Video start and stop are handed to multiPageControl; this form keeps no video state.
			this.multiPageControl.StartVideo();

		}



		private void tsbBox_Click(object sender, System.EventArgs e)
		{
			// Toolbar shapes are added by type name at a fixed page point (50,50), however the
			// page is scrolled.
			m_GLRemoteControl.AddShape("GraphUI.Box", new Point(50, 50));
		}

		private void tsbConnection_Click(object sender, System.EventArgs e)
		{
			// The connection runs diagonally from (50,50) to (150,150).
			m_GLRemoteControl.AddConnection("GraphUI.SimpleConnection", new Point(50, 50), new Point(150,150));
		}

		private void tsbIO_Click(object sender, System.EventArgs e)
		{
			m_GLRemoteControl.AddShape("GraphUI.IO", new Point(50, 50));
		}

		private void tsbCloud_Click(object sender, System.EventArgs e)
		{
			m_GLRemoteControl.AddShape("GraphUI.Cloud", new Point(50, 50));
		}

		private void tsbSketch_Click(object sender, System.EventArgs e)
		{
			m_GLRemoteControl.AddShape("GraphUI.Sketch", new Point(50, 50));
		}

		private void tsbNote_Click(object sender, System.EventArgs e)
		{
			m_GLRemoteControl.AddShape("GraphUI.Note", new Point(50, 50));
		}

		private void tscVideoSource_Click(object sender, System.EventArgs e)
		{

		}

		private void local1024x768ToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// ConfigFile must be set before LoadConfig, which reads the configuration at that
			// path.
			this.multiPageControl.MVControl.ConfigFile = "C:\\blue-c II\\FullSourceApplikation\\Local_1024.mvp";	
			this.multiPageControl.MVControl.LoadConfig();																
		}

		private void local1280x1024ToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Same order as the 1024x768 item: the path is set, then the configuration is loaded.
			this.multiPageControl.MVControl.ConfigFile = "C:\\blue-c II\\FullSourceApplikation\\Local_1280.mvp";	
			this.multiPageControl.MVControl.LoadConfig();																
		}

		private void tspStop_Click(object sender, System.EventArgs e)
		{
			this.multiPageControl.StopVideo();
		}
	}

}
