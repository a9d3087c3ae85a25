/*
 * Shows a modal dialog where the user picks a citation style from a grouped tree, previews the
 * highlighted style, and reports the choice through delegateFormClosed. The constructor builds the
 * widgets. A background worker then reads the recently used styles from saved settings, along with
 * the user's own and official style lists, and fills a TreeStore. When the worker finishes, the
 * store is wrapped in a TreeModelFilter, groups are expanded and a first row is selected. Each
 * cursor change sends the row's type and name to the preview control, which decides when OK is
 * enabled. Typing in the search box restarts a one-second delayed refilter.
 */
using System;
using Gtk;
using Gdk;
using CitationEngine.Classes;
using VelvoLiaLibs.Enums;
using System.Collections.Generic;
using VelvoLiaLibs.Classes;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Threading;

using System.Web.Script.Serialization;
using System.Collections.Specialized;
using System.Collections;
using Object = System.Object;

namespace ValteLio.Controls
{
    public class CitationStyleControl : Dialog
    {
        /// <summary>
        /// Receives the result when the dialog closes: (choice dictionary, StyleInformation, false)
        /// from OK, or (null, null, true) from any other close. Callers must assign it before the
        /// dialog can close, because both paths invoke it directly.
        /// </summary>
        public DelegateFormClosed delegateFormClosed;

        /// <summary>
        /// Placeholder text for the search box. It also acts as a sentinel: while the box holds
        /// exactly this text, filtering is off and the change handler ignores edits.
        /// </summary>
        private const String LANG_InputSearch_Label = "Find items ...";

        /// <summary>
        /// JSON text from the saved settings. It maps each recently used style name to its owner's
        /// user id, with -1 marking an official style. It is parsed again at each point that needs
        /// an owner.
        /// </summary>
        private String lastUsedCitationStyles;
        /// <summary>
        /// Set only by the OK path just before Destroy, so dialog_OnDestroy knows a choice was
        /// already reported and does not report a cancel.
        /// </summary>
        private bool bApplyingNewStyle = false;

        /// <summary>
        /// Becomes true once iterFirstFavStyle holds the first favourite row. The completion
        /// handler uses it to choose that row as the initial selection.
        /// </summary>
        private bool isFavSet;

        /// <summary>
        /// Columns: 0 icon, 1 Pango markup shown to the user, 2 row type ("group", "fav", "user" or
        /// "official"), 3 plain style name used for filtering and lookups.
        /// </summary>
        private TreeStore styleListStore;
        /// <summary>
        /// Filtered view over the store built by the loader. It is created only when loading
        /// completes, so it stays null while the "Loading ..." row is shown.
        /// </summary>
        private TreeModelFilter filterListStyles;

        /// <summary>
        /// Group iterators are assigned only when their group gets a first child, so each must be
        /// checked with IterIsValid before use.
        /// </summary>
        TreeIter iterGroupFav, iterGroupUser, iterGroupOfficial, iterGroupCommon, iterFirstFavStyle;

        private User currentUser;
        private List<Dictionary<String, String>> listStyleNames;
        /// <summary>
        /// The most recently started debounce worker for the search box. Each new keystroke cancels
        /// it and replaces it.
        /// </summary>
        private BackgroundWorker bgFilterStyles;
        private BackgroundWorker bgLoadStyles;

        private HPaned hpaned2;
        private Gtk.VBox vbox3;
        private ScrolledWindow GtkScrolledWindow;
        private TreeView treeStyles;
        private Entry inputSearch;
        private CitationStylePreviewControl PreviewControl;
        private Button buttonCancel;
        private Button buttonOk;

