/*
 * Tests the plug-in commands and the citation style dialog. Most commands go through Gui.Send and
 * reply with JSON, which json parses. ChangeStyle replies only after its dialog closes, so
 * openStyleDialog sends it on another thread with Gui.Sending. The test then works the dialog and
 * collects the reply with answer. Meanwhile Gui.Until keeps the main loop running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Gtk;
using ValteLio.Controls;
using VelvoLiaLibs.Classes;
using VelvoLiaLibs.Enums;
using Xunit;
using Settings = ValteLio.Properties.Settings;

namespace ValteLio.Tests
{
	/// <summary>The plug-in commands, sent through BradeDorPlugin.Connect, and the style dialog.</summary>
	public class CommandTests : AppTestBase
	{
		/// <summary>
		/// The reply to this command arrives only after the style dialog is closed with OK or
		/// Cancel.
		/// </summary>
		private const string changeStyle = "{\"command\":\"ChangeStyle\",\"args\":\"\"}";

		public CommandTests (StandIn standIn) : base (standIn)
		{
		}

		private static Dictionary<string, object> json (string reply)
		{
			return new JavaScriptSerializer ().Deserialize<Dictionary<string, object>> (reply);
		}

		/// <summary>Opens the style dialog through ChangeStyle and waits for its styles.</summary>
		private CitationStyleControl openStyleDialog (out Task<string> reply)
		{
			// Sent on another thread, because the reply waits for the dialog this test still has
			// to work.
			reply = Gui.Sending (changeStyle);
			CitationStyleControl dialog = null;
			// The assignment inside the condition keeps the dialog that was found.
			Gui.Until (() => (dialog = Gui.Window<CitationStyleControl> ()) != null);
			TreeView tree = Gui.Get<TreeView> (dialog, "treeStyles");
			// A click on the "Loading ..." row while the styles load does nothing.
			if (!(tree.Model is TreeModelFilter))
				tree.SetCursor (new TreePath ("0"), null, false);
			// The model becomes a TreeModelFilter once the styles have loaded; before that it
			// holds the loading row.
			Gui.Until (() => tree.Model is TreeModelFilter);
			return dialog;
		}

		private static List<string> rows (TreeModel model, int column)
		{
			List<string> values = new List<string> ();
			// Visits every row, headings and their children, in tree order; returning false
			// continues the walk.
			model.Foreach ((m, path, iter) => {
				values.Add ((string)m.GetValue (iter, column));
				return false;
			});
			return values;
		}

		private static string answer (Task<string> reply)
		{
			// Keeps pumping the main loop while it waits, because the reply can depend on events
			// in the dialog.
			Gui.Until (() => reply.IsCompleted);
			return reply.Result;
		}

		[Fact]
		public void InsertCitationAnswersWithTheSelectedItems ()
		{
			string insert = "{\"command\":\"InsertCitation\",\"args\":\"\"}";
			Assert.Equal ("{\"Error\":\"Please log in to CitationTool first\"}", Gui.Send (insert));
			loginAndLoad ();
			Assert.Equal ("{\"Error\":\"No items selected\"}", Gui.Send (insert));

			select (0, 2);
			// Rows 0 and 2 are items 1001 and 1003; the reply holds one combined citation and the
			// IDs in that order.
			Assert.Equal ("{\"Citation\":\"(Okafor & Lindqvist, 2019; Brandt et al., 2021)\",\"ItemIDs\":[1001,1003]}", Gui.Send (insert));
			Assert.True (window.Visible);
			// With auto-close on, an insertion hides the window.
			window.ToggleAutoCloseMode ();
			Gui.Send (insert);
			Gui.Until (() => !window.Visible);
		}

		[Fact]
		public void ChangeStyleMakesTheChosenStyleCurrentAndCancelKeepsIt ()
		{
			loginAndLoad ();
			Task<string> reply;
			CitationStyleControl dialog = openStyleDialog (out reply);
			TreeView tree = Gui.Get<TreeView> (dialog, "treeStyles");
			TreePath vancouver = null;
			// Looks for the first row whose column 3, the style name, is "Vancouver", and
			// returning true stops the walk. Copy keeps the path after the callback returns.
			tree.Model.Foreach ((m, path, iter) => {
				if ((string)m.GetValue (iter, 3) == "Vancouver")
					vancouver = path.Copy ();
				return vancouver != null;
			});
			tree.SetCursor (vancouver, null, false);
			Button ok = Gui.Get<Button> (dialog, "buttonOk");
			Gui.Until (() => ok.Sensitive);
			ok.Click ();
			Assert.Equal ("{\"Style\":\"Vancouver\"}", answer (reply));
			// The chosen style is saved after the previous one in the recently used list.
			Assert.Equal ("{\"APA (6th edition)\":-1,\"Vancouver\":-1}", Settings.Default.LAST_USED_CITATIONSTYLES);
			// After the change, ListReferences formats entries as a numbered list.
			Assert.StartsWith ("1. Okafor AN, Lindqvist P.", (string)json (Gui.Send ("{\"command\":\"ListReferences\",\"args\":[1001]}")) ["References"]);

			dialog = openStyleDialog (out reply);
			TreeModel model = Gui.Get<TreeView> (dialog, "treeStyles").Model;
			TreeIter first;
			// Path "0:0" is the first entry under the first heading, where the latest choice now
			// comes first.
			model.GetIter (out first, new TreePath ("0:0"));
			Assert.Equal ("Vancouver", model.GetValue (first, 3));
			Gui.Get<Button> (dialog, "buttonCancel").Click ();
			Assert.Equal ("{\"Result\":\"Cancelled\"}", answer (reply));
			// Cancel leaves the recently used list unchanged, still ending with the chosen style.
			Assert.EndsWith ("\"Vancouver\":-1}", Settings.Default.LAST_USED_CITATIONSTYLES);
		}

		[Fact]
		public void ListReferencesAndRefreshCitationFormatInTheCurrentStyle ()
		{
			loginAndLoad ();
			// The italic tags are removed from the expected text because ListReferences returns
			// plain text. Entries are sorted by author, not in the requested order 1003, 1001, and
			// are joined with "\n".
			Assert.Equal ("Brandt, L., Castillo, J., & Nguyen, T. M. (2021). Soil microbes under drought. <i>Ecology Letters</i>, 24(7), 1450-1461.".Replace ("<i>", "").Replace ("</i>", "")
				+ "\nOkafor, A. N., & Lindqvist, P. (2019). Sleep and memory consolidation in adolescents. Journal of Sleep Research, 31(2), 112-120.",
				json (Gui.Send ("{\"command\":\"ListReferences\",\"args\":[1003,1001]}")) ["References"]);

			// Takes one ID array per citation and returns one citation per array plus a reference
			// list. The three distinct items give three lines.
			Dictionary<string, object> refreshed = json (Gui.Send ("{\"command\":\"RefreshCitation\",\"args\":[[1003],[1001,1002],[1003]]}"));
			Gui.Run (100);
			Assert.Null (Gui.Window<RefreshingWindow> ());
			Assert.Equal (new object[] { "(Brandt et al., 2021)", "(Okafor & Lindqvist, 2019; Haraldsen, 2015)", "(Brandt et al., 2021)" }, ((System.Collections.IEnumerable)refreshed ["Citations"]).Cast<object> ());
			Assert.Equal (3, ((string)refreshed ["References"]).Split ('\n').Length);

			// An unknown ID gives an error that names it.
			Assert.Equal ("{\"Error\":\"Unknown item ID: 42\"}", Gui.Send ("{\"command\":\"RefreshCitation\",\"args\":[[1001],[42]]}"));
		}

		[Fact]
		public void ShowWarningAndNoMicrosoftWordInstalledShowAlerts ()
		{
			Assert.Equal ("{\"Result\":\"OK\"}", Gui.Send ("{\"command\":\"ShowWarning\",\"args\":\"Save the document first\"}"));
			AlertDialog alert = Gui.Window<AlertDialog> ();
			Assert.NotNull (Gui.Find<Label> (alert, label => label.Text == "Save the document first"));
			Gui.Get<Button> (alert, "buttonOk").Click ();
			Assert.Null (Gui.Window<AlertDialog> ());

			Gui.Send ("{\"command\":\"NoMicrosoftWordInstalled\",\"args\":\"\"}");
			Assert.NotNull (Gui.Find<Label> (Gui.Window<AlertDialog> (), label => label.Text.Contains ("Microsoft Word")));
		}

		[Fact]
		public void StyleDialogGroupsPreviewsAndOpensTheEditor ()
		{
			loginAndLoad ();
			Task<string> reply;
			CitationStyleControl dialog = openStyleDialog (out reply);
			TreeModel model = Gui.Get<TreeView> (dialog, "treeStyles").Model;
			List<string> headings = new List<string> ();
			TreeIter iter;
			// Walks the top-level rows only. Headings are read from column 1, with markup removed
			// before they are compared.
			for (bool more = model.GetIterFirst (out iter); more; more = model.IterNext (ref iter))
				headings.Add ((string)model.GetValue (iter, 1));
			Assert.Equal (new [] { "Recently Used Styles", "My Citation Styles", "Commonly Used Styles", "Other RalroRix Official Styles" },
				headings.Select (heading => System.Text.RegularExpressions.Regex.Replace (heading, "<[^>]+>", "")));

			CitationStylePreviewControl preview = Gui.Get<CitationStylePreviewControl> (dialog, "PreviewControl");
			Label previewText = Gui.Get<Label> (preview, "lblPreviewText");
			// The preview fills asynchronously from the sample items, so the test waits for its
			// reference part.
			Gui.Until (() => previewText.Text.Contains ("References"));
			Assert.StartsWith ("Familial clustering (Roguskie, 2005; Rezi & Allam, 1995; Ramakrishna et al., 2005) of a disease", previewText.Text);

			// Another style chosen while one still loads, from a server that doesn't answer, is
			// taken at once; the newest choice is the one previewed.
			User user = Gui.Get<User> (preview, "currentUser");
			string server = user.ServerAddress;
			// Port 0 picks a free port. The listener accepts connections but never answers, so
			// requests sent to it hang.
			TcpListener silent = new TcpListener (IPAddress.Loopback, 0);
			silent.Start ();
			user.ServerAddress = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/";
			// Both calls must return within 5 s, which shows that LoadStyle doesn't wait for the
			// server.
			Stopwatch watch = Stopwatch.StartNew ();
			preview.LoadStyle (StyleOwner.OFFICIAL, "Harvard");
			preview.LoadStyle (StyleOwner.OFFICIAL, "Vancouver");
			Assert.InRange (watch.ElapsedMilliseconds, 0, 5000);
			// Restores the real server before the last choice, whose preview must be the one
			// shown.
			user.ServerAddress = server;
			preview.LoadStyle (StyleOwner.OFFICIAL, "APA (6th edition)");
			// Stopping the listener ends the hanging requests.
			silent.Stop ();
			Gui.Until (() => Gui.Get<Button> (preview, "btnEdit").Sensitive && previewText.Text.Contains ("References"));
			Assert.StartsWith ("Familial clustering (Roguskie, 2005;", previewText.Text);

			Gui.Get<Button> (preview, "btnEdit").Click ();
			Gui.Until (() => Gui.Window<AlertDialog> () != null);
			Gui.Get<Button> (Gui.Window<AlertDialog> (), "buttonOk").Click ();
			// After the alert, the editor URL carries the auth token, the owner and the escaped
			// style name.
			Gui.Until (() => standIn.Opened (standIn.Url + "styleeditor?auth=a5f0c3e1b2d94c7e8f6a1b0c9d8e7f65&owner=-1&style=APA+(6th+edition)"));
			// Opening the editor closes the dialog, and ChangeStyle answers Cancelled.
			Assert.Equal ("{\"Result\":\"Cancelled\"}", answer (reply));
		}

		[Fact]
		public void StyleDialogSearchFiltersTheStyles ()
		{
			loginAndLoad ();
			Task<string> reply;
			CitationStyleControl dialog = openStyleDialog (out reply);
			Entry search = Gui.Get<Entry> (dialog, "inputSearch");
			// The text is cleared and then set, so the search sees a change to "harv".
			search.Text = "";
			search.Text = "harv";
			TreeView tree = Gui.Get<TreeView> (dialog, "treeStyles");
			// The search waits for a second without typing.
			Gui.Run (1500);
			// Column 3 is empty on heading rows, so dropping those leaves only the matching
			// styles.
			Assert.Equal (new [] { "Harvard" }, rows (tree.Model, 3).Where (name => !string.IsNullOrEmpty (name)));

			search.Text = "no such style";
			Gui.Run (1500);
			// Headings always stay; no style is left under them.
			Assert.DoesNotContain (rows (tree.Model, 3), name => !string.IsNullOrEmpty (name));
			Gui.Get<Button> (dialog, "buttonCancel").Click ();
			Assert.Equal ("{\"Result\":\"Cancelled\"}", answer (reply));
		}
	}
}
