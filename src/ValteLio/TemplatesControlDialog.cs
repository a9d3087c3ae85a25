/*
 * Shows a modal dialog that lists template institutions and their catalogs from a web service in a
 * tree. It previews the templates of the chosen catalog as thumbnail buttons, and on a click
 * downloads the template into a folder under the user's Personal folder and passes its path to
 * CommonTools.ExecuteApplication on a worker thread. The constructor builds the widgets, then a
 * BackgroundWorker fetches the institution and catalog lists, and its completion handler swaps the
 * filled TreeStore into the tree on the GTK thread. Selecting a catalog row stores the institution
 * and catalog names in fields, which both the preview download and the template click use to build
 * URLs. Each file download is first checked with IsInsideFolder against the templates folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.ComponentModel;
using VelvoLiaLibs.Tools;
using Gtk;
using Newtonsoft.Json;
using ValteLio.Properties;




namespace ValteLio
{
    /// <summary>
    /// TemplatesControlDialog class for selecting templates in local machine
    /// and Web Server disk.
    /// </summary>
    public class TemplatesControlDialog : Gtk.Dialog
    {
        /// <summary>
        /// Catalog and institution names of the last selected catalog row. The selection handler
        /// sets them, and preview and template URLs are built from them, so they must be set before
        /// any preview button exists.
        /// </summary>
        String strCatalogName = "";
        String strInstituitonName = "";
        /// <summary>
        /// Model shown in the tree: first a three-column placeholder, then a one-column store built
        /// in the background worker and bound in its completion handler.
        /// </summary>
        Gtk.TreeStore TemplateListStore;
        /// <summary>
        /// Top-level rows, one per institution, in download order; catalog rows are appended under
        /// them.
        /// </summary>
        Gtk.TreeIter[] iterTemplate;
        /// <summary>
        /// Local path of the template picked last. The click handler writes it and the download
        /// completion handler reads it later, so a second click before completion changes which
        /// file is opened.
        /// </summary>
        String strLocalPhysicalPath = "";
        BackgroundWorker bgLoadTemplates;
        bool bDownloadingFile = false;
        Gtk.Table tbPreviewTemplate;
        Gtk.ScrolledWindow swPreviewTemplate;
        Gtk.HPaned hpaned1;
        Gtk.ScrolledWindow scrolledwindow1;
        Gtk.TreeView treeTemplates;
        Gtk.Button buttonCancel;
        Gtk.Button buttonOk;

        /// <summary>
        /// Build must run first because every later step uses the widgets it creates. The tree gets
        /// its placeholder model before the worker starts, so the list shows "Loading ..." until
        /// the download finishes.
        /// </summary>
        public TemplatesControlDialog()
            : base()
        {
            this.Build();

            initializeTreeTemplate();
            initializeTemplateStyles();
            initializeTemplatePicture(); // Templates Picture
            initializePreViewTable(); // Initialize Preview Table

            buttonCancel.Clicked += new EventHandler(buttonCancel_OnClicked);
            treeTemplates.CursorChanged += new EventHandler(treeTemplates_SelectCursorRowHandler);
        }



        /// <summary>
        /// Sets up one ellipsized text column bound to model column 0, shows a placeholder row, and
        /// makes sure the local templates folder exists so later downloads have a target directory.
        /// Any exception is only logged, so the dialog still opens.
        /// </summary>
        private void initializeTreeTemplate()
        {
            try
            {
                treeTemplates.EnableGridLines = TreeViewGridLines.Vertical;
                this.treeTemplates.ModifyBase(StateType.Selected, new Gdk.Color(184, 222, 184));
                treeTemplates.HeadersVisible = false;
                // No selection is possible while the placeholder is shown; the worker switches the
                // mode to Single once real data arrives.
                treeTemplates.Selection.Mode = SelectionMode.None;
                treeTemplates.ShowExpanders = true;

                TreeViewColumn column = new Gtk.TreeViewColumn();
                column.Title = "Template Display";
                CellRendererText cellr_text = new CellRendererText();

                CellRendererText cellr_text_node = new CellRendererText();
                CellRendererText cellr_text_catalogName = new CellRendererText();
                cellr_text.Ellipsize = Pango.EllipsizeMode.End;
                cellr_text_node.Visible = false;
                cellr_text_catalogName.Visible = false;

                column.PackStart(cellr_text, true);
                column.AddAttribute(cellr_text, "text", 0);
                column.Expand = true;
                treeTemplates.AppendColumn(column);
                // Centres the placeholder text; the worker resets it to left alignment.
                treeTemplates.Columns[0].Cells[0].Xalign = 0.5f;
                
                TemplateListStore = new Gtk.TreeStore(typeof(string), typeof(string), typeof(string));
                TemplateListStore.AppendValues("Loading ...", "", "");
                    
                // Bind Model to tree view object.
                treeTemplates.Model = TemplateListStore;

                // Check the default template
                if (!System.IO.Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                            Properties.Settings.Default.DEFAULT_TEMPLATES_FOLDER))
                {
                    // The path is joined by plain concatenation, so any separator between the
                    // Personal folder and the templates folder must come from the setting. The
                    // same expression is rebuilt wherever a local path is needed.
                    System.IO.Directory.CreateDirectory(
                         Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                         Properties.Settings.Default.DEFAULT_TEMPLATES_FOLDER);
                }
                
            }
            catch
            {
                Console.WriteLine("initializeTreeTemplate error!");
            }
              
        }

        /// <summary>
        /// Starts the background load of institutions and catalogs. If an earlier worker exists, it
        /// is asked to cancel in a loop until it is no longer busy; in the constructor the field is
        /// still null, so this step is skipped.
        /// </summary>
        private void initializeTemplateStyles()
        {
            if (bgLoadTemplates != null)
            {
                while (bgLoadTemplates.IsBusy)
                    bgLoadTemplates.CancelAsync();
            }

            bgLoadTemplates = new BackgroundWorker();
            bgLoadTemplates.WorkerSupportsCancellation = true;
            bgLoadTemplates.DoWork += new DoWorkEventHandler(bgLoadTemplates_DoWork);
            bgLoadTemplates.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgLoadTemplates_RunWorkerCompleted);

            bgLoadTemplates.RunWorkerAsync();
        }

        /// <summary>
        /// Places an empty table in the right-hand pane so the pane has a child before any catalog
        /// is chosen. The selection handler later destroys it and puts a scrolled window in its
        /// place.
        /// </summary>
        private void initializePreViewTable()
        {
            try
            {
                swPreviewTemplate = new Gtk.ScrolledWindow();
                tbPreviewTemplate = new Gtk.Table(0, 0, true);
                hpaned1.Add2(tbPreviewTemplate);
                ShowAll();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        private void initializeTemplatePicture()
        {
            try
            {
            
            }
            catch (Exception ex)
            {
                Console.WriteLine("initializeTemplatePicture function erro!" + ex.ToString());
            }
        }

        /// <summary>
        /// Runs on a worker thread. Downloads URL_TEMPLATE + "/all" as a JSON object mapping string
        /// keys to institution names, then for each institution downloads its "allclass" list and
        /// adds its catalogs as child rows. Both lists are read by keys "1" to "n", so the service
        /// must number entries consecutively from 1. A missing key throws, the exception is only
        /// logged, and the store keeps the rows added so far.
        /// </summary>
        private void bgLoadTemplates_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                TextInfo textInfo = new CultureInfo("en-US", false).TextInfo;
                
                Dictionary<string, string> arrInstituitonName = new Dictionary<string, string>();
                Dictionary<string, string> arrCatalogName = new Dictionary<string, string>();
                System.Net.WebClient wc = new System.Net.WebClient();
                // One WebClient is reused for every request in the loop below.
                var result = wc.DownloadData(Properties.Settings.Default.URL_TEMPLATE + "/all");
                string json = System.Text.Encoding.UTF8.GetString(result);
                arrInstituitonName =
                            JsonConvert.DeserializeObject<Dictionary<string, string>>(json);

                // Add into node
                TemplateListStore = new Gtk.TreeStore(typeof(string));
                // Widget changes are posted to the GTK main loop rather than made from this
                // thread.
                Gtk.Application.Invoke(delegate
                {
                    treeTemplates.Selection.Mode = SelectionMode.Single;
                    treeTemplates.Columns[0].Cells[0].Xalign = 0f;
                });
                // Index i here matches dictionary key i + 1.
                iterTemplate = new Gtk.TreeIter[arrInstituitonName.Count];

                for (int i = 0; i < arrInstituitonName.Count; i++)
                {
                    // Example: with {"1":"A","2":"B"} the first request is URL_TEMPLATE +
                    // "A/allclass", and row "A" becomes iterTemplate[0].
                    var resultCatalog = wc.DownloadData(
                        Properties.Settings.Default.URL_TEMPLATE + 
                        arrInstituitonName[(i + 1).ToString()] + 
                        "/" + "allclass");
                    string jsonCatalog = System.Text.Encoding.UTF8.GetString(resultCatalog);
                    
                    iterTemplate[i] = TemplateListStore.AppendValues(
                        arrInstituitonName[(i + 1).ToString()]);

                    arrCatalogName = 
                        JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonCatalog);

                    // Each catalog becomes a child of its institution row, in key order "1", "2",
                    // ...; the catalog dictionary is replaced for each institution.
                    for (int j = 0; j < arrCatalogName.Count; j++)
                    {
                        TemplateListStore.AppendValues(iterTemplate[i],
                                arrCatalogName[(j + 1).ToString()]);
                    }
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Runs after DoWork ends, including when DoWork caught an exception, so a partly filled
        /// store is still shown. It is skipped only when a cancellation was requested.
        /// </summary>
        private void bgLoadTemplates_RunWorkerCompleted
                (object sender, RunWorkerCompletedEventArgs e)
        {
            if (bgLoadTemplates.CancellationPending)
                return;

            // Binding the new store replaces the placeholder model, and ExpandAll shows every
            // catalog under its institution.
            Gtk.Application.Invoke(delegate
            {
                treeTemplates.Model = TemplateListStore;
                treeTemplates.ExpandAll();
            }
            );
        }

        /// <summary>
        /// Handles a cursor move in the tree. Only a catalog row (one with a parent) continues: its
        /// name and its parent institution's name are stored, the catalog's template list is
        /// downloaded, and the right pane is rebuilt as a grid of thumbnail buttons, with any
        /// missing preview images downloaded first. Any exception, network errors included, is only
        /// logged.
        /// </summary>
        private void treeTemplates_SelectCursorRowHandler(object sender, EventArgs e)
        {
            try
            {
                TreeModel model;
                Gtk.TreeIter iterSelected, iterParent;
                TreeSelection selection = (sender as Gtk.TreeView).Selection;
                if (selection.GetSelected(out model, out iterSelected))
                {
                    Gtk.TreePath[] selectedPath = selection.GetSelectedRows();
                    strCatalogName = model.GetValue(iterSelected, 0).ToString();
                    Console.WriteLine("strCatalogName:" + model.GetValue(iterSelected, 0).ToString());

                    // Top-level rows are institutions. Choosing one returns here, but
                    // strCatalogName has already been overwritten with the institution name.
                    if (model.IterParent(out iterParent, iterSelected))
                    {
                        strInstituitonName = model.GetValue(iterParent, 0).ToString();
                        
                        Console.WriteLine("strInstituitonName : " + model.GetValue(iterParent, 0).ToString());
                    }
                    else
                    {
                        Console.WriteLine("Only InstitutionName");
                        // Please Select the CatalogName and InstitutionName
                        return;
                    }

                    
                }
                else
                    return;
                // OK is disabled here; a template is chosen by clicking its preview button
                // instead.
                buttonOk.Sensitive = false;

                if (e == null || sender == null)
                    return;

                Dictionary<string, string> arrTemplateName = new Dictionary<string, string>();
                Dictionary<string, string> arrTemplateState = new Dictionary<string, string>();
                System.Net.WebClient wc = new System.Net.WebClient();
                // Request form: URL_TEMPLATE + institution + "/" + catalog + "/all". The reply
                // maps keys "1" to "n" to template file names.
                var resultTemplate = wc.DownloadData(
                                       Properties.Settings.Default.URL_TEMPLATE +
                                       strInstituitonName + "/" +
                                       strCatalogName + "/" +
                                       "all");
                string jsonTemplate = System.Text.Encoding.UTF8.GetString(resultTemplate);
                arrTemplateName = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonTemplate);

                // An empty reply leaves the current preview unchanged.
                if (arrTemplateName.Count != 0)//file exist
                {
                    
                    // The service reports failures as these message texts among the dictionary
                    // values; either one ends the handler without touching the preview.
                    if (arrTemplateName.ContainsValue("An error has occurred."))
                    {
                        Console.WriteLine("treeTemplate_NodeMouseClick", 
                                              "File not found");
                        return;
                    }
                    else if (arrTemplateName.ContainsValue("API not found"))
                    {
                        Console.WriteLine("treeTemplate_NodeMouseClick",
                                              "API not found");
                        return;
                    }

                    // Initial row count by integer division, e.g. 10 templates give 10 / 4 + 1 = 3
                    // rows; buttons are laid out three per row below.
                    uint tableLength = (uint)arrTemplateName.Count / 4 + 1;

                    // The old table and scrolled window are destroyed first, which takes them out
                    // of the pane, so Add2 below can fill the second slot again.
                    if (tbPreviewTemplate != null)
                        tbPreviewTemplate.Destroy();

                    tbPreviewTemplate = new Table(tableLength, 3, true);
                    tbPreviewTemplate.BorderWidth = 20;
                    Widget pPreViewer;
                    Gtk.Fixed[] fixData = new Fixed[arrTemplateName.Count];
                    Gtk.Button[] btnForm = new Button[arrTemplateName.Count];

                    if (swPreviewTemplate != null)
                        swPreviewTemplate.Destroy();
                    swPreviewTemplate = new Gtk.ScrolledWindow();


                    // Example: template "Report.dotx" under institution A and catalog B gives web
                    // path URL_TEMPLATE + "A/B/png/Report" and a local path of the templates
                    // folder followed by "Report.png".
                    for (uint i = 0; i < arrTemplateName.Count; i++)
                    {
                        btnForm[i] = new Button();
                        fixData[i] = new Fixed();

                        // Download To Local Machine
                        string strWebPath = Properties.Settings.Default.URL_TEMPLATE +
                                             strInstituitonName + "/" +
                                             strCatalogName + "/" +
                                             "png/" +
                                             arrTemplateName[(i + 1).ToString()].Split('.')[0]; // file name without ext
                        // The local preview name replaces the text "dotx" with "png" inside the
                        // template name.
                        string strLocalPath = Environment.GetFolderPath(
                                                Environment.SpecialFolder.Personal) + 
                                              Properties.Settings.Default.DEFAULT_TEMPLATES_FOLDER + 
                                              Regex.Replace(arrTemplateName[(i + 1).ToString()],
                                                "dotx", "png");
                        // A name that resolves outside the templates folder, such as one
                        // containing "..", is skipped and gets no button, so its grid cell stays
                        // empty.
                        if (!IsInsideFolder(Environment.GetFolderPath(
                                                Environment.SpecialFolder.Personal) +
                                              Properties.Settings.Default.DEFAULT_TEMPLATES_FOLDER,
                                            strLocalPath))
                        {
                            continue;
                        }
                        // check file local exist
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(strLocalPath);

                        // Template file is not only png file, but also it's a size check.
                        if ((!System.IO.File.Exists(strLocalPath) // if file not exist
                            || fileInfo.Length < 2048)) // if size less than 2048 bytes
                        {
                            // The preview is downloaded when it is missing or under 2048 bytes, so
                            // a very small file is fetched again; otherwise the cached copy is
                            // reused.
                            wc.DownloadFile(strWebPath, strLocalPath);
                        }
                   
                        // The caption is the template name with its extension pattern removed; the
                        // full name goes into the tooltip.
                        Widget lbImgLabel = LoadImgFromPath(
                                             strLocalPath,
                                             Regex.Replace(arrTemplateName[(i + 1).ToString()],
                                             ".dotx",
                                             ""));

                        btnForm[i].Add(lbImgLabel);
                        // Template show name
                        btnForm[i].TooltipText = arrTemplateName[(i + 1).ToString()];
                        // The button sits at offset (30, 20) in its own Fixed. Its tooltip carries
                        // the full file name, which TemplateForm_Click reads back to pick the
                        // template.
                        fixData[i].Put(btnForm[i], 30, 20);
                        btnForm[i].Clicked += TemplateForm_Click;

                        // Three columns: template i goes to column i % 3 and row i / 3, e.g. i = 7
                        // lands in column 1, row 2.
                        tbPreviewTemplate.Attach(fixData[i],
                            i % 3, i % 3 + 1,
                            i / 3, i / 3 + 1);

                    }

                    // The table sits in a viewport inside the scrolled window so a long grid can
                    // scroll; ShowAll makes the new widgets visible.
                    swPreviewTemplate.AddWithViewport(tbPreviewTemplate);
                    hpaned1.Add2(swPreviewTemplate);
                    ShowAll();

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

        }

        /// <summary>
        /// Builds a 162 x 242 thumbnail from an image file, with a caption placed beneath it at y =
        /// 248. Names of 24 characters or more are cut to 24 and followed by "...", so a
        /// 30-character name becomes 27 characters. Any exception, such as an image that cannot be
        /// scaled, is logged and null is returned.
        /// </summary>
        private static Widget LoadImgFromPath
            (string filename, string label_text)
        {
            try 
            {
                // Create fixed box
                Fixed fixed_1 = new Fixed();

                fixed_1.SetSizeRequest(162, 242);
                fixed_1.BorderWidth = 0;

                // The picture is rescaled to exactly 162 x 242 with nearest-neighbour sampling,
                // ignoring its aspect ratio.
                Gtk.Image image = new Gtk.Image(filename);
                image.Pixbuf = 
                      image.Pixbuf.ScaleSimple(162, 242, Gdk.InterpType.Nearest);

                if (label_text.Length >= 24)
                {
                    label_text = label_text.Substring(0, 24) + "...";
                }

                    Gtk.Label lb_TemplateName = new Gtk.Label(label_text);
                    lb_TemplateName.Text = (label_text);

                    fixed_1.Put(image, 0, 0);
                    fixed_1.Put(lb_TemplateName, 0, 248);

                return fixed_1;
            }
            catch(Exception exp) 
            {
                Console.WriteLine("Load image fail : " + exp.ToString()); 
                return null;
            }
  
            
        }

        /// <summary>
        /// Template Button click event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TemplateForm_Click(object sender, EventArgs e)
        {
            try
            {
                // The work is posted to the GTK main loop. The dialog is destroyed first. The
                // template is then downloaded into the templates folder if it is not there yet,
                // and an asynchronous download of the same URL to the same path is started, whose
                // completion opens the file. The surrounding try only covers posting the delegate,
                // not errors raised while it runs.
                Gtk.Application.Invoke(delegate
                {
                    Button btnForm = (Button)sender;
                    string strFileExt = "dotx";
                    
                    // The tooltip set by the selection handler holds the full file name, e.g.
                    // "Report.dotx".
                    string strTemplateName = btnForm.TooltipText;
                    
                    // Destroying the dialog does not stop the rest of this delegate; the fields
                    // read below still hold their values.
                    this.Destroy();
                    bool bFileLockerExist = true;
                    

                    // Download selected template.
                    string strWebPath = Properties.Settings.Default.URL_TEMPLATE +
                                         strInstituitonName + "/" +
                                         strCatalogName + "/" +
                                         strFileExt + "/" +
                                         strTemplateName.Split('.')[0]; // file name without ext
                    WebClient wc = new WebClient();
                    // Example: "Report.dotx" from institution A, catalog B is fetched from
                    // URL_TEMPLATE + "A/B/dotx/Report" and stored as the templates folder followed
                    // by "Report.dotx". The path is kept in a field for the completion handler.
                    strLocalPhysicalPath = Environment.GetFolderPath(
                                            Environment.SpecialFolder.Personal) + 
                                              Properties.Settings.Default.DEFAULT_TEMPLATES_FOLDER +
                                              strTemplateName;
                    // A name resolving outside the templates folder stops here, before any
                    // download.
                    if (!IsInsideFolder(Environment.GetFolderPath(
                                            Environment.SpecialFolder.Personal) +
                                          Properties.Settings.Default.DEFAULT_TEMPLATES_FOLDER,
                                        strLocalPhysicalPath))
                    {
                        return;
                    }
                    // The synchronous download runs only for a file not yet on disk. The
                    // asynchronous download below runs in every case, and only its successful
                    // completion leads to opening the file.
                    if (!System.IO.File.Exists(strLocalPhysicalPath))
                    {
                        wc.DownloadFile(strWebPath, strLocalPhysicalPath);

                    }
                    // The handler is attached before the download starts, so its completion cannot
                    // be missed.
                    wc.DownloadFileCompleted +=
                         new AsyncCompletedEventHandler(fileCompletedHandler);
                    wc.DownloadFileAsync(
                        new Uri(strWebPath),
                        strLocalPhysicalPath);
                    
                });
            }
            catch
            { }
        }

        /// <summary>
        /// Returns true only when path, after resolving ".." and relative parts, starts with
        /// baseFolder and is longer than it, compared case-sensitively. Example: base "/home/u/T/"
        /// accepts "/home/u/T/a.png" but rejects "/home/u/T/../a.png", which resolves to
        /// "/home/u/a.png", and also rejects the base itself. An exception from path resolution,
        /// such as one caused by invalid characters, gives false.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            try
            {
                string fullBase = System.IO.Path.GetFullPath(baseFolder);
                string fullPath = System.IO.Path.GetFullPath(path);
                return fullPath.Length > fullBase.Length &&
                       fullPath.StartsWith(fullBase, StringComparison.Ordinal);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Runs when the asynchronous template download ends. On success, the open step goes to a
        /// new BackgroundWorker, started from the GTK main loop with the path stored by
        /// TemplateForm_Click.
        /// </summary>
        private void fileCompletedHandler
            (object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                // A failed or cancelled download leaves no complete file to open.
                if (e.Error != null || e.Cancelled)
                    return;
                Gtk.Application.Invoke(delegate
                {
                    BackgroundWorker bgOpenDoc = new BackgroundWorker();
                    bgOpenDoc.DoWork += new DoWorkEventHandler(bgOpenDoc_DoWork);
                    // The field is read when this delegate runs, so it holds the path of the most
                    // recent click.
                    bgOpenDoc.RunWorkerAsync(strLocalPhysicalPath);
                    bDownloadingFile = false;
                 
                }
                );

            } 
            catch 
            {
                // Do nothing
            }
        }

        /// <summary>
        /// Runs on a worker thread, so the GTK main loop is not held while the path is handed to
        /// CommonTools.ExecuteApplication.
        /// </summary>
        private void bgOpenDoc_DoWork(object sender, DoWorkEventArgs e)
        {
            string sTemplatePath = (string)e.Argument;
            CommonTools.ExecuteApplication(sTemplatePath);
        }

        /// <summary>
        /// Cancel destroys the dialog directly, in addition to the Cancel response it is registered
        /// with in Build.
        /// </summary>
        private void buttonCancel_OnClicked(object sender, EventArgs e)
        {
            this.Destroy();
        }

        private void dialog_OnDestroy(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Closing the window destroys the dialog the same way Cancel does.
        /// </summary>
        private void dialog_OnDelete(object sender, DeleteEventArgs e)
        {
            this.Destroy();
        }

        /// <summary>
        /// Creates the layout. The content area holds a horizontal pane whose left side is a
        /// scrolled tree view and whose right side is filled later with previews; the action area
        /// holds Cancel and OK. The dialog is modal, not resizable, always centred and 1000 x 600
        /// in size.
        /// </summary>
        protected virtual void Build()
        {
            Stetic.Gui.Initialize(this);
            this.WidthRequest = 1000;
            this.HeightRequest = 600;
            this.Name = "ValteLio.TemplatesControlDialog";
            this.Title = Mono.Unix.Catalog.GetString("Templates Selection");
            this.WindowPosition = Gtk.WindowPosition.CenterAlways;
            this.Modal = true;
            this.Resizable = false;
            this.DefaultWidth = 1000;
            this.DefaultHeight = 600;

            // Dialog content area
            Gtk.VBox dialogVBox = this.VBox;
            dialogVBox.Name = "dialog1_VBox";
            dialogVBox.BorderWidth = 2;

            this.hpaned1 = new Gtk.HPaned();
            this.hpaned1.CanFocus = true;
            this.hpaned1.Name = "hpaned1";
            // The divider starts 227 pixels from the left, which gives the tree that width.
            this.hpaned1.Position = 227;

            this.scrolledwindow1 = new Gtk.ScrolledWindow();
            this.scrolledwindow1.CanFocus = true;
            this.scrolledwindow1.Name = "scrolledwindow1";
            this.scrolledwindow1.ShadowType = Gtk.ShadowType.In;

            this.treeTemplates = new Gtk.TreeView();
            this.treeTemplates.CanFocus = true;
            this.treeTemplates.Name = "treeTemplates";
            this.scrolledwindow1.Add(this.treeTemplates);
            this.hpaned1.Add(this.scrolledwindow1);
            Gtk.Paned.PanedChild treeChild = (Gtk.Paned.PanedChild)this.hpaned1[this.scrolledwindow1];
            // The tree side takes no extra space when the pane is resized; the preview side does.
            treeChild.Resize = false;

            dialogVBox.Add(this.hpaned1);
            Gtk.Box.BoxChild panedChild = (Gtk.Box.BoxChild)dialogVBox[this.hpaned1];
            panedChild.Position = 0;

            // Dialog action area
            Gtk.HButtonBox actionArea = this.ActionArea;
            actionArea.Name = "dialog1_ActionArea";
            actionArea.Spacing = 10;
            actionArea.BorderWidth = 5;
            actionArea.LayoutStyle = Gtk.ButtonBoxStyle.End;

            this.buttonCancel = new Gtk.Button();
            this.buttonCancel.CanDefault = true;
            this.buttonCancel.CanFocus = true;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseStock = true;
            this.buttonCancel.UseUnderline = true;
            this.buttonCancel.Label = "gtk-cancel";
            // Registered with the Cancel response; its Clicked handler is attached in the
            // constructor.
            this.AddActionWidget(this.buttonCancel, Gtk.ResponseType.Cancel);
            Gtk.ButtonBox.ButtonBoxChild cancelChild = (Gtk.ButtonBox.ButtonBoxChild)actionArea[this.buttonCancel];
            cancelChild.Expand = false;
            cancelChild.Fill = false;

            this.buttonOk = new Gtk.Button();
            this.buttonOk.CanFocus = true;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseUnderline = true;
            this.buttonOk.Label = Mono.Unix.Catalog.GetString("OK");
            // OK emits response 0 and is disabled once a catalog is selected.
            this.AddActionWidget(this.buttonOk, 0);
            Gtk.ButtonBox.ButtonBoxChild okChild = (Gtk.ButtonBox.ButtonBoxChild)actionArea[this.buttonOk];
            okChild.Position = 1;
            okChild.Expand = false;
            okChild.Fill = false;

            if (this.Child != null)
            {
                this.Child.ShowAll();
            }
            // Only the dialog and its content are shown here; initializePreViewTable calls ShowAll
            // again after adding the preview table.
            this.Show();
        }
    }
}