        public CitationStyleControl(User _user)
        {
            try
            {
                // Build must run first because it creates every widget the following lines touch.
                this.Build();

                // OK stays disabled until the preview control raises eventAllowApplyStyle for a
                // loaded style.
                buttonOk.Sensitive = false;
    
                currentUser = _user;

                lastUsedCitationStyles = ValteLio.Properties.Settings.Default.LAST_USED_CITATIONSTYLES;

                // Starting with the placeholder text means filterFuncListStyles shows every row
                // until the user types.
                inputSearch.Text = LANG_InputSearch_Label;

                initializeTreeStyles();
                initializeCitationStyles();
                PreviewControl.SetCurrentUser(_user);

                buttonCancel.Clicked += new EventHandler(buttonCancel_OnClicked);
                buttonOk.Clicked += new EventHandler(buttonOk_OnClicked);

                this.DeleteEvent += new DeleteEventHandler(dialog_OnDelete);
                this.Destroyed += new EventHandler(dialog_OnDestroy);

                this.treeStyles.CursorChanged += new EventHandler(treeStyles_SelectCursorRowHandler);

                this.inputSearch.Changed += new EventHandler(inputSearch_Changed);
                this.inputSearch.FocusInEvent += new FocusInEventHandler(inputSearch_FocusedIn);
                this.inputSearch.FocusOutEvent += new FocusOutEventHandler(inputSearch_FocusedOut);

                this.PreviewControl.eventAllowApplyStyle += new DelegateAllowApplyStyleHandler(handlerAllowApplyStyle);
                this.PreviewControl.delegateCloseForm += new DelegateCloseForm(handlerCloseForm);
            }
            catch (Exception exception)
            {
                // Any failure during setup is only written to the console, so the dialog may open
                // partly wired.
                Console.WriteLine(exception.ToString());
            }
        }


        /// <summary>
        /// Sets up one column that draws the icon and the markup name. It also installs a single
        /// "Loading ..." row that stays visible until the background load finishes.
        /// </summary>
        private void initializeTreeStyles()
        {
            this.treeStyles.EnableGridLines = TreeViewGridLines.Vertical;
            this.treeStyles.ModifyBase(StateType.Selected, new Gdk.Color(184, 222, 184));

            this.treeStyles.HeadersVisible = false;
            // Selection is off while only the placeholder row exists. The loader switches it to
            // Single once real rows are ready.
            this.treeStyles.Selection.Mode = SelectionMode.None;
            this.treeStyles.ShowExpanders = true;

            TreeViewColumn col = new TreeViewColumn();
            col.Title = "Display";
            CellRendererPixbuf cellIcon = new CellRendererPixbuf();
            CellRendererText cellText = new CellRendererText();

            CellRendererText hiddenText = new CellRendererText();
            CellRendererText hiddenType = new CellRendererText();

            cellText.Ellipsize = Pango.EllipsizeMode.End;
            cellIcon.Height = 22;

            hiddenText.Visible = false;
            hiddenType.Visible = false;


            col.PackStart(cellIcon, false);
            col.PackStart(cellText, true);
            col.AddAttribute(cellIcon, "pixbuf",0);
            col.AddAttribute(cellText, "markup", 1 );
            col.AddAttribute(hiddenText, "text", 2);
            col.AddAttribute(hiddenType, "text", 3);

            col.Expand = true;

            this.treeStyles.AppendColumn(col);
            // The placeholder text is centred. The loader resets the alignment to 0 for the real
            // rows.
            this.treeStyles.Columns[0].Cells[1].Xalign = 0.5f;

            this.styleListStore = new TreeStore(new Type[] { typeof(Pixbuf), typeof(String), typeof(String), typeof(String) }); //icon, name, type, styleName
            this.styleListStore.AppendValues("", "Loading ...", "", "");
            this.treeStyles.Model = this.styleListStore;
        }

