/*
 * Tests the libraries without the GUI: User against StandIn's account server, CitationStyle
 * formatting of GlobalVars' sample items, CommonTools.GetAuthorsString, and BradeDorPlugin.Connect
 * over TCP. The assembly attribute runs all test classes in this assembly one at a time. They
 * share the static state in Gui and Settings, and this class listens on a fixed port.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using BradeDorPluginDLL;
using CitationEngine.CitationGenerator;
using ValteLio.Classes;
using VelvoLiaLibs.Classes;
using VelvoLiaLibs.Entities;
using VelvoLiaLibs.Enums;
using VelvoLiaLibs.Tools;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace ValteLio.Tests
{
	public class LibraryTests : IClassFixture<StandIn>
	{
		private readonly StandIn standIn;

		public LibraryTests (StandIn standIn)
		{
			this.standIn = standIn;
		}

		/// <summary>The login reply made into a User, as MainWindow.showMaster does.</summary>
		private User login (string email, string password)
		{
			// The login reply comes wrapped in parentheses. The regex removes a leading "(" and a
			// trailing ")" so the rest parses as a dictionary of strings, which is why AccountType
			// is parsed here.
			Dictionary<string, string> result = new JavaScriptSerializer ().Deserialize<Dictionary<string, string>> (Regex.Replace (standIn.Login (email, password), @"^\(|\)$", ""));
			return new User (result ["UserID"], result ["LastName"], result ["ForeName"], result ["Authentication"], result ["ServerAddress"], Int32.Parse (result ["AccountType"]), result ["InstitutionID"], result ["iThenticate"]);
		}

		private CitationStyle loadStyle (User user, StyleOwner owner, string name)
		{
			// LoadStyle returns the style's JSON text, which is read straight into a
			// CitationStyle.
			return new JavaScriptSerializer ().Deserialize<CitationStyle> (user.LoadStyle (owner, name));
		}

		[Fact]
		public void UserLoadsStylesAndItemsFromTheAccountServer ()
		{
			User user = login ("reader@example.com", "secret123");

			// The ID arrives as the string "5" and is parsed by the constructor.
			Assert.Equal (5, user.UserID);
			Assert.Equal (new [] { "Lab Numbered" }, user.LoadUserCitationStyleNames ());
			Assert.Equal (new [] { "APA (6th edition)", "Vancouver" }, user.LoadOfficialStyleNames ());
			Assert.Equal (new [] { "APA (6th edition)", "Harvard", "Vancouver" }, user.LoadAllOfficialStyleNames ());
			CitationStyle style = loadStyle (user, StyleOwner.Personal, "Lab Numbered");
			Assert.Equal ("Lab Numbered", style.Name);
			Assert.True (style.Numbered);
			Assert.True (user.CheckStyleAccess ("Vancouver"));
			// A style the account isn't offered must give false.
			Assert.False (user.CheckStyleAccess ("Thesis Style"));

			List<ItemMasterRow> items = user.LoadItems ();
			Assert.Equal (new [] { 1001, 1002, 1003, 1004 }, items.Select (item => item.ItemID));
			Assert.Equal (ItemTypes.Journal, items [0].ItemTypeID);
			// The second item's second name is typed as a publisher.
			Assert.Equal (NameTypes.Publisher, items [1].Authors [1].NameTypeID);
			// A missing second title is read as "".
			Assert.Equal ("", items [1].Title2);

			// With a changed token the server refuses the request, which surfaces as a
			// WebException.
			user.Authentication = "forged";
			Assert.Throws<WebException> (() => user.LoadItems ());
		}

		/// <summary>The three blocks of CitationStylePreviewControl, on GlobalVars' sample items.</summary>
		private ReferenceCitationItem previewCitations (CitationStyle style)
		{
			// The three blocks cite sample items by list index, and index keeps counting across
			// blocks, from 0 to 11.
			List<ItemMasterRow> listItems = GlobalVars.GetSampleItemList ();
			ReferenceCitationItem rci = new ReferenceCitationItem ();
			int index = 0;
			foreach (int[] block in new [] { new [] { 6, 1, 2 }, new [] { 0, 3, 4 }, new [] { 0, 1, 2, 5, 6, 7 } }) {
				TextCitationItem tci = rci.AddBlock ();
				foreach (int i in block)
					tci.AddItem (listItems [i], "", index++, "");
			}
			// Formats each block's citation and the reference list in the given style.
			style.GenerateCitation (rci, true, false);
			return rci;
		}

		[Fact]
		public void AuthorDateAndNumberedStylesFormatTheSampleItems ()
		{
			User user = login ("reader@example.com", "secret123");
			ReferenceCitationItem apa = previewCitations (loadStyle (user, StyleOwner.OFFICIAL, "APA (6th edition)"));
			ReferenceCitationItem vancouver = previewCitations (loadStyle (user, StyleOwner.OFFICIAL, "Vancouver"));

			// The HTML output puts &nbsp; around the "&" between two authors.
			Assert.Equal ("(Roguskie, 2005; Rezi&nbsp;&&nbsp;Allam, 1995; Ramakrishna et al., 2005)", string.Concat (apa.TextCitations [0].FormatString));
			// No authors: editors, then publishers, stand in for them.
			Assert.Equal ("(Kennedy et al., 2000; Kennedy&nbsp;&&nbsp;McBean, 2001; Virginia Law Foundation Committee on Continuing Legal Education, 1987)", string.Concat (apa.TextCitations [1].FormatString));
			// The list is split on <br />, and the empty piece before the first break is dropped.
			// The 12 citations name 8 distinct items.
			string[] apaList = Regex.Split (apa.FormatString, "<br />").Skip (1).ToArray ();
			Assert.Equal (8, apaList.Length);
			Assert.StartsWith ("Barlow, D., Chorpita, B., & Turovsky, J. (1996).", apaList [0]);
			Assert.Contains ("Kennedy, J., & McBean, M. K. (Eds.) (2001).", apa.FormatString);
			Assert.Contains ("<i>The American journal of emergency medicine, 26</i>(4), 490-6.", apa.FormatString);

			// Vancouver numbers items by first citation: 6→1, 1→2, 2→3, 0→4, 3→5, 4→6, 5→7, 7→8.
			// Block 2 (0,1,2,5,6,7) is therefore 4,2,3,7,1,8, which sorts to 1-4,7,8.
			Assert.Equal ("[1-3]", string.Concat (vancouver.TextCitations [0].FormatString));
			Assert.Equal ("[4-6]", string.Concat (vancouver.TextCitations [1].FormatString));
			Assert.Equal ("[1-4,7,8]", string.Concat (vancouver.TextCitations [2].FormatString));
			Assert.StartsWith ("<br />1.&nbsp;Roguskie J. The role of Pseudomonas", vancouver.FormatString);
			Assert.Contains ("4.&nbsp;Kennedy J, Quinn JV, Hollander JE. The cyanoacrylate topical skin adhesives. Am J Emerg Med. 2000;26(4):490-6.", vancouver.FormatString);
		}

		[Fact]
		public void GenerateCitationKeepsPrefixesAndGivesPlainTextOnRequest ()
		{
			List<ItemMasterRow> items = GlobalVars.GetSampleItemList ();
			// A numbered style with default settings. With false as the second flag the reference
			// list stays "", while the prefix "see " and the suffix ", p. 5" stay inside the
			// brackets.
			CitationStyle numbered = new CitationStyle { Numbered = true };
			ReferenceCitationItem rci = new ReferenceCitationItem ();
			TextCitationItem block = rci.AddBlock ();
			block.AddItem (items [0], "see ", 0, "");
			block.AddItem (items [1], "", 1, ", p. 5");
			numbered.GenerateCitation (rci, false, true);
			Assert.Equal ("[see 1, 2, p. 5]", string.Concat (block.FormatString));
			Assert.Equal ("", rci.FormatString);

			CitationStyle authorDate = new CitationStyle ();
			// The same block in a default author-date style is sorted by author; the prefix stays
			// in front and the suffix stays after its own item.
			authorDate.GenerateCitation (rci, true, true);
			Assert.Equal ("(see Kennedy et al., 2000; Rezi & Allam, 1995, p. 5)", string.Concat (block.FormatString));
			// Plain text: one entry a line, no markup; abbreviated journal name by default.
			Assert.Equal ("Kennedy, J., Quinn, J. V., & Hollander, J. E. (2000). The cyanoacrylate topical skin adhesives. Am J Emerg Med, 26(4), 490-6.\n"
				+ "Rezi, A., & Allam, M. (1995). Techniques in array processing by means of transformations. In Control and Dynamic Systems, Vol. 69 Multidimensional Systems (pp. 133-180). Academic Press.", rci.FormatString);
		}

		[Fact]
		public void AuthorsStringLeavesOutPublishers ()
		{
			ItemMasterRow item = GlobalVars.GetSampleItemList () [1];
			// The item's publisher is left out. With true, each given name keeps only its first
			// initial, so "CT" becomes "C".
			Assert.Equal ("Rezi, A; Allam, M; Leondes, CT", CommonTools.GetAuthorsString (item.Authors, false));
			Assert.Equal ("Rezi, A; Allam, M; Leondes, C", CommonTools.GetAuthorsString (item.Authors, true));
		}

		[Fact]
		public void ConnectSendsTheCommandAndReturnsTheReply ()
		{
			// With no listener on the port, Connect returns null.
			Assert.Null (new BradeDorPlugin ().Connect ("{\"command\":\"ShowWarning\"}"));

			// Listens on 23000, the port Connect is expected to use.
			TcpListener listener = new TcpListener (IPAddress.Loopback, 23000);
			listener.Start ();
			string received = null;
			Thread server = new Thread (() => {
				using (TcpClient client = listener.AcceptTcpClient ()) {
					byte[] buffer = new byte [4096];
					NetworkStream stream = client.GetStream ();
					// A single Read here expects the whole command to arrive in one piece.
					received = Encoding.UTF8.GetString (buffer, 0, stream.Read (buffer, 0, buffer.Length));
					// The reply comes in two parts, the second a moment later.
					byte[] reply = Encoding.UTF8.GetBytes ("{\"Result\":\"ünïcode\"}");
					// The first 6 bytes are ASCII, so the split falls between characters. Connect
					// must keep reading after the 300 ms pause and decode the non-ASCII text as
					// UTF-8.
					stream.Write (reply, 0, 6);
					Thread.Sleep (300);
					stream.Write (reply, 6, reply.Length - 6);
				}
			});
			server.Start ();
			TextReader console = Console.In;
			// A host with a console whose input nobody types.
			AnonymousPipeServerStream input = new AnonymousPipeServerStream (PipeDirection.In);
			Console.SetIn (new StreamReader (input));
			try {
				// Runs Connect on another task with a 10 s limit, so that a blocked read fails the
				// test instead of hanging it.
				Task<string> connect = Task.Run (() => new BradeDorPlugin ().Connect ("{\"command\":\"ShowWarning\",\"args\":\"Größe\"}"));
				Assert.True (connect.Wait (10000));
				Assert.Equal ("{\"Result\":\"ünïcode\"}", connect.Result);
				server.Join ();
				// The server must receive the exact UTF-8 command, non-ASCII characters included.
				Assert.Equal ("{\"command\":\"ShowWarning\",\"args\":\"Größe\"}", received);
			} finally {
				// Restores the console and frees port 23000 even when an assertion fails.
				Console.SetIn (console);
				listener.Stop ();
			}
		}
	}
}
