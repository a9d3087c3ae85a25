/*
 * Shows a live preview of a citation style. LoadStyle marks the panel as loading and starts a
 * BackgroundWorker that fetches the style as JSON through the current user, deserializes it and
 * enables the edit controls through the GTK main loop. When that worker completes, the completion
 * handler builds three in-text citation blocks from a sample item list and renders them, with a
 * reference list, into a Pango markup label. SetCurrentUser must be called before LoadStyle, since
 * both the load and the editor URL read currentUser. The edit button opens a notice dialog;
 * closing it starts a browser launch on another worker and then calls delegateCloseForm.
 */
using System;
using Gtk;
using CitationEngine;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using VelvoLiaLibs.Entities;
using System.Web.Script.Serialization;
using Mono.Unix;
using VelvoLiaLibs.Classes;
using VelvoLiaLibs.Enums;
using ValteLio.Classes;
using VelvoLiaLibs.Tools;
using ValteLio.Properties;

namespace ValteLio.Controls
{
	[ToolboxItem(true)]
	public partial class CitationStylePreviewControl : Bin
	{		
		/// <summary>
		/// Invoked by alertDialog_Closed after the browser worker starts, so the owner assigns it
		/// before the edit button can be used.
		/// </summary>
		public DelegateCloseForm delegateCloseForm;
		/// <summary>
		/// Raised on the GTK thread once a load finishes, carrying whether the loaded style may be
		/// applied.
		/// </summary>
		public event DelegateAllowApplyStyleHandler eventAllowApplyStyle;

		/// <summary>
		/// The last style whose load finished without cancellation; preparePreview and the editor
		/// URL both read it.
		/// </summary>
		CitationEngine.CitationGenerator.CitationStyle style;
		/// <summary>
		/// The current load worker. LoadStyle replaces it on every call, and the completion handler
		/// compares its sender against it to drop stale results.
		/// </summary>
		BackgroundWorker bgLoadStyle;

		/// <summary>
		/// Owner of the loaded style: a Personal owner puts the user id into the editor URL, and
		/// any other owner puts -1.
		/// </summary>
		StyleOwner owner;
		/// <summary>
		/// Sample items for the preview. The completion handler indexes positions 0 to 7, so the
		/// list needs at least eight items.
		/// </summary>
		List<ItemMasterRow> listItems;

		/// <summary>
		/// Citation set built by the completion handler and then formatted by preparePreview.
		/// </summary>
		CitationEngine.CitationGenerator.ReferenceCitationItem rci;

		User currentUser;

		bool bStyleAllowed = false;

		// text hardcoded
		const string PREVIEW_TEXT_WINDOW = "<span font='8'>Familial clustering {0} of a disease is a direct indicator of a possible heritable cause, provided that environmental sharing can be excluded. If the familial clustering is lacking {1}, the likelihood of a heritable influence {2} is also all.\n\n{3}</span>";
		/// <summary>
		/// Same text as the Windows template at a larger font size; {0} to {2} take the three
		/// in-text citations and {3} the reference section.
		/// </summary>
		const string PREVIEW_TEXT_MACOS = "<span font='12'>Familial clustering {0} of a disease is a direct indicator of a possible heritable cause, provided that environmental sharing can be excluded. If the familial clustering is lacking {1}, the likelihood of a heritable influence {2} is also all.\n\n{3}</span>";
		
		public CitationStylePreviewControl ()
		{
			this.Build ();

			this.initializeUI ();
			this.initializeDatabase ();

			this.btnEdit.Sensitive = false;
			this.lblLoading.Visible = false;
			this.btnEdit.Clicked += new EventHandler (this.btnEditStyle_Click);
		}

		private void initializeUI()
		{
			this.ClearPreview ();
			
			Pango.FontDescription fd = new Pango.FontDescription ();
			fd.Weight = Pango.Weight.Bold;
			this.lblStyleName.ModifyFont (fd);
			// The event box paints the white background, because a plain label draws none of its
			// own.
			this.eventBoxPreview.ModifyBg (StateType.Normal, new Gdk.Color (255, 255, 255));
		}

		private void initializeDatabase ()
		{
			// initialize sample data
			try {
				// If this throws, listItems stays null and no preview is rendered, since the
				// completion handler then throws inside its own catch.
				listItems = GlobalVars.GetSampleItemList ();
			} catch {
			}
		}
		
		public void SetCurrentUser(User _user)
		{
			this.currentUser = _user;
		}
		
		public void ClearPreview()
		{
			// Marshalled to the GTK main loop so it can be called from any thread, including from
			// initializeUI during construction.
			Gtk.Application.Invoke(delegate {
				this.lblStyleName.Text = "(Please select a Citation style)";
				this.lblPreviewText.Markup = "";
				this.lblLoading.Visible = false;
				this.lblPremium.Visible = false;
				
				this.btnEdit.Sensitive = false;
				this.btnUpgrade.Sensitive = false;
				this.btnUpgrade.Visible = false;
			});			
		}
		
