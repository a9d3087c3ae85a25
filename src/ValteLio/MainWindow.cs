/*
 * Hosts the application's top-level GTK window. It first shows a login panel and, once login
 * succeeds, swaps in a main panel whose delegates call back into the window to hide, show, toggle,
 * log out or switch orientation. Window size and position are kept as two separate sets, one for
 * horizontal and one for vertical orientation. They are read from application settings at startup
 * and written back when the window is hidden, closed or quit. Background workers check a remote
 * XML version file for updates and open help pages. Plugin routines register a COM component and
 * copy a template on Windows, or hand bundled installers to CommonTools.ExecuteApplication.
 */
using Gtk;
using System;
using OsxIntegration.Framework;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;
using System.Xml;
using System.ComponentModel;
using System.Collections.Generic;
using Newtonsoft.Json;
using ValteLio.Controls;
using ValteLio.Classes;
using VelvoLiaLibs.Enums;
using System.Web;
using System.Net.Sockets;
using OperatingSystem = VelvoLiaLibs.Enums.OperatingSystem;

namespace ValteLio
{
	public class MainWindow: Gtk.Window
	{	
		#region Initialization
		/// <summary>
		/// Holds the single action group and turns the XML menu description in Build into the menu
		/// bar widget.
		/// </summary>
		private Gtk.UIManager UIManager;
		private Gtk.Action PluginsAction;
		private Gtk.Action HelpAction;
		private Gtk.Action InstallPluginForOpenOfficeAction;
		private Gtk.Action AboutCitationToolAction;
		private Gtk.Action FAQAction;
		private Gtk.Action QuickStartAction;
		private Gtk.Action TutorialsAction;
		private Gtk.Action InstallPluginForLibreOfficeAction;
		private Gtk.VBox vBox;
		private Gtk.MenuBar menubarMain;
		private LoginControl loginControl;
		private MasterControl masterControl;

		/// <summary>
		/// Stays null until showMaster builds it from the login result, and is set back to null on
		/// logout.
		/// </summary>
		private VelvoLiaLibs.Classes.User user;
		/// <summary>
		/// The Hor fields are used while currOrientation is Horizontal and the Ver fields while it
		/// is Vertical; initializeConfiguration fills them, SaveCurrentDimensionState updates them,
		/// and switchView and RelocateWindow read them.
		/// </summary>
		private int iWidthHor;
		private int iHeightHor;
		private int iWidthVer;
		private int iHeightVer;
		private int iPosXHor;
		private int iPosYHor;
		private int iPosXVer;
		private int iPosYVer;
		/// <summary>
		/// Selects which set of geometry fields is applied and saved; it starts as Horizontal and
		/// afterwards changes only in masterControl_SwitchViewHandler.
		/// </summary>
		internal Orientation currOrientation;

		/// <summary>
		/// True only between showMaster and showLogin, while the main panel is the visible child;
		/// it decides whether the master control is given the window size when geometry is saved.
		/// </summary>
		private bool isUsingMasterControl = false;

		/// <summary>
		/// While false, closing the window hides it instead of quitting; see OnDeleteEvent.
		/// </summary>
		public bool bForceClosing = false;

		public MainWindow (): 
			base (Gtk.WindowType.Toplevel)
		{
			// Build must run first because every later step uses the widgets and actions it
			// creates.
			Build ();

			initializeConfiguration ();
			initializeUI ();
			initializeHandlers ();

			// showLogin posts its work with Application.Invoke, so the panels are swapped on a
			// later main-loop pass, not here.
			showLogin ();

			loginControl.ThirdPartyButton (false);

			loginControl.AutoLogin();
			// Removes the border width of 9 that Build sets, on Windows only.
			if (GlobalVars.OpertatingSystem == OperatingSystem.WINDOWS) BorderWidth = 0;

			// Returns at once; the version check runs on a BackgroundWorker thread.
			checkUpdates();
		}

