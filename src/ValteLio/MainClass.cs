/*
 * Starts a GTK tray application. Main first connects to a local TCP socket to check for another
 * instance; if one answers, it is sent a bring-to-front command and this process quits. Otherwise
 * the settings are repaired and pinned, the platform is recorded in GlobalVars, and the tray icon
 * and menu are built. The main window is then shown and the GTK loop runs. All tray handlers share
 * the static window field, which is assigned after the handlers are wired, so they rely on events
 * only arriving once the loop is running.
 */
using System;
using System.Net.Sockets;
using System.Resources;
using System.Text;
using Gdk;
using Gtk;
using Newtonsoft.Json;
using ValteLio.Classes;
using ValteLio.Controls;
using ValteLio.Properties;
using Settings = ValteLio.Properties.Settings;

using VelvoLiaLibs;
using VelvoLiaLibs.Classes;
using VelvoLiaLibs.Enums;

namespace ValteLio
{
	class MainClass
	{
		static StatusIcon trayIcon;
		static Gtk.Menu trayIconContextMenu;
		static MainWindow window;
		
		public static void Main (string[] args)
		{
			Gtk.Application.Init ();
					

			// The check must run before any settings or window work, because a successful probe
			// also hands focus to the running instance.
			if (isAnotherBradeDorRunning ()) {
				Gtk.Application.Quit ();
			} else {
				startSettings ();
				
				checkCurrentOS ();
			 
			

				createTrayIconMenu ();
			
				window = new MainWindow ();
						
				window.Show ();
			
				Gtk.Application.Run ();
			}
		}
		
		static void startSettings ()
		{
			// An empty URL or folder setting counts as corrupt, and any one of them resets every
			// setting to its defaults.
			if (Settings.Default.URL_ROOTSERVER=="" || Settings.Default.URL_PROVIDER=="") {
				Settings.Default.Reset ();
			}

			if (Settings.Default.URL_TEMPLATE=="" || Settings.Default.DEFAULT_TEMP_FOLDER=="" || Settings.Default.DEFAULT_TEMPLATES_FOLDER=="") {
				Settings.Default.Reset ();
			}
			// Mono saves a value that still stands at its default as blank and reads it back
			// so: each value is set, so that the first save keeps them all.
			foreach (System.Configuration.SettingsPropertyValue value in Settings.Default.PropertyValues) {
				value.PropertyValue = value.PropertyValue;
			}
			// The version is only set here, not saved; it is written out whenever
			// Settings.Default.Save is next called, for example from the auto-close toggle.
			Settings.Default.CURRENT_VERSION = "1.0.1.0";
		}

		static bool isAnotherBradeDorRunning ()
		{
			bool r = false;

			
			try {
				// The constructor throws when nothing listens on the configured address, and that
				// lands in the catch below and returns false.
				TcpClient s = new TcpClient (Settings.Default.DEFAULT_SOCKET_IP, Settings.Default.DEFAULT_SOCKET_PORT);
				// A successful connect alone marks another instance as running, but a failure
				// while writing afterwards still falls into the catch and resets this to false.
				r = true;

				UTF8Encoding enc = new UTF8Encoding();

				byte[] m;
				string str = "{\"command\":\"BringVelvoLiaDesktopToFront\",\"args\":\"\"}";
				m = enc.GetBytes (str);
							
				NetworkStream sStream = s.GetStream ();
				sStream.Write (m, 0, m.Length);
				sStream.Flush ();
				sStream.Close ();
				s.Close ();
			} catch  {
				r = false;
			}

			return r;
		}

		static void checkCurrentOS ()
		{
			System.OperatingSystem os = System.Environment.OSVersion;
			PlatformID pid = os.Platform;
		   // Only PlatformID.Unix maps to MAC; every other value, including ones not listed, falls
		   // through default to WINDOWS.
		   switch (pid)
		   {
		      case PlatformID.Win32NT:
		      case PlatformID.Win32S:
		      case PlatformID.Win32Windows:
		      case PlatformID.WinCE:
		      default:
		         ValteLio.Classes.GlobalVars.OpertatingSystem = VelvoLiaLibs.Enums.OperatingSystem.WINDOWS;
			     break;
		      case PlatformID.Unix:
		      	 ValteLio.Classes.GlobalVars.OpertatingSystem = VelvoLiaLibs.Enums.OperatingSystem.MAC;
			     break;
		   }

		}
		