		public void LoadStyle(StyleOwner owner, string strStyleName)
		{
			// A previous load still running is cancelled, not waited for: it then writes neither
			// this.style nor the widgets.
			if (this.bgLoadStyle != null) {
				if (this.bgLoadStyle.IsBusy)
					this.bgLoadStyle.CancelAsync();
			}
	
			// Shows the loading placeholder in the preview label until the new worker's completion
			// rebuilds it.
			this.preparePreview (true);
				
			this.lblLoading.Visible = true;
			this.btnUpgrade.Visible = false;
			this.btnEdit.Sensitive = false;
			this.lblPremium.Visible = false;
			
			// Name and owner are set synchronously here, so alertDialog_Closed uses the latest
			// owner even while the load is still running.
			this.lblStyleName.Text = strStyleName;
			this.owner = owner;

			// start background process to load selected style
			this.bgLoadStyle = new BackgroundWorker ();
			this.bgLoadStyle.WorkerSupportsCancellation = true;
			this.bgLoadStyle.DoWork += new DoWorkEventHandler (this.bgLoadStyle_DoWork);
			this.bgLoadStyle.RunWorkerCompleted += new RunWorkerCompletedEventHandler (this.bgLoadStyle_RunWorkerCompleted);

			// Inputs travel in a dictionary keyed Owner and StyleName, which bgLoadStyle_DoWork
			// reads back by the same keys.
			Dictionary<string, object> dictDetails = new Dictionary<string, object> ();
			dictDetails.Add ("Owner", owner);
			dictDetails.Add ("StyleName", strStyleName);

			this.bgLoadStyle.RunWorkerAsync (dictDetails);
		}
		
		/// <summary>
		/// Execute on background thread, download selected citation style from database
		/// </summary>
		private void bgLoadStyle_DoWork(object sender, DoWorkEventArgs e) 
		{
			try {
				Dictionary<string, object> dictParam = e.Argument as Dictionary<string, object>;
				StyleOwner owner = (StyleOwner)dictParam["Owner"];
				string strStyleName = (string)dictParam["StyleName"];

				// load selected style from database
				JavaScriptSerializer jsSerializer = new JavaScriptSerializer ();
				// currentUser.LoadStyle returns the style as JSON text, and the serializer maps
				// that text onto CitationStyle.
				CitationEngine.CitationGenerator.CitationStyle style = jsSerializer.Deserialize<CitationEngine.CitationGenerator.CitationStyle> (this.currentUser.LoadStyle (owner, strStyleName));
				if (style.Name == "APA (6th edition)")
				{
					// Only for the style with this exact name, journal articles print the full
					// journal name and have IsAPA set.
					style.Reference.ItemTypes ["JournalArticle"].Fields.JournalName.NameFormat = JournalNameFormat.UseFullName;
					style.Reference.ItemTypes ["JournalArticle"].Fields.JournalName.IsAPA = true;
				}

				if(owner == StyleOwner.Personal)
					// personal styles are always allowed
					this.bStyleAllowed = true;
				else 
					// All premium users should be allowed to use all styles, including institutional styles
					this.bStyleAllowed = true;
				
				// This is checked after the slow load, so a load replaced by a newer LoadStyle
				// call does not update the style or the buttons.
				if(((BackgroundWorker)sender).CancellationPending) {
					e.Cancel = true;
					return;
				}
				// Assigned on the worker thread before the completion handler runs, so
				// preparePreview renders this style.
				this.style = style;
				
				// Widget updates are queued to the GTK main loop because this handler runs on a
				// worker thread.
				Gtk.Application.Invoke(delegate {
					if(this.bStyleAllowed) {
						this.btnEdit.Sensitive = true;
						this.lblPremium.Visible = false;
						this.btnUpgrade.Visible = false;
					} else {
						this.btnEdit.Sensitive = false;
						this.lblPremium.Visible = true;
						this.btnUpgrade.Visible = true;
						this.btnUpgrade.Sensitive = true;
					}
					this.lblLoading.Visible = false;

					this.eventAllowApplyStyle(this.bStyleAllowed);
				});
				
			} catch {}
		}

		private void bgLoadStyle_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) 
		{
			// BackgroundWorker runs this on a pool thread here: the preview is built on the GTK thread.
			Gtk.Application.Invoke(delegate {
				try {
					// If a newer load has replaced this one, the preview is not built.
					if(sender != this.bgLoadStyle)
						return;

					// The three blocks become in-text citations {0} to {2}. The third argument
					// numbers the items 0 to 11 across all blocks, and a sample item may recur:
					// item 0 appears in both the second and the third block.
					rci = new CitationEngine.CitationGenerator.ReferenceCitationItem ();
					CitationEngine.CitationGenerator.TextCitationItem tciTemp = rci.AddBlock ();
					tciTemp.AddItem (listItems [6], "", 0, "");
					tciTemp.AddItem (listItems [1], "", 1, "");
					tciTemp.AddItem (listItems [2], "", 2, "");

					tciTemp = rci.AddBlock ();
					tciTemp.AddItem (listItems [0], "", 3, "");
					tciTemp.AddItem (listItems [3], "", 4, "");
					tciTemp.AddItem (listItems [4], "", 5, "");

					tciTemp = rci.AddBlock ();
					tciTemp.AddItem (listItems [0], "", 6, "");
					tciTemp.AddItem (listItems [1], "", 7, "");
					tciTemp.AddItem (listItems [2], "", 8, "");
					tciTemp.AddItem (listItems [5], "", 9, "");
					tciTemp.AddItem (listItems [6], "", 10, "");
					tciTemp.AddItem (listItems [7], "", 11, "");

					// Renders with this.style, which the worker set before completing.
					this.preparePreview (false);
					
				} catch {}				
			});
		}
		