		/// <summary>
		/// Adds the menu bar, login panel and main panel to vBox at indexes 0, 1 and 2; showLogin
		/// and showMaster switch panels through Children[1] and Children[2], so the order here must
		/// stay as it is.
		/// </summary>
		protected virtual void Build ()
		{
			Stetic.Gui.Initialize (this);

			this.UIManager = new Gtk.UIManager ();
			Gtk.ActionGroup actionGroup = new Gtk.ActionGroup ("Default");

			this.PluginsAction = new Gtk.Action ("PluginsAction", Mono.Unix.Catalog.GetString ("Plugins"), null, null);
			this.PluginsAction.ShortLabel = Mono.Unix.Catalog.GetString ("Plugins");
			actionGroup.Add (this.PluginsAction, null);

			this.HelpAction = new Gtk.Action ("HelpAction", Mono.Unix.Catalog.GetString ("Help"), null, null);
			this.HelpAction.ShortLabel = Mono.Unix.Catalog.GetString ("Help");
			// The Help menu and its Quick Start item are hidden, and the whole menu bar is hidden
			// again at the end of Build and in initializeHandlers.
			this.HelpAction.Visible = false;
			actionGroup.Add (this.HelpAction, null);

			this.InstallPluginForOpenOfficeAction = new Gtk.Action ("InstallPluginForOpenOfficeAction", Mono.Unix.Catalog.GetString ("Install plugin for OpenOffice"), null, null);
			this.InstallPluginForOpenOfficeAction.ShortLabel = Mono.Unix.Catalog.GetString ("Install plug-in for OpenOffice");
			actionGroup.Add (this.InstallPluginForOpenOfficeAction, null);

			this.AboutCitationToolAction = new Gtk.Action ("AboutCitationToolAction", Mono.Unix.Catalog.GetString ("About CitationTool"), null, null);
			this.AboutCitationToolAction.ShortLabel = Mono.Unix.Catalog.GetString ("About BradeDor plug-in");
			actionGroup.Add (this.AboutCitationToolAction, null);

			this.FAQAction = new Gtk.Action ("FAQAction", Mono.Unix.Catalog.GetString ("FAQ"), null, null);
			this.FAQAction.ShortLabel = Mono.Unix.Catalog.GetString ("FAQ");
			actionGroup.Add (this.FAQAction, null);

			this.QuickStartAction = new Gtk.Action ("QuickStartAction", Mono.Unix.Catalog.GetString ("Quick Start"), null, null);
			this.QuickStartAction.ShortLabel = Mono.Unix.Catalog.GetString ("Quick Start");
			this.QuickStartAction.Visible = false;
			actionGroup.Add (this.QuickStartAction, null);

			this.TutorialsAction = new Gtk.Action ("TutorialsAction", Mono.Unix.Catalog.GetString ("Tutorials"), null, null);
			this.TutorialsAction.ShortLabel = Mono.Unix.Catalog.GetString ("Tutorials");
			actionGroup.Add (this.TutorialsAction, null);

			this.InstallPluginForLibreOfficeAction = new Gtk.Action ("InstallPluginForLibreOfficeAction", Mono.Unix.Catalog.GetString ("Install plugin for LibreOffice"), null, null);
			this.InstallPluginForLibreOfficeAction.ShortLabel = Mono.Unix.Catalog.GetString ("Install plugin for LibreOffice");
			actionGroup.Add (this.InstallPluginForLibreOfficeAction, null);

			this.UIManager.InsertActionGroup (actionGroup, 0);
			this.AddAccelGroup (this.UIManager.AccelGroup);

			this.Name = "ValteLio.MainWindow";
			this.Title = Mono.Unix.Catalog.GetString ("CitationTool");
			this.Icon = Gdk.Pixbuf.LoadFromResource ("ValteLio.Resources.Images.1024school.png");
			this.BorderWidth = 9;

			this.vBox = new Gtk.VBox ();
			this.vBox.Name = "vBox";
			this.vBox.Spacing = 6;

			// Only the Help menu is placed in the menu bar; the plugin actions exist in the action
			// group but appear in no menu described here.
			this.UIManager.AddUiFromString ("<ui><menubar name='menubarMain'><menu name='HelpAction' action='HelpAction'><menuitem name='QuickStartAction' action='QuickStartAction'/><menuitem name='TutorialsAction' action='TutorialsAction'/><menuitem name='FAQAction' action='FAQAction'/><separator/><menuitem name='AboutCitationToolAction' action='AboutCitationToolAction'/></menu></menubar></ui>");
			this.menubarMain = (Gtk.MenuBar)this.UIManager.GetWidget ("/menubarMain");
			this.menubarMain.Name = "menubarMain";
			this.vBox.Add (this.menubarMain);
			Gtk.Box.BoxChild menuChild = (Gtk.Box.BoxChild)this.vBox [this.menubarMain];
			menuChild.Position = 0;
			menuChild.Expand = false;
			menuChild.Fill = false;

			this.loginControl = new LoginControl ();
			this.loginControl.Events = Gdk.EventMask.ButtonPressMask;
			this.loginControl.Name = "loginControl";
			this.vBox.Add (this.loginControl);
			Gtk.Box.BoxChild loginChild = (Gtk.Box.BoxChild)this.vBox [this.loginControl];
			loginChild.Position = 1;
			loginChild.Expand = false;
			loginChild.Fill = false;

			this.masterControl = new MasterControl ();
			this.masterControl.Events = Gdk.EventMask.ButtonPressMask;
			this.masterControl.Name = "masterControl";
			this.vBox.Add (this.masterControl);
			Gtk.Box.BoxChild masterChild = (Gtk.Box.BoxChild)this.vBox [this.masterControl];
			masterChild.Position = 2;

			this.Add (this.vBox);
			// ShowAll makes both panels visible at first; showLogin hides the main panel
			// afterwards.
			if (this.Child != null) {
				this.Child.ShowAll ();
			}
			this.DefaultWidth = 424;
			this.DefaultHeight = 854;
			this.menubarMain.Hide ();
			this.Show ();
			this.DeleteEvent += new DeleteEventHandler (this.OnDeleteEvent);
		}

