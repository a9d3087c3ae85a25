/*
 * xUnit tests drive the desktop app's GTK windows in-process through the Gui helpers, against a
 * StandIn fixture shared by each test class. For every test, AppTestBase resets the saved settings
 * with Gui.Start and builds a new MainWindow. Dispose stops that window's command channel and
 * destroys all top-level windows. Tests find private widgets by field name, click them or call
 * their handlers, and pump the main loop with Gui.Until until the expected state appears. Plug-in
 * commands go through Gui.Send, which also pumps the loop while it waits for the reply.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Gtk;
using ValteLio.Controls;
using Xunit;
using Settings = ValteLio.Properties.Settings;

namespace ValteLio.Tests
{
	/// <summary>
	/// A MainWindow built as MainClass builds it, under a display, for each test.
	/// </summary>
	public abstract class AppTestBase : IClassFixture<StandIn>, IDisposable
	{
		protected readonly StandIn standIn;
		protected readonly MainWindow window;

		protected AppTestBase (StandIn standIn)
		{
			this.standIn = standIn;
			// Gui.Start must come before the window, because it initialises GTK on first use and
			// refills the settings that MainWindow then reads.
			Gui.Start (standIn);
			window = new MainWindow ();
			// Lets work queued by the constructor run for 100 ms before the test starts.
			Gui.Run (100);
		}

		public void Dispose ()
		{
			// The window's command channel is stopped first, and then Gui.Stop destroys every
			// top-level window and runs the loop for 200 ms.
			window.KillComm ();
			Gui.Stop ();
		}

		protected LoginControl loginControl { get { return Gui.Get<LoginControl> (window, "loginControl"); } }

		protected MasterControl masterControl { get { return Gui.Get<MasterControl> (window, "masterControl"); } }

		/// <summary>
		/// Counts the top-level rows of the master view's item store: 4 after the reader account
		/// loads, and 0 after logout.
		/// </summary>
		protected int itemCount { get { return Gui.Get<ListStore> (masterControl, "itemStore").IterNChildren (); } }

		protected void login (string email, string password, bool rememberMe = false)
		{
			Gui.Get<Entry> (loginControl, "inputEmail").Text = email;
			Gui.Get<Entry> (loginControl, "inputPassword").Text = password;
			Gui.Get<CheckButton> (loginControl, "chkRememberMe").Active = rememberMe;
			// The click runs the login handler, but its result arrives later, so callers wait with
			// Gui.Until.
			Gui.Get<Button> (loginControl, "btnLogin").Click ();
		}

		protected void loginAndLoad ()
		{
			login ("reader@example.com", "secret123");
			// Waits for the master view and also for all four items, because the list can fill
			// after the view is shown.
			Gui.Until (() => masterControl.Visible && itemCount == 4);
		}

		protected void select (params int[] rows)
		{
			TreeSelection selection = Gui.Get<TreeView> (masterControl, "treeItems").Selection;
			// Clearing first makes the selection exactly the given rows. Rows are top-level paths
			// such as "2", and select() with no rows leaves nothing selected.
			selection.UnselectAll ();
			foreach (int row in rows)
				selection.SelectPath (new TreePath (row.ToString ()));
		}

		protected void MainClassWindow ()
		{
			// Stores this test's window in MainClass's private static field, with a null target
			// because the field is static, so that MainClass handlers called by reflection act on
			// it.
			Gui.MainClass.GetField ("window", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue (null, window);
		}

	}

	/// <summary>The app's jobs.</summary>
	public class AppTests : AppTestBase
	{
		public AppTests (StandIn standIn) : base (standIn)
		{
		}

		[Fact]
		public void StartShowsTheTrayIconAndLoginFormAndASecondStartHandsOver ()
		{
			// Builds the tray icon and its menu through MainClass's own step before checking that
			// the icon is visible.
			Gui.Call (Gui.MainClass, "createTrayIconMenu");
			Assert.True (Gui.GetStatic<StatusIcon> (Gui.MainClass, "trayIcon").Visible);
			Assert.True (window.Visible && loginControl.Visible);
			Assert.False (masterControl.Visible);

			window.Hide ();
			// Starts a second copy of the app's own assembly under mono. Standard error is read to
			// its end, so its text is ready for the assertion message. The hidden first window is
			// then expected to be shown again.
			Process second = Process.Start (new ProcessStartInfo ("mono", "\"" + new Uri (typeof(MainWindow).Assembly.CodeBase).LocalPath + "\"") { UseShellExecute = false, RedirectStandardError = true });
			string errors = second.StandardError.ReadToEnd ();
			Gui.Until (() => second.HasExited, 30000);
			Assert.True (second.ExitCode == 0, errors);
			Gui.Until (() => window.Visible);
		}

		[Theory]
		[InlineData ("not-an-email", "secret123", "You have entered an invalid email")]
		[InlineData ("reader@example.com", "", "You need to enter a password")]
		[InlineData ("reader@example.com", "wrongpass", "Invalid Email / Password")]
		// A well-formed address with '+' and a long top-level domain is asked of the server.
		[InlineData ("reader+refs@example.school", "secret123", "Invalid Email / Password")]
		public void LoginRefusesBadInput (string email, string password, string message)
		{
			login (email, password);
			Label status = Gui.Get<Label> (loginControl, "lblStatus");
			Button button = Gui.Get<Button> (loginControl, "btnLogin");
			// Waiting for the button to become sensitive again, as well as for the message, makes
			// sure the attempt has finished.
			Gui.Until (() => status.Text == message && button.Sensitive);
			Assert.False (masterControl.Visible);
		}

		[Fact]
		public void LoginWithAnAccountShowsTheMainView ()
		{
			loginAndLoad ();
			Assert.False (loginControl.Visible);
			// Without remember-me, the saved authentication token stays empty.
			Assert.Equal ("", Settings.Default.USER_AUTHENTICATION);
		}

		[Fact]
		public void RememberMeOnANewMachineKeepsTheSettingsAndLogsInByItselfAtTheNextStart ()
		{
			login ("reader@example.com", "secret123", true);
			Gui.Until (() => masterControl.Visible && itemCount == 4);
			// Checks that the command channel uses the new login: the reply must name an author of
			// item 1001.
			Assert.Contains ("Okafor", Gui.Send ("{\"command\":\"ListReferences\",\"args\":[1001]}"));
			// Ends the first window and its command channel, as a closing app would, before the
			// next start is replayed.
			window.KillComm ();
			window.Destroy ();

			// The next start reads the saved settings again, through MainClass's steps.
			Settings.Default.Reload ();
			// Runs MainClass's start-up settings step on the reloaded values, as a new launch
			// would.
			Gui.Call (Gui.MainClass, "startSettings");
			Assert.True (Settings.Default.USER_REMEMBERME);
			Assert.Equal ("reader@example.com", Settings.Default.LAST_LOGIN_EMAIL);
			// No login call is made for this window: it is expected to log in from the saved
			// settings and load the four items by itself.
			MainWindow next = new MainWindow ();
			try {
				MasterControl nextMaster = Gui.Get<MasterControl> (next, "masterControl");
				Gui.Until (() => nextMaster.Visible && Gui.Get<ListStore> (nextMaster, "itemStore").IterNChildren () == 4);
				// AutoLogin fills the password field with a placeholder, not the password.
				Assert.Equal ("password", Gui.Get<Entry> (Gui.Get<LoginControl> (next, "loginControl"), "inputPassword").Text);
			} finally {
				// Closing the second window's channel in finally happens even if the wait times
				// out, because Dispose handles only the base window.
				next.KillComm ();
			}
		}

		[Fact]
		public void AccountLinksOpenTheirPages ()
		{
			// The handlers are called directly with a null sender and null args. Each is expected
			// to open a page under the StandIn URL.
			Gui.Call (loginControl, "eventboxForgotPwd_OnPressed", null, null);
			Gui.Call (loginControl, "eventboxNewAccount_OnPressed", null, null);
			// The pages open asynchronously, so each one is awaited on its own and their order
			// doesn't matter.
			Gui.Until (() => standIn.Opened (standIn.Url + "forgot-password"));
			Gui.Until (() => standIn.Opened (standIn.Url + "register"));
		}

		[Fact]
		public void MainViewListsPreviewsReloadsSwitchesAndLogsOut ()
		{
			loginAndLoad ();
			TextView preview = Gui.Get<TextView> (Gui.Get<PreviewControl> (masterControl, "previewControl"), "textPreview");
			// Row 2 is the third item; its preview must show the title and the formatted journal
			// line.
			select (2);
			// Gives the selection handler time to fill the preview before its text is read.
			Gui.Run (100);
			Assert.Contains ("Soil microbes under drought", preview.Buffer.Text);
			Assert.Contains ("Ecology Letters 24 (7) : p 1450-1461, 2021", preview.Buffer.Text);
			select ();
			Assert.Contains ("(No items selected)", preview.Buffer.Text);

			Gui.Get<Button> (masterControl, "btnReload").Click ();
			Gui.Until (() => Gui.Get<Label> (masterControl, "lblStatus").Text.EndsWith ("4 items"));

			// The first switch gives the vertical layout: the window width becomes
			// DEFAULT_WIDTH_VER, the splitter becomes an HPaned at half that width, and "Vertical"
			// is saved. The second switch returns to a VPaned at DEFAULT_HEIGHT_HOR.
			Gui.Get<Button> (masterControl, "btnSwitchView").Click ();
			Gui.Until (() => window.Allocation.Width == Settings.Default.DEFAULT_WIDTH_VER);
			Assert.IsType<HPaned> (Gui.Get<Paned> (masterControl, "splitter"));
			Assert.Equal ("Vertical", Settings.Default.LAST_ORIENTATION);
			Assert.Equal (Settings.Default.DEFAULT_WIDTH_VER / 2, Gui.Get<Paned> (masterControl, "splitter").Position);
			Gui.Get<Button> (masterControl, "btnSwitchView").Click ();
			Gui.Until (() => window.Allocation.Height == Settings.Default.DEFAULT_HEIGHT_HOR);
			Assert.IsType<VPaned> (Gui.Get<Paned> (masterControl, "splitter"));

			Gui.Get<Button> (masterControl, "btnLogout").Click ();
			Gui.Until (() => loginControl.Visible && !masterControl.Visible);
			// Logout empties the item store as well as hiding the master view.
			Assert.Equal (0, itemCount);

			// The preview is plain text: characters stand as they are.
			login ("student@example.com", "campus42");
			// The second account has a single item.
			Gui.Until (() => masterControl.Visible && itemCount == 1);
			select (0);
			Assert.StartsWith ("Master's Thesis", preview.Buffer.Text.Trim ());
			Gui.Get<Button> (masterControl, "btnLogout").Click ();
			Gui.Until (() => loginControl.Visible);

			// A login that fails on the way doesn't reuse the earlier login's success.
			Settings.Default.URI_LOGINHANDLER = "unreachable";
			// With the login handler address changed, the same credentials that worked before must
			// now fail.
			login ("reader@example.com", "secret123");
			Gui.Until (() => Gui.Get<Label> (loginControl, "lblStatus").Text == "Invalid Email / Password");
			Assert.False (masterControl.Visible);
		}

		[Fact]
		public void ClosingHidesTheWindowAndTheTrayAndPlugInCommandsShowAndHideIt ()
		{
			MainClassWindow ();
			window.Resize (500, 880);
			// Waiting for the allocation makes sure the delete handler sees the new width of 500
			// and saves it.
			Gui.Until (() => window.Allocation.Width == 500);
			// Calls the delete handler directly; the window must be hidden, not destroyed, and its
			// width saved.
			Gui.Call (window, "OnDeleteEvent", null, new DeleteEventArgs ());
			Assert.False (window.Visible);
			Assert.Equal (500, Settings.Default.LAST_WIDTH_HOR);

			// A window shown again before its hiding is seen counts as iconified: let it settle.
			Gui.Run (300);
			// Activating the tray icon shows the hidden window again.
			Gui.Call (Gui.MainClass, "trayIcon_Activated", null, EventArgs.Empty);
			Assert.True (window.Visible);
			Gui.Run (300);
			// Each toggle command replies OK and flips the window's visibility, with a 300 ms
			// pause between changes.
			Assert.Equal ("{\"Result\":\"OK\"}", Gui.Send ("{\"command\":\"ToogleVelvoLiaDesktopWindow\",\"args\":\"\"}"));
			Assert.False (window.Visible);
			Gui.Run (300);
			Gui.Send ("{\"command\":\"ToogleVelvoLiaDesktopWindow\",\"args\":\"\"}");
			Assert.True (window.Visible);
			// Logs in after the window is shown, so the hide command is tested with a loaded view.
			loginAndLoad ();
			Gui.Send ("{\"command\":\"HideVelvoLiaDesktopWindow\",\"args\":\"\"}");
			Assert.False (window.Visible);
			// Input that isn't a JSON command gets the unknown-command error.
			Assert.Equal ("{\"Error\":\"Unknown command\"}", Gui.Send ("not a command"));

			window.KillComm ();
			window.Destroy ();
			// A new window must restore the saved 500 by 880 size.
			MainWindow next = new MainWindow ();
			try {
				Gui.Until (() => next.Allocation.Width == 500 && next.Allocation.Height == 880);
			} finally {
				next.KillComm ();
			}
		}

		[Fact]
		public void TrayMenuItemsDoTheirWork ()
		{
			MainClassWindow ();
			Gui.Call (Gui.MainClass, "createTrayIconMenu");
			// Collects the tray menu's items without separators. item finds one by its label text,
			// and First throws if no label matches.
			MenuItem[] items = Gui.GetStatic<Menu> (Gui.MainClass, "trayIconContextMenu").Children.OfType<MenuItem> ().Where (menuItem => !(menuItem is SeparatorMenuItem)).ToArray ();
			Func<string, MenuItem> item = text => items.First (candidate => ((Label)candidate.Child).Text == text);

			item ("Quick Start guide").Activate ();
			Gui.Until (() => Gui.Window<BradeDorQuickStart> () != null);

			// Turns on auto-close both in the settings and in the master control's bAutoClose
			// field.
			item ("Close after inserting citations").Activate ();
			Assert.True (Settings.Default.DEFAULT_IS_AUTOCLOSE);
			Assert.True (Gui.Get<bool> (masterControl, "bAutoClose"));

			// On a machine without that word processor, the installer item is expected to show an
			// alert saying it can't be found.
			item ("Install plug-in for Microsoft Word").Activate ();
			Gui.Until (() => Gui.Window<AlertDialog> () != null);
			Assert.NotNull (Gui.Find<Label> (Gui.Window<AlertDialog> (), label => label.Text.Contains ("cannot find Microsoft Word")));

			item ("Install plug-in for OpenOffice/LibreOffice").Activate ();
			// The other plug-in item opens its relative .oxt path.
			Gui.Until (() => standIn.Opened ("./files/plugins/openoffice/BradeDorOpenOffice.oxt"));

			// Exit hides the tray icon, saves the window height, and stops answering commands, so
			// Send returns null.
			item ("Exit").Activate ();
			Assert.False (Gui.GetStatic<StatusIcon> (Gui.MainClass, "trayIcon").Visible);
			Assert.Equal (window.Allocation.Height, Settings.Default.LAST_HEIGHT_HOR);
			Assert.Null (Gui.Send ("{\"command\":\"ShowWarning\",\"args\":\"\"}"));
		}

		[Fact]
		public void UpdateCheckOffersTheNewerVersionAndOkOpensItsDownload ()
		{
			// The update check runs without any click; StandIn's version.xml offers version
			// 1.1.0.0.
			Gui.Until (() => Gui.Window<UpdateDialog> () != null);
			UpdateDialog update = Gui.Window<UpdateDialog> ();
			Assert.Contains ("( 1.1.0.0 )", Gui.Get<Label> (update, "lblMsg").Text);
			Gui.Get<Button> (update, "buttonOk").Click ();
			Gui.Until (() => standIn.Opened ("/downloads/CitationTool-1.1.0.0.tar.gz"));
		}

		[Fact]
		public void TemplatesDialogDownloadsAndOpensTheChosenTemplate ()
		{
			// Deletes the templates folder under the home folder so that downloads are checked
			// from scratch. DEFAULT_TEMPLATES_FOLDER is the same path, relative to home.
			string folder = Environment.GetFolderPath (Environment.SpecialFolder.Personal) + "/.valtelio-test-templates/";
			if (Directory.Exists (folder))
				Directory.Delete (folder, true);
			Settings.Default.DEFAULT_TEMPLATES_FOLDER = "/.valtelio-test-templates/";
			loginAndLoad ();

			Gui.Get<Button> (masterControl, "btnTemplates").Click ();
			TemplatesControlDialog dialog = Gui.Window<TemplatesControlDialog> ();
			TreeView tree = Gui.Get<TreeView> (dialog, "treeTemplates");
			// Two institution rows load at the top, and the first one has two templates.
			Gui.Until (() => tree.Model.IterNChildren () == 2);
			TreeIter institution;
			tree.Model.GetIterFirst (out institution);
			Assert.Equal ("NorthfieldUniversity", tree.Model.GetValue (institution, 0));
			Assert.Equal (2, tree.Model.IterNChildren (institution));

			// Path "0:1" is the first institution's second template; selecting it downloads the
			// preview image.
			tree.SetCursor (new TreePath ("0:1"), null, false);
			Gui.Run (200);
			Assert.True (File.Exists (folder + "PhDThesis.png"));
			Button template = Gui.Find<Button> (dialog, button => button.TooltipText == "PhDThesis.dotx");
			// Clicking the template's button downloads the .dotx file and opens it from the
			// folder.
			template.Click ();
			Gui.Until (() => standIn.Opened (folder + "PhDThesis.dotx"));
			Assert.True (File.Exists (folder + "PhDThesis.dotx"));
		}

		[Fact]
		public void HelpActionsShowAboutAndOpenTheGuides ()
		{
			// Points SERVER_ADDRESS at StandIn's api path before the About dialog opens; label15
			// is then expected to be visible.
			Settings.Default.SERVER_ADDRESS = standIn.Url + "api/";
			Gui.Get<Gtk.Action> (window, "AboutCitationToolAction").Activate ();
			AboutBradeDorDialog about = Gui.Window<AboutBradeDorDialog> ();
			Assert.Equal ("About CitationTool ( version 1.0.1.0 )", about.Title);
			Assert.True (Gui.Get<Label> (about, "label15").Visible);

			Gui.Get<Gtk.Action> (window, "QuickStartAction").Activate ();
			Assert.NotNull (Gui.Window<BradeDorQuickStart> ());
			Gui.Get<Gtk.Action> (window, "FAQAction").Activate ();
			Gui.Get<Gtk.Action> (window, "TutorialsAction").Activate ();
			// Each help action opens its page asynchronously, so each one is awaited.
			Gui.Until (() => standIn.Opened ("/guide/quick-start"));
			Gui.Until (() => standIn.Opened ("/help/?s=FAQ"));
			Gui.Until (() => standIn.Opened ("/guide/tutorials"));
		}
	}
}