		private bool checkStyleAccess(string strStyleName)
		{
			return this.currentUser.CheckStyleAccess (strStyleName);
		}

		private void preparePreview(bool bCleared)
		{
			if (bCleared) {
				this.lblPreviewText.Markup = "( Loading ... )";
				return;
			}

			this.lblPreviewText.Markup = "";
			// Fills rci's TextCitations and FormatString; indexes 0 to 2 below match the three
			// blocks added in the completion handler.
			this.style.GenerateCitation (rci, true, false);
			string intext1 = this.escapeStringForPangoMarkup(this.getInText (rci.TextCitations [0]));
			string intext2 = this.escapeStringForPangoMarkup(this.getInText (rci.TextCitations [1]));
			string intext3 = this.escapeStringForPangoMarkup(this.getInText (rci.TextCitations [2]));
			string formatString = this.escapeStringForPangoMarkup (rci.FormatString);
			formatString = formatString.Replace ("&nbsp;", " ");

			// Only Windows gets the 8-point template; every other platform uses the 12-point one.
			if (GlobalVars.OpertatingSystem == VelvoLiaLibs.Enums.OperatingSystem.Windows)
				this.lblPreviewText.Markup = String.Format (PREVIEW_TEXT_WINDOW, intext1, intext2, intext3, "<b>References</b>" + formatString);
			else
				this.lblPreviewText.Markup = String.Format (PREVIEW_TEXT_MACOS, intext1, intext2, intext3, "<b>References</b>" + formatString);

		}

		private string getInText(CitationEngine.CitationGenerator.TextCitationItem tci)
		{
			string strText = string.Empty;
			// Joins the citation's formatted pieces with no separator, so "(Smith" and ", 2010)"
			// give "(Smith, 2010)".
			foreach (string strContent in tci.FormatString) {
				strText += strContent;
			}
			return strText;
		}
		
		private string escapeStringForPangoMarkup(string text)
		{
			// &nbsp; must be replaced before & is escaped, or it would become &amp;nbsp; and no
			// longer match. Only & is escaped, so tags such as <i> or <b> from the engine reach
			// Pango as markup. For example, "Smith&nbsp;&&nbsp;Lee <br /> Ng" becomes "Smith &amp;
			// Lee\nNg".
			string newText = text.Replace ("&nbsp;", " ");
			newText = newText.Replace ("&", "&amp;");
			// Each <br>, <br/> or <br /> and the whitespace around it collapse to one newline.
			// Paragraph tags and self-closing meta tags are then dropped, since Pango markup has
			// no such tags.
			newText = System.Text.RegularExpressions.Regex.Replace (newText, @"\s*<br\s*\/*>\s*", "\n");
			newText = newText.Replace ("</p>", "");
			newText = newText.Replace ("<p>", "");
			newText = System.Text.RegularExpressions.Regex.Replace (newText, @"<meta.*?\/>", "");
			return newText;
		}
		
		private void btnEditStyle_Click(object sender, EventArgs e)
		{
			Gtk.Application.Invoke(delegate {
				// The dialog is shown on the main loop, and the URL is built only after the dialog
				// closes.
				AlertDialog alertDialog = new AlertDialog("RalroRix Citation Style Editor", "Citation Style Editor will open in your default Internet Browser");
				alertDialog.delegateCloseDialog += new DelegateCloseDialog(alertDialog_Closed);
				alertDialog.ShowAll();
			});
		}

		private void alertDialog_Closed()
		{
			// Login URL from the settings: the template gets the user's authentication, the user
			// id for Personal styles or -1 otherwise, and the URL-encoded style name.
			string strURL = Properties.Settings.Default.URL_ROOTSERVER + string.Format(Properties.Settings.Default.URI_LOGINSTYLEEDITOR, 
											                                this.currentUser.Authentication, 
											                                this.owner == StyleOwner.Personal ? this.currentUser.UserID : -1,
											                                System.Web.HttpUtility.UrlEncode(this.style.Name));

			// The launch runs on a worker thread, so delegateCloseForm is called without waiting
			// for it.
			BackgroundWorker bgOpenBrowser = new BackgroundWorker ();
			bgOpenBrowser.DoWork += new DoWorkEventHandler (this.bgOpenBrowser_DoWork);
			bgOpenBrowser.RunWorkerAsync (strURL);

			this.delegateCloseForm ();
		}

		private void bgOpenBrowser_DoWork(object sender, DoWorkEventArgs e)
		{
			string strURL = (string)e.Argument;
			
			CommonTools.ExecuteApplication (strURL);
		}

	}
}