		private void initializeUI(){
			switchView (currOrientation);
			Present ();
			Activate ();
		}

		/// <summary>
		/// Falls back in two steps: a stored size of zero or less is replaced by the default size,
		/// and then a stored position of zero or less is replaced by a centred one computed from
		/// that final size.
		/// </summary>
		private void initializeConfiguration(){

			user = null;

			iPosXHor = Properties.Settings.Default.LAST_POS_X_HOR;
			iPosYHor = Properties.Settings.Default.LAST_POS_Y_HOR;
			iWidthHor = Properties.Settings.Default.LAST_WIDTH_HOR;
			iHeightHor = Properties.Settings.Default.LAST_HEIGHT_HOR;

			iPosXVer = Properties.Settings.Default.LAST_POS_X_VER;
			iPosYVer = Properties.Settings.Default.LAST_POS_Y_VER;
			iWidthVer = Properties.Settings.Default.LAST_WIDTH_VER;
			iHeightVer = Properties.Settings.Default.LAST_HEIGHT_VER;

			if (iWidthHor <= 0 || iHeightHor <= 0) {
				iWidthHor = Properties.Settings.Default.DEFAULT_WIDTH_HOR;
				iHeightHor = Properties.Settings.Default.DEFAULT_HEIGHT_HOR;
			}

			if (iWidthVer <= 0  || iHeightVer <= 0) {
				iWidthVer = Properties.Settings.Default.DEFAULT_WIDTH_VER;
				iHeightVer = Properties.Settings.Default.DEFAULT_HEIGHT_VER;
			}

			if (iPosXHor <= 0 || iPosYHor <= 0) {
				// Example: on a 1920-pixel-wide screen with width 424, ceil((1920 - 424) / 2.0) =
				// 748.
				iPosXHor = (int)Math.Ceiling((Gdk.Screen.Default.Width - iWidthHor) / 2.0);
				iPosYHor = (int)Math.Ceiling((Gdk.Screen.Default.Height - iHeightHor) / 2.0);
			}

			if (iPosXVer <= 0  || iPosYVer <= 0) {
				iPosXVer = (int)Math.Ceiling((Gdk.Screen.Default.Width - iWidthVer) / 2.0);
				iPosYVer = (int)Math.Ceiling((Gdk.Screen.Default.Height - iHeightVer) / 2.0);
			}

			currOrientation = Orientation.Horizontal;
		}

