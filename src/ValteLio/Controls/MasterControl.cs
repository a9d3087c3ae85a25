/*
 * Hosts the logged-in item view and a local command server for word-processor plug-ins. The
 * constructor builds the widgets, wires the buttons and starts a listener thread that gives each
 * connection its own thread. That thread reads one command, parses it into Commands and passes it
 * to delegateInvokeCitingUI. Window and alert commands are posted to the GTK thread. Citing
 * commands need currentUser and format through CitationStyle against listItems, the items that
 * Reload last loaded. respond writes the JSON reply and closes the connection, and the plug-in
 * reads until the socket ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Script.Serialization;
using CitationEngine.CitationGenerator;
using Gtk;
using ValteLio.Classes;
using VelvoLiaLibs.Classes;
using VelvoLiaLibs.Entities;
using VelvoLiaLibs.Enums;
using VelvoLiaLibs.Tools;

namespace ValteLio.Controls
{
	/// <summary>
	/// The view after login: the user's items in a splitter with their preview, above it
	/// (horizontal) or beside it (vertical), under a row of buttons. From construction it also
	/// listens on DEFAULT_SOCKET_IP:DEFAULT_SOCKET_PORT for the commands of the word-processor
	/// plug-ins, one JSON command a connection, and answers each with JSON text.
	/// </summary>
	[System.ComponentModel.ToolboxItem(true)]
	public class MasterControl : Gtk.Bin
	{
		/// <summary>
		/// Set by the owning window; the buttons and the plug-in commands call these to act on the
		/// window.
		/// </summary>
		public DelegateLogout delegateLogout;
		public DelegateHideWindow delegateHideWindow;
		public DelegateShowWindow delegateShowWindow;
		public DelegateToogleWindow delegateToogleWindow;
		public DelegateSwitchView delegateSwitchView;
		public DelegateSaveDimensionSettings delegateSaveDimensionSettings;
		/// <summary>
		/// Assigned to this control's own handlers in the constructor, but public, so the owner can
		/// call or replace them.
		/// </summary>
		public DelegateInvokeCitingUI delegateInvokeCitingUI;
		public DelegateInsertCitation delegateInsertCitation;

		public bool bIsWindowVisible = true;
		public bool bIsInitialized = false;

		private Gtk.VBox verticalBox;
		private Gtk.HBox toolBox;
		private Gtk.Button btnTemplates;
		private Gtk.Button btnSwitchView;
		private Gtk.Button btnReload;
		private Gtk.Button btnLogout;
		private Gtk.Label lblStatus;
		private Gtk.Paned splitter;
		private Gtk.ScrolledWindow scrolledItems;
		private Gtk.TreeView treeItems;
		private PreviewControl previewControl;

		/// <summary>
		/// Each row holds its item's index into listItems in column 0, so a selected row maps back
		/// to its ItemMasterRow.
		/// </summary>
		private Gtk.ListStore itemStore;
		private List<ItemMasterRow> listItems = new List<ItemMasterRow> ();
		/// <summary>
		/// Null while logged out; citing commands answer with an error then.
		/// </summary>
		private User currentUser;
		/// <summary>
		/// Horizontal means a VPaned with the list above the preview, which is what Build creates.
		/// </summary>
		private Gtk.Orientation orientation = Gtk.Orientation.Horizontal;
		// Close after inserting citations.
		private bool bAutoClose;

		private TcpListener tcpListener;
		private Thread listenThread;
		// The plug-in waiting for an inserted citation.
		private TcpClient currentTcpClient;
		/// <summary>
		/// Set together with currentTcpClient by insertCitation and read by handlerInsertCitation;
		/// only one waiting plug-in is held, so a later InsertCitation replaces it.
		/// </summary>
		private NetworkStream currentNetWorkStream;

		/// <summary>
		/// Build must come first because the handlers attach to the widgets it creates; the server
		/// starts last, after delegateInvokeCitingUI is set, because a connection may arrive at
		/// once.
		/// </summary>
		public MasterControl ()
		{
			this.Build ();

			bAutoClose = Properties.Settings.Default.DEFAULT_IS_AUTOCLOSE;

			btnTemplates.Clicked += new EventHandler (btnTemplates_Clicked);
			btnSwitchView.Clicked += new EventHandler (btnSwitchView_Clicked);
			btnReload.Clicked += new EventHandler (btnReload_Clicked);
			btnLogout.Clicked += new EventHandler (btnLogout_Clicked);
			treeItems.Selection.Changed += new EventHandler (treeItems_SelectionChanged);

			delegateInvokeCitingUI = new DelegateInvokeCitingUI (handlerInvokeCitingUI);
			delegateInsertCitation = new DelegateInsertCitation (handlerInsertCitation);
			initializeTCPServer ();
		}

		//============================================================================================
		// Layout
		//--------------------------------------------------------------------------------------------
		protected virtual void Build ()
		{
			Stetic.Gui.Initialize (this);
			// Hands this Bin's size request and allocation to its child, verticalBox.
			Stetic.BinContainer.Attach (this);
			this.Name = "ValteLio.Controls.MasterControl";

			this.verticalBox = new Gtk.VBox ();
			this.verticalBox.Name = "verticalBox";
			this.verticalBox.Spacing = 6;

			this.toolBox = new Gtk.HBox ();
			this.toolBox.Name = "toolBox";
			this.toolBox.Spacing = 6;
			this.btnTemplates = newButton ("btnTemplates", "Select Template");
			this.btnSwitchView = newButton ("btnSwitchView", "Switch view");
			this.btnReload = newButton ("btnReload", "Reload");
			this.btnLogout = newButton ("btnLogout", "Logout");
			this.verticalBox.PackStart (this.toolBox, false, false, 0);

			this.lblStatus = new Gtk.Label ();
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Xalign = 0F;
			this.lblStatus.Xpad = 3;
			this.verticalBox.PackStart (this.lblStatus, false, false, 0);

			this.scrolledItems = new Gtk.ScrolledWindow ();
			this.scrolledItems.Name = "scrolledItems";
			this.scrolledItems.ShadowType = Gtk.ShadowType.EtchedIn;
			// There is no horizontal scrollbar, so the expanding Title and Authors columns
			// ellipsize to fit the width.
			this.scrolledItems.HscrollbarPolicy = Gtk.PolicyType.Never;

			// Column 0 is the item's index in listItems; the others are shown.
			this.itemStore = new Gtk.ListStore (typeof(int), typeof(string), typeof(string), typeof(string));
			this.treeItems = new Gtk.TreeView (this.itemStore);
			this.treeItems.Name = "treeItems";
			// With several rows selected, an inserted citation cites them all while the preview
			// shows only the first.
			this.treeItems.Selection.Mode = Gtk.SelectionMode.Multiple;
			this.treeItems.AppendColumn (newColumn ("Title", 1, true));
			this.treeItems.AppendColumn (newColumn ("Authors", 2, true));
			this.treeItems.AppendColumn (newColumn ("Year", 3, false));
			this.scrolledItems.Add (this.treeItems);

			this.previewControl = new PreviewControl ();
			this.previewControl.Name = "previewControl";

			this.splitter = new Gtk.VPaned ();
			this.splitter.Name = "splitter";
			// The preview takes what the window gains, so the position set before the splitter is
			// first allocated stays where it was put.
			this.splitter.Pack1 (this.scrolledItems, false, false);
			this.splitter.Pack2 (this.previewControl, true, false);
			this.verticalBox.PackStart (this.splitter, true, true, 0);

			this.Add (this.verticalBox);
			if (this.Child != null) {
				this.Child.ShowAll ();
			}
			// The control starts hidden.
			this.Hide ();
		}

		private Gtk.Button newButton (string name, string label)
		{
			Gtk.Button button = new Gtk.Button (label);
			button.Name = name;
			button.FocusOnClick = false;
			this.toolBox.PackStart (button, false, false, 0);
			return button;
		}

		private static Gtk.TreeViewColumn newColumn (string title, int column, bool expand)
		{
			Gtk.CellRendererText cell = new Gtk.CellRendererText ();
			// Expanding columns cut long text at the end; the year column keeps its full width.
			cell.Ellipsize = expand ? Pango.EllipsizeMode.End : Pango.EllipsizeMode.None;
			Gtk.TreeViewColumn treeColumn = new Gtk.TreeViewColumn (title, cell, "text", column);
			treeColumn.Expand = expand;
			treeColumn.Resizable = true;
			return treeColumn;
		}

		//============================================================================================
		// User data
		//--------------------------------------------------------------------------------------------
		public void InitializeUserData (User user)
		{
			currentUser = user;
			// Only the name is shown here; the items arrive with Reload.
			lblStatus.Text = user.ForeName + " " + user.LastName;
		}

		/// <summary>
		/// Loads the user's items from the account server again, on a worker thread.
		/// </summary>
		public void Reload ()
		{
			// The user is captured so that the completion can tell whether a logout or another
			// login happened meanwhile.
			User user = currentUser;
			if (user == null)
				return;
			lblStatus.Text = "Loading items ...";
			// LoadItems runs on the worker; the completion posts back to the GTK thread, where the
			// widgets and listItems are changed.
			BackgroundWorker bgLoadItems = new BackgroundWorker ();
			bgLoadItems.DoWork += delegate (object sender, DoWorkEventArgs e) {
				e.Result = user.LoadItems ();
			};
			bgLoadItems.RunWorkerCompleted += delegate (object sender, RunWorkerCompletedEventArgs e) {
				Application.Invoke (delegate {
					// A logout while loading drops the result.
					if (user != currentUser)
						return;
					// A failed load keeps the previous list.
					if (e.Error != null) {
						lblStatus.Text = "Your items could not be loaded.";
						return;
					}
					showItems ((List<ItemMasterRow>)e.Result);
					lblStatus.Text = user.ForeName + " " + user.LastName + ": " + listItems.Count + " items";
				});
			};
			bgLoadItems.RunWorkerAsync ();
		}

		private void showItems (List<ItemMasterRow> items)
		{
			// Clearing the store changes the selection, which still reads the old list.
			itemStore.Clear ();
			listItems = items;
			for (int i = 0; i < items.Count; i++) {
				// The year column takes the first four digits in a row from PubYear, then from
				// PubDate; with none, the cell is empty.
				Match year = Regex.Match (items [i].PubYear + " " + items [i].PubDate, @"\d{4}");
				itemStore.AppendValues (i, items [i].Title, CommonTools.GetAuthorsString (items [i].Authors, true), year.Value);
			}
			// The preview is cleared because the rows it came from are gone.
			previewControl.ClearText ();
		}

		public void Clear ()
		{
			currentUser = null;
			// Goes through showItems so that listItems and the store stay in step.
			showItems (new List<ItemMasterRow> ());
			lblStatus.Text = "";
		}

		private List<ItemMasterRow> getSelectedItems ()
		{
			List<ItemMasterRow> selected = new List<ItemMasterRow> ();
			// Each selected path gives an iterator whose column 0 is the index into listItems.
			foreach (TreePath path in treeItems.Selection.GetSelectedRows ()) {
				TreeIter iter;
				if (itemStore.GetIter (out iter, path))
					selected.Add (listItems [(int)itemStore.GetValue (iter, 0)]);
			}
			return selected;
		}

		private void treeItems_SelectionChanged (object sender, EventArgs e)
		{
			List<ItemMasterRow> selected = getSelectedItems ();
			if (selected.Count == 0)
				previewControl.ClearText ();
			else
				previewControl.PrepareText (selected [0]);
		}

		//============================================================================================
		// Splitter and orientation
		//--------------------------------------------------------------------------------------------
		/// <summary>
		/// Puts the splitter where it was saved for this orientation, or in the middle of a window
		/// of the given size when the saved place does not fit.
		/// </summary>
		public void PrepareSplitter (int iWidth, int iHeight)
		{
			// Horizontal uses a VPaned, whose position runs down from the top, so the height is
			// the limit; vertical uses the width. With a height of 600 and a saved 700, the
			// splitter goes to 300.
			int size = orientation == Orientation.Horizontal ? iHeight : iWidth;
			int saved = orientation == Orientation.Horizontal ? Properties.Settings.Default.LAST_SPLITTER_POS_HOR : Properties.Settings.Default.LAST_SPLITTER_POS_VER;
			splitter.Position = saved > 0 && saved < size ? saved : size / 2;
		}

		/// <summary>
		/// Takes the saved orientation and has the window switch to it.
		/// </summary>
		public void RestoreOrientation ()
		{
			// Anything other than the saved text of Vertical, including an empty setting, means
			// Horizontal; delegateSwitchView runs even when the orientation did not change.
			setOrientation (Properties.Settings.Default.LAST_ORIENTATION == Orientation.Vertical.ToString () ? Orientation.Vertical : Orientation.Horizontal);
			delegateSwitchView (orientation);
		}

		/// <summary>
		/// Keeps the orientation and, when it fits the window's size, the splitter's position.
		/// </summary>
		public void SaveSettings (int iWidth, int iHeight)
		{
			// A position of zero, or one that does not fit the window, is not stored, so
			// PrepareSplitter never reads a value it would reject.
			int size = orientation == Orientation.Horizontal ? iHeight : iWidth;
			if (splitter.Position > 0 && splitter.Position < size) {
				if (orientation == Orientation.Horizontal)
					Properties.Settings.Default.LAST_SPLITTER_POS_HOR = splitter.Position;
				else
					Properties.Settings.Default.LAST_SPLITTER_POS_VER = splitter.Position;
			}
			Properties.Settings.Default.LAST_ORIENTATION = orientation.ToString ();
			Properties.Settings.Default.Save ();
		}

		private void setOrientation (Orientation newOrientation)
		{
			// For a new orientation, a Paned of the other kind takes over both children.
			if (newOrientation == orientation)
				return;
			orientation = newOrientation;
			Gtk.Paned newSplitter = orientation == Orientation.Horizontal ? (Gtk.Paned)new Gtk.VPaned () : new Gtk.HPaned ();
			newSplitter.Name = "splitter";
			// The children leave the old splitter before they are packed, because a widget can
			// have only one parent; the old splitter is then removed and destroyed.
			splitter.Remove (scrolledItems);
			splitter.Remove (previewControl);
			newSplitter.Pack1 (scrolledItems, false, false);
			newSplitter.Pack2 (previewControl, true, false);
			verticalBox.Remove (splitter);
			splitter.Destroy ();
			splitter = newSplitter;
			verticalBox.PackStart (splitter, true, true, 0);
			// ShowAll is needed because the new splitter is created after Build's ShowAll.
			splitter.ShowAll ();
		}

		private void btnSwitchView_Clicked (object sender, EventArgs e)
		{
			// The geometry is filed under the orientation being left.
			delegateSaveDimensionSettings ();
			setOrientation (orientation == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal);
			Properties.Settings.Default.LAST_ORIENTATION = orientation.ToString ();
			Properties.Settings.Default.Save ();
			delegateSwitchView (orientation);
		}

		private void btnReload_Clicked (object sender, EventArgs e)
		{
			Reload ();
		}

		private void btnLogout_Clicked (object sender, EventArgs e)
		{
			delegateLogout ();
		}

		private void btnTemplates_Clicked (object sender, EventArgs e)
		{
			new TemplatesControlDialog ();
		}

		public void ToggleAutoCloseMode ()
		{
			// Changes the mode for this session only; the stored default is not written.
			bAutoClose = !bAutoClose;
		}

		//============================================================================================
		// TCP server for the plug-ins
		//--------------------------------------------------------------------------------------------
		private void initializeTCPServer ()
		{
			// A failure, such as a port already in use, is only logged, and the view works without
			// plug-ins.
			try {
				tcpListener = new TcpListener (IPAddress.Parse (Properties.Settings.Default.DEFAULT_SOCKET_IP), Properties.Settings.Default.DEFAULT_SOCKET_PORT);
				tcpListener.Start ();
				listenThread = new Thread (new ThreadStart (listenForClients));
				// Background threads do not keep the process alive at exit.
				listenThread.IsBackground = true;
				listenThread.Start ();
			} catch (Exception ex) {
				Console.WriteLine ("The plug-in port could not be opened: " + ex.Message);
			}
		}

		public void DestroyTcpComm ()
		{
			// Stopping the listener makes the blocked AcceptTcpClient throw, which ends
			// listenForClients through its empty catch.
			if (tcpListener != null)
				tcpListener.Stop ();
		}

		private void listenForClients ()
		{
			try {
				while (true) {
					// Each accepted client gets its own background thread, so a slow command does
					// not hold up the next connection.
					TcpClient client = tcpListener.AcceptTcpClient ();
					Thread clientThread = new Thread (new ParameterizedThreadStart (handlerClientComm));
					clientThread.IsBackground = true;
					clientThread.Start (client);
				}
			} catch {
			}
		}

		/// <summary>
		/// Reads one command, all that the plug-in sent before it waits for the reply.
		/// </summary>
		private void handlerClientComm (object client)
		{
			TcpClient tcpClient = (TcpClient)client;
			try {
				NetworkStream stream = tcpClient.GetStream ();
				byte[] bytes = new byte [Properties.Settings.Default.DEFAULT_MESSAGE_LENGTH];
				MemoryStream message = new MemoryStream ();
				// The plug-in keeps the connection open while it waits for the reply, so the end
				// of the command is not an end of stream; reading stops when a read returns 0 or
				// nothing more is buffered.
				do {
					int i = stream.Read (bytes, 0, bytes.Length);
					if (i == 0)
						break;
					message.Write (bytes, 0, i);
				} while (stream.DataAvailable);

				// An operation that no member names stays when the text is not a command.
				Commands command = new Commands ((Operations)(-1), null);
				command.Parse (Encoding.UTF8.GetString (message.ToArray ()));
				// Runs on this connection's thread; the stream stays open for the reply.
				delegateInvokeCitingUI (tcpClient, stream, command);
			} catch {
				// A failure while reading or dispatching closes the connection without a reply, so
				// BradeDorPlugin.Connect returns an empty string.
				tcpClient.Close ();
			}
		}

		private void handlerInvokeCitingUI (TcpClient client, NetworkStream stream, Commands command)
		{
			// The first switch answers the commands that need no login, lets the four citing
			// commands through and rejects any other operation.
			switch (command.Operation) {
			case Operations.BringVelvoLiaDesktopToFront:
				invokeWindowDelegate (client, stream, delegateShowWindow);
				return;
			case Operations.ToogleVelvoLiaDesktopWindow:
				invokeWindowDelegate (client, stream, delegateToogleWindow);
				return;
			case Operations.HideVelvoLiaDesktopWindow:
				invokeWindowDelegate (client, stream, delegateHideWindow);
				return;
			case Operations.ShowWarning:
				showAlert (client, stream, "CitationTool", Convert.ToString (command.Arguments));
				return;
			case Operations.NoMicrosoftWordInstalled:
				showAlert (client, stream, "CitationTool", "CitationTool cannot find Microsoft Word installed in your computer.");
				return;
			case Operations.InsertCitation:
			case Operations.ChangeStyle:
			case Operations.ListReferences:
			case Operations.RefreshCitation:
				break;
			default:
				respond (client, stream, "Error", "Unknown command");
				return;
			}

			// currentUser is read once, because a logout on the GTK thread can clear the field
			// while this runs.
			User user = currentUser;
			if (user == null) {
				respond (client, stream, "Error", "Please log in to CitationTool first");
				return;
			}
			// Exceptions here, such as an unknown item ID, become an Error reply; work posted with
			// Application.Invoke runs later on the GTK thread, outside this try.
			try {
				switch (command.Operation) {
				case Operations.InsertCitation:
					insertCitation (client, stream);
					break;
				case Operations.ChangeStyle:
					changeStyle (client, stream, user);
					break;
				case Operations.ListReferences:
					listReferences (client, stream, user, (IEnumerable)command.Arguments);
					break;
				case Operations.RefreshCitation:
					refreshCitation (client, stream, user, (IEnumerable)command.Arguments);
					break;
				}
			} catch (Exception ex) {
				respond (client, stream, "Error", ex.Message);
			}
		}

		//============================================================================================
		// Citing commands
		//--------------------------------------------------------------------------------------------
		private void insertCitation (TcpClient client, NetworkStream stream)
		{
			Application.Invoke (delegate {
				// The selection is read on the GTK thread, where the tree lives.
				List<Dictionary<string, string>> selected = new List<Dictionary<string, string>> ();
				foreach (ItemMasterRow item in getSelectedItems ()) {
					Dictionary<string, string> info = new Dictionary<string, string> ();
					info ["ItemID"] = item.ItemID.ToString ();
					info ["Title"] = item.Title;
					selected.Add (info);
				}
				// With nothing selected the answer goes out at once; otherwise the connection is
				// kept open for the handler behind delegateInsertCitation.
				if (selected.Count == 0) {
					respond (client, stream, "Error", "No items selected");
					return;
				}
				currentTcpClient = client;
				currentNetWorkStream = stream;
				delegateInsertCitation (selected, false);
			});
		}

		/// <summary>
		/// Answers the waiting plug-in with the in-text citation of the items in the current style,
		/// unless bNoResponse is set. In close-after-inserting mode the window then hides.
		/// </summary>
		private void handlerInsertCitation (List<Dictionary<string, string>> items, bool bNoResponse)
		{
			TcpClient client = currentTcpClient;
			NetworkStream stream = currentNetWorkStream;
			User user = currentUser;
			// The IDs remain strings from the dictionaries; formatCitations converts each one with
			// Convert.ToInt32.
			List<object> itemIDs = items.ConvertAll (item => (object)item ["ItemID"]);
			BackgroundWorker bgFormat = new BackgroundWorker ();
			bgFormat.DoWork += delegate {
				try {
					// All items form one block that is numbered on its own: citing items 4 and 7
					// in a numbered style makes them 1 and 2, which gives "[1,2]".
					ReferenceCitationItem rci = formatCitations (user, new List<object> { itemIDs }, false);
					if (!bNoResponse) {
						Dictionary<string, object> reply = new Dictionary<string, object> ();
						// The pieces of block 0, joined with nothing between them, form the
						// citation text.
						reply ["Citation"] = string.Concat (rci.TextCitations [0].FormatString);
						reply ["ItemIDs"] = itemIDs.ConvertAll (id => Convert.ToInt32 (id));
						respond (client, stream, reply);
					}
					// Hiding is posted to the GTK thread, because this code runs on a worker.
					if (bAutoClose && delegateHideWindow != null)
						Application.Invoke (delegate { delegateHideWindow (); });
				} catch (Exception ex) {
					respond (client, stream, "Error", ex.Message);
				}
			};
			bgFormat.RunWorkerAsync ();
		}

		private void changeStyle (TcpClient client, NetworkStream stream, User user)
		{
			Application.Invoke (delegate {
				CitationStyleControl styleControl = new CitationStyleControl (user);
				// The dialog answers through delegateFormClosed; until then, the plug-in waits on
				// the open connection.
				styleControl.delegateFormClosed = delegate (Dictionary<string, string> style, CitationEngine.Classes.StyleInformation styleInfo, bool cancel) {
					if (cancel) {
						respond (client, stream, "Result", "Cancelled");
						return;
					}
					// The chosen style goes to the end, where it is the current one and the dialog
					// lists it first under Recently Used Styles.
					ListDictionary lastUsed = readLastUsedStyles ();
					// Remove then Add moves a style already listed to the end, where
					// formatCitations takes it as current; Add alone throws on a name that is
					// already present. With A then B stored, choosing A gives B then A.
					lastUsed.Remove (styleInfo.StyleName);
					lastUsed.Add (styleInfo.StyleName, styleInfo.UserID);
					Properties.Settings.Default.LAST_USED_CITATIONSTYLES = new JavaScriptSerializer ().Serialize (lastUsed);
					Properties.Settings.Default.Save ();
					respond (client, stream, "Style", styleInfo.StyleName);
				};
			});
		}

		private void listReferences (TcpClient client, NetworkStream stream, User user, IEnumerable itemIDs)
		{
			// All the document's item IDs form one block, so each item is numbered once in order
			// of first appearance; only the reference list is returned.
			ReferenceCitationItem rci = formatCitations (user, new List<object> { itemIDs }, true);
			respond (client, stream, "References", rci.FormatString);
		}

		/// <summary>
		/// Formats every citation of the document, each a list of item IDs, and the reference list
		/// again, while RefreshingWindow shows.
		/// </summary>
		private void refreshCitation (TcpClient client, NetworkStream stream, User user, IEnumerable citations)
		{
			// The window is made on the GTK thread while formatting runs on the connection's
			// thread; finally posts its removal even when formatting throws.
			RefreshingWindow refreshingWindow = null;
			Application.Invoke (delegate {
				refreshingWindow = new RefreshingWindow ();
			});
			try {
				// Each element of citations is one block's list of item IDs, so the numbers run
				// across the whole document.
				ReferenceCitationItem rci = formatCitations (user, new List<object> (citations.Cast<object> ()), true);
				Dictionary<string, object> reply = new Dictionary<string, object> ();
				// Citations holds each block's joined text in document order; References holds the
				// plain-text list.
				reply ["Citations"] = rci.TextCitations.ConvertAll (block => string.Concat (block.FormatString));
				reply ["References"] = rci.FormatString;
				respond (client, stream, reply);
			} finally {
				Application.Invoke (delegate {
					if (refreshingWindow != null)
						refreshingWindow.Destroy ();
				});
			}
		}

		/// <summary>
		/// One block a citation, each a list of item IDs of the user's items, formatted as plain text
		/// in the current style: the last entry of LAST_USED_CITATIONSTYLES.
		/// </summary>
		private ReferenceCitationItem formatCitations (User user, List<object> citations, bool bGenerateReferenceList)
		{
			string styleName = null;
			int ownerID = -1;
			// ListDictionary keeps insertion order, and the loop ends on the last entry, the most
			// recent style; an owner ID of -1 selects the official styles.
			foreach (DictionaryEntry entry in readLastUsedStyles ()) {
				styleName = entry.Key.ToString ();
				ownerID = Convert.ToInt32 (entry.Value);
			}
			CitationStyle style = new JavaScriptSerializer ().Deserialize<CitationStyle> (user.LoadStyle (ownerID == -1 ? StyleOwner.OFFICIAL : StyleOwner.USER, styleName));

			ReferenceCitationItem rci = new ReferenceCitationItem ();
			// index counts every entry across all blocks.
			int index = 0;
			foreach (object citation in citations) {
				TextCitationItem block = rci.AddBlock ();
				foreach (object itemID in (IEnumerable)citation) {
					// IDs may arrive as numbers or as strings, so each is converted before
					// matching; an ID that is not among the loaded items stops the whole format
					// with ArgumentException.
					ItemMasterRow item = listItems.Find (row => row.ItemID == Convert.ToInt32 (itemID));
					if (item == null)
						throw new ArgumentException ("Unknown item ID: " + itemID);
					block.AddItem (item, "", index++, "");
				}
			}
			// Always plain text, so replies carry newlines and spaces instead of markup.
			style.GenerateCitation (rci, bGenerateReferenceList, true);
			return rci;
		}

		private static ListDictionary readLastUsedStyles ()
		{
			// The setting holds the recently used styles as a JSON object that maps style name to
			// owner ID.
			return new JavaScriptSerializer ().Deserialize<ListDictionary> (Properties.Settings.Default.LAST_USED_CITATIONSTYLES);
		}

		private void showAlert (TcpClient client, NetworkStream stream, string title, string message)
		{
			Application.Invoke (delegate {
				// OK is sent as soon as the dialog shows, not when it is dismissed.
				new AlertDialog (title, message).ShowAll ();
				respond (client, stream, "Result", "OK");
			});
		}

		private void invokeWindowDelegate (TcpClient client, NetworkStream stream, Delegate windowDelegate)
		{
			Application.Invoke (delegate {
				// DynamicInvoke lets one method call the parameterless window delegates of
				// different types; a missing delegate is skipped, and OK is still sent.
				if (windowDelegate != null)
					windowDelegate.DynamicInvoke ();
				respond (client, stream, "Result", "OK");
			});
		}

		private void respond (TcpClient client, NetworkStream stream, string key, object value)
		{
			Dictionary<string, object> reply = new Dictionary<string, object> ();
			reply [key] = value;
			respond (client, stream, reply);
		}

		/// <summary>
		/// Answers with the reply as a JSON object and closes the connection.
		/// </summary>
		private void respond (TcpClient client, NetworkStream stream, Dictionary<string, object> reply)
		{
			try {
				byte[] bytes = Encoding.UTF8.GetBytes (new JavaScriptSerializer ().Serialize (reply));
				stream.Write (bytes, 0, bytes.Length);
				stream.Flush ();
			} catch {
			} finally {
				// Write errors are ignored, and the client is closed in any case, which ends the
				// plug-in's read loop.
				client.Close ();
			}
		}
	}
}