        /// <summary>
        /// Starts the background load of all style lists. It first cancels any earlier loader that
        /// is still busy.
        /// </summary>
        private void initializeCitationStyles()
        {
            if (this.bgLoadStyles != null)
            {
                while (this.bgLoadStyles.IsBusy)
                    this.bgLoadStyles.CancelAsync();
            }

            this.bgLoadStyles = new BackgroundWorker();
            this.bgLoadStyles.WorkerSupportsCancellation = true;
            this.bgLoadStyles.DoWork += new DoWorkEventHandler(bgLoadStyles_DoWork);
            this.bgLoadStyles.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgLoadStyles_RunWorkerCompleted);
            this.bgLoadStyles.RunWorkerAsync();
        }
        /// <summary>
        /// Runs off the GTK thread. It builds a fresh TreeStore with groups in a fixed order:
        /// recently used, the user's own, commonly used official, then the remaining official
        /// styles. Exceptions are swallowed, which leaves the "Loading ..." row in place.
        /// </summary>
        private void bgLoadStyles_DoWork(Object sender, DoWorkEventArgs e)
        {
            try
            {
                this.listStyleNames = new List<Dictionary<String, String>>();

                
                List<StyleInformation> listFavStyleNames = loadFavoriteStyleNames(); //favorited
                List<String> listUserStyleNames = currentUser.LoadUserCitationStyleNames();
                List<string> listOfficialNames = currentUser.LoadOfficialStyleNames();
                List<string> listAllOfficialNames = currentUser.LoadAllOfficialStyleNames();

                // The cancellation check comes after the slow list loads, so a cancelled loader
                // does not replace the store.
                if (this.bgLoadStyles.CancellationPending) { e.Cancel = true; return; }

                listStyleNames = new List<Dictionary<string, string>>();

                styleListStore = new TreeStore(new System.Type[] { typeof(Pixbuf), typeof(String), typeof(String), typeof(String) }); //icon, name, type, styleName

                //Fav
                Boolean bAddedGroupFav = false, bAddedGroupUser = false, bAddedGroupOfficial = false, bAddedGroupCommon = false;

                Pixbuf iconFav = getIconForCitationStyleType("fav");
                Pixbuf iconUser = getIconForCitationStyleType("user");
                Pixbuf iconOfficial = getIconForCitationStyleType("official");

                // Walks the favourites backwards, so the last entry stored in the settings JSON is
                // listed first.
                for (int i = listFavStyleNames.Count - 1; i >= 0; i--)
                {
                    if (bAddedGroupFav == false)
                    {
                        iterGroupFav = styleListStore.AppendValues(iconFav, "<b><span foreground=\"#333333\">Recently Used Styles</span></b>", "group");
                        bAddedGroupFav = true;
                    }
                    
                    Dictionary<String, String> infoStyle = new Dictionary<string, string>();
                    infoStyle["Type"] = "fav";
                    infoStyle["StyleName"] = listFavStyleNames[i].StyleName;

                    listStyleNames.Add(infoStyle);

                    // Only the first favourite appended is kept in iterFirstFavStyle. Because of
                    // the reverse walk, that is the last entry in the stored JSON.
                    if (isFavSet == false)
                    {
                        isFavSet = true;
                        iterFirstFavStyle = styleListStore.AppendValues(iterGroupFav, iconFav, prepareStyleMarkUp(infoStyle["StyleName"]), infoStyle["Type"], infoStyle["StyleName"]);
                    }
                    else
                    {
                        styleListStore.AppendValues(iterGroupFav, iconFav, prepareStyleMarkUp(infoStyle["StyleName"]), infoStyle["Type"], infoStyle["StyleName"]);
                    }
                }

                //Mine
                foreach (String styleName in listUserStyleNames)
                {
                    if (bAddedGroupUser == false)
                    {
                        iterGroupUser = styleListStore.AppendValues(iconUser, "<b><span foreground=\"#333333\">My Citation Styles</span></b>", "group");
                        bAddedGroupUser = true;
                    }

                    Dictionary<String, String> infoStyle = new Dictionary<string, string>();
                    infoStyle["Type"] = "user";
                    infoStyle["StyleName"] = styleName;

                    listStyleNames.Add(infoStyle);

                    styleListStore.AppendValues(iterGroupUser, iconUser,prepareStyleMarkUp(infoStyle["StyleName"]), infoStyle["Type"], infoStyle["StyleName"]);
                }

                //Offiical
                foreach (String styleName in listOfficialNames)
                {
                    if (bAddedGroupCommon == false)
                    {                        
                        iterGroupCommon = styleListStore.AppendValues(iconOfficial, "<b><span foreground=\"#333333\">Commonly Used Styles</span></b>", "group");

                        bAddedGroupCommon = true;
                    }

                    Dictionary<String, String> infoStyle = new Dictionary<string, string>();
                    infoStyle["Type"] = "official";
                    infoStyle["StyleName"] = styleName;

                    listStyleNames.Add(infoStyle);

                    styleListStore.AppendValues(iterGroupCommon, iconOfficial , prepareStyleMarkUp(infoStyle["StyleName"]), infoStyle["Type"], infoStyle["StyleName"]);
                }

                // Lists every official style not already under "Commonly Used". For example, if
                // the full list is {A, B, C} and the common list is {B}, only A and C are added
                // here.
                foreach (String styleName in listAllOfficialNames)
                {
                    if (listOfficialNames.Contains(styleName))
                        continue;

                    if (bAddedGroupOfficial == false)
                    {                        
                        iterGroupOfficial = styleListStore.AppendValues(iconOfficial, "<b><span foreground=\"#333333\">Other RalroRix Official Styles</span></b>", "group");
                        
                        bAddedGroupOfficial = true;
                    }


                    Dictionary<String, String> infoStyle = new Dictionary<string, string>();
                    infoStyle["Type"] = "official";
                    infoStyle["StyleName"] = styleName;

                    listStyleNames.Add(infoStyle);

                    styleListStore.AppendValues(iterGroupOfficial, iconOfficial , prepareStyleMarkUp(infoStyle["StyleName"]), infoStyle["Type"], infoStyle["StyleName"]);
                }

                
                // The list becomes selectable only after the real rows are built, on the GTK thread.
                Application.Invoke(delegate
                {
                    this.treeStyles.Selection.Mode = SelectionMode.Single;
                    this.treeStyles.Columns[0].Cells[1].Xalign = 0;
                });

            }
            catch
            {
            }
        }
        /// <summary>
        /// Runs after the loader ends. It swaps the tree's model to a filter over the new store,
        /// then selects a starting row and triggers a preview.
        /// </summary>
        private void bgLoadStyles_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            // A loader that was asked to cancel leaves the current model untouched.
            if (this.bgLoadStyles.CancellationPending) return;