		/// <summary>
		/// Only the toggle and show delegates are set here; showMaster assigns the remaining master
		/// control delegates after login.
		/// </summary>
		private void initializeHandlers(){
			masterControl.delegateToogleWindow = masterControl_ToggerWindowHandler;
			masterControl.delegateShowWindow = masterControl_ShowWindowHandler;

			FAQAction.Activated += new EventHandler(FAQAction_Activated);
			TutorialsAction.Activated += new EventHandler(TutorialsAction_Activated);
			AboutCitationToolAction.Activated += new EventHandler(AboutValteLioAction_Activated);
			QuickStartAction.Activated += new EventHandler(QuickStartAction_Activated);

			InstallPluginForOpenOfficeAction.Activated += new EventHandler(InstallPluginForOpenOfficeAction_Activated);
			InstallPluginForLibreOfficeAction.Activated += new EventHandler(InstallPluginForLibreOfficeAction_Activated);


			menubarMain.Hide ();
			//quit menu item and application events for Mac OSX
			if (GlobalVars.OpertatingSystem != OperatingSystem.WINDOWS) {
				MenuItem quit = new MenuItem("Quit");
				quit.Activated += menuItemQuit_OnClick;

				// On an application-level quit request, geometry is saved and the master control's
				// TCP communication is torn down before the GTK loop stops; Handled marks the
				// event as dealt with.
				ApplicationEvents.Quit += (sender, e) => {
					SaveCurrentDimensionState();
					KillComm();

					Application.Quit();
					e.Handled = true;
				};

				// Reopen restores the window the same way masterControl_ShowWindowHandler does.
				ApplicationEvents.Reopen += delegate (object sender, ApplicationEventArgs e) {
					masterControl.bIsWindowVisible = this.Visible = true;
					this.SkipTaskbarHint = false;
					Deiconify();
					Activate();
				};
			}

		}

		/// <summary>
		/// Moves the window to the stored position for the given orientation without resizing it.
		/// </summary>
		public void RelocateWindow(Orientation orientation){
			switch (orientation) {
			case Orientation.Horizontal:
				Move (iPosXHor, iPosYHor);
				break;
			case Orientation.Vertical:
				Move (iPosXVer, iPosYVer);
				break;
			}
		}

		#endregion

		#region Plugin Installation
		/// <summary>
		/// Reads DisplayName from an uninstall entry under HKEY_LOCAL_MACHINE, and a null or empty
		/// result counts as not installed. Otherwise it runs regasm twice, first with /codebase and
		/// then with /tlb, and copies the template into the per-user startup folder. bSilent
		/// suppresses both alerts, and any exception ends the method without a message.
		/// </summary>
		public void InstallMSWordPlugin(bool bSilent){
				//register COM component
			try{
				string ProductVersion = readRegistryKey (@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{90110409-6000-11D3-8CFE-0150048383C9}",
					"DisplayName");
				
				if (ProductVersion == null || ProductVersion.Length == 0) {
					if(!bSilent) handlerShowAlert ("CitationTool plugin installation",
						"CitationTool cannot find Microsoft Word 2003 installed in your computer.");
				} else {
					//register .NET COM
					string comDllFile = "./files/plugins/microsoftword/BradeDorPluginDLL.dll";
					// regasm is taken from the directory of the running .NET runtime.
					string assemblerFile = RuntimeEnvironment.GetRuntimeDirectory () + "regasm.exe";
					ProcessStartInfo startInfo = new ProcessStartInfo ();
					startInfo.FileName = assemblerFile;
					startInfo.Arguments = "/codebase \"" + comDllFile + "\"";
					startInfo.WindowStyle = ProcessWindowStyle.Normal;
					Process process = new Process ();
					process.StartInfo = startInfo;
					process.StartInfo.CreateNoWindow = true;
					process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
					process.Start ();
					// Waiting for exit makes the /tlb run start only after the /codebase
					// registration has finished.
					process.WaitForExit ();
					process.Dispose ();

					startInfo = new ProcessStartInfo ();
					startInfo.FileName = assemblerFile;

					startInfo.Arguments = "/tlb \"" + comDllFile + "\"";
					startInfo.WindowStyle = ProcessWindowStyle.Normal;
					process = new Process ();
					process.StartInfo = startInfo;
					process.StartInfo.CreateNoWindow = true;
					process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
					process.Start ();
					process.WaitForExit ();
					process.Dispose ();

					//copy the Word startup template
					string dotFile = "./files/plugins/microsoftword/BradeDorPlugin.dot";
					string userDotFile = Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData) +
						"\\Microsoft\\Word\\STARTUP";

					// The template is copied only when the startup folder already exists, and the
					// copy overwrites any existing file.
					if (Directory.Exists (userDotFile)) {
						File.Delete (userDotFile + "\\BradeDorPlugin.dot");
						File.Copy (dotFile, userDotFile + "\\BradeDorPlugin.dot", true);
					}
					if(!bSilent) handlerShowAlert("CitationTool plugin installation", 
						"CitationTool plugin installation is completed.");
					
				}

			}catch{
			}

		}

