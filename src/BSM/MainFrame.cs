/*
 * Connects the tray-based monitor window to a BsmApp core whose Run method is the DoWork handler
 * of the threadSyncher BackgroundWorker, so the scheduler runs off the UI thread and talks back
 * only through ProgressChanged reports. Each report, and each user action that changes jobs, ends
 * in UpdateForm, which pulls fresh state from bsmApp and redraws three views: the toolbar run
 * toggle, the job tiles in lvwJobs, and the job entries and icon of the tray menu. Tiles are keyed
 * by job title, so titles act as identifiers across selection, drag and drop, renaming and
 * deletion. Dragging tiles between the two list groups toggles whether a job is shown in the tray.
 * The tray icon is picked from a dictionary by a key built from one status letter per tray job.
 * Construction order matters because bsmApp needs the designer-created worker and the worker needs
 * its DoWork handler before it starts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using BSM.Properties;
using BSM.core;
using DataBinding;
using DataBinding.Validators;
using DataBinding.Matchers;

namespace BSM
{
	/// <summary>
	/// UI MAIN FRAME
	/// </summary>
	public partial class MainFrame : Form
	{
		/// <summary>
		/// Application core created in FieldInitializations around threadSyncher; every job query
		/// and change made by this form goes through it, using the job title as the key.
		/// </summary>
		private BsmApp bsmApp;
		/// <summary>
		/// True only between a single left-button press on the list and the end of a drag; it gates
		/// both starting a drag in lvwJobs_MouseMove and accepting it in DragEnter and DragDrop,
		/// and every drag error path clears it.
		/// </summary>
		private bool mouseDown;
		/// <summary>
		/// Title of the tile currently being renamed, or empty when no rename is in progress; while
		/// set, UpdateJobList skips sorting and SetJobTile leaves that tile's texts alone.
		/// </summary>
		private string labelEdited;
		/// <summary>
		/// Menu items created for tray jobs and inserted at the top of cmsApplication; they are
		/// tracked here so a full rebuild can remove and dispose exactly these items and leave the
		/// fixed application entries in place.
		/// </summary>
		private List<ToolStripMenuItem> jobsOnTrayMenu;
		/// <summary>
		/// Tray icons keyed by "App" for the default, a single status letter for one tray job, or
		/// four status letters built from U, G, Y and R for several tray jobs.
		/// </summary>
		private Dictionary<string, Icon> trayIconList;
		#region Controls
		private System.Windows.Forms.ListView lvwJobs;
		private System.Windows.Forms.ToolStrip tspMainApp;
		private System.Windows.Forms.ToolStripButton tsbtnNew;
		private System.Windows.Forms.ToolStripButton tsbtnDelete;
		private System.Windows.Forms.Panel pnlMainArea;
		private System.Windows.Forms.ColumnHeader chJobTitle;
		private System.Windows.Forms.ColumnHeader chJobTypeDate;
		private System.Windows.Forms.ToolStripButton tsbtnRun;
		private System.Windows.Forms.NotifyIcon tray;
		private System.Windows.Forms.ColumnHeader chStatus;
		private System.Windows.Forms.ToolStripButton tsbtnRefresh;

		#endregion
		#region InitialisationMethods
		/// <summary>
		/// Constructor of Form
		/// </summary>
		public MainFrame()
		{
			// InitializeComponent must run first because it creates threadSyncher, which
			// FieldInitializations hands to the new BsmApp; InitializeGUI then needs
			// bsmApp.Plugins and attaches bsmApp.Run to DoWork, which has to happen before
			// RunWorkerAsync or the worker would start with no work to do.
			InitializeComponent();
			FieldInitializations();
			InitializeGUI(bsmApp.Plugins);
			threadSyncher.RunWorkerAsync();
			// Settings are loaded before the first UpdateForm so the initial toolbar, tiles and
			// tray reflect them.
			bsmApp.LoadApplicationSettings();
			UpdateForm();
		}
		/// <summary>
		/// Inits all fields
		/// </summary>
		private void FieldInitializations()
		{
			mouseDown = false;
			labelEdited = string.Empty;
			bsmApp = new BsmApp(threadSyncher);
			jobsOnTrayMenu = new List<ToolStripMenuItem>();
			trayIconList = new Dictionary<string, Icon>();
		}
		/// <summary>
		/// Event wiring comes first, then the image lists that tiles and tray items look up by key,
		/// then sizing and the tray tooltip.
		/// </summary>
		private void InitializeGUI(IPlugin[] plugins)
		{
			SetEventHandlers();
			LoadImageLists(plugins);
			SetTileSize();
			InitTray();
		}
		private void InitTray()
		{
			// The tray tooltip shows the product name from the assembly metadata.
			tray.Text = Application.ProductName;
		}
		/// <summary>
		/// Associates methods to some controls events
		/// </summary>
		private void SetEventHandlers()
		{
			// The designer wires toolbar and menu clicks; the handlers below are the remaining
			// ones, attached in code after bsmApp exists.
			this.FormClosing += new FormClosingEventHandler(this.MainFrame_FormClosing);
			// Form-level key handling for the F10 debug report; lvwJobs_KeyDown also forwards
			// non-Delete keys here so F10 works while the list has focus.
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainFrame_StartDebugMode);
            this.lvwJobs.MouseDoubleClick += new MouseEventHandler(this.lvwJobs_MouseDoubleClick);
            this.lvwJobs.KeyDown += new KeyEventHandler(this.lvwJobs_KeyDown);
			this.lvwJobs.Resize += new System.EventHandler(this.lvwJobs_Resize);
			this.lvwJobs.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvwJobs_DragEnter);
			this.lvwJobs.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvwJobs_DragDrop);
            this.lvwJobs.MouseDown += new MouseEventHandler(lvwJobs_MouseDown);
            this.lvwJobs.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lvwJobs_MouseMove);
			this.lvwJobs.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvwJobs_BeforeLabelEdit);
			this.lvwJobs.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvwJobs_AfterLabelEdit);
			this.tray.DoubleClick += new EventHandler(tray_DoubleClick);

            // bsmApp.Run executes on a thread-pool thread, so it must not touch controls; it
            // reaches the UI through ReportProgress, whose ProgressChanged event BackgroundWorker
            // raises on the UI thread where threadSyncher_ProgressChanged handles it.
            this.threadSyncher.DoWork += new System.ComponentModel.DoWorkEventHandler(bsmApp.Run);
            this.threadSyncher.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.threadSyncher_ProgressChanged);

		}
		/// <summary>
		/// Loads Image Lists for objects states and monitored jobs
		/// </summary>
		/// <param name="plugins"></param>
		private void LoadImageLists(IPlugin[] plugins)
		{
			LoadPluginIcons(plugins);
			LoadStateIcons();
			LoadTrayIcons();
		}
		/// <summary>
		/// Loads monitored job plugins icons
		/// </summary>
		/// <param name="plugins"></param>
		private void LoadPluginIcons(IPlugin[] plugins)
		{
			foreach (IPlugin plugin in plugins)
			{
				// Images are keyed by plugin name, and AddJobTile uses a job's type name as its
				// image key, so a job shows an icon only when its type name matches a plugin's
				// Name.
				ilsJobIcons.Images.Add(plugin.Name, plugin.Icon);
			}
		}
		/// <summary>
		/// Loads state icons used in ListView states and in ContextMenu for Tray Icons
		/// </summary>
		private void LoadStateIcons()
		{
			// Keys are the status code names, which SetJobOnTrayMenu uses to fetch the same image
			// for tray menu items.
			ilsStateIcons.Images.Add(Status.StatusCode.Unknown.ToString(), Resources.state_unknown);
			ilsStateIcons.Images.Add(Status.StatusCode.Green.ToString(), Resources.state_green);
			ilsStateIcons.Images.Add(Status.StatusCode.Yellow.ToString(), Resources.state_yellow);
			ilsStateIcons.Images.Add(Status.StatusCode.Red.ToString(), Resources.state_red);
		}
		/// <summary>
		/// Dictionary.Add throws on a repeated key, so each key here must stay unique and the
		/// method must run only once. For several tray jobs, the key is one letter per job in
		/// JobsInTray order, padded with U; with maxNrOfJobsInTray of 4, jobs that are Green then
		/// Red give "GR", padded to "GRUU".
		/// </summary>
		private void LoadTrayIcons()
		{
			trayIconList.Add("App", Resources.BSM);
			trayIconList.Add("G", Resources.G);
			trayIconList.Add("Y", Resources.Y);
			trayIconList.Add("R", Resources.R);
			trayIconList.Add("U", Resources.U);
			trayIconList.Add("UUUU", Resources.UUUU);
			trayIconList.Add("UUUG", Resources.UUUG);
			trayIconList.Add("UUUY", Resources.UUUY);
			trayIconList.Add("UUUR", Resources.UUUR);
			trayIconList.Add("UUGU", Resources.UUGU);
			trayIconList.Add("UUGG", Resources.UUGG);
			trayIconList.Add("UUGY", Resources.UUGY);
			trayIconList.Add("UUGR", Resources.UUGR);
			trayIconList.Add("UUYU", Resources.UUYU);
			trayIconList.Add("UUYG", Resources.UUYG);
			trayIconList.Add("UUYY", Resources.UUYY);
			trayIconList.Add("UUYR", Resources.UUYR);
			trayIconList.Add("UURU", Resources.UURU);
			trayIconList.Add("UURG", Resources.UURG);
			trayIconList.Add("UURY", Resources.UURY);
			trayIconList.Add("UURR", Resources.UURR);
			trayIconList.Add("UGUU", Resources.UGUU);
			trayIconList.Add("UGUG", Resources.UGUG);
			trayIconList.Add("UGUY", Resources.UGUY);
			trayIconList.Add("UGUR", Resources.UGUR);
			trayIconList.Add("UGGU", Resources.UGGU);
			trayIconList.Add("UGGG", Resources.UGGG);
			trayIconList.Add("UGGY", Resources.UGGY);
			trayIconList.Add("UGGR", Resources.UGGR);
			trayIconList.Add("UGYU", Resources.UGYU);
			trayIconList.Add("UGYG", Resources.UGYG);
			trayIconList.Add("UGYY", Resources.UGYY);
			trayIconList.Add("UGYR", Resources.UGYR);
			trayIconList.Add("UGRU", Resources.UGRU);
			trayIconList.Add("UGRG", Resources.UGRG);
			trayIconList.Add("UGRY", Resources.UGRY);
			trayIconList.Add("UGRR", Resources.UGRR);
			trayIconList.Add("UYUU", Resources.UYUU);
			trayIconList.Add("UYUG", Resources.UYUG);
			trayIconList.Add("UYUY", Resources.UYUY);
			trayIconList.Add("UYUR", Resources.UYUR);
			trayIconList.Add("UYGU", Resources.UYGU);
			trayIconList.Add("UYGG", Resources.UYGG);
			trayIconList.Add("UYGY", Resources.UYGY);
			trayIconList.Add("UYGR", Resources.UYGR);
			trayIconList.Add("UYYU", Resources.UYYU);
			trayIconList.Add("UYYG", Resources.UYYG);
			trayIconList.Add("UYYY", Resources.UYYY);
			trayIconList.Add("UYYR", Resources.UYYR);
			trayIconList.Add("UYRU", Resources.UYRU);
			trayIconList.Add("UYRG", Resources.UYRG);
			trayIconList.Add("UYRY", Resources.UYRY);
			trayIconList.Add("UYRR", Resources.UYRR);
			trayIconList.Add("URUU", Resources.URUU);
			trayIconList.Add("URUG", Resources.URUG);
			trayIconList.Add("URUY", Resources.URUY);
			trayIconList.Add("URUR", Resources.URUR);
			trayIconList.Add("URGU", Resources.URGU);
			trayIconList.Add("URGG", Resources.URGG);
			trayIconList.Add("URGY", Resources.URGY);
			trayIconList.Add("URGR", Resources.URGR);
			trayIconList.Add("URYU", Resources.URYU);
			trayIconList.Add("URYG", Resources.URYG);
			trayIconList.Add("URYY", Resources.URYY);
			trayIconList.Add("URYR", Resources.URYR);
			trayIconList.Add("URRU", Resources.URRU);
			trayIconList.Add("URRG", Resources.URRG);
			trayIconList.Add("URRY", Resources.URRY);
			trayIconList.Add("URRR", Resources.URRR);
			trayIconList.Add("GUUU", Resources.GUUU);
			trayIconList.Add("GUUG", Resources.GUUG);
			trayIconList.Add("GUUY", Resources.GUUY);
			trayIconList.Add("GUUR", Resources.GUUR);
			trayIconList.Add("GUGU", Resources.GUGU);
			trayIconList.Add("GUGG", Resources.GUGG);
			trayIconList.Add("GUGY", Resources.GUGY);
			trayIconList.Add("GUGR", Resources.GUGR);
			trayIconList.Add("GUYU", Resources.GUYU);
			trayIconList.Add("GUYG", Resources.GUYG);
			trayIconList.Add("GUYY", Resources.GUYY);
			trayIconList.Add("GUYR", Resources.GUYR);
			trayIconList.Add("GURU", Resources.GURU);
			trayIconList.Add("GURG", Resources.GURG);
			trayIconList.Add("GURY", Resources.GURY);
			trayIconList.Add("GURR", Resources.GURR);
			trayIconList.Add("GGUU", Resources.GGUU);
			trayIconList.Add("GGUG", Resources.GGUG);
			trayIconList.Add("GGUY", Resources.GGUY);
			trayIconList.Add("GGUR", Resources.GGUR);
			trayIconList.Add("GGGU", Resources.GGGU);
			trayIconList.Add("GGGG", Resources.GGGG);
			trayIconList.Add("GGGY", Resources.GGGY);
			trayIconList.Add("GGGR", Resources.GGGR);
			trayIconList.Add("GGYU", Resources.GGYU);
			trayIconList.Add("GGYG", Resources.GGYG);
			trayIconList.Add("GGYY", Resources.GGYY);
			trayIconList.Add("GGYR", Resources.GGYR);
			trayIconList.Add("GGRU", Resources.GGRU);
			trayIconList.Add("GGRG", Resources.GGRG);
			trayIconList.Add("GGRY", Resources.GGRY);
			trayIconList.Add("GGRR", Resources.GGRR);
			trayIconList.Add("GYUU", Resources.GYUU);
			trayIconList.Add("GYUG", Resources.GYUG);
			trayIconList.Add("GYUY", Resources.GYUY);
			trayIconList.Add("GYUR", Resources.GYUR);
			trayIconList.Add("GYGU", Resources.GYGU);
			trayIconList.Add("GYGG", Resources.GYGG);
			trayIconList.Add("GYGY", Resources.GYGY);
			trayIconList.Add("GYGR", Resources.GYGR);
			trayIconList.Add("GYYU", Resources.GYYU);
			trayIconList.Add("GYYG", Resources.GYYG);
			trayIconList.Add("GYYY", Resources.GYYY);
			trayIconList.Add("GYYR", Resources.GYYR);
			trayIconList.Add("GYRU", Resources.GYRU);
			trayIconList.Add("GYRG", Resources.GYRG);
			trayIconList.Add("GYRY", Resources.GYRY);
			trayIconList.Add("GYRR", Resources.GYRR);
			trayIconList.Add("GRUU", Resources.GRUU);
			trayIconList.Add("GRUG", Resources.GRUG);
			trayIconList.Add("GRUY", Resources.GRUY);
			trayIconList.Add("GRUR", Resources.GRUR);
			trayIconList.Add("GRGU", Resources.GRGU);
			trayIconList.Add("GRGG", Resources.GRGG);
			trayIconList.Add("GRGY", Resources.GRGY);
			trayIconList.Add("GRGR", Resources.GRGR);
			trayIconList.Add("GRYU", Resources.GRYU);
			trayIconList.Add("GRYG", Resources.GRYG);
			trayIconList.Add("GRYY", Resources.GRYY);
			trayIconList.Add("GRYR", Resources.GRYR);
			trayIconList.Add("GRRU", Resources.GRRU);
			trayIconList.Add("GRRG", Resources.GRRG);
			trayIconList.Add("GRRY", Resources.GRRY);
			trayIconList.Add("GRRR", Resources.GRRR);
			trayIconList.Add("YUUU", Resources.YUUU);
			trayIconList.Add("YUUG", Resources.YUUG);
			trayIconList.Add("YUUY", Resources.YUUY);
			trayIconList.Add("YUUR", Resources.YUUR);
			trayIconList.Add("YUGU", Resources.YUGU);
			trayIconList.Add("YUGG", Resources.YUGG);
			trayIconList.Add("YUGY", Resources.YUGY);
			trayIconList.Add("YUGR", Resources.YUGR);
			trayIconList.Add("YUYU", Resources.YUYU);
			trayIconList.Add("YUYG", Resources.YUYG);
			trayIconList.Add("YUYY", Resources.YUYY);
			trayIconList.Add("YUYR", Resources.YUYR);
			trayIconList.Add("YURU", Resources.YURU);
			trayIconList.Add("YURG", Resources.YURG);
			trayIconList.Add("YURY", Resources.YURY);
			trayIconList.Add("YURR", Resources.YURR);
			trayIconList.Add("YGUU", Resources.YGUU);
			trayIconList.Add("YGUG", Resources.YGUG);
			trayIconList.Add("YGUY", Resources.YGUY);
			trayIconList.Add("YGUR", Resources.YGUR);
			trayIconList.Add("YGGU", Resources.YGGU);
			trayIconList.Add("YGGG", Resources.YGGG);
			trayIconList.Add("YGGY", Resources.YGGY);
			trayIconList.Add("YGGR", Resources.YGGR);
			trayIconList.Add("YGYU", Resources.YGYU);
			trayIconList.Add("YGYG", Resources.YGYG);
			trayIconList.Add("YGYY", Resources.YGYY);
			trayIconList.Add("YGYR", Resources.YGYR);
			trayIconList.Add("YGRU", Resources.YGRU);
			trayIconList.Add("YGRG", Resources.YGRG);
			trayIconList.Add("YGRY", Resources.YGRY);
			trayIconList.Add("YGRR", Resources.YGRR);
			trayIconList.Add("YYUU", Resources.YYUU);
			trayIconList.Add("YYUG", Resources.YYUG);
			trayIconList.Add("YYUY", Resources.YYUY);
			trayIconList.Add("YYUR", Resources.YYUR);
			trayIconList.Add("YYGU", Resources.YYGU);
			trayIconList.Add("YYGG", Resources.YYGG);
			trayIconList.Add("YYGY", Resources.YYGY);
			trayIconList.Add("YYGR", Resources.YYGR);
			trayIconList.Add("YYYU", Resources.YYYU);
			trayIconList.Add("YYYG", Resources.YYYG);
			trayIconList.Add("YYYY", Resources.YYYY);
			trayIconList.Add("YYYR", Resources.YYYR);
			trayIconList.Add("YYRU", Resources.YYRU);
			trayIconList.Add("YYRG", Resources.YYRG);
			trayIconList.Add("YYRY", Resources.YYRY);
			trayIconList.Add("YYRR", Resources.YYRR);
			trayIconList.Add("YRUU", Resources.YRUU);
			trayIconList.Add("YRUG", Resources.YRUG);
			trayIconList.Add("YRUY", Resources.YRUY);
			trayIconList.Add("YRUR", Resources.YRUR);
			trayIconList.Add("YRGU", Resources.YRGU);
			trayIconList.Add("YRGG", Resources.YRGG);
			trayIconList.Add("YRGY", Resources.YRGY);
			trayIconList.Add("YRGR", Resources.YRGR);
			trayIconList.Add("YRYU", Resources.YRYU);
			trayIconList.Add("YRYG", Resources.YRYG);
			trayIconList.Add("YRYY", Resources.YRYY);
			trayIconList.Add("YRYR", Resources.YRYR);
			trayIconList.Add("YRRU", Resources.YRRU);
			trayIconList.Add("YRRG", Resources.YRRG);
			trayIconList.Add("YRRY", Resources.YRRY);
			trayIconList.Add("YRRR", Resources.YRRR);
			trayIconList.Add("RUUU", Resources.RUUU);
			trayIconList.Add("RUUG", Resources.RUUG);
			trayIconList.Add("RUUY", Resources.RUUY);
			trayIconList.Add("RUUR", Resources.RUUR);
			trayIconList.Add("RUGU", Resources.RUGU);
			trayIconList.Add("RUGG", Resources.RUGG);
			trayIconList.Add("RUGY", Resources.RUGY);
			trayIconList.Add("RUGR", Resources.RUGR);
			trayIconList.Add("RUYU", Resources.RUYU);
			trayIconList.Add("RUYG", Resources.RUYG);
			trayIconList.Add("RUYY", Resources.RUYY);
			trayIconList.Add("RUYR", Resources.RUYR);
			trayIconList.Add("RURU", Resources.RURU);
			trayIconList.Add("RURG", Resources.RURG);
			trayIconList.Add("RURY", Resources.RURY);
			trayIconList.Add("RURR", Resources.RURR);
			trayIconList.Add("RGUU", Resources.RGUU);
			trayIconList.Add("RGUG", Resources.RGUG);
			trayIconList.Add("RGUY", Resources.RGUY);
			trayIconList.Add("RGUR", Resources.RGUR);
			trayIconList.Add("RGGU", Resources.RGGU);
			trayIconList.Add("RGGG", Resources.RGGG);
			trayIconList.Add("RGGY", Resources.RGGY);
			trayIconList.Add("RGGR", Resources.RGGR);
			trayIconList.Add("RGYU", Resources.RGYU);
			trayIconList.Add("RGYG", Resources.RGYG);
			trayIconList.Add("RGYY", Resources.RGYY);
			trayIconList.Add("RGYR", Resources.RGYR);
			trayIconList.Add("RGRU", Resources.RGRU);
			trayIconList.Add("RGRG", Resources.RGRG);
			trayIconList.Add("RGRY", Resources.RGRY);
			trayIconList.Add("RGRR", Resources.RGRR);
			trayIconList.Add("RYUU", Resources.RYUU);
			trayIconList.Add("RYUG", Resources.RYUG);
			trayIconList.Add("RYUY", Resources.RYUY);
			trayIconList.Add("RYUR", Resources.RYUR);
			trayIconList.Add("RYGU", Resources.RYGU);
			trayIconList.Add("RYGG", Resources.RYGG);
			trayIconList.Add("RYGY", Resources.RYGY);
			trayIconList.Add("RYGR", Resources.RYGR);
			trayIconList.Add("RYYU", Resources.RYYU);
			trayIconList.Add("RYYG", Resources.RYYG);
			trayIconList.Add("RYYY", Resources.RYYY);
			trayIconList.Add("RYYR", Resources.RYYR);
			trayIconList.Add("RYRU", Resources.RYRU);
			trayIconList.Add("RYRG", Resources.RYRG);
			trayIconList.Add("RYRY", Resources.RYRY);
			trayIconList.Add("RYRR", Resources.RYRR);
			trayIconList.Add("RRUU", Resources.RRUU);
			trayIconList.Add("RRUG", Resources.RRUG);
			trayIconList.Add("RRUY", Resources.RRUY);
			trayIconList.Add("RRUR", Resources.RRUR);
			trayIconList.Add("RRGU", Resources.RRGU);
			trayIconList.Add("RRGG", Resources.RRGG);
			trayIconList.Add("RRGY", Resources.RRGY);
			trayIconList.Add("RRGR", Resources.RRGR);
			trayIconList.Add("RRYU", Resources.RRYU);
			trayIconList.Add("RRYG", Resources.RRYG);
			trayIconList.Add("RRYY", Resources.RRYY);
			trayIconList.Add("RRYR", Resources.RRYR);
			trayIconList.Add("RRRU", Resources.RRRU);
			trayIconList.Add("RRRG", Resources.RRRG);
			trayIconList.Add("RRRY", Resources.RRRY);
			trayIconList.Add("RRRR", Resources.RRRR);

		}
		/// <summary>
		/// The tile spans the list width less 22 pixels and keeps its height; with the designer
		/// width of 251 that is 229. Any exception from the setter is ignored and the previous tile
		/// size stays.
		/// </summary>
		private void SetTileSize()
		{
			try
			{
				this.lvwJobs.TileSize = new Size(this.lvwJobs.Width - 22, lvwJobs.TileSize.Height);
			}
			catch { }
		}
		#endregion
		#region FormUpdate
		/// <summary>
		/// Called after every change that can alter jobs, and on the UI thread only, since all
		/// three steps touch controls.
		/// </summary>
		private void UpdateForm()
		{
            UpdateToolbar();
            UpdateJobList();
            UpdateTray();
		}
        #region UpdateToolbar
        private void UpdateToolbar()
        {
            // tsbtnRun has CheckOnClick, so a click flips Checked before the request is handled;
            // this line puts the button back in line with the scheduler's actual state when the
            // next report arrives.
            tsbtnRun.Checked = bsmApp.IsRunning;
            tsbtnRun.Text = (tsbtnRun.Checked ? Resources.SchedulerOn : Resources.SchedulerOff);
        }
        #endregion
        #region UpdateJobList
        private void UpdateJobList()
		{
			// Tiles are reconciled in place rather than rebuilt: existing titles are updated, new
			// ones added, vanished ones removed. Selection is captured by text beforehand and
			// restored by key afterwards, and the sort is skipped while a rename is in progress.
			string[] titles = bsmApp.JobTitles;
			this.lvwJobs.SuspendLayout();
			string[] selectedItemTitles = GetSelectedItemsText();
			foreach (string title in titles)
			{
				if (lvwJobs.Items.ContainsKey(title))
				{
					UpdateJobTile(title);
				}
				else
				{
					AddJobTile(title);
				}
			}
			DeleteOldJobTiles(titles);
			ReSelectItems(selectedItemTitles);
			if (!LabelBeingEdited())
			{
				lvwJobs.Sort();
			}
			this.lvwJobs.ResumeLayout();
		}
		/// <summary>
		/// Returns an empty array when nothing is selected; the texts double as item keys because
		/// tiles are added with the title as both key and text.
		/// </summary>
		private string[] GetSelectedItemsText()
		{
			ListViewItem[] items = new ListViewItem[lvwJobs.SelectedItems.Count];
			string[] texts = new string[items.Length];
			lvwJobs.SelectedItems.CopyTo(items, 0);
			int i = 0;
			foreach (ListViewItem item in items)
			{
				texts[i] = item.Text;
				i++;
			}
			return texts;
		}
		/// <summary>
		/// Titles that no longer have a tile are skipped; this only adds selection and never clears
		/// it.
		/// </summary>
		private void ReSelectItems(string[] itemKeys)
		{
			foreach (string key in itemKeys)
			{
				if (lvwJobs.Items.ContainsKey(key))
				{
					lvwJobs.Items[key].Selected = true;
				}
			}
		}
		/// <summary>
		/// True whenever any tile is being renamed.
		/// </summary>
		private bool LabelBeingEdited()
		{
			return labelEdited != string.Empty;
		}
		/// <summary>
		/// True only when the given title is the one under rename.
		/// </summary>
		private bool LabelBeingEdited(string title)
		{
			return labelEdited == title;
		}
		/// <summary>
		/// Expects a tile with this key to exist; UpdateJobList checks ContainsKey first.
		/// </summary>
		private void UpdateJobTile(string jobTitle)
		{
			string typeName = bsmApp.GetJobTypeName(jobTitle);
			ListViewItem jobItem = lvwJobs.Items[jobTitle];
			SetJobTile(jobTitle, typeName, jobItem);
		}
		private void AddJobTile(string jobTitle)
		{
			string typeName = bsmApp.GetJobTypeName(jobTitle);
			// Key and text are both the title, and the image key is the job type name, which
			// selects the plugin icon loaded in LoadPluginIcons.
			ListViewItem jobItem = lvwJobs.Items.Add(jobTitle, jobTitle, typeName);
			// Two empty subitems make SubItems[1] and SubItems[2] exist, since SubItems[0] is the
			// item's own text and SetJobTile writes to indexes 1 and 2.
			jobItem.SubItems.Add("");
			jobItem.SubItems.Add("");
			SetJobTile(jobTitle, typeName, jobItem);
		}
		/// <summary>
		/// The second line joins type name and status date with two spaces, so a type "Build" gives
		/// "Build  " followed by the date. Texts are left untouched for the tile under rename, but
		/// its state image, group and background are always refreshed, and disabled jobs get a
		/// light gray background.
		/// </summary>
		private void SetJobTile(string jobTitle, string jobTypeName, ListViewItem item)
		{
			Status status = bsmApp.GetJobStatus(jobTitle);
			string statusDate = string.Format("{0}  {1}", jobTypeName, status.Date.ToString());
			string statusText = status.Text;
			if (!LabelBeingEdited(jobTitle))
			{
				item.Text = jobTitle;
				item.SubItems[1].Text = statusDate;
				item.SubItems[2].Text = statusText;
			}
			// The state image index is the integer value of the status code. It relies on
			// LoadStateIcons adding Unknown, Green, Yellow and Red in the same order as those enum
			// values.
			item.StateImageIndex = (int)status.Code;
			if (bsmApp.DisplayJobInTray(jobTitle))
			{
				// These group names come from the designer, where the tray group is headed
				// "Displayed In Tray" and the default group has an empty header.
				item.Group = lvwJobs.Groups["lvwgrpDisplayedInTray"];
			}
			else
			{
				item.Group = lvwJobs.Groups["lvwgrpDefault"];
			}
			item.BackColor = bsmApp.GetJobEnabled(jobTitle) ? lvwJobs.BackColor : Color.LightGray;
		}
        /// <summary>
        /// Removes jobs that are no longer available in the list
        /// Compares ListView and provide job titles 
        /// </summary>
        /// <param name="jobTitles"></param>
		private void DeleteOldJobTiles(string[] jobTitles)
		{
			// count is how many tiles exceed the current titles; with 5 tiles and 3 titles, two
			// tiles are removed and the loop stops after the second. Items are copied to an array
			// first because removing from lvwJobs.Items while enumerating it would change the
			// collection under the loop.
			int count = lvwJobs.Items.Count - jobTitles.Length;
			if (count != 0)
			{
				ListViewItem[] items = new ListViewItem[lvwJobs.Items.Count];
				lvwJobs.Items.CopyTo(items, 0);
				foreach (ListViewItem item in items)
				{
					if (!bsmApp.GetJobExists(item.Text))
					{
						// Removal is by key using the item text, which relies on the text still
						// equal to the title it was added under.
						lvwJobs.Items.RemoveByKey(item.Text);
						count--;
						if (count == 0)
						{
							break;
						}
					}
				}
			}
		}
		#endregion
		#region UpdateTray
		private void UpdateTray()
		{
			// If the tray menu is open, its job items are updated in place by index so the visible
			// menu keeps its entries; otherwise every tracked job item is removed, disposed and
			// created again.
			bool smoothUpdate = cmsApplication.Visible;
			if (!smoothUpdate)
			{
				foreach (ToolStripMenuItem item in jobsOnTrayMenu)
				{
					cmsApplication.Items.Remove(item);
					item.Dispose();
				}
				jobsOnTrayMenu.Clear();
			}
			string[] jobsInTray = bsmApp.JobsInTray;
			// With no tray jobs, the separator is hidden and the default application icon is
			// shown.
			if (jobsInTray.Length == 0)
			{
				UpdateTrayForNoJobsInTray();
				return;
			}
			UpdateTrayJobsInTray(jobsInTray, smoothUpdate);
		}
		private void UpdateTrayJobsInTray(string[] jobsInTray, bool smoothUpdate)
		{
			mnuApplicationSep.Visible = true;
			int menuIndex = 0;
			// Each job appends one status letter to iconKey, in tray order, through
			// SetJobOnTrayMenu.
			string iconKey = "";
			foreach (string jobTitle in jobsInTray)
			{
				if (smoothUpdate)
				{
					UpdateJobOnTray(menuIndex, jobTitle, ref iconKey);
				}
				else
				{
					AddJobToTray(menuIndex, jobTitle, ref iconKey);
				}
				menuIndex++;
			}
			// A single tray job keeps its one-letter key, such as "Y"; two or more are padded with
			// U up to maxNrOfJobsInTray, so "YG" becomes "YGUU" when that maximum is 4.
			if (jobsInTray.Length > 1)
			{
				iconKey = iconKey.PadRight(BsmApp.maxNrOfJobsInTray, 'U');
			}
			SetTrayIcon(iconKey);
		}
		/// <summary>
		/// Any key without a matching icon falls back to the "App" icon.
		/// </summary>
		private void SetTrayIcon(string iconKey)
		{
			if (trayIconList.ContainsKey(iconKey))
			{
				tray.Icon = trayIconList[iconKey];
			}
			else
			{
				tray.Icon = trayIconList["App"];
			}
		}
		/// <summary>
		/// Inserting at menuIndex 0, 1, 2 and so on places the job items above the separator, which
		/// the designer puts first in cmsApplication, in the same order as JobsInTray. The Tag
		/// carries the title for mnuApplicationJobItem_Click. A BsmException is reported through
		/// bsmApp.DisplayMessage and that job gets no menu item.
		/// </summary>
		private void AddJobToTray(int menuIndex, string jobTitle, ref string iconKey)
		{
			try
			{
				Status status = bsmApp.GetJobStatus(jobTitle);
				ToolStripMenuItem jobMenu = new ToolStripMenuItem();
				jobMenu.Click += new EventHandler(mnuApplicationJobItem_Click);
				jobMenu.Tag = jobTitle;
				SetJobOnTrayMenu(jobMenu, jobTitle, status, ref iconKey);
				cmsApplication.Items.Insert(menuIndex, jobMenu);
				jobsOnTrayMenu.Add(jobMenu);
			}
			catch (BsmException ex)
			{
				bsmApp.DisplayMessage(new UIException(ex.Message, ex));
			}
		}
		/// <summary>
		/// A new Font is built from the item's current font each time, so the italic style marks
		/// disabled jobs and regular style the rest. The appended letter is the first character of
		/// the status code name, Unknown, Green, Yellow and Red giving U, G, Y and R, which are the
		/// letters the tray icon keys use.
		/// </summary>
		private void SetJobOnTrayMenu(ToolStripMenuItem item, string jobTitle, Status status, ref string iconKey)
		{
			item.Text = string.Format("{0} {1}", jobTitle, status.Date.ToString());
			item.Image = ilsStateIcons.Images[status.Code.ToString()];
			if (!bsmApp.GetJobEnabled(jobTitle))
			{
				item.Font = new Font(item.Font, FontStyle.Italic);
			}
			else
			{
				item.Font = new Font(item.Font, FontStyle.Regular);
			}
			iconKey += status.Code.ToString().Substring(0, 1);
		}
		/// <summary>
		/// Assumes the menu still holds the job items at indexes 0 upward in JobsInTray order, as
		/// the last full rebuild left them.
		/// </summary>
		private void UpdateJobOnTray(int menuIndex, string jobTitle, ref string iconKey)
		{
			try
			{
				Status status = bsmApp.GetJobStatus(jobTitle);
                ToolStripMenuItem jobMenu = (ToolStripMenuItem)this.cmsApplication.Items[menuIndex];
				SetJobOnTrayMenu(jobMenu, jobTitle, status, ref iconKey);
			}
			catch (BsmException ex)
			{
				bsmApp.DisplayMessage(new UIException(ex.Message, ex));
			}
		}
		private void UpdateTrayForNoJobsInTray()
		{
			mnuApplicationSep.Visible = false;
			tray.Icon = trayIconList["App"];
		}
		#endregion
		#endregion
		#region DisplayMessage
		/// <summary>
		/// The balloon appears only when the message or the title is non-empty; the argument to
		/// ShowBalloonTip is a timeout in milliseconds. Any exception is written to the console
		/// instead of propagating.
		/// </summary>
		public void DisplayMessage(string message, string title)
		{
			try
			{
				if (this.tray != null)
				{
					if (message != string.Empty || title != string.Empty)
					{
						tray.BalloonTipText = message;
						tray.BalloonTipTitle = title;
						tray.ShowBalloonTip(10);
					}
				}
			}
			catch { Console.WriteLine("Error Display Message"); }

		}
		#endregion
		#region EventHandlerMethods
		/// <summary>
		/// CreateJob receives this form and returns true only when a job was created, so the form
		/// is refreshed only then.
		/// </summary>
		private void tsbtnNew_Click(object sender, EventArgs e)
		{
			if (bsmApp.CreateJob(this))
			{
				UpdateForm();
			}
		}
		/// <summary>
		/// The selection is still intact after the removals because the list is not refreshed until
		/// UpdateForm, so the count check tells whether anything was removed.
		/// </summary>
		private void tsbtnDelete_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in lvwJobs.SelectedItems)
			{
				bsmApp.RemoveJob(item.Text);
			}
			if (lvwJobs.SelectedItems.Count > 0)
			{
				UpdateForm();
			}
		}
        /// <summary>
        /// CheckOnClick has already flipped Checked, so true means the user asked to start;
        /// UpdateToolbar corrects the button when the scheduler reports StartingScheduler or
        /// StoppingScheduler.
        /// </summary>
        private void tsbtnRun_Click(object sender, EventArgs e)
		{
			if (tsbtnRun.Checked)
			{
                bsmApp.AskStartScheduler();
            }
            else
            {
                bsmApp.AskStopScheduler();
            }
		}
        /// <summary>
        /// The toolbar is next updated when a Refresh message reaches
        /// threadSyncher_ProgressChanged.
        /// </summary>
        private void tsbtnRefresh_Click(object sender, EventArgs e)
        {
            bsmApp.AskRefresh();
        }
        private void tsbtnConfigApplication_Click(object sender, EventArgs e)
		{
            // The form is passed as owner here, while the tray menu's Configure passes null.
            bsmApp.ConfigureApplication(this);
		}
        private void lvwJobs_KeyDown(object sender, KeyEventArgs e)
		{
            // Delete removes every selected job and refreshes even when nothing was selected;
            // every other key goes to the F10 handler.
            if (e.KeyCode == Keys.Delete)
            {
                foreach (ListViewItem item in lvwJobs.SelectedItems)
                {
                    bsmApp.RemoveJob(item.Text);
                }
                UpdateForm();
            }
            else
            {
                MainFrame_StartDebugMode(sender, e);
            }
		}
        private void lvwJobs_MouseDoubleClick(object sender, MouseEventArgs e)
		{
            // Double-clicks on empty space find no item and are ignored.
            ListViewItem clickedItem = this.lvwJobs.GetItemAt(e.X, e.Y);

            if (clickedItem != null)
            {
                // The action is a user setting; Configure opens the job's configuration owned by
                // this form and Launch starts its monitored application.
                switch (bsmApp.MainFormActionOnClick)
                {
                    case ActionOnClick.None:
                        break;
                    case ActionOnClick.Configure:
                        bsmApp.ConfigureJob(clickedItem.Text, this);
                        break;
                    case ActionOnClick.Launch:
                        bsmApp.LaunchJobApplication(clickedItem.Text);
                        break;
                }
            }
		}
        private void lvwJobs_Resize(object sender, System.EventArgs e)
        {
            // Keeps tiles matching the list width whenever it changes size.
            SetTileSize();
        }
        private void lvwJobs_MouseDown(object sender, MouseEventArgs e)
        {
            // Mono's ListView begins a label edit on any button's click on a selected tile;
            // as on .NET, only the left button may rename.
            lvwJobs.LabelEdit = (e.Button == MouseButtons.Left);
            // Only a single left click arms a drag; the second press of a double-click has Clicks
            // 2 and disarms it so the double-click action does not start a drag.
            if (e.Button == MouseButtons.Left && e.Clicks == 1)
            {
                this.mouseDown = true;
            }
            else
            {
                this.mouseDown = false;
            }
        }

        /// <summary>
        /// The drag carries the selected titles as one string joined by newlines; DoDragDrop blocks
        /// until the drop ends, and any error disarms the drag.
        /// </summary>
        private void lvwJobs_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (this.mouseDown && e.Button == MouseButtons.Left)
                {
                    string[] objects = new string[lvwJobs.SelectedItems.Count];
                    int i = 0;
                    foreach (ListViewItem item in lvwJobs.SelectedItems)
                    {
                        objects[i] = item.Text;
                        i++;
                    }
                    lvwJobs.DoDragDrop(string.Join(Environment.NewLine, objects), DragDropEffects.All);
                }
            }
            catch
            {
                Console.WriteLine(); Console.WriteLine("Error mouse move"); Console.WriteLine();
                mouseDown = false;
            }
        }

        private void lvwJobs_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                // Only text data from a drag armed in this list is accepted, as a move; any other
                // drag gets no effect and disarms mouseDown.
                if (e.Data.GetDataPresent(DataFormats.Text) && this.mouseDown)
                {
                    e.Effect = DragDropEffects.Move;
                }
                else
                {
                    this.mouseDown = false;
                    e.Effect = DragDropEffects.None;
                }
            }
            catch
            {
                Console.WriteLine(); Console.WriteLine("Error DragEnter"); Console.WriteLine();
                mouseDown = false;
            }
        }

        private void lvwJobs_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The sender check accepts drops only on this list; the drag is disarmed before
                // the work so a failure below cannot leave it armed.
                if (this.mouseDown && this.lvwJobs.Equals(sender))
                {
                    this.mouseDown = false;
                    // Every dropped job takes the tray setting of the target area, and the form
                    // refreshes only when at least one title was dropped.
                    bool displayInTray = GetTargetAreaDisplayInTray(e);
                    string[] titles = GetTitlesFromSource(e);
                    foreach (string title in titles)
                    {
                        SetDisplayInTrayPropertyForJob(title, displayInTray);
                    }
                    if (titles.Length > 0)
                    {
                        UpdateForm();
                    }
                }
            }
            catch
            {
                Console.WriteLine(); Console.WriteLine("Error DragDrop"); Console.WriteLine();
                mouseDown = false;
            }

        }
        /// <summary>
        /// Splitting on both characters of Environment.NewLine with empty entries removed turns
        /// "A\r\nB" into "A" and "B" rather than leaving an empty string between them.
        /// </summary>
        private string[] GetTitlesFromSource(DragEventArgs e)
        {
            string objects = e.Data.GetData(DataFormats.Text).ToString();
            return objects.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        }
        /// <summary>
        /// DragEventArgs gives screen coordinates, so they are converted to list coordinates first.
        /// Dropping on a tile copies that tile's tray setting, so dropping on a tray job puts the
        /// dragged jobs in the tray; dropping on empty space always means in the tray.
        /// </summary>
        private bool GetTargetAreaDisplayInTray(DragEventArgs e)
        {
            Point relPoint = this.lvwJobs.PointToClient(new System.Drawing.Point(e.X, e.Y));
            ListViewItem item = this.lvwJobs.GetItemAt(relPoint.X, relPoint.Y);
            bool displayInTray;
            if (item != null)
            {
                displayInTray = bsmApp.DisplayJobInTray(item.Text);
            }
            else
            {
                displayInTray = true;
            }
            return displayInTray;
        }
        /// <summary>
        /// Sets or Resets DisplayInTray property for a given job. Also checks if
        /// we want to add it if there is room.
        /// </summary>
        /// <param name="title">IN: job title</param>
        /// <param name="displayInTray">IN: displayInTray property to be set</param>
        private void SetDisplayInTrayPropertyForJob(string title, bool displayInTray)
        {
            bool oldDisplayInTray = bsmApp.DisplayJobInTray(title);
            if (displayInTray != oldDisplayInTray)
            {
                if (displayInTray)
                {
                    if (bsmApp.TraySpotsAvailable())
                    {
                        bsmApp.AddJobToTray(title);
                    }
                }
                else
                {
                    bsmApp.RemoveJobFromTray(title);
                }
            }
        }
        /// <summary>
        /// Records the title being renamed so refreshes during the edit neither overwrite its text
        /// nor sort the list.
        /// </summary>
        private void lvwJobs_BeforeLabelEdit(object sender, LabelEditEventArgs e)
		{
			labelEdited = lvwJobs.Items[e.Item].Text;
		}
		/// <summary>
		/// labelEdited is cleared first so later refreshes resume normally. A null label is a
		/// cancelled edit. The edit is always cancelled on the list itself: on a successful rename,
		/// UpdateForm adds a tile under the new title via AddJobTile and removes the old one via
		/// DeleteOldJobTiles, keeping keys and texts equal.
		/// </summary>
		private void lvwJobs_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			labelEdited = string.Empty;
			if (e.Label == null)
			{
				e.CancelEdit = true;
				return;
			}
			string jobTitle = lvwJobs.Items[e.Item].Text;
			if (bsmApp.SetNewJobTitle(jobTitle, e.Label))
			{
				UpdateForm();
			}
			e.CancelEdit = true;
			return;
		}
		private void MainFrame_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only a user close is turned into hiding; other reasons such as Application.Exit or
			// system shutdown let the form close. The tray Exit entry is the way to quit from the
			// UI.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.Hide();
			}
		}
		/// <summary>
		/// Uses the first selected job only; SetConfigMenuEnableProperty disables this entry when
		/// several are selected.
		/// </summary>
		private void mnuJobConfigure_Click(object sender, EventArgs e)
		{
			if (lvwJobs.SelectedItems.Count > 0)
			{
				string jobTitle = lvwJobs.SelectedItems[0].Text;
				bsmApp.ConfigureJob(jobTitle, this);
			}
		}
		private void mnuJobLaunch_Click(object sender, EventArgs e)
		{
			if (lvwJobs.SelectedItems.Count > 0)
			{
				string jobTitle = lvwJobs.SelectedItems[0].Text;
				bsmApp.LaunchJobApplication(jobTitle);
			}
		}
		/// <summary>
		/// CheckOnClick has already toggled the check, so Checked is the state the user picked,
		/// applied to every selected job.
		/// </summary>
		private void mnuJobDisplayInTray_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in lvwJobs.SelectedItems)
			{
				if (mnuJobDisplayInTray.Checked)
				{
					bsmApp.AddJobToTray(item.Text);
				}
				else
				{
					bsmApp.RemoveJobFromTray(item.Text);
				}
			}
			UpdateForm();
		}
		private void mnuJobRunInterval_Click(object sender, EventArgs e)
		{
			if (lvwJobs.SelectedItems.Count > 0)
			{
				// The field accepts only values greater than zero and is preset from the first
				// selected job's interval.
				IDataField<int> runInterval = new DataField<int>(new LargerThanZeroValidator<int>(), null, 0);
				ListViewItem[] items = new ListViewItem[lvwJobs.SelectedItems.Count];
				// The selection is copied before the modal dialog, so the jobs updated afterwards
				// are the ones selected when the menu was used, even if background refreshes touch
				// the list meanwhile.
				lvwJobs.SelectedItems.CopyTo(items, 0);
				runInterval.Value = bsmApp.GetJobRunInterval(lvwJobs.SelectedItems[0].Text);
				if (InputBox<int>.Show(runInterval, Resources.InvalidInputJobRunInterval, Resources.InputBoxRunIntervalCaption, Resources.InputBoxRunIntervalPrompt) == System.Windows.Forms.DialogResult.OK)
				{
					foreach (ListViewItem item in items)
					{
						bsmApp.SetJobRunInterval(item.Text, runInterval.Value);
					}
				}
			}
		}
		/// <summary>
		/// With no selection the menu still opens, but disabled, instead of the opening being
		/// cancelled.
		/// </summary>
		private void cmsJobManagement_Opening(object sender, CancelEventArgs e)
		{
			if (lvwJobs.SelectedItems.Count > 0)
			{
				cmsJobManagement.Enabled = true;
				SetConfigMenuEnableProperty();
				SetLaunchMenuEnableProperty();
				SetDisplayInTrayMenuEnableProperty();
				SetEnabledEnableProperty();
			}
			else
			{
				mnuJobDisplayInTray.Checked = false;
				cmsJobManagement.Enabled = false;
			}
		}
		/// <summary>
		/// Configure acts on one job, so it is disabled for multiple selections.
		/// </summary>
		private void SetConfigMenuEnableProperty()
		{
			if (lvwJobs.SelectedItems.Count > 1)
			{
				mnuJobConfigure.Enabled = false;
			}
			else
			{
				mnuJobConfigure.Enabled = true;
			}
		}
		/// <summary>
		/// Launch acts on one job, so it is disabled for multiple selections.
		/// </summary>
		private void SetLaunchMenuEnableProperty()
		{
			if (lvwJobs.SelectedItems.Count > 1)
			{
				mnuJobLaunch.Enabled = false;
			}
			else
			{
				mnuJobLaunch.Enabled = true;
			}
		}
		/// <summary>
		/// The check shows the first job's tray setting, becoming Indeterminate at the first
		/// selected job that differs; with selections in tray, not in tray, in tray, the loop stops
		/// at the second.
		/// </summary>
		private void SetDisplayInTrayMenuEnableProperty()
		{
			bool displayInTray = bsmApp.DisplayJobInTray(lvwJobs.SelectedItems[0].Text);
			mnuJobDisplayInTray.Checked = displayInTray;
			for (int i = 1; i < lvwJobs.SelectedItems.Count; i++)
			{
				if (displayInTray != bsmApp.DisplayJobInTray(lvwJobs.SelectedItems[i].Text))
				{
					mnuJobDisplayInTray.CheckState = CheckState.Indeterminate;
					break;
				}
			}
		}
		/// <summary>
		/// Same tri-state rule as the tray entry, applied to the enabled flag.
		/// </summary>
		private void SetEnabledEnableProperty()
		{
			bool enabled = bsmApp.GetJobEnabled(lvwJobs.SelectedItems[0].Text);
			mnuJobEnabled.Checked = enabled;
			for (int i = 1; i < lvwJobs.SelectedItems.Count; i++)
			{
				if (enabled != bsmApp.GetJobEnabled(lvwJobs.SelectedItems[i].Text))
				{
					mnuJobEnabled.CheckState = CheckState.Indeterminate;
					break;
				}
			}
		}
		private void mnuJobEnabled_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in lvwJobs.SelectedItems)
			{
				// CheckOnClick has already flipped the check, so every selected job receives the
				// new state before one refresh.
				bsmApp.SetJobEnabledProperty(item.Text, mnuJobEnabled.Checked);
			}
			UpdateForm();
		}

		private void mnuApplicationOpen_Click(object sender, EventArgs e)
		{
			ShowMainForm();
		}
		/// <summary>
		/// Shows the hidden window, refreshes it, then gives it focus.
		/// </summary>
		private void ShowMainForm()
        {
            this.Show();
			UpdateForm();
			this.Focus();
		}
		private void tray_DoubleClick(object sender, EventArgs e)
		{
			ShowMainForm();

		}

        private void mnuApplicationExit_Click(object sender, EventArgs e)
        {
            ClosingApplication();
        }

		/// <summary>
		/// CancelAsync only requests cancellation of bsmApp.Run; settings are then saved and the
		/// core closed. Any exception is swallowed so the finally block still reaches
		/// Application.Exit.
		/// </summary>
		private void ClosingApplication()
        {
            try
            {
                this.threadSyncher.CancelAsync();
                bsmApp.SaveApplicationSettings();
                bsmApp.Close();
            }
            catch { }
            finally
            {
                // Mono's NotifyIcon does not join the components container, so it is disposed
                // here, on the UI thread; its finalizer would otherwise hang the runtime's exit.
                tray.Dispose();
                Application.Exit();
            }
        }

		private void mnuApplicationAbout_Click(object sender, EventArgs e)
		{
			// Shown modally; the call returns when the dialog closes.
			AboutBSM aboutBsm = new AboutBSM();
			aboutBsm.ShowDialog();
		}

		private void mnuApplicationConfigure_Click(object sender, EventArgs e)
		{
            // No owner is passed because this entry is reached from the tray, where the main
            // window may be hidden.
            bsmApp.ConfigureApplication(null);
		}

		private void mnuApplicationRefresh_Click(object sender, EventArgs e)
		{
            bsmApp.AskRefresh();
		}
		private void mnuApplicationJobItem_Click(object sender, EventArgs e)
		{
            // The Tag holds the job title set in AddJobTray, and the action follows the
            // tray-specific setting, separate from the main list's double-click setting.
            ToolStripMenuItem tspMenu = sender as ToolStripMenuItem;
            if (tspMenu != null)
            {
                switch (bsmApp.TrayActionOnClick)
                {
                    case ActionOnClick.None:
                        break;
                    case ActionOnClick.Configure:
                        bsmApp.ConfigureJob(tspMenu.Tag.ToString(), null);
                        break;
                    case ActionOnClick.Launch:
                        bsmApp.LaunchJobApplication(tspMenu.Tag.ToString());
                        break;
                }
            }
		}

        private void threadSyncher_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Reports whose UserState is not a BsmMessage are ignored.
            BsmMessage message = e.UserState as BsmMessage;

            if (message != null)
            {
                switch (message.MessageType)
                {
                    // Scheduler state changes and refreshes affect only the run toggle, so just
                    // the toolbar is redrawn.
                    case BsmMessageTypes.StartingScheduler:
                    case BsmMessageTypes.StoppingScheduler:
                    case BsmMessageTypes.Refresh:
                        UpdateToolbar();
                        break;
                    // Job results, status changes, general messages and exceptions can change
                    // tiles and tray entries, so the whole form is redrawn.
                    case BsmMessageTypes.General:
                    case BsmMessageTypes.JobFinished:
                    case BsmMessageTypes.JobStatusChanged:
                    case BsmMessageTypes.Exception:
                        UpdateForm();
                        break;
                    // UI exceptions trigger no redraw; they can still be shown through the Display
                    // flag below.
                    case BsmMessageTypes.UIException:
                        break;
                }
                // Independent of the type, a message marked for display appears as a tray balloon.
                if (message.Display)
                {
                    DisplayMessage(message.Text, message.Title);
                }
            }
        }
        #endregion
        #region DebugMethods
        /// <summary>
        /// F10 asks bsmApp for a debug report; other keys do nothing here.
        /// </summary>
        private void MainFrame_StartDebugMode(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F10)
            {
                bsmApp.WriteDebugReport();
            }
        }
		#endregion
	}
}