            Application.Invoke(delegate
            {
                this.filterListStyles = new TreeModelFilter(this.styleListStore, null);
                this.filterListStyles.VisibleFunc = new TreeModelFilterVisibleFunc(this.filterFuncListStyles);
                this.treeStyles.Model = this.filterListStyles;
                TreeIter iter;
                if (this.filterListStyles.GetIterFirst(out iter))
                {
                    // These paths come from the child store but are applied to the filtered view.
                    // They match only while every row is visible, which holds while the
                    // placeholder text disables filtering. The "Other official" group is left
                    // collapsed.
                    // A group that has no styles has no row, and its iterator stays unset.
                    if (this.styleListStore.IterIsValid(this.iterGroupFav))
                        treeStyles.ExpandRow(this.filterListStyles.Model.GetPath(this.iterGroupFav), true);
                    if (this.styleListStore.IterIsValid(this.iterGroupUser))
                        treeStyles.ExpandRow(this.filterListStyles.Model.GetPath(this.iterGroupUser), true);
                    if (this.styleListStore.IterIsValid(this.iterGroupCommon))
                        treeStyles.ExpandRow(this.filterListStyles.Model.GetPath(this.iterGroupCommon), true);
                    // The first favourite is preferred. Without one, the first top-level row (a
                    // group header) is selected, and the preview is then cleared.
                    if (isFavSet) //select the first in fav
                        treeStyles.Selection.SelectPath(this.filterListStyles.Model.GetPath(this.iterFirstFavStyle));
                    else
                        treeStyles.Selection.SelectIter(iter);
                    // Calling the cursor handler directly loads the preview for the row just
                    // selected. Programmatic selection alone does not set the cursor.
                    this.treeStyles_SelectCursorRowHandler(null, null);
                }
            });
        }


        /// <summary>
        /// Visibility test for each row. Group headers always stay visible, even when none of their
        /// children match, and style rows must match every search term.
        /// </summary>
        private bool filterFuncListStyles(TreeModel model, TreeIter iter)
        {
            if (inputSearch.Text == LANG_InputSearch_Label) return true;

            String strTypeData = model.GetValue(iter, 2) == null ? "" : model.GetValue(iter, 2).ToString();
            if (strTypeData == "group") return true;

            String strStyleName = model.GetValue(iter, 3) == null ? "" : model.GetValue(iter, 3).ToString();
            String strTextToFind = inputSearch.Text;

            // Characters other than letters, digits, underscores and whitespace are removed, so
            // the terms are safe to use as regex patterns. For example, "A.P.A. 6th" becomes "APA
            // 6th", which gives the terms "APA" and "6th".
            strTextToFind = Regex.Replace(strTextToFind, "[^\\w\\d\\s]", "");
            String[] terms = Regex.Split(strTextToFind, "\\s+");

            return this.stringValidated(strStyleName, terms);
        }
        /// <summary>
        /// Escapes the name before wrapping it in a span, so characters such as &amp; or &lt; in a
        /// style name do not break the Pango markup.
        /// </summary>
        private String prepareStyleMarkUp(String strTitle)
        {
            return "<span foreground=\"#333333\">" + GLib.Markup.EscapeText(strTitle) + "</span>";
        }
        private Boolean checkStyleAccess(String strStyleName)
        {
            return this.currentUser.CheckStyleAccess(strStyleName);
        }

        /// <summary>
        /// Only "user" and "fav" have their own icons. Any other type, including "official", gets
        /// the third icon.
        /// </summary>
        private Pixbuf getIconForCitationStyleType(String type)
        {
            if (type == "user")
                return Pixbuf.LoadFromResource("Icon_FolderColleague");
            else if (type == "fav")
                return Pixbuf.LoadFromResource("Icon_StyleFav");
            else
                return Pixbuf.LoadFromResource("Icon_FolderColleagues");
        }

        /// <summary>
        /// Parses the stored JSON object into (user id, style name) pairs, keeping those allowed by
        /// the check below. Malformed or empty JSON leaves the result empty.
        /// </summary>
        private List<StyleInformation> loadFavoriteStyleNames()
        {
            List<StyleInformation> ret = new List<StyleInformation>();

            JavaScriptSerializer javaScriptSerializer = new JavaScriptSerializer();
            ListDictionary listDictJson = null;
            try
            {
                listDictJson = javaScriptSerializer.Deserialize<ListDictionary>(this.lastUsedCitationStyles);
            }
            catch { }


            if (listDictJson != null)
            {
                IDictionaryEnumerator e = listDictJson.GetEnumerator();

                while (e.MoveNext())
                {
                    // A null value becomes "", and int.Parse then throws. That exception reaches
                    // the loader's catch.
                    StyleInformation infoStyle = new StyleInformation(int.Parse(e.Value == null ? "" : e.Value.ToString()), e.Key == null ? "" : e.Key.ToString());
                    if (infoStyle.UserID == currentUser.UserID || infoStyle.UserID == -1 ) //allow only my style or official styles
                        ret.Add(infoStyle);
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns true only if every term matches somewhere in the text, ignoring case. For
        /// example, "apa 6th" matches "APA 6th Edition". An empty term matches any text, so leading
        /// whitespace in the search still leaves all rows visible.
        /// </summary>
        private Boolean stringValidated(String text, String[] terms)
        {
            foreach (string term in terms)
            {
                if (!Regex.Match(text, term, RegexOptions.IgnoreCase).Success)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the placeholder on focus. The resulting Changed event on "" runs a refilter that
        /// matches every row.
        /// </summary>
        private void inputSearch_FocusedIn(System.Object sender, System.EventArgs e)
        {
            if (inputSearch.Text == LANG_InputSearch_Label)
                inputSearch.Text = "";
        }

        /// <summary>
        /// Restores the placeholder when the box is left empty, which turns filtering back off.
        /// </summary>
        private void inputSearch_FocusedOut(System.Object sender, System.EventArgs e)
        {
            if (inputSearch.Text == "")
                inputSearch.Text = LANG_InputSearch_Label;
        }

        /// <summary>
        /// Debounces the search: every edit cancels the previous worker and starts a new one. Only
        /// the last edit in a one-second pause actually refilters.
        /// </summary>
        private void inputSearch_Changed(Object sender, EventArgs e)
        {
            if (inputSearch.Text == LANG_InputSearch_Label) return;

            if (this.bgFilterStyles != null)
            {
                if (this.bgFilterStyles.IsBusy)
                    this.bgFilterStyles.CancelAsync();
            }

            this.bgFilterStyles = new BackgroundWorker();
            this.bgFilterStyles.DoWork += new DoWorkEventHandler(bgFilterStyles_DoWork);
            this.bgFilterStyles.WorkerSupportsCancellation = true;
            this.bgFilterStyles.RunWorkerAsync();
        }
        /// <summary>
        /// Waits one second and then checks its own cancellation flag. It uses sender rather than
        /// the bgFilterStyles field, because that field may already point at a newer worker.
        /// </summary>
        private void bgFilterStyles_DoWork(Object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(1000);
            if (((BackgroundWorker)sender).CancellationPending) return;

            Application.Invoke(delegate
            {
                try
                {
                    // Refiltering and the model changes below run on the GTK thread via
                    // Application.Invoke. Any exception there is swallowed.
                    this.filterListStyles.Refilter();

                    TreeIter iter;

                    if (this.filterListStyles.GetIterFirst(out iter))
                    {
                        treeStyles.Model = this.filterListStyles;
                        treeStyles.Columns[0].Cells[1].Xalign = 0;
                        // Single mode is needed to select the first row. The mode is then switched
                        // to Multiple.
                        treeStyles.Selection.Mode = SelectionMode.Single; //for selecting

                        treeStyles.Selection.SelectIter(iter);
                        treeStyles.Selection.Mode = SelectionMode.Multiple;

                        treeStyles_SelectCursorRowHandler(null, null);
                    }
                    else
                    {
                        // With no matches, the tree shows a separate one-row store holding a "(No
                        // items found)" message, and selection is disabled. filterListStyles still
                        // wraps the loaded store, so a later search that finds rows puts the
                        // filtered view back.
                        treeStyles.Columns[0].Cells[1].Xalign = 0.5f;
                        this.styleListStore = new TreeStore(new Type[] { typeof(Pixbuf), typeof(String), typeof(String), typeof(String) });
                        this.styleListStore.AppendValues("", "<span foreground=\"#555555\" font_desc='8'>(No items found)</span>", "", "group");
                        this.treeStyles.Model = this.styleListStore;
                        treeStyles.Selection.Mode = SelectionMode.None;
                    }
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// Reads the first selected row through the filter, ignores group or empty rows, and works
        /// out the owner id. It then reports the choice and closes. Any exception, such as no
        /// selected row, is swallowed and leaves the dialog open.
        /// </summary>
        private void buttonOk_OnClicked(Object sender, EventArgs e)
        {
            try
            {
                // Get Selected Style
                TreeModel model;
                TreeIter iter;
                TreePath[] treePaths = treeStyles.Selection.GetSelectedRows(out model);
                filterListStyles.GetIter(out iter, treePaths[0]);
                String strStyleName = model.GetValue(iter, 3) == null ? "" : model.GetValue(iter, 3).ToString();
                String strTypeData = model.GetValue(iter, 2) == null ? "" : model.GetValue(iter, 2).ToString();

                if (strTypeData == "group" || strStyleName.Length == 0 && strTypeData.Length == 0) return;

                //Fetch the user id of the selected styleName
                int userId = strTypeData == "official" ? -1 : currentUser.UserID;
                if (strTypeData == "fav") //fetch userid from the lastusedcitation styles
                {
                    JavaScriptSerializer javaScriptSerializer = new JavaScriptSerializer();
                    ListDictionary listDictJson = null;
                    try
                    {
                        listDictJson = javaScriptSerializer.Deserialize<ListDictionary>(this.lastUsedCitationStyles);
                    }
                    catch { }
                    userId = (int)(listDictJson[strStyleName]);
                }


                //Get Style
                StyleInformation styleInfo = new StyleInformation(userId, strStyleName);

                //Create Return Dict
                Dictionary<String, String> ret = new Dictionary<string, string>();
                ret["Type"] = strTypeData;
                ret["StyleName"] = strStyleName;

                // The flag is set before the callback and Destroy, so the Destroyed handler does
                // not also report a cancel.
                this.bApplyingNewStyle = true;
                this.delegateFormClosed(ret, styleInfo, false);

                this.Destroy();
            }
            catch { }
        }
        private void buttonCancel_OnClicked(Object sender, EventArgs e)
        {
            this.bApplyingNewStyle = false;
            this.Destroy();
        }
        /// <summary>
        /// Runs for every close. Unless OK set the flag, the caller is told the dialog was
        /// cancelled.
        /// </summary>
        private void dialog_OnDestroy(Object sender, EventArgs e)
        {
            if (!this.bApplyingNewStyle)
                this.delegateFormClosed(null, null, true);
        }

        /// <summary>
        /// Closing the window by the title bar follows the same path as Cancel.
        /// </summary>
        private void dialog_OnDelete(Object sender, DeleteEventArgs e)
        {
            this.bApplyingNewStyle = false;
            this.Destroy();
        }

        /// <summary>
        /// Keeps the preview in step with the highlighted row. It returns early when nothing is
        /// selected or before loading has finished.
        /// </summary>
        private void treeStyles_SelectCursorRowHandler(Object sender, EventArgs e)
        {
            TreeModel model;
            TreeIter iter;
            TreePath[] treePaths = treeStyles.Selection.GetSelectedRows(out model);
            // While the styles load, or with no row selected, there is nothing to preview.
            if (treePaths.Length == 0 || filterListStyles == null) return;
            filterListStyles.GetIter(out iter, treePaths[0]);
            String strTypeData = model.GetValue(iter, 2) == null ? "" : model.GetValue(iter, 2).ToString();
            String strStyleName = model.GetValue(iter, 3) == null ? "" : model.GetValue(iter, 3).ToString();
            // OK is disabled on every row change and re-enabled only by the preview control
            // through handlerAllowApplyStyle.
            this.buttonOk.Sensitive = false;

            if (strTypeData == "group")
            {
                this.PreviewControl.ClearPreview();
            }
            else
            {
                // Only "official" rows are marked OFFICIAL up front. A favourite is resolved from
                // the stored JSON, where an id of -1 means official and any other id means a user
                // style.
                StyleOwner styleOwner = strTypeData == "official" ? StyleOwner.OFFICIAL : StyleOwner.USER;
                if (strTypeData == "fav")
                {
                    JavaScriptSerializer javaScriptSerializer = new JavaScriptSerializer();
                    ListDictionary listDictJson = null;
                    try
                    {
                        listDictJson = javaScriptSerializer.Deserialize<ListDictionary>(this.lastUsedCitationStyles);
                    }
                    catch { }
                    
                    if(listDictJson!=null )
                    {
                        if((int)listDictJson[strStyleName]==-1)
                            styleOwner = StyleOwner.OFFICIAL;
                        else
                            styleOwner = StyleOwner.USER;
                    }
                }
                this.PreviewControl.LoadStyle(styleOwner, strStyleName);
            }
        }

        /// <summary>
        /// Called by the preview control to enable or disable OK for the style it has loaded.
        /// </summary>
        private void handlerAllowApplyStyle(Boolean bAllowed)
        {
            this.buttonOk.Sensitive = bAllowed;
        }
        /// <summary>
        /// A close request from the preview control counts as a cancel.
        /// </summary>
        private void handlerCloseForm()
        {
            this.bApplyingNewStyle = false;
            this.Destroy();
        }

        /// <summary>
        /// Creates the fixed-size modal layout. The left pane of the paned split (starting at 300
        /// pixels) holds the style tree above the search box, and the right pane holds the preview.
        /// Cancel and OK sit in the action area.
        /// </summary>
        protected virtual void Build()
        {
            Stetic.Gui.Initialize(this);
            this.WidthRequest = 1000;
            this.HeightRequest = 600;
            this.Name = "ValteLio.Controls.CitationStyleControl";
            this.Title = Mono.Unix.Catalog.GetString("Change Citation Style - Choose your preferred style");
            this.Icon = Pixbuf.LoadFromResource("ValteLio.Resources.Images.32pro.png");
            this.WindowPosition = Gtk.WindowPosition.CenterAlways;
            this.Modal = true;
            this.Resizable = false;
            this.DefaultWidth = 1000;
            this.DefaultHeight = 600;

            Gtk.VBox dialogVBox = this.VBox;
            dialogVBox.Name = "dialog1_VBox";
            dialogVBox.BorderWidth = 2;

            this.hpaned2 = new HPaned();
            this.hpaned2.CanFocus = true;
            this.hpaned2.Name = "hpaned2";
            this.hpaned2.Position = 300;

            this.vbox3 = new Gtk.VBox();
            this.vbox3.Name = "vbox3";
            this.vbox3.Spacing = 6;

            this.GtkScrolledWindow = new ScrolledWindow();
            this.GtkScrolledWindow.Name = "GtkScrolledWindow";
            this.GtkScrolledWindow.HscrollbarPolicy = PolicyType.Never;
            this.GtkScrolledWindow.ShadowType = Gtk.ShadowType.EtchedIn;

            this.treeStyles = new TreeView();
            this.treeStyles.CanFocus = true;
            this.treeStyles.Name = "treeStyles";
            this.GtkScrolledWindow.Add(this.treeStyles);
            this.vbox3.Add(this.GtkScrolledWindow);
            Box.BoxChild childScrolledWindow = (Box.BoxChild)this.vbox3[this.GtkScrolledWindow];
            childScrolledWindow.Position = 0;

            this.inputSearch = new Entry();
            this.inputSearch.CanFocus = true;
            this.inputSearch.Name = "inputSearch";
            this.inputSearch.IsEditable = true;
            this.inputSearch.InvisibleChar = '●';
            this.vbox3.Add(this.inputSearch);
            Box.BoxChild childInputSearch = (Box.BoxChild)this.vbox3[this.inputSearch];
            childInputSearch.Position = 1;
            childInputSearch.Expand = false;
            childInputSearch.Fill = false;

            this.hpaned2.Add(this.vbox3);
            Paned.PanedChild childVbox3 = (Paned.PanedChild)this.hpaned2[this.vbox3];
            // Resize is false, so the list pane is not the one that grows when the paned widget
            // changes size.
            childVbox3.Resize = false;

            this.PreviewControl = new CitationStylePreviewControl();
            this.PreviewControl.Events = EventMask.ButtonPressMask;
            this.PreviewControl.Name = "PreviewControl";
            this.hpaned2.Add(this.PreviewControl);

            dialogVBox.Add(this.hpaned2);
            Box.BoxChild childHpaned2 = (Box.BoxChild)dialogVBox[this.hpaned2];
            childHpaned2.Position = 0;

            HButtonBox actionArea = this.ActionArea;
            actionArea.Name = "dialog1_ActionArea";
            actionArea.Spacing = 10;
            actionArea.BorderWidth = 5;
            actionArea.LayoutStyle = ButtonBoxStyle.End;

            this.buttonCancel = new Button();
            this.buttonCancel.CanDefault = true;
            this.buttonCancel.CanFocus = true;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseStock = true;
            this.buttonCancel.UseUnderline = true;
            this.buttonCancel.Label = "gtk-cancel";
            this.AddActionWidget(this.buttonCancel, Gtk.ResponseType.Cancel);
            ButtonBox.ButtonBoxChild childButtonCancel = (ButtonBox.ButtonBoxChild)actionArea[this.buttonCancel];
            childButtonCancel.Expand = false;
            childButtonCancel.Fill = false;

            this.buttonOk = new Button();
            this.buttonOk.CanDefault = true;
            this.buttonOk.CanFocus = true;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseStock = true;
            this.buttonOk.UseUnderline = true;
            this.buttonOk.Label = "gtk-ok";
            this.AddActionWidget(this.buttonOk, Gtk.ResponseType.Ok);
            ButtonBox.ButtonBoxChild childButtonOk = (ButtonBox.ButtonBoxChild)actionArea[this.buttonOk];
            childButtonOk.Position = 1;
            childButtonOk.Expand = false;
            childButtonOk.Fill = false;

            // ShowAll on the child makes every widget built above visible before the dialog itself
            // is shown.
            if (this.Child != null)
            {
                this.Child.ShowAll();
            }
            this.Show();
        }
    }
}