		public void InstallOOPlugin(){
			VelvoLiaLibs.Tools.CommonTools.ExecuteApplication ("./files/plugins/openoffice/BradeDorOpenOffice.oxt");
		}

		/// <summary>
		/// Every quit path calls this after saving geometry.
		/// </summary>
		public void KillComm(){
			masterControl.DestroyTcpComm ();
		}

		public void ToggleAutoCloseMode() {
			masterControl.ToggleAutoCloseMode ();
		}
		#endregion

		#region Utils
		/// <summary>
		/// Does nothing while the window is hidden, so geometry saved before a hide is kept through
		/// a later quit. A position is stored only when both coordinates are positive, matching
		/// initializeConfiguration, which treats values of zero or less as unset. Size is always
		/// stored.
		/// </summary>
		public void SaveCurrentDimensionState(){
			
 			if (this.Visible) {
				int iPosX = 0, iPosY = 0;
				int iWidth = 0, iHeight = 0;

				GetPosition (out iPosX, out iPosY);
				GetSize(out iWidth, out iHeight);

				if (currOrientation == Orientation.Horizontal) {

					if (iPosX > 0 && iPosY > 0) {
						Properties.Settings.Default.LAST_POS_X_HOR = this.iPosXHor = iPosX;
						Properties.Settings.Default.LAST_POS_Y_HOR = this.iPosYHor = iPosY;
					}
					Properties.Settings.Default.LAST_WIDTH_HOR = this.iWidthHor = iWidth;
					Properties.Settings.Default.LAST_HEIGHT_HOR = this.iHeightHor = iHeight;

				} else {
					
					if (iPosX > 0 && iPosY > 0) {
						Properties.Settings.Default.LAST_POS_X_VER = this.iPosXVer  = iPosX;
						Properties.Settings.Default.LAST_POS_Y_VER = this.iPosYVer = iPosY;
					} 
					Properties.Settings.Default.LAST_WIDTH_VER = this.iWidthVer = iWidth;
					Properties.Settings.Default.LAST_HEIGHT_VER = this.iHeightVer = iHeight;
				}

				if(isUsingMasterControl) masterControl.SaveSettings (iWidth, iHeight);

				// Writes the updated settings to persistent storage; the assignments above only
				// change them in memory.
				Properties.Settings.Default.Save();

			}
		}

		/// <summary>
		/// On Linux a marker file triggers the first-run actions and is deleted afterwards, so they
		/// run once. On Windows the FIRSTRUN setting plays the same role and is cleared and saved.
		/// On any other system nothing happens.
		/// </summary>
		public void CheckFirstRun(){
			if (GlobalVars.OpertatingSystem == OperatingSystem.LINUX) {
				if (File.Exists("./files/first-run-oo")) {
					Application.Invoke (delegate {
						BradeDorQuickStart quickstart = new BradeDorQuickStart ();
						quickstart.delegateCloseDialog = handlerQuickStartClosing;

						quickstart.Show();
						quickstart.Activate();
					});
					VelvoLiaLibs.Tools.CommonTools.ExecuteApplication ("./files/FirstRun");
					File.Delete ("./files/first-run-oo");
				}

			}else if(GlobalVars.OpertatingSystem == OperatingSystem.WINDOWS){
				if (Properties.Settings.Default.FIRSTRUN) {   
					Application.Invoke (delegate {
						BradeDorQuickStart quickstart = new BradeDorQuickStart();
						quickstart.delegateCloseDialog = handlerQuickStartClosing;
						quickstart.Show();
						quickstart.Activate();
					});

					// Runs silently, so a missing installation raises no alert during first run.
					InstallMSWordPlugin(true);
					InstallOOPlugin();

					Properties.Settings.Default.FIRSTRUN = false;
					Properties.Settings.Default.Save();
				}
					
			}
		}

