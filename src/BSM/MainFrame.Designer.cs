namespace BSM
{
	partial class MainFrame
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Displayed In Tray", System.Windows.Forms.HorizontalAlignment.Left);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrame));
            this.lvwJobs = new System.Windows.Forms.ListView();
            this.chJobTitle = new System.Windows.Forms.ColumnHeader();
            this.chJobTypeDate = new System.Windows.Forms.ColumnHeader();
            this.chStatus = new System.Windows.Forms.ColumnHeader();
            this.cmsJobManagement = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuJobLaunch = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuJobConfigure = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuJobRunInterval = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuJobDisplayInTray = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuJobEnabled = new System.Windows.Forms.ToolStripMenuItem();
            this.ilsJobIcons = new System.Windows.Forms.ImageList(this.components);
            this.ilsStateIcons = new System.Windows.Forms.ImageList(this.components);
            this.pnlMainArea = new System.Windows.Forms.Panel();
            this.tspMainApp = new System.Windows.Forms.ToolStrip();
            this.tsbtnNew = new System.Windows.Forms.ToolStripButton();
            this.tsbtnDelete = new System.Windows.Forms.ToolStripButton();
            this.tsbtnRefresh = new System.Windows.Forms.ToolStripButton();
            this.tsToolbarSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnRun = new System.Windows.Forms.ToolStripButton();
            this.tsbtnConfigApplication = new System.Windows.Forms.ToolStripButton();
            this.tray = new System.Windows.Forms.NotifyIcon(this.components);
            this.cmsApplication = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuApplicationSep = new System.Windows.Forms.ToolStripSeparator();
            this.mnuApplicationOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuApplicationConfigure = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuApplicationRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuApplicationAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuApplicationExit = new System.Windows.Forms.ToolStripMenuItem();
            this.threadSyncher = new System.ComponentModel.BackgroundWorker();
            this.cmsJobManagement.SuspendLayout();
            this.pnlMainArea.SuspendLayout();
            this.tspMainApp.SuspendLayout();
            this.cmsApplication.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvwJobs
            // 
            this.lvwJobs.AllowDrop = true;
            this.lvwJobs.BackColor = System.Drawing.SystemColors.Window;
            this.lvwJobs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chJobTitle,
            this.chJobTypeDate,
            this.chStatus});
            this.lvwJobs.ContextMenuStrip = this.cmsJobManagement;
            this.lvwJobs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwJobs.FullRowSelect = true;
            this.lvwJobs.GridLines = true;
            listViewGroup1.Header = "";
            listViewGroup1.Name = "lvwgrpDefault";
            listViewGroup2.Header = "Displayed In Tray";
            listViewGroup2.Name = "lvwgrpDisplayedInTray";
            this.lvwJobs.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2});
            this.lvwJobs.HideSelection = false;
            this.lvwJobs.LabelEdit = true;
            this.lvwJobs.LargeImageList = this.ilsJobIcons;
            this.lvwJobs.Location = new System.Drawing.Point(0, 0);
            this.lvwJobs.Name = "lvwJobs";
            this.lvwJobs.Size = new System.Drawing.Size(251, 318);
            this.lvwJobs.SmallImageList = this.ilsJobIcons;
            this.lvwJobs.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvwJobs.StateImageList = this.ilsStateIcons;
            this.lvwJobs.TabIndex = 0;
            this.lvwJobs.TileSize = new System.Drawing.Size(168, 41);
            this.lvwJobs.UseCompatibleStateImageBehavior = false;
            this.lvwJobs.View = System.Windows.Forms.View.Tile;
            // 
            // chJobTitle
            // 
            this.chJobTitle.Text = "Title";
            this.chJobTitle.Width = 156;
            // 
            // chJobTypeDate
            // 
            this.chJobTypeDate.Text = "Type and Date";
            this.chJobTypeDate.Width = 91;
            // 
            // chStatus
            // 
            this.chStatus.Text = "Status";
            // 
            // cmsJobManagement
            // 
            this.cmsJobManagement.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuJobLaunch,
            this.mnuJobConfigure,
            this.mnuJobRunInterval,
            this.mnuJobDisplayInTray,
            this.mnuJobEnabled});
            this.cmsJobManagement.Name = "cmsJobManagement";
            this.cmsJobManagement.Size = new System.Drawing.Size(237, 114);
            this.cmsJobManagement.Opening += new System.ComponentModel.CancelEventHandler(this.cmsJobManagement_Opening);
            // 
            // mnuJobLaunch
            // 
            this.mnuJobLaunch.Name = "mnuJobLaunch";
            this.mnuJobLaunch.Size = new System.Drawing.Size(236, 22);
            this.mnuJobLaunch.Text = "&Launch Monitored Application";
            this.mnuJobLaunch.Click += new System.EventHandler(this.mnuJobLaunch_Click);
            // 
            // mnuJobConfigure
            // 
            this.mnuJobConfigure.Name = "mnuJobConfigure";
            this.mnuJobConfigure.Size = new System.Drawing.Size(236, 22);
            this.mnuJobConfigure.Text = "&Configure";
            this.mnuJobConfigure.Click += new System.EventHandler(this.mnuJobConfigure_Click);
            // 
            // mnuJobRunInterval
            // 
            this.mnuJobRunInterval.Name = "mnuJobRunInterval";
            this.mnuJobRunInterval.Size = new System.Drawing.Size(236, 22);
            this.mnuJobRunInterval.Text = "&Run Interval";
            this.mnuJobRunInterval.Click += new System.EventHandler(this.mnuJobRunInterval_Click);
            // 
            // mnuJobDisplayInTray
            // 
            this.mnuJobDisplayInTray.Checked = true;
            this.mnuJobDisplayInTray.CheckOnClick = true;
            this.mnuJobDisplayInTray.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuJobDisplayInTray.Name = "mnuJobDisplayInTray";
            this.mnuJobDisplayInTray.Size = new System.Drawing.Size(236, 22);
            this.mnuJobDisplayInTray.Text = "&Display In Tray";
            this.mnuJobDisplayInTray.Click += new System.EventHandler(this.mnuJobDisplayInTray_Click);
            // 
            // mnuJobEnabled
            // 
            this.mnuJobEnabled.Checked = true;
            this.mnuJobEnabled.CheckOnClick = true;
            this.mnuJobEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuJobEnabled.Name = "mnuJobEnabled";
            this.mnuJobEnabled.Size = new System.Drawing.Size(236, 22);
            this.mnuJobEnabled.Text = "&Enabled";
            this.mnuJobEnabled.Click += new System.EventHandler(this.mnuJobEnabled_Click);
            // 
            // ilsJobIcons
            // 
            this.ilsJobIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ilsJobIcons.ImageSize = new System.Drawing.Size(16, 16);
            this.ilsJobIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ilsStateIcons
            // 
            this.ilsStateIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilsStateIcons.ImageSize = new System.Drawing.Size(16, 16);
            this.ilsStateIcons.TransparentColor = System.Drawing.Color.White;
            // 
            // pnlMainArea
            // 
            this.pnlMainArea.Controls.Add(this.lvwJobs);
            this.pnlMainArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMainArea.Location = new System.Drawing.Point(0, 25);
            this.pnlMainArea.Name = "pnlMainArea";
            this.pnlMainArea.Size = new System.Drawing.Size(251, 318);
            this.pnlMainArea.TabIndex = 2;
            // 
            // tspMainApp
            // 
            this.tspMainApp.BackgroundImage = global::BSM.Properties.Resources.green_control;
            this.tspMainApp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnNew,
            this.tsbtnDelete,
            this.tsbtnRefresh,
            this.tsToolbarSep,
            this.tsbtnRun,
            this.tsbtnConfigApplication});
            this.tspMainApp.Location = new System.Drawing.Point(0, 0);
            this.tspMainApp.Name = "tspMainApp";
            this.tspMainApp.Size = new System.Drawing.Size(251, 25);
            this.tspMainApp.TabIndex = 0;
            this.tspMainApp.Text = "toolStrip1";
            // 
            // tsbtnNew
            // 
            this.tsbtnNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnNew.Image = global::BSM.Properties.Resources.toolbar_new_green;
            this.tsbtnNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnNew.Name = "tsbtnNew";
            this.tsbtnNew.Size = new System.Drawing.Size(23, 22);
            this.tsbtnNew.Text = "New job";
            this.tsbtnNew.ToolTipText = "Add new job";
            this.tsbtnNew.Click += new System.EventHandler(this.tsbtnNew_Click);
            // 
            // tsbtnDelete
            // 
            this.tsbtnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnDelete.Image = global::BSM.Properties.Resources.toolbar_delete_green;
            this.tsbtnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnDelete.Name = "tsbtnDelete";
            this.tsbtnDelete.Size = new System.Drawing.Size(23, 22);
            this.tsbtnDelete.Text = "Delete job";
            this.tsbtnDelete.ToolTipText = "Delete selected job";
            this.tsbtnDelete.Click += new System.EventHandler(this.tsbtnDelete_Click);
            // 
            // tsbtnRefresh
            // 
            this.tsbtnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnRefresh.Image = global::BSM.Properties.Resources.toolbar_refresh_green;
            this.tsbtnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnRefresh.Name = "tsbtnRefresh";
            this.tsbtnRefresh.Size = new System.Drawing.Size(23, 22);
            this.tsbtnRefresh.Text = "Refresh job list";
            this.tsbtnRefresh.Click += new System.EventHandler(this.tsbtnRefresh_Click);
            // 
            // tsToolbarSep
            // 
            this.tsToolbarSep.Name = "tsToolbarSep";
            this.tsToolbarSep.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbtnRun
            // 
            this.tsbtnRun.BackColor = System.Drawing.SystemColors.Control;
            this.tsbtnRun.CheckOnClick = true;
            this.tsbtnRun.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbtnRun.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsbtnRun.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnRun.Name = "tsbtnRun";
            this.tsbtnRun.Size = new System.Drawing.Size(27, 22);
            this.tsbtnRun.Text = "On";
            this.tsbtnRun.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.tsbtnRun.ToolTipText = "Scheduler is running";
            this.tsbtnRun.Click += new System.EventHandler(this.tsbtnRun_Click);
            // 
            // tsbtnConfigApplication
            // 
            this.tsbtnConfigApplication.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnConfigApplication.Image = global::BSM.Properties.Resources.toolbar_settings_green;
            this.tsbtnConfigApplication.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnConfigApplication.Name = "tsbtnConfigApplication";
            this.tsbtnConfigApplication.Size = new System.Drawing.Size(23, 22);
            this.tsbtnConfigApplication.Text = "Configure Application";
            this.tsbtnConfigApplication.Click += new System.EventHandler(this.tsbtnConfigApplication_Click);
            // 
            // tray
            // 
            this.tray.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.tray.ContextMenuStrip = this.cmsApplication;
            this.tray.Icon = ((System.Drawing.Icon)(resources.GetObject("tray.Icon")));
            this.tray.Visible = true;
            // 
            // cmsApplication
            // 
            this.cmsApplication.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuApplicationSep,
            this.mnuApplicationOpen,
            this.mnuApplicationConfigure,
            this.mnuApplicationRefresh,
            this.mnuApplicationAbout,
            this.mnuApplicationExit});
            this.cmsApplication.Name = "cmsApplication";
            this.cmsApplication.Size = new System.Drawing.Size(128, 120);
            // 
            // mnuApplicationSep
            // 
            this.mnuApplicationSep.Name = "mnuApplicationSep";
            this.mnuApplicationSep.Size = new System.Drawing.Size(124, 6);
            // 
            // mnuApplicationOpen
            // 
            this.mnuApplicationOpen.Name = "mnuApplicationOpen";
            
            this.mnuApplicationOpen.Size = new System.Drawing.Size(127, 22);
            this.mnuApplicationOpen.Text = "&Open";
            this.mnuApplicationOpen.Click += new System.EventHandler(this.mnuApplicationOpen_Click);
            // 
            // mnuApplicationConfigure
            // 
            this.mnuApplicationConfigure.Name = "mnuApplicationConfigure";
            this.mnuApplicationConfigure.Size = new System.Drawing.Size(127, 22);
            this.mnuApplicationConfigure.Text = "&Configure";
            this.mnuApplicationConfigure.Click += new System.EventHandler(this.mnuApplicationConfigure_Click);
            // 
            // mnuApplicationRefresh
            // 
            this.mnuApplicationRefresh.Name = "mnuApplicationRefresh";
            this.mnuApplicationRefresh.Size = new System.Drawing.Size(127, 22);
            this.mnuApplicationRefresh.Text = "&Refresh";
            this.mnuApplicationRefresh.Click += new System.EventHandler(this.mnuApplicationRefresh_Click);
            // 
            // mnuApplicationAbout
            // 
            this.mnuApplicationAbout.Name = "mnuApplicationAbout";
            this.mnuApplicationAbout.Size = new System.Drawing.Size(127, 22);
            this.mnuApplicationAbout.Text = "&About";
            this.mnuApplicationAbout.Click += new System.EventHandler(this.mnuApplicationAbout_Click);
            // 
            // mnuApplicationExit
            // 
            this.mnuApplicationExit.Name = "mnuApplicationExit";
            this.mnuApplicationExit.Size = new System.Drawing.Size(127, 22);
            this.mnuApplicationExit.Text = "&Exit";
            this.mnuApplicationExit.Click += new System.EventHandler(this.mnuApplicationExit_Click);
            // 
            // threadSyncher
            // 
            this.threadSyncher.WorkerReportsProgress = true;
            this.threadSyncher.WorkerSupportsCancellation = true;
            // 
            // MainFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(251, 343);
            this.Controls.Add(this.pnlMainArea);
            this.Controls.Add(this.tspMainApp);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(743, 553);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(234, 257);
            this.Name = "MainFrame";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Build System Monitor";
            this.cmsJobManagement.ResumeLayout(false);
            this.pnlMainArea.ResumeLayout(false);
            this.tspMainApp.ResumeLayout(false);
            this.tspMainApp.PerformLayout();
            this.cmsApplication.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}


		#endregion
		private System.Windows.Forms.ImageList ilsJobIcons;
		private System.Windows.Forms.ToolStripSeparator tsToolbarSep;
		private System.Windows.Forms.ImageList ilsStateIcons;
		private System.Windows.Forms.ContextMenuStrip cmsJobManagement;
		private System.Windows.Forms.ToolStripMenuItem mnuJobConfigure;
		private System.Windows.Forms.ToolStripMenuItem mnuJobDisplayInTray;
		private System.Windows.Forms.ToolStripMenuItem mnuJobRunInterval;
		private System.Windows.Forms.ContextMenuStrip cmsApplication;
		private System.Windows.Forms.ToolStripMenuItem mnuApplicationOpen;
		private System.Windows.Forms.ToolStripMenuItem mnuApplicationConfigure;
		private System.Windows.Forms.ToolStripMenuItem mnuApplicationAbout;
		private System.Windows.Forms.ToolStripMenuItem mnuApplicationExit;
		private System.Windows.Forms.ToolStripButton tsbtnConfigApplication;
		private System.ComponentModel.BackgroundWorker threadSyncher;
		private System.Windows.Forms.ToolStripSeparator mnuApplicationSep;
		private System.Windows.Forms.ToolStripMenuItem mnuJobEnabled;
		private System.Windows.Forms.ToolStripMenuItem mnuApplicationRefresh;
		private System.Windows.Forms.ToolStripMenuItem mnuJobLaunch;
	}
}
