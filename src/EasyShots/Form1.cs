/*
 * Collects screenshots in a borderless window. A keyboard hook watches for Print Screen, takes any
 * bitmap on the clipboard, saves it as a JPEG in a shared data folder and adds a thumbnail for it.
 * Each list item's Tag holds the file name inside dataPath, and every save, preview, drag and
 * delete resolves files through that name. Main must call ValidateLicense, then Initialize, then
 * run the form, because Initialize needs the register state and the data folder. Settings are read
 * from and written back to the exe's .config file through GetAppSetting and UpdateAppConfig.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Resources;
using Microsoft.Win32;

namespace EasyShots
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.Button btExit;
		private System.Windows.Forms.Button btMinimize;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.MenuItem cmAlwaysOnTop;
		private System.Windows.Forms.ContextMenu mainContextMenu;
		private System.Windows.Forms.MenuItem mnAlign;
		private System.Windows.Forms.MenuItem mnAlignTop;
		private System.Windows.Forms.MenuItem mnAlignLeft;
		private System.Windows.Forms.MenuItem mnAlignBottom;
		private System.Windows.Forms.MenuItem mnAlignRight;
		private System.Windows.Forms.MenuItem mnAlignNone;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.Button tbClearAll;
		private System.Windows.Forms.ContextMenu imageContextMenu;
		private System.Windows.Forms.MenuItem mnImageSaveas;
		private System.Windows.Forms.MenuItem mnImageRemove;
		private System.Windows.Forms.MenuItem mnImagePreview;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.Button btSetup;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Button btSaveAll;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		
		/// <summary>
		/// ValidateLicense sets this to true for a demo license and to false for a valid one, and
		/// Initialize shows the trial label only while it is true.
		/// </summary>
		public bool bIsT = true;
		
		/// <summary>
		/// Set once in Main, so the exit handlers can close the one running form.
		/// </summary>
		private static Form1 mainForm = null;
		/// <summary>
		/// Shared by ValidateLicense, Initialize (for the days-left text) and the registration
		/// dialog opened from the trial label.
		/// </summary>
		private static Register register = new Register();
		private System.Windows.Forms.Label lbDaysLeft;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mnExit;
		
		private UserActivityHook actHook;
		/// <summary>
		/// Re-entry guard for DisplayClipboardData, so a second Print Screen during a save is
		/// ignored rather than adding a shot twice.
		/// </summary>
		private bool bSaving = false;
		/// <summary>
		/// Folder under the common application data path that holds every shot; items store only
		/// file names relative to it.
		/// </summary>
		private string dataPath;
		private string defaultExtension;
		
		/// <summary>
		/// Cursor offset inside panel2 or panel3 at mouse-down, so dragging keeps the grabbed point
		/// under the cursor.
		/// </summary>
		private System.Drawing.Point pt;

		/// <summary>
		/// The numeric values are what gets stored in the "Align" setting, so reordering the
		/// members would change the meaning of saved configs.
		/// </summary>
		private enum ScreenAlign
		{
			ALIGN_NONE=0, ALIGN_TOP, ALIGN_LEFT, ALIGN_BOTTOM, ALIGN_RIGHT
		};

		private ScreenAlign 	screenAlign;

		/// <summary>
		/// Wires the global key hook; only key-up events trigger a capture.
		/// </summary>
		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			listView1.LargeImageList = imageList1;
			listView1.View = View.LargeIcon ;
			// The image list copies each shot as it is added only once its handle exists, and a
			// shot is disposed right after it is added.
			System.IntPtr imageListHandle = imageList1.Handle;

			// Stays hidden until ValidateLicense succeeds, so no tray icon appears when the
			// program quits before it runs.
			notifyIcon1.Visible = false;

			actHook = new UserActivityHook();

			actHook.KeyDown+=  new System.Windows.Forms.KeyEventHandler(this.actHook_KeyDown);

			actHook.KeyUp+=  new System.Windows.Forms.KeyEventHandler(this.actHook_KeyUp);
		}

		/// <summary>
		/// Looks up a stored license key, falls back to an evaluation key, and classifies it. Demo
		/// and valid licenses return true; anything else opens a forced registration dialog and
		/// returns false.
		/// </summary>
		public bool ValidateLicense()
		{
			string licenseKey = Register.FindLicense();

			if (licenseKey==null)
				licenseKey = register.GetEvalLicense();

			Register.LicenseType status = register.ValidateLicense(licenseKey);
			if (status == Register.LicenseType.DemoLicense)
			{
				bIsT = true;
			}
			else if (status == Register.LicenseType.ValidLicense)
			{
				bIsT = false;
			}
			else
			{
				// force to register.

				RegisterDlg regdlg = new RegisterDlg(true, register);

				// The dialog reopens until it closes with OK, and the method still returns false,
				// so Main exits without running the form even after a successful registration.
				DialogResult drl = DialogResult.Cancel;

				do
				{
					drl = regdlg.ShowDialog();
				}while(drl != DialogResult.OK);
				
				return false;

			}
			// The tray icon becomes visible only on the two accepted license types.
			notifyIcon1.Visible = true;
			return true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.listView1 = new System.Windows.Forms.ListView();
			this.imageContextMenu = new System.Windows.Forms.ContextMenu();
			this.mnImageSaveas = new System.Windows.Forms.MenuItem();
			this.mnImagePreview = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnImageRemove = new System.Windows.Forms.MenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.mainContextMenu = new System.Windows.Forms.ContextMenu();
			this.cmAlwaysOnTop = new System.Windows.Forms.MenuItem();
			this.mnAlign = new System.Windows.Forms.MenuItem();
			this.mnAlignNone = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.mnAlignTop = new System.Windows.Forms.MenuItem();
			this.mnAlignLeft = new System.Windows.Forms.MenuItem();
			this.mnAlignBottom = new System.Windows.Forms.MenuItem();
			this.mnAlignRight = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnExit = new System.Windows.Forms.MenuItem();
			this.lbDaysLeft = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.btMinimize = new System.Windows.Forms.Button();
			this.btExit = new System.Windows.Forms.Button();
			this.btSetup = new System.Windows.Forms.Button();
			this.btSaveAll = new System.Windows.Forms.Button();
			this.tbClearAll = new System.Windows.Forms.Button();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.Alignment = System.Windows.Forms.ListViewAlignment.Left;
			this.listView1.AutoArrange = false;
			this.listView1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.listView1.ContextMenu = this.imageContextMenu;
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.Location = new System.Drawing.Point(0, 56);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(256, 209);
			this.listView1.TabIndex = 2;
			this.listView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDown);
			this.listView1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form1_KeyPress);
			this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
			this.listView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyUp);
			this.listView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView1_ItemDrag);
			// 
			// imageContextMenu
			// 
			this.imageContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.mnImageSaveas,
																							  this.mnImagePreview,
																							  this.menuItem3,
																							  this.mnImageRemove});
			// 
			// mnImageSaveas
			// 
			this.mnImageSaveas.Index = 0;
			this.mnImageSaveas.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.mnImageSaveas.Text = "Save as...";
			this.mnImageSaveas.Click += new System.EventHandler(this.mnImageSaveas_Click);
			// 
			// mnImagePreview
			// 
			this.mnImagePreview.Index = 1;
			this.mnImagePreview.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.mnImagePreview.Text = "Preview...";
			this.mnImagePreview.Click += new System.EventHandler(this.mnImagePreview_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// mnImageRemove
			// 
			this.mnImageRemove.Index = 3;
			this.mnImageRemove.Text = "Remove";
			this.mnImageRemove.Click += new System.EventHandler(this.mnImageRemove_Click);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(180, 180);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.panel2,
																				 this.btSetup,
																				 this.btSaveAll,
																				 this.tbClearAll});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(256, 56);
			this.panel1.TabIndex = 3;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.SystemColors.Control;
			this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
			this.panel2.ContextMenu = this.mainContextMenu;
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.lbDaysLeft,
																				 this.panel3});
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(192, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(64, 56);
			this.panel2.TabIndex = 5;
			this.panel2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
			this.panel2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseDown);
			// 
			// mainContextMenu
			// 
			this.mainContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.cmAlwaysOnTop,
																							 this.mnAlign,
																							 this.menuItem2,
																							 this.mnExit});
			// 
			// cmAlwaysOnTop
			// 
			this.cmAlwaysOnTop.Index = 0;
			this.cmAlwaysOnTop.Text = "&Always on top";
			this.cmAlwaysOnTop.Click += new System.EventHandler(this.cmAlwaysOnTop_Click);
			// 
			// mnAlign
			// 
			this.mnAlign.Index = 1;
			this.mnAlign.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnAlignNone,
																					  this.menuItem7,
																					  this.mnAlignTop,
																					  this.mnAlignLeft,
																					  this.mnAlignBottom,
																					  this.mnAlignRight});
			this.mnAlign.Text = "A&lign";
			// 
			// mnAlignNone
			// 
			this.mnAlignNone.Index = 0;
			this.mnAlignNone.Text = "None";
			this.mnAlignNone.Click += new System.EventHandler(this.mnAlignNone_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 1;
			this.menuItem7.Text = "-";
			// 
			// mnAlignTop
			// 
			this.mnAlignTop.Index = 2;
			this.mnAlignTop.Text = "Top";
			this.mnAlignTop.Click += new System.EventHandler(this.mnAlignTop_Click);
			// 
			// mnAlignLeft
			// 
			this.mnAlignLeft.Index = 3;
			this.mnAlignLeft.Text = "Left";
			this.mnAlignLeft.Click += new System.EventHandler(this.mnAlignLeft_Click);
			// 
			// mnAlignBottom
			// 
			this.mnAlignBottom.Index = 4;
			this.mnAlignBottom.Text = "Bottom";
			this.mnAlignBottom.Click += new System.EventHandler(this.mnAlignBottom_Click);
			// 
			// mnAlignRight
			// 
			this.mnAlignRight.Index = 5;
			this.mnAlignRight.Text = "Right";
			this.mnAlignRight.Click += new System.EventHandler(this.mnAlignRight_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 2;
			this.menuItem2.Text = "-";
			// 
			// mnExit
			// 
			this.mnExit.Index = 3;
			this.mnExit.Text = "&Exit";
			this.mnExit.Click += new System.EventHandler(this.mnExit_Click);
			// 
			// lbDaysLeft
			// 
			this.lbDaysLeft.BackColor = System.Drawing.Color.Transparent;
			this.lbDaysLeft.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lbDaysLeft.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbDaysLeft.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbDaysLeft.ForeColor = System.Drawing.Color.White;
			this.lbDaysLeft.Location = new System.Drawing.Point(0, 16);
			this.lbDaysLeft.Name = "lbDaysLeft";
			this.lbDaysLeft.Size = new System.Drawing.Size(64, 40);
			this.lbDaysLeft.TabIndex = 7;
			this.lbDaysLeft.Text = "Trial         14 days Left";
			this.lbDaysLeft.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lbDaysLeft.Click += new System.EventHandler(this.lbDaysLeft_Click);
			// 
			// panel3
			// 
			this.panel3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel3.BackgroundImage")));
			this.panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.btMinimize,
																				 this.btExit});
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(64, 16);
			this.panel3.TabIndex = 5;
			this.panel3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel3_MouseMove);
			this.panel3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel3_MouseDown);
			// 
			// btMinimize
			// 
			this.btMinimize.BackColor = System.Drawing.Color.SteelBlue;
			this.btMinimize.Dock = System.Windows.Forms.DockStyle.Right;
			this.btMinimize.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btMinimize.ForeColor = System.Drawing.Color.White;
			this.btMinimize.Image = ((System.Drawing.Image)(resources.GetObject("btMinimize.Image")));
			this.btMinimize.Location = new System.Drawing.Point(32, 0);
			this.btMinimize.Name = "btMinimize";
			this.btMinimize.Size = new System.Drawing.Size(16, 16);
			this.btMinimize.TabIndex = 3;
			this.btMinimize.TabStop = false;
			this.btMinimize.Click += new System.EventHandler(this.btMinimize_Click);
			// 
			// btExit
			// 
			this.btExit.BackColor = System.Drawing.Color.SteelBlue;
			this.btExit.Dock = System.Windows.Forms.DockStyle.Right;
			this.btExit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btExit.ForeColor = System.Drawing.Color.White;
			this.btExit.Location = new System.Drawing.Point(48, 0);
			this.btExit.Name = "btExit";
			this.btExit.Size = new System.Drawing.Size(16, 16);
			this.btExit.TabIndex = 4;
			this.btExit.TabStop = false;
			this.btExit.Text = "X";
			this.btExit.Click += new System.EventHandler(this.btExit_Click);
			// 
			// btSetup
			// 
			this.btSetup.BackColor = System.Drawing.Color.LightSlateGray;
			this.btSetup.Dock = System.Windows.Forms.DockStyle.Left;
			this.btSetup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btSetup.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btSetup.ForeColor = System.Drawing.Color.White;
			this.btSetup.Location = new System.Drawing.Point(128, 0);
			this.btSetup.Name = "btSetup";
			this.btSetup.Size = new System.Drawing.Size(64, 56);
			this.btSetup.TabIndex = 1;
			this.btSetup.Text = "Setup";
			this.btSetup.Click += new System.EventHandler(this.btSetup_Click);
			// 
			// btSaveAll
			// 
			this.btSaveAll.BackColor = System.Drawing.Color.LightSlateGray;
			this.btSaveAll.Dock = System.Windows.Forms.DockStyle.Left;
			this.btSaveAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btSaveAll.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btSaveAll.ForeColor = System.Drawing.Color.White;
			this.btSaveAll.Location = new System.Drawing.Point(64, 0);
			this.btSaveAll.Name = "btSaveAll";
			this.btSaveAll.Size = new System.Drawing.Size(64, 56);
			this.btSaveAll.TabIndex = 2;
			this.btSaveAll.Text = "Save All";
			this.btSaveAll.Click += new System.EventHandler(this.btSaveAll_Click);
			// 
			// tbClearAll
			// 
			this.tbClearAll.BackColor = System.Drawing.Color.LightSlateGray;
			this.tbClearAll.Dock = System.Windows.Forms.DockStyle.Left;
			this.tbClearAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.tbClearAll.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tbClearAll.ForeColor = System.Drawing.Color.White;
			this.tbClearAll.Location = new System.Drawing.Point(0, 0);
			this.tbClearAll.Name = "tbClearAll";
			this.tbClearAll.Size = new System.Drawing.Size(64, 56);
			this.tbClearAll.TabIndex = 0;
			this.tbClearAll.Text = "Clear All";
			this.tbClearAll.Click += new System.EventHandler(this.tbClearAll_Click);
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.ContextMenu = this.mainContextMenu;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "EasyShots";
			this.notifyIcon1.Visible = true;
			this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(256, 265);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.listView1,
																		  this.panel1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form1";
			this.Text = "EasyShots";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form1_KeyPress);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyUp);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs before any form is created, because visual styles have to be enabled before
			// controls are made.
			SetVisualStyles();
			mainForm = new Form1();
			// Initialize and Application.Run are reached only when the license check returns true.
			if (mainForm.ValidateLicense())
			{
				mainForm.Initialize();
				Application.Run(mainForm);
			}
		}

		private static void SetVisualStyles()
		{
			// Visual styles are attempted only on the NT platform at major version 5 or later, and
			// only when the themes feature is present.
			if( Environment.OSVersion.Platform == PlatformID.Win32NT &&
				Environment.OSVersion.Version.Major   >= 5    &&
					Environment.OSVersion.Version.Major    >  0 )
			{
				if ( OSFeature.Feature.IsPresent( OSFeature.Themes ) )
					Application.EnableVisualStyles();
			
				Application.DoEvents  ();
			}
		}		

		private void Form1_Load(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Sets the form up from the config file: trial label, data folder, stored shots, topmost
		/// state and screen alignment. Each of ClearOnExit, AlwaysOnTop and Align is passed to
		/// Convert.ToInt32, so each must be stored as an integer string.
		/// </summary>
		public void Initialize()
		{
			Microsoft.Win32.SystemEvents.SessionEnded +=
				new SessionEndedEventHandler(SystemEvents_SessionEnded);

			if(bIsT)
			{
				lbDaysLeft.Visible = true;
				// The \n splits the label over two lines, for example "Trial" and " 14 days left".
				lbDaysLeft.Text = String.Format("Trial\n {0} days left",register.DaysLeft());
			}
			else
			{
				lbDaysLeft.Visible = false;
			}
			listView1.Alignment = ListViewAlignment.Top;

			listView1.Refresh();

			dataPath = System.IO.Path.Combine(Application.CommonAppDataPath, "data");

			// CreateDirectory is skipped when the folder already exists.
			if (!System.IO.Directory.Exists(dataPath))
				System.IO.Directory.CreateDirectory(dataPath);

			defaultExtension = "jpg";

			// Clean all files
			if (Convert.ToInt32(GetAppSetting("ClearOnExit"))==1)
			{
				// A value of 1 deletes the shots left from the last run; any other integer reloads
				// them into the list.
				ClearExistingShots();
			}
			else
			{
				// Load all image files in the datapath
				LoadExistingShots();
			}
 
			notifyIcon1.Text = 
				String.Format("EasyShots ({0} shots)", listView1.Items.Count);

			if (Convert.ToInt32(GetAppSetting("AlwaysOnTop"))==1)
			{			
				cmAlwaysOnTop.Checked = true;
				this.TopMost = cmAlwaysOnTop.Checked;
			}
			else
			{
				cmAlwaysOnTop.Checked = false;
				this.TopMost = cmAlwaysOnTop.Checked;
			}

			// Values 0 to 4 replay the matching menu handler, which also writes the value back to
			// the config; other values match no case, and the designer layout stays.
			ScreenAlign align = (ScreenAlign )Convert.ToInt32(GetAppSetting("Align"));
			switch(align)
			{
				case ScreenAlign.ALIGN_NONE:
					mnAlignNone_Click(this, null);
					break;
				case ScreenAlign.ALIGN_TOP:
					mnAlignTop_Click(this, null);
					break;
				case ScreenAlign.ALIGN_LEFT:
					mnAlignLeft_Click(this, null);
					break;
				case ScreenAlign.ALIGN_BOTTOM:
					mnAlignBottom_Click(this, null);
					break;
				case ScreenAlign.ALIGN_RIGHT:
					mnAlignRight_Click(this, null);
					break;
			}
		}

		/// <summary>
		/// Adds one thumbnail per file in dataPath. ImageIndex is the last index of the image list,
		/// so each item points at the image just appended. Files that fail to load as a bitmap are
		/// skipped without a message.
		/// </summary>
		private void LoadExistingShots()
		{
			string[] files = System.IO.Directory.GetFiles(dataPath);
			foreach(string file in files)
			{
				try
				{
					Bitmap bmp = new Bitmap(file);
					imageList1.Images.Add(bmp);
					bmp.Dispose();
					ListViewItem lvitem=new ListViewItem();
					lvitem.ImageIndex=imageList1.Images.Count-1;
					lvitem.Tag = System.IO.Path.GetFileName(file);
					listView1.Items.Add(lvitem);					
				}
				catch(Exception ex)
				{
				}
			}
		}
		
		/// <summary>
		/// Deletes every file in dataPath, then disposes and drops every image and list item and
		/// updates the tray tooltip. A file that cannot be deleted stays on disk and is loaded
		/// again on the next start unless ClearOnExit is 1.
		/// </summary>
		private void ClearExistingShots()
		{
			string[] files = System.IO.Directory.GetFiles(dataPath);
			foreach(string file in files)
			{
				try
				{
					System.IO.File.Delete(file);
				}
				catch(Exception ex)
				{
				}
			}

			foreach(System.Drawing.Image img in imageList1.Images)
			{
				img.Dispose();
			}
			foreach(ListViewItem item in listView1.Items)
			{
				item.Remove();
			}
			imageList1.Images.Clear();
			listView1.Items.Clear();

			// force garbage collect.
			GC.Collect();

			notifyIcon1.Text = 
				String.Format("EasyShots ({0} shots)", listView1.Items.Count);
		}

		/// <summary>
		/// Reads the clipboard. When it holds a bitmap, the method adds a thumbnail and item, then
		/// writes the bitmap as a JPEG under a generated name in dataPath. Exceptions are
		/// swallowed, and bSaving is cleared at the end in every case.
		/// </summary>
		private void DisplayClipboardData()
		{
			if (bSaving)
				return;
			try
			{
				IDataObject iData = Clipboard.GetDataObject();

				if (iData.GetDataPresent(DataFormats.Bitmap))
				{
					bSaving = true;
					Bitmap bmp = (Bitmap) iData.GetData(DataFormats.Bitmap);
					imageList1.Images.Add(bmp);

					ListViewItem lvitem=new ListViewItem();
					
					lvitem.Text = "";
					lvitem.ImageIndex = imageList1.Images.Count - 1;
					Random rnd = new Random();
					// The name is "img", a yyyyMMdd_HHmmss timestamp, "_", a number from 0 to 998
					// from Next(999), then the extension; the random part separates two shots
					// taken in the same second.
					string dname = String.Format("img{0}_{1}.{2}",
						DateTime.Now.ToString("yyyyMMdd_HHmmss"),
						rnd.Next(999), defaultExtension);
					lvitem.Tag = dname;
					
					listView1.Items.Add(lvitem);

					notifyIcon1.Text = 
						String.Format("EasyShots ({0} shots)", listView1.Items.Count);
					try
					{
						// The image is written in JPEG format whatever defaultExtension holds.
						using(System.IO.FileStream fs = 
							System.IO.File.OpenWrite(dataPath + "\\" + dname))
							bmp.Save(fs, System.Drawing.Imaging.ImageFormat.Jpeg);
					}
					catch(Exception ex)
					{
						// A shot that could not be written is taken off the list again.
						listView1.Items.Remove(lvitem);
						notifyIcon1.Text = 
							String.Format("EasyShots ({0} shots)", listView1.Items.Count);
					}
					// The image list already holds its own copy, so the clipboard bitmap can be
					// released here.
					bmp.Dispose();
				}
			}
			catch(Exception ex)
			{
			}
			bSaving = false;
		}

		/// <summary>
		/// Opens the settings dialog modally; nothing here reloads settings afterwards.
		/// </summary>
		private void btSetup_Click(object sender, System.EventArgs e)
		{
			Settings setwin = new Settings();
			setwin.ShowDialog();
		}

		/// <summary>
		/// Copies every file in dataPath into the save folder as prefix plus a three-digit counter
		/// plus ".jpg". An empty SaveAllPrefix becomes "shot". When DefaultSavePath does not exist,
		/// the user picks a folder, and cancelling copies nothing.
		/// </summary>
		private void btSaveAll_Click(object sender, System.EventArgs e)
		{
			string prefix = GetAppSetting("SaveAllPrefix");
			if (prefix.Length <= 0)
				prefix = "shot";

			string dir = GetAppSetting("DefaultSavePath");

			DialogResult ret = DialogResult.OK;
			if (!System.IO.Directory.Exists(dir))
			{
				ret = folderBrowserDialog1.ShowDialog();
				if (ret == DialogResult.OK)
				{
					dir = folderBrowserDialog1.SelectedPath;
				}
			}

			if (ret == DialogResult.OK)
			{
				int cnt = 0;
				string filename;
				foreach(string file in System.IO.Directory.GetFiles(dataPath))
				{
					// cnt is shared across all files and skips names already present: if only
					// shot000.jpg exists, the first file becomes shot001.jpg and the next
					// shot002.jpg.
					do
					{
						filename = String.Format("{0}\\{1}{2}.jpg", dir, prefix,
							cnt.ToString("000"));
						cnt++;
					}while	(System.IO.File.Exists(filename));

					try
					{
						// A failed copy shows its message and the loop moves on to the next file.
						System.IO.File.Copy(file, filename, true);
					}
					catch(Exception ex)
					{
						System.Windows.Forms.MessageBox.Show(ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Brings the form back from the tray after btMinimize hid it.
		/// </summary>
		private void notifyIcon1_DoubleClick(object sender, System.EventArgs e)
		{
			this.Show();
			this.WindowState = System.Windows.Forms.FormWindowState.Normal;
		}

		private void btExit_Click(object sender, System.EventArgs e)
		{
			Application.ExitThread();
		}

		private void btMinimize_Click(object sender, System.EventArgs e)
		{
			// Minimizes and hides, so only the tray icon stays until it is double-clicked.
			this.WindowState = FormWindowState.Minimized;
			this.Hide();
		}

		private void Form1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// Moves the form by the drag offset while the left button is down. The form is clamped
		/// inside the bounding box of all screen working areas, and that box always includes the
		/// origin because the extremes start at 0. Example: one 1920x1040 area and a 256-wide form
		/// keep x between 0 and 1664.
		/// </summary>
		private void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left) 
			{
				int x = this.Left + e.X - pt.X;
				int y = this.Top + e.Y - pt.Y;

				int leftMost = 0, topMost = 0, rightMost = 0, bottomMost=0;

				foreach(Screen screen in Screen.AllScreens)
				{
					if (screen.WorkingArea.Left < leftMost)
						leftMost = screen.WorkingArea.Left;
					if (screen.WorkingArea.Top < topMost)
						topMost = screen.WorkingArea.Top;
					if (screen.WorkingArea.Right > rightMost)
						rightMost = screen.WorkingArea.Right;
					if (screen.WorkingArea.Bottom > bottomMost)
						bottomMost = screen.WorkingArea.Bottom;

				}

				int width = this.Size.Width;
				int height= this.Size.Height;

				if (x <= leftMost)
					x = leftMost;

				if (y <= topMost)
					y = topMost;

				// The right and bottom clamps run last, so a form larger than the box ends up
				// aligned to its right or bottom edge.
				if (x >= rightMost-width)
					x = rightMost-width;

				if (y >= bottomMost-height)
					y = bottomMost-height;

				this.SetBounds(x,y,width,height);

			}
		}

		private void panel2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pt = new System.Drawing.Point(e.X, e.Y);
		}

		private void panel3_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pt = new System.Drawing.Point(e.X, e.Y);
		}

		private void panel2_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseMove(e);
		}

		/// <summary>
		/// Toggles topmost and saves the new state as "1" or "0".
		/// </summary>
		private void cmAlwaysOnTop_Click(object sender, System.EventArgs e)
		{
			if (cmAlwaysOnTop.Checked)
				cmAlwaysOnTop.Checked = false;
			else
				cmAlwaysOnTop.Checked = true;

			this.TopMost = cmAlwaysOnTop.Checked;

			UpdateAppConfig("AlwaysOnTop", cmAlwaysOnTop.Checked ? "1" : "0");
		}

		/// <summary>
		/// Returns to a floating 256x265 window at the origin, with buttons side by side in a top
		/// strip.
		/// </summary>
		private void mnAlignNone_Click(object sender, System.EventArgs e)
		{
			screenAlign = ScreenAlign.ALIGN_NONE;
			this.SetBounds(0,0,256,265);
			panel1.SetBounds(0, 0, 64, 64);
			panel1.Dock = System.Windows.Forms.DockStyle.Top;
			foreach(Control ctl in panel1.Controls)
				ctl.Dock = System.Windows.Forms.DockStyle.Left;
			listView1.Alignment = ListViewAlignment.Top;
			listView1.Refresh();

			UpdateAppConfig("Align", ((int)screenAlign).ToString());
		}

		/// <summary>
		/// Stretches the form into a strip 224 high across the whole combined desktop width at its
		/// top, with the buttons stacked in a left column.
		/// </summary>
		private void mnAlignTop_Click(object sender, System.EventArgs e)
		{
			screenAlign = ScreenAlign.ALIGN_TOP;
			int leftMost = 0, topMost = 0, rightMost = 0, bottomMost=0;

			foreach(Screen screen in Screen.AllScreens)
			{
				if (screen.WorkingArea.Left < leftMost)
					leftMost = screen.WorkingArea.Left;
				if (screen.WorkingArea.Top < topMost)
					topMost = screen.WorkingArea.Top;
				if (screen.WorkingArea.Right > rightMost)
					rightMost = screen.WorkingArea.Right;
				if (screen.WorkingArea.Bottom > bottomMost)
					bottomMost = screen.WorkingArea.Bottom;

			}
			// The width comes from the same working-area bounding box used for dragging, so the
			// strip spans every screen.
			this.SetBounds(leftMost,topMost, rightMost - leftMost, 224);
			panel1.SetBounds(0, 0, 64, 64);
			panel1.Dock = System.Windows.Forms.DockStyle.Left;
			foreach(Control ctl in panel1.Controls)
				ctl.Dock = System.Windows.Forms.DockStyle.Top;

			panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			listView1.Alignment = ListViewAlignment.Left;
			listView1.Refresh();
			UpdateAppConfig("Align", ((int)screenAlign).ToString());
		}

		/// <summary>
		/// Makes a 252-wide column at the desktop's left edge covering the full combined height,
		/// with buttons side by side on top.
		/// </summary>
		private void mnAlignLeft_Click(object sender, System.EventArgs e)
		{
			screenAlign = ScreenAlign.ALIGN_LEFT;
			int leftMost = 0, topMost = 0, rightMost = 0, bottomMost=0;

			foreach(Screen screen in Screen.AllScreens)
			{
				if (screen.WorkingArea.Left < leftMost)
					leftMost = screen.WorkingArea.Left;
				if (screen.WorkingArea.Top < topMost)
					topMost = screen.WorkingArea.Top;
				if (screen.WorkingArea.Right > rightMost)
					rightMost = screen.WorkingArea.Right;
				if (screen.WorkingArea.Bottom > bottomMost)
					bottomMost = screen.WorkingArea.Bottom;

			}
			this.SetBounds(leftMost,topMost, 252, bottomMost - topMost);
			panel1.SetBounds(0, 0, 64, 64);
			panel1.Dock = System.Windows.Forms.DockStyle.Top;
			foreach(Control ctl in panel1.Controls)
				ctl.Dock = System.Windows.Forms.DockStyle.Left;
			
			panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			listView1.Alignment = ListViewAlignment.Top;
			listView1.Refresh();
			UpdateAppConfig("Align", ((int)screenAlign).ToString());
		}

		/// <summary>
		/// Like the top strip, but placed at the bottom: y is bottomMost minus 224, so on a
		/// 1040-high area the strip starts at 816.
		/// </summary>
		private void mnAlignBottom_Click(object sender, System.EventArgs e)
		{
			screenAlign = ScreenAlign.ALIGN_BOTTOM;
			int leftMost = 0, topMost = 0, rightMost = 0, bottomMost=0;

			foreach(Screen screen in Screen.AllScreens)
			{
				if (screen.WorkingArea.Left < leftMost)
					leftMost = screen.WorkingArea.Left;
				if (screen.WorkingArea.Top < topMost)
					topMost = screen.WorkingArea.Top;
				if (screen.WorkingArea.Right > rightMost)
					rightMost = screen.WorkingArea.Right;
				if (screen.WorkingArea.Bottom > bottomMost)
					bottomMost = screen.WorkingArea.Bottom;
			}
			this.SetBounds(leftMost,bottomMost - 224, rightMost - leftMost, 224);
			panel1.SetBounds(0, 0, 64, 64);
			panel1.Dock = System.Windows.Forms.DockStyle.Left;
			foreach(Control ctl in panel1.Controls)
				ctl.Dock = System.Windows.Forms.DockStyle.Top;
			panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			listView1.Alignment = ListViewAlignment.Left;
			listView1.Refresh();
			UpdateAppConfig("Align", ((int)screenAlign).ToString());
		}

		/// <summary>
		/// A 252-wide column at the right edge: with rightMost 1920 the form starts at x 1668.
		/// </summary>
		private void mnAlignRight_Click(object sender, System.EventArgs e)
		{
			screenAlign = ScreenAlign.ALIGN_RIGHT;
			int leftMost = 0, topMost = 0, rightMost = 0, bottomMost=0;

			foreach(Screen screen in Screen.AllScreens)
			{
				if (screen.WorkingArea.Left < leftMost)
					leftMost = screen.WorkingArea.Left;
				if (screen.WorkingArea.Top < topMost)
					topMost = screen.WorkingArea.Top;
				if (screen.WorkingArea.Right > rightMost)
					rightMost = screen.WorkingArea.Right;
				if (screen.WorkingArea.Bottom > bottomMost)
					bottomMost = screen.WorkingArea.Bottom;
			}
			this.SetBounds(rightMost - 252,topMost, 252, bottomMost - topMost);
			panel1.SetBounds(0, 0, 64, 64);
			panel1.Dock = System.Windows.Forms.DockStyle.Top;
			foreach(Control ctl in panel1.Controls)
				ctl.Dock = System.Windows.Forms.DockStyle.Left;

			panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			listView1.Alignment = ListViewAlignment.Top;
			listView1.Refresh();
			UpdateAppConfig("Align", ((int)screenAlign).ToString());
		}

		/// <summary>
		/// Does nothing on an empty list, and asks for confirmation first only when AskBeforeClear
		/// is 1.
		/// </summary>
		private void tbClearAll_Click(object sender, System.EventArgs e)
		{
			if (listView1.Items.Count <= 0) return;
			if (Convert.ToInt32(GetAppSetting("AskBeforeClear"))==1)
			{
				if (MessageBox.Show("Are you sure?", "Clear All",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					ClearExistingShots();
				}
			}
			else
			{
				ClearExistingShots();
			}
		}

		/// <summary>
		/// Copies the stored file of the first selected item to the chosen path, overwriting it; a
		/// failure is shown in a message box.
		/// </summary>
		private void mnImageSaveas_Click(object sender, System.EventArgs e)
		{
			if (listView1.SelectedItems.Count <= 0)
				return;

			System.Windows.Forms.SaveFileDialog sf = new SaveFileDialog();
			sf.Filter = "JPEG files (*.jpg)|*.jpg|All files (*.*)|*.*";
			System.Windows.Forms.DialogResult ret = sf.ShowDialog();
			if (ret == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					System.IO.File.Copy(dataPath + "\\" + 
						(string) listView1.SelectedItems[0].Tag, sf.FileName, true);
				}
				catch(Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message);
				}
			}
		}

		/// <summary>
		/// Previews only the first selected shot; errors raised while the dialog is shown are
		/// reported in a message box.
		/// </summary>
		private void mnImagePreview_Click(object sender, System.EventArgs e)
		{
			if (listView1.SelectedItems.Count <= 0)
				return;
			ImagePreview pvwin = new ImagePreview(dataPath + "\\" + 
				(string)listView1.SelectedItems[0].Tag);
			
			try
			{
				pvwin.ShowDialog();
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
			pvwin.Dispose();
		}

		private void mnImageRemove_Click(object sender, System.EventArgs e)
		{
			RemoveImage();
		}

		/// <summary>
		/// Deletes the files of all selected items, then removes the items. A file that fails to
		/// delete is reported, and its item is still removed. Thumbnails stay in imageList1, so the
		/// remaining items keep valid ImageIndex values.
		/// </summary>
		private void RemoveImage()
		{
			if (listView1.SelectedItems.Count <= 0) return;
			try
			{
				// Copy all selected to new container first.
				// we can not delete here because we need to refresh listview first.
				// Removing here would generate an exception in listview.

				int cnt = 0;
				ListViewItem [] lvitems = new ListViewItem[listView1.SelectedItems.Count];

				foreach(ListViewItem lvitem in listView1.SelectedItems)
				{
					
					string dname = (string) lvitem.Tag;
					try
					{
						System.IO.File.Delete(dataPath + "\\" + dname);
					}
					catch(Exception ex)
					{
						System.Windows.Forms.MessageBox.Show(ex.Message);
					}
					
					// Deselecting here shrinks SelectedItems, but the array was sized earlier to
					// its starting count.
					lvitem.Selected = false;
					
					lvitems[cnt ++] = lvitem;

				}
				// Remove || Delete from listview
				foreach(ListViewItem lvitem in lvitems)
					listView1.Items.Remove(lvitem);

				listView1.Refresh();

				// AutoArrange is off, so the remaining icons are rearranged explicitly to close
				// the gaps.
				listView1.ArrangeIcons();

				notifyIcon1.Text = 
					String.Format("EasyShots ({0} shots)", listView1.Items.Count);

			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Loads the exe's .config file on every call and walks all "add" elements. After a "key"
		/// attribute whose value matches the setting, ignoring case, it returns the next attribute
		/// in document order, so &lt;add key="Align" value="2"/&gt; gives "2". It returns "" when
		/// no key matches.
		/// </summary>
		public static string GetAppSetting(string setting)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, loading the config does not fetch any external DTD or entity.
			doc.XmlResolver = null;

			doc.Load(Application.StartupPath + "\\" + 
				Application.ProductName + ".exe.config");

			bool bfound = false;

			XmlNodeList nodeList = doc.GetElementsByTagName("add");
			foreach (XmlNode node in nodeList)
			{
				foreach (XmlAttribute attr in node.Attributes)
				{
					if (bfound)
					{
						return attr.Value;
					}
					else 
					{
						if (String.Compare(attr.Name, "key", true) == 0)
						{
							if ((String.Compare(attr.Value, setting, true) == 0))
							{
								bfound = true;
							}
						}
					}
				}
			}
			return "";
		}		

		/// <summary>
		/// Uses the same lookup as GetAppSetting, overwrites the attribute after the matching key,
		/// and saves the file. When the key is absent, the file is saved unchanged and no new entry
		/// is added.
		/// </summary>
		public static void UpdateAppConfig(string key, string val)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;

			doc.Load(Application.StartupPath + "\\" + 
				Application.ProductName + ".exe.config");

			bool bfound = false;

			XmlNodeList nodeList = doc.GetElementsByTagName("add");
			foreach (XmlNode node in nodeList)
			{
				foreach (XmlAttribute attr in node.Attributes)
				{
					if (bfound)
					{
						attr.Value = val;
						break;
					}
					else 
					{
						if (String.Compare(attr.Name, "key", true) == 0)
						{
							if ((String.Compare(attr.Value, key, true) == 0))
							{
								bfound = true;
							}
						}
					}
				}
				// Stops after the first match, so only one entry is changed even if the key
				// repeats.
				if (bfound) break;
			}
			doc.Save(Application.StartupPath + "\\" + 
				Application.ProductName + ".exe.config");
		}

		private void panel3_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseMove(e);
		}

		/// <summary>
		/// Reopens the registration dialog until it closes with OK, then hides the trial label if
		/// the register now reports a valid license.
		/// </summary>
		private void lbDaysLeft_Click(object sender, System.EventArgs e)
		{
			RegisterDlg regdlg = new RegisterDlg(false, register);

			DialogResult drl = DialogResult.Cancel;

			do
			{
				drl = regdlg.ShowDialog();
			}while(drl != DialogResult.OK);
				
			if (register.Type == Register.LicenseType.ValidLicense)
			{
				lbDaysLeft.Visible = false;
			}
		}

		/// <summary>
		/// Double-click previews the first selected shot; unlike the menu item, errors here are not
		/// caught.
		/// </summary>
		private void listView1_DoubleClick(object sender, System.EventArgs e)
		{
			if (listView1.SelectedItems.Count <= 0) return;
			ImagePreview pvwin = new ImagePreview(dataPath + "\\" + 
				(string)listView1.SelectedItems[0].Tag);
			pvwin.ShowDialog();
			pvwin.Dispose();
		}

		/// <summary>
		/// Closes the form before ending the message loop.
		/// </summary>
		private void mnExit_Click(object sender, System.EventArgs e)
		{
			// dispose mainform
			if (mainForm != null)
				mainForm.Close();
			
			Application.Exit();
		}

		/// <summary>
		/// Hides the tray icon before exiting when the Windows session ends.
		/// </summary>
		private void SystemEvents_SessionEnded(object sender, Microsoft.Win32.SessionEndedEventArgs e)
		{
			// dispose mainform
			if (mainForm != null)
				mainForm.Close();

			if (notifyIcon1!=null)
				notifyIcon1.Visible = false;
			Application.Exit();
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			Settings setwin = new Settings();
			setwin.ShowDialog();
		}

		private void actHook_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		/// <summary>
		/// Acts on key release; Print Screen with or without Alt triggers a read of the clipboard.
		/// </summary>
		private void actHook_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ((e.KeyCode == Keys.PrintScreen) ||
				((e.Alt) && (e.KeyCode == Keys.PrintScreen)))
				DisplayClipboardData();

		}

		private void Form1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
		}

		/// <summary>
		/// The Delete key removes all selected shots, the same as the Remove menu item.
		/// </summary>
		private void listView1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode.ToString() == "Delete")
			{
				RemoveImage();
			}
		}

		private void listView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			
		}

		/// <summary>
		/// A left-button drag offers full paths of all selected shots as a file drop, so other
		/// programs receive copies of the stored files.
		/// </summary>
		private void listView1_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			if (listView1.SelectedItems.Count <= 0) return;
			if ((e.Button == System.Windows.Forms.MouseButtons.Left))
			{
				string [] dnames = new string[listView1.SelectedItems.Count];
				int cnt = 0;
				foreach(ListViewItem lvitem in listView1.SelectedItems)
				{
					dnames[cnt ++] = dataPath + "\\" + (string) lvitem.Tag;
				}
				DataObject dtlist = new DataObject(DataFormats.FileDrop, dnames);
				listView1.DoDragDrop(dtlist, DragDropEffects.Copy);
			}
		}

	}
}