		/// <summary>
		/// Posts the dialog to the GTK main loop so it can be called from a worker thread; closing
		/// the alert sets KeepAbove through handlerQuickStartClosing.
		/// </summary>
		private void handlerShowAlert(string title, string msg){
			Application.Invoke (delegate {
				AlertDialog alert = new AlertDialog(title, msg);
				alert.delegateCloseDialog += handlerQuickStartClosing;
				alert.ShowAll();

			});
		}

		/// <summary>
		/// Returns null when the key is absent or reading throws; an empty value name reads the
		/// value whose name is second in GetValueNames.
		/// </summary>
		private string readRegistryKey(string strRegistryKeyPath, string strValueName) {
			RegistryKey rkey;
			rkey = Registry.LocalMachine.OpenSubKey(strRegistryKeyPath);
			if ( rkey == null)
				return null;
			else {
				try 
				{
					if (strValueName.Length > 0)
						return (string)rkey.GetValue(strValueName);
					else
						return (string)rkey.GetValue(rkey.GetValueNames()[1]);
				}
				catch
				{
					return null;
				}
			}
		} 

		#endregion

		#region Control Handler
		/// <summary>
		/// Subscribes showMaster to the login event each time it runs, and showMaster unsubscribes,
		/// so each login attaches the handler only once.
		/// </summary>
		private void showLogin(){
			try{
				Application.Invoke (delegate {
					this.vBox.Children[1].Visible = true;
					this.vBox.Children[2].Visible = false;
					loginControl.LoginSucceedCreateUserEvent += showMaster;
					loginControl.MakeLabelClickable();
					isUsingMasterControl = false;
					masterControl.bIsInitialized = false;
				});
			}catch{
			}
		}

		/// <summary>
		/// Builds the user from fixed keys of the login result. A missing key or a non-numeric
		/// AccountType throws before any UI change, and the catch only writes to the console.
		/// </summary>
		private void showMaster(Dictionary<string, string> result){
			try{
				user = new VelvoLiaLibs.Classes.User(result["UserID"], result["LastName"], result["ForeName"], result["Authentication"], result["ServerAddress"], Int32.Parse(result["AccountType"]), result["InstitutionID"], result["iThenticate"]);
				//switch to splittercontrol
				Application.Invoke (delegate {
					CheckFirstRun ();


					// Unsubscribed here so the next showLogin can subscribe again without the
					// handler being attached twice.
					loginControl.LoginSucceedCreateUserEvent -= showMaster;

					this.vBox.Children[1].Visible = false;
					this.vBox.Children[2].Visible = true;

					int iWidth = 0, iHeight = 0;

					GetSize (out iWidth, out iHeight);

					isUsingMasterControl = true;

					// The splitter is sized to the window's current size before user data is
					// loaded.
					masterControl.PrepareSplitter(iWidth, iHeight);
					masterControl.delegateLogout = masterControl_LogoutDelegateHandler;
					masterControl.delegateHideWindow = masterControl_HideWindowHandler;
					masterControl.delegateShowWindow = masterControl_ShowWindowHandler;
					masterControl.delegateToogleWindow = masterControl_ToggerWindowHandler;
					masterControl.delegateSwitchView = masterControl_SwitchViewHandler;
					masterControl.delegateSaveDimensionSettings = masterControl_SaveDimensionSettings;

					// User data is loaded before bIsInitialized is set, then orientation is
					// restored and the panel reloaded.
					masterControl.InitializeUserData(user);
					masterControl.bIsInitialized = true;
					masterControl.RestoreOrientation();
					masterControl.Reload();

				}); 
			}catch{
				Console.WriteLine ("error");
			}
		}

		/// <summary>
		/// Sets the minimum size from settings for the orientation, then resizes and moves the
		/// window to its stored geometry.
		/// </summary>
		private void switchView(Orientation orientation){
			switch (orientation) {
			case Orientation.Horizontal:
				this.WidthRequest = Properties.Settings.Default.MIN_WIDTH_HOR;
				this.HeightRequest = Properties.Settings.Default.MIN_HEIGHT_HOR;
				this.Resize (iWidthHor, iHeightHor);
				this.Move (iPosXHor, iPosYHor);
				break;
			case Orientation.Vertical:
				this.WidthRequest = Properties.Settings.Default.MIN_WIDTH_VER;
				this.HeightRequest = Properties.Settings.Default.MIN_HEIGHT_VER;
				this.Resize (iWidthVer, iHeightVer);
				this.Move (iPosXVer, iPosYVer);
				break;
			}	
		}
		#endregion