		static void createTrayIconMenu ()
		{
			trayIcon = new StatusIcon (Pixbuf.LoadFromResource("ValteLio.Resources.Images.1024pro.png")); 
			trayIcon.Activate += new EventHandler (trayIcon_Activated);
			trayIcon.Visible = true;
			trayIcon.Tooltip = "CitationTool";

			// On non-Windows both popup handlers end up attached, because the Mac handler below is
			// added outside this block; on Windows only the Mac handler is attached.
			if (GlobalVars.OpertatingSystem != VelvoLiaLibs.Enums.OperatingSystem.WINDOWS){
			trayIconContextMenu = new Gtk.Menu ();  

			
			MenuItem itemQuickStart = new Gtk.MenuItem ("Quick Start guide");
			itemQuickStart.Activated += new EventHandler (itemQuickStart_Activated);
			trayIconContextMenu.Add (itemQuickStart);
			
			Gtk.CheckMenuItem itemCloseAfterCiting = new Gtk.CheckMenuItem ("Close after inserting citations");
			trayIconContextMenu.Add (itemCloseAfterCiting);
			itemCloseAfterCiting.Activated += new EventHandler (itemCloseAfterCiting_Activated);
			// The initial state comes from the saved setting; the Activated handler is already
			// attached at this point.
			itemCloseAfterCiting.Active = Settings.Default.DEFAULT_IS_AUTOCLOSE;
				
			trayIconContextMenu.Add (new SeparatorMenuItem ());
				
			MenuItem itemInstallMsWordPlugin = new Gtk.MenuItem ("Install plug-in for Microsoft Word");
			itemInstallMsWordPlugin.Activated += new EventHandler (itemInstallMSWordPlugin_Activated);
			trayIconContextMenu.Add (itemInstallMsWordPlugin);
				
			MenuItem itemInstallOpenOfficePlugin = new Gtk.MenuItem ("Install plug-in for OpenOffice/LibreOffice");
			itemInstallOpenOfficePlugin.Activated += new EventHandler (itemInstallOpenOfficePlugin_Activated);
			trayIconContextMenu.Add (itemInstallOpenOfficePlugin);
				
			trayIconContextMenu.Add (new SeparatorMenuItem ());
				
			MenuItem itemExit = new Gtk.MenuItem ("Exit");
			itemExit.Activated += new EventHandler (itemQuit_Activated);
			
			trayIconContextMenu.Add (itemExit);
				
			trayIcon.PopupMenu += new PopupMenuHandler (handlerPopUpMenu);
		}

			trayIcon.PopupMenu += new PopupMenuHandler (handlerPopUpMenuMac);
		}

		/********************** TRAY ICON MENU EVENTS *********************************/

		static void itemQuit_Activated (object sender, EventArgs e)
		{
			// The icon is hidden and the window state saved before Quit, so both happen while the
			// loop is still alive.
			trayIcon.Visible = false;
			window.KillComm ();
			window.SaveCurrentDimensionState ();
			Gtk.Application.Quit ();
		}
		
		static void itemQuickStart_Activated (object sender, EventArgs e)
		{
			try {
				// Invoke queues the dialog creation on the GTK main loop thread.
				Gtk.Application.Invoke (delegate  {
					BradeDorQuickStart webMenuHelpDialog = new BradeDorQuickStart ();
					webMenuHelpDialog.delegateCloseDialog = new DelegateCloseDialog (handlerQuickStartClosing);
					webMenuHelpDialog.Show ();
					webMenuHelpDialog.Activate ();		
				});
			} catch {
			}
		}
		
		static void itemInstallMSWordPlugin_Activated (object sender, EventArgs e)
		{
			window.InstallMSWordPlugin (false);
		}

		static void itemInstallOpenOfficePlugin_Activated (object sender, EventArgs e)
		{
			window.InstallOOPlugin ();
		}
		
		static void itemCloseAfterCiting_Activated (object sender, EventArgs e)
		{
			try {	
				CheckMenuItem itm = (CheckMenuItem)sender;
				window.ToggleAutoCloseMode ();
				// Active already reflects the new check state when Activated fires, so it is
				// stored and saved immediately; any exception is swallowed.
				Settings.Default.DEFAULT_IS_AUTOCLOSE = itm.Active;
				
				Settings.Default.Save ();
			} catch {
			}
		}
		
		static void trayIcon_Activated (object sender, EventArgs e)
		{
			// Clicking the icon toggles the window; when it is shown, it is deiconified and placed
			// according to currOrientation.
			window.Visible = !window.Visible;
			if (window.Visible) {
				window.Deiconify ();
				window.RelocateWindow (window.currOrientation);
			}
		}

		static void handlerPopUpMenu (object sender, PopupMenuArgs evt)
		{
		
			try {	
				trayIconContextMenu.ShowAll ();
				trayIconContextMenu.Popup ();
			} catch {
			}
		}

		static void handlerPopUpMenuMac (object sender, PopupMenuArgs evt)
		{
		
			try {	
			
				// isWindowOpened is true when the window was hidden before the popup, so an
				// already visible window keeps its current position.
				bool isWindowOpened =! window.Visible;
				window.Visible = true;
				window.Deiconify ();
				window.Present ();
				if (!window.IsActive) window.Activate ();
				window.SetFlag (WidgetFlags.Realized);
				if (isWindowOpened) window.RelocateWindow (window.currOrientation);
			} catch {
			}
	
		}
		
		static void handlerQuickStartClosing ()
		{
			window.KeepAbove = true;
		}
		
		static void handlerShowAlert (string title, string msg)
		{
			// The dialog is queued onto the GTK thread, and closing it reuses the quick-start
			// close handler, which sets KeepAbove on the main window.
			Gtk.Application.Invoke (delegate  {
				AlertDialog dialog = new AlertDialog (title, msg);
				dialog.delegateCloseDialog += new DelegateCloseDialog (handlerQuickStartClosing);
				dialog.ShowAll ();
			});
		}
	}

}