		#region Update and Link Control
		private void checkUpdates(){
			BackgroundWorker bgCheckUpdates = new BackgroundWorker ();
			bgCheckUpdates.DoWork += bgCheckUpdates_DoWork;
			bgCheckUpdates.RunWorkerAsync ();
		} 

		/// <summary>
		/// XmlResolver set to null stops the loader from resolving external resources in the
		/// version file. The URL depends on the operating system.
		/// </summary>
		private void bgCheckUpdates_DoWork(object sender,DoWorkEventArgs e){
			try{
				VersionInfo verInfo =  new VersionInfo();
				XmlDocument doc = new XmlDocument ();
				doc.XmlResolver = null;
				string url = "";

				if(GlobalVars.OpertatingSystem == OperatingSystem.WINDOWS)
					url = Properties.Settings.Default.URL_VERSION_CHECK;
				else
					url = Properties.Settings.Default.URL_MAC_VERSION_CHECK;
				
				doc.Load (url);

				Version currVer = new Version(Properties.Settings.Default.CURRENT_VERSION);

				verInfo.ParseXML(doc);

				// CompareTo returns 1 when the remote version is newer; for example, 2.1.0 against
				// 2.0.5 gives 1 and shows the dialog, while an equal version gives 0.
				if(verInfo.CurrentVersion.CompareTo(currVer) == 1
				){
					Application.Invoke (delegate {
						// The download address is DownloadURL with FileName appended, and the
						// dialog is created on the main thread.
						UpdateDialog updateDlg = new UpdateDialog(verInfo.CurrentVersion.ToString(), verInfo.DownloadURL + verInfo.FileName);
						updateDlg.delegateUpdate += handlerDownloadUpdate;
						updateDlg.Show();
					});
				}

			}catch{
			}
		}

		/// <summary>
		/// Routed through bgGoToURL_DoWork, so the address must pass isWebUrl to be opened.
		/// </summary>
		private void handlerDownloadUpdate(string url){
			BackgroundWorker bgGotoURL = new BackgroundWorker ();
			bgGotoURL.DoWork += bgGoToURL_DoWork;
			bgGotoURL.RunWorkerAsync (url);
		}

		private void FAQAction_Activated(object sender, EventArgs e)
		{ 
			try{
				BackgroundWorker bgGotoURL = new BackgroundWorker ();
				bgGotoURL.DoWork += bgGoToURL_DoWork;
				bgGotoURL.RunWorkerAsync ("https://www.support-site.example/help/?s=FAQ");
			}catch{
			}
		}

		private void TutorialsAction_Activated(object sender, EventArgs e)
		{
			try{
				BackgroundWorker bgGotoURL = new BackgroundWorker ();
				bgGotoURL.DoWork += bgGoToURL_DoWork;
				bgGotoURL.RunWorkerAsync ("https://www.support-site.example/guide/tutorials");
			}catch{
			}
		}

		private void AboutValteLioAction_Activated(object sender, EventArgs e)
		{
			try{
				AboutBradeDorDialog about = new AboutBradeDorDialog();
				about.ShowAll();
			}catch(Exception ex){
			}
		}

		/// <summary>
		/// Shows the quick start dialog and also opens the online quick-start guide.
		/// </summary>
		private void QuickStartAction_Activated(object sender, EventArgs e)
		{
			try{
				BradeDorQuickStart quickstart = new BradeDorQuickStart ();
				quickstart.delegateCloseDialog = handlerQuickStartClosing;

				quickstart.Show();
				quickstart.Activate();

				BackgroundWorker bgGotoURL = new BackgroundWorker ();
				bgGotoURL.DoWork += bgGoToURL_DoWork;
				bgGotoURL.RunWorkerAsync ("https://www.support-site.example/guide/quick-start");
			}catch(Exception ex){
			}
		}

		private void InstallPluginForOpenOfficeAction_Activated(object sender, EventArgs e)
		{
			try{
				VelvoLiaLibs.Tools.CommonTools.ExecuteApplication ("./files/plugins/openoffice/InstallOOPlugin");
			}catch{
			}
		}

		private void InstallPluginForLibreOfficeAction_Activated(object sender, EventArgs e)
		{
			try{
				VelvoLiaLibs.Tools.CommonTools.ExecuteApplication ("./files/plugins/openoffice/InstallLOPlugin");
			}catch{
			}
		}

		/// <summary>
		/// Addresses that are not absolute http or https URLs are ignored without any message.
		/// </summary>
		private void bgGoToURL_DoWork(object sender,DoWorkEventArgs e){
			string url = (string)e.Argument;
			if (!isWebUrl (url))
				return;
			VelvoLiaLibs.Tools.CommonTools.ExecuteApplication (url);
		}

		private static bool isWebUrl(string url){
			Uri uri;
			return Uri.TryCreate (url, UriKind.Absolute, out uri)
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
		}

		/// <summary>
		/// Follows the same save, teardown and quit order as the application-level Quit event.
		/// </summary>
		private void menuItemQuit_OnClick(object sender, EventArgs e) { 
			
			SaveCurrentDimensionState();
			KillComm();
			Application.Quit(); 
		}

		#endregion
		#region Handler
		/// <summary>
		/// After the normal save, the current size goes to SaveSettings again, whether or not the
		/// window is visible.
		/// </summary>
		private void masterControl_SaveDimensionSettings(){
			SaveCurrentDimensionState ();
			int iWidth = 0, iHeight = 0;

			GetSize (out iWidth, out iHeight);

			masterControl.SaveSettings (iWidth, iHeight);
		}
		/// <summary>
		/// currOrientation is updated first so that switchView and the splitter use the new
		/// orientation's geometry.
		/// </summary>
		private void masterControl_SwitchViewHandler(Orientation orientation){
			currOrientation = orientation;

			switchView(currOrientation);

			if (currOrientation == Orientation.Vertical)
				masterControl.PrepareSplitter (iWidthVer, iHeightVer);
			else
				masterControl.PrepareSplitter (iWidthHor, iHeightHor);

		}

		private void masterControl_ToggerWindowHandler(){
			// Uses equality on the state flags, so this branch runs only when Iconified is the
			// sole flag set; it restores the window without changing its visibility.
			if (this.GdkWindow.State == Gdk.WindowState.Iconified) {
				Deiconify ();
			} else {
				// Geometry is saved before hiding, because SaveCurrentDimensionState ignores a
				// hidden window.
				if (this.Visible) SaveCurrentDimensionState();

				// The master control's visibility flag is kept equal to the window's.
				masterControl.bIsWindowVisible = this.Visible = !this.Visible;
				if (this.Visible) {
					RelocateWindow(currOrientation);
					Activate ();
				}
			}
		}

		/// <summary>
		/// Clears the stored authentication, clears and saves the main panel's state if it is
		/// active, then resets the login panel and shows it.
		/// </summary>
		private void masterControl_LogoutDelegateHandler(){
			Application.Invoke (delegate {
				Properties.Settings.Default.USER_AUTHENTICATION = "";

				if(isUsingMasterControl){
					int iWidth = 0,iHeight = 0;
					GetSize(out iWidth,out iHeight);

					masterControl.Clear();
					masterControl.SaveSettings(iWidth, iHeight);
				}

				user = null;
				loginControl.Reset();
				showLogin();
			});
		}

		private void masterControl_HideWindowHandler(){
			
			masterControl.bIsWindowVisible =  this.Visible = false;
			// Takes the hidden window off the taskbar; masterControl_ShowWindowHandler reverses
			// this.
			this.SkipTaskbarHint = true;

			this.Hide ();
		}

		private void masterControl_ShowWindowHandler(){
			masterControl.bIsWindowVisible =  this.Visible = true;
			this.SkipTaskbarHint = false;
			Deiconify ();
			Activate ();
		}

		private void handlerQuickStartClosing(){
			this.KeepAbove = true;
		}
		#endregion

		/// <summary>
		/// Geometry is always saved first. Setting RetVal to true stops GTK's default destroy, so
		/// the window is only hidden. When bForceClosing is set, RetVal false lets the window
		/// close, and the application quits after communication is torn down.
		/// </summary>
		protected void OnDeleteEvent (object sender, DeleteEventArgs e)
		{
			SaveCurrentDimensionState();
			if (bForceClosing) {
				KillComm ();
				e.RetVal = false;
				Application.Quit ();
			} else {
				e.RetVal = true;
				this.masterControl_HideWindowHandler ();
			}
		}
	}
}
