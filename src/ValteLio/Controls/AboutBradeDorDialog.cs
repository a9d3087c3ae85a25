/*
 * Builds, shows and tears down a modal help dialog: a short product description followed by rows
 * that pair a toolbar icon with a caption, grouped under bold headers. Build creates every widget,
 * packs it into nested boxes, shows them all, hides three originality-check widgets and then shows
 * the window. The constructor runs Build first and then works on the window that is already on
 * screen. It wires the OK button and a minimize handler, bolds the two section headers and appends
 * the version to the title. It also switches rows on or off by operating system and by the
 * configured server address. Clicking OK or minimizing the window hides and destroys it, so each
 * instance is shown only once.
 */
using System;
using System.Text.RegularExpressions;
using Mono.Unix;

using Gtk;
using Gdk;

namespace ValteLio.Controls {
    /// <summary>
    /// Modal Gtk.Dialog whose whole layout is built in code. A single vertical box holds header
    /// labels, separators and one HBox per button row, and the constructor adjusts visibility after
    /// Build has already shown the window.
    /// </summary>
    public class AboutBradeDorDialog : Gtk.Dialog {

        #region Design

        /// <summary>
        /// Each button row below is an HBox holding a Gtk.Image and a Label, with a field for each
        /// of the three widgets. The constructor reaches rows through these fields to hide or show
        /// single icons and captions without removing the row's HBox.
        /// </summary>
        private VBox vbox2;

        private HBox hbox1;

        private Gtk.Image image247;

        private Label label3;

        private HSeparator hseparator1;

        private Label lblBradeDorButtons;

        private HBox hbox11;

        private Gtk.Image image257;

        private Label label13;

        private HBox hbox2;

        private Gtk.Image image248;

        private Label label4;

        private HBox hbox3;

        private Gtk.Image image249;

        private Label label5;

        private HBox hbox4;

        private Gtk.Image image250;

        private Label label6;

        private HBox hbox5;

        private Gtk.Image image251;

        private Label label7;

        private HSeparator hseparator3;

        private Label label15;

        private HBox hbox14;

        private Gtk.Image image393;

        private Label label2;

        private HBox hbox13;

        private Gtk.Image image392;

        private Label lbliThenticate;

        private HSeparator hseparator2;

        private Label lblVelvoLiaButtons;

        private HBox hbox15;

        private Gtk.Image image394;

        private Label label16;

        private HBox hbox6;

        private Gtk.Image image252;

        private Label label8;

        private HBox hbox7;

        private Gtk.Image image253;

        private Label label9;

        private HBox hbox12;

        private Gtk.Image image258;

        private Label label14;

        private HBox hbox8;

        private Gtk.Image image254;

        private Label label10;

        private HBox hbox9;

        private Gtk.Image image255;

        private Label label11;

        private HBox hbox10;

        private Gtk.Image image256;

        private Label label12;

        private Button buttonOk;

        /// <summary>
        /// Creates widgets top-down. Each widget is added to its parent box and then gets its
        /// BoxChild packing, and a row's HBox is added to vbox2 only after both of its children are
        /// packed. After that come ShowAll, three Hide calls and Show, so constructing the dialog
        /// puts it on screen before the constructor's own code runs.
        /// </summary>
        protected virtual void Build() {
            // Runs before any widget is created or any property is set, so it must stay the first
            // statement.
            Stetic.Gui.Initialize(this);
            this.Name = "ValteLio.Controls.AboutBradeDorDialog";
            this.Title = "About CitationTool";
            // The window icon and image247 load the same embedded resource. Every name passed to
            // LoadFromResource, whether in dotted form or a bare name such as
            // Icon_BtnInsertCitations, has to match a resource name embedded in the assembly.
            this.Icon = Gdk.Pixbuf.LoadFromResource("ValteLio.Resources.Images.32pro.png");
            this.TypeHint = Gdk.WindowTypeHint.Dialog;
            this.WindowPosition = Gtk.WindowPosition.CenterAlways;
            // Modal blocks input to the application's other windows while this one is open, and
            // DestroyWithParent makes it go away together with its transient parent.
            this.Modal = true;
            this.Resizable = false;
            this.AllowGrow = false;
            this.DestroyWithParent = true;
            // w1 is the dialog's built-in content box. All rows go into vbox2, and vbox2 is added
            // to w1 only at the end of Build, inside an 11 pixel border.
            Gtk.VBox w1 = this.VBox;
            w1.Name = "dialog1_VBox";
            w1.BorderWidth = ((uint)(11));
            this.vbox2 = new Gtk.VBox();
            this.vbox2.Name = "vbox2";
            this.vbox2.Spacing = 6;
            this.hbox1 = new Gtk.HBox();
            this.hbox1.Name = "hbox1";
            this.hbox1.Spacing = 6;
            this.image247 = new Gtk.Image();
            this.image247.Name = "image247";
            this.image247.Ypad = 10;
            this.image247.Pixbuf = Gdk.Pixbuf.LoadFromResource("ValteLio.Resources.Images.32pro.png");
            this.hbox1.Add(this.image247);
            // After Add, the indexer returns the child's packing record. Position 0 puts the icon
            // first, Expand and Fill false keep it at its natural size, and Padding 5 adds 5
            // pixels on each side. Every icon row below repeats this same pattern.
            Gtk.Box.BoxChild w2 = ((Gtk.Box.BoxChild)(this.hbox1[this.image247]));
            w2.Position = 0;
            w2.Expand = false;
            w2.Fill = false;
            w2.Padding = ((uint)(5));
            // Container child hbox1.Gtk.Box+BoxChild
            this.label3 = new Gtk.Label();
            this.label3.Name = "label3";
            this.label3.Xpad = 5;
            this.label3.Ypad = 10;
            this.label3.Xalign = 0F;
            // This caption is a plain literal and does not go through Catalog.GetString, so it is
            // never translated. Wrap together with Justify Fill stretches each wrapped line to
            // both edges.
            this.label3.LabelProp = "CitationTool inserts citations from your CiteReady account directly into your d" +
                "ocuments with universal compatibility across different word processors.";
            this.label3.Wrap = true;
            this.label3.Justify = Gtk.Justification.Fill;
            this.hbox1.Add(this.label3);
            Gtk.Box.BoxChild w3 = ((Gtk.Box.BoxChild)(this.hbox1[this.label3]));
            w3.Position = 1;
            w3.Expand = false;
            w3.Fill = false;
            this.vbox2.Add(this.hbox1);
            // hbox1 takes slot 0 of vbox2. Every vbox2 child is packed with Expand and Fill false,
            // so no row takes extra vertical space and the rows stack at their natural heights
            // from the top.
            Gtk.Box.BoxChild w4 = ((Gtk.Box.BoxChild)(this.vbox2[this.hbox1]));
            w4.Position = 0;
            w4.Expand = false;
            w4.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hseparator1 = new Gtk.HSeparator();
            this.hseparator1.Name = "hseparator1";
            this.vbox2.Add(this.hseparator1);
            Gtk.Box.BoxChild w5 = ((Gtk.Box.BoxChild)(this.vbox2[this.hseparator1]));
            w5.Position = 1;
            w5.Expand = false;
            w5.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.lblBradeDorButtons = new Gtk.Label();
            this.lblBradeDorButtons.Name = "lblBradeDorButtons";
            this.lblBradeDorButtons.Xpad = 5;
            this.lblBradeDorButtons.Ypad = 5;
            this.lblBradeDorButtons.Xalign = 0F;
            this.lblBradeDorButtons.LabelProp = Catalog.GetString("CitationTool buttons for Citation");
            this.lblBradeDorButtons.UseMarkup = true;
            this.lblBradeDorButtons.Wrap = true;
            this.vbox2.Add(this.lblBradeDorButtons);
            Gtk.Box.BoxChild w6 = ((Gtk.Box.BoxChild)(this.vbox2[this.lblBradeDorButtons]));
            w6.Position = 2;
            w6.Expand = false;
            w6.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hbox11 = new Gtk.HBox();
            this.hbox11.Name = "hbox11";
            this.hbox11.Spacing = 6;
            this.image257 = new Gtk.Image();
            this.image257.Name = "image257";
            this.image257.Xpad = 9;
            this.image257.Xalign = 0F;
            this.image257.Pixbuf = Gdk.Pixbuf.LoadFromResource("ValteLio.Resources.Images.WordMac16x16.png");
            this.hbox11.Add(this.image257);
            Gtk.Box.BoxChild w7 = ((Gtk.Box.BoxChild)(this.hbox11[this.image257]));
            w7.Position = 0;
            w7.Expand = false;
            w7.Fill = false;
            w7.Padding = ((uint)(5));
            // Container child hbox11.Gtk.Box+BoxChild
            this.label13 = new Gtk.Label();
            this.label13.Name = "label13";
            this.label13.Xpad = 5;
            this.label13.Ypad = 5;
            this.label13.Xalign = 0F;
            this.label13.LabelProp = "Open Citation buttons for Microsoft Word";
            this.label13.Wrap = true;
            this.hbox11.Add(this.label13);
            Gtk.Box.BoxChild w8 = ((Gtk.Box.BoxChild)(this.hbox11[this.label13]));
            // Only Position is set here, so the label keeps the expanding packing that Add gives a
            // box child and takes the rest of the row's width. Rows whose labels set Expand and
            // Fill to false, such as hbox1 and hbox14, do not do this.
            w8.Position = 1;
            this.vbox2.Add(this.hbox11);
            Gtk.Box.BoxChild w9 = ((Gtk.Box.BoxChild)(this.vbox2[this.hbox11]));
            // vbox2 positions run 0 to 20 in the order the rows are added. Inserting a row means
            // renumbering every later Position.
            w9.Position = 3;
            w9.Expand = false;
            w9.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hbox2 = new Gtk.HBox();
            this.hbox2.Name = "hbox2";
            this.hbox2.Spacing = 6;
            this.image248 = new Gtk.Image();
            this.image248.Name = "image248";
            this.image248.Xpad = 9;
            this.image248.Xalign = 0F;
            // Bare names like this one and dotted names like the ones above are both looked up as
            // embedded resource names, so a rename on either side must be matched on the other.
            this.image248.Pixbuf = Gdk.Pixbuf.LoadFromResource("Icon_BtnInsertCitations");
            this.hbox2.Add(this.image248);
            Gtk.Box.BoxChild w10 = ((Gtk.Box.BoxChild)(this.hbox2[this.image248]));
            w10.Position = 0;
            w10.Expand = false;
            w10.Fill = false;
            w10.Padding = ((uint)(5));
            // Container child hbox2.Gtk.Box+BoxChild
            this.label4 = new Gtk.Label();
            this.label4.Name = "label4";
            this.label4.Xpad = 5;
            this.label4.Ypad = 5;
            this.label4.Xalign = 0F;
            this.label4.LabelProp = "Insert selected citations into this document";
            this.label4.Wrap = true;
            this.hbox2.Add(this.label4);
            Gtk.Box.BoxChild w11 = ((Gtk.Box.BoxChild)(this.hbox2[this.label4]));
            w11.Position = 1;
            this.vbox2.Add(this.hbox2);
            Gtk.Box.BoxChild w12 = ((Gtk.Box.BoxChild)(this.vbox2[this.hbox2]));
            w12.Position = 4;
            w12.Expand = false;
            w12.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hbox3 = new Gtk.HBox();
            this.hbox3.Name = "hbox3";
            this.hbox3.Spacing = 6;
            this.image249 = new Gtk.Image();
            this.image249.Name = "image249";
            this.image249.Xpad = 9;
            this.image249.Pixbuf = Gdk.Pixbuf.LoadFromResource("Icon_BtnChangeStyle");
            this.hbox3.Add(this.image249);
            Gtk.Box.BoxChild w13 = ((Gtk.Box.BoxChild)(this.hbox3[this.image249]));
            w13.Position = 0;
            w13.Expand = false;
            w13.Fill = false;
            w13.Padding = ((uint)(5));
            // Container child hbox3.Gtk.Box+BoxChild
            this.label5 = new Gtk.Label();
            this.label5.Name = "label5";
            this.label5.Xpad = 5;
            this.label5.Ypad = 5;
            this.label5.Xalign = 0F;
            this.label5.LabelProp = "Change citation style";
            this.label5.Wrap = true;
            this.hbox3.Add(this.label5);
            Gtk.Box.BoxChild w14 = ((Gtk.Box.BoxChild)(this.hbox3[this.label5]));
            w14.Position = 1;
            this.vbox2.Add(this.hbox3);
            Gtk.Box.BoxChild w15 = ((Gtk.Box.BoxChild)(this.vbox2[this.hbox3]));
            w15.Position = 5;
            w15.Expand = false;
            w15.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hbox4 = new Gtk.HBox();
            this.hbox4.Name = "hbox4";
            this.hbox4.Spacing = 6;
            this.image250 = new Gtk.Image();
            this.image250.Name = "image250";
            this.image250.Xpad = 9;
            this.image250.Pixbuf = Gdk.Pixbuf.LoadFromResource("Icon_BtnRereshCitations");
            this.hbox4.Add(this.image250);
            Gtk.Box.BoxChild w16 = ((Gtk.Box.BoxChild)(this.hbox4[this.image250]));
            w16.Position = 0;
            w16.Expand = false;
            w16.Fill = false;
            w16.Padding = ((uint)(5));
            // Container child hbox4.Gtk.Box+BoxChild
            this.label6 = new Gtk.Label();
            this.label6.Name = "label6";
            this.label6.Xpad = 5;
            this.label6.Ypad = 5;
            this.label6.Xalign = 0F;
            this.label6.LabelProp = "Refresh citations in this document";
            this.label6.Wrap = true;
            this.hbox4.Add(this.label6);
            Gtk.Box.BoxChild w17 = ((Gtk.Box.BoxChild)(this.hbox4[this.label6]));
            w17.Position = 1;
            this.vbox2.Add(this.hbox4);
            Gtk.Box.BoxChild w18 = ((Gtk.Box.BoxChild)(this.vbox2[this.hbox4]));
            w18.Position = 6;
            w18.Expand = false;
            w18.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hbox5 = new Gtk.HBox();
            this.hbox5.Name = "hbox5";
            this.hbox5.Spacing = 6;
            this.image251 = new Gtk.Image();
            this.image251.Name = "image251";
            this.image251.Xpad = 9;
            this.image251.Pixbuf = Gdk.Pixbuf.LoadFromResource("Icon_BtnListReferences");
            this.hbox5.Add(this.image251);
            Gtk.Box.BoxChild w19 = ((Gtk.Box.BoxChild)(this.hbox5[this.image251]));
            w19.Position = 0;
            w19.Expand = false;
            w19.Fill = false;
            w19.Padding = ((uint)(5));
            // Container child hbox5.Gtk.Box+BoxChild
            this.label7 = new Gtk.Label();
            this.label7.Name = "label7";
            this.label7.Xpad = 5;
            this.label7.Ypad = 5;
            this.label7.Xalign = 0F;
            this.label7.LabelProp = "List of all cited citations in this document";
            this.label7.Wrap = true;
            this.hbox5.Add(this.label7);
            Gtk.Box.BoxChild w20 = ((Gtk.Box.BoxChild)(this.hbox5[this.label7]));
            w20.Position = 1;
            this.vbox2.Add(this.hbox5);
            Gtk.Box.BoxChild w21 = ((Gtk.Box.BoxChild)(this.vbox2[this.hbox5]));
            w21.Position = 7;
            w21.Expand = false;
            w21.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hseparator3 = new Gtk.HSeparator();
            this.hseparator3.Name = "hseparator3";
            this.vbox2.Add(this.hseparator3);
            Gtk.Box.BoxChild w22 = ((Gtk.Box.BoxChild)(this.vbox2[this.hseparator3]));
            w22.Position = 8;
            w22.Expand = false;
            w22.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.label15 = new Gtk.Label();
            this.label15.Name = "label15";
            this.label15.Xpad = 5;
            this.label15.Ypad = 5;
            this.label15.Xalign = 0F;
            this.label15.LabelProp = Catalog.GetString("Originality Check buttons");
            this.label15.UseMarkup = true;
            this.label15.Wrap = true;
            this.vbox2.Add(this.label15);
            Gtk.Box.BoxChild w23 = ((Gtk.Box.BoxChild)(this.vbox2[this.label15]));
            w23.Position = 9;
            w23.Expand = false;
            w23.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hbox14 = new Gtk.HBox();
            this.hbox14.Name = "hbox14";
            this.hbox14.Spacing = 6;
            this.image393 = new Gtk.Image();
            this.image393.Name = "image393";
            this.image393.Xpad = 9;
            this.image393.Pixbuf = Gdk.Pixbuf.LoadFromResource("ValteLio.Resources.Images.check_png.png");
            this.hbox14.Add(this.image393);
            Gtk.Box.BoxChild w24 = ((Gtk.Box.BoxChild)(this.hbox14[this.image393]));
            w24.Position = 0;
            w24.Expand = false;
            w24.Fill = false;
            w24.Padding = ((uint)(5));
            // Container child hbox14.Gtk.Box+BoxChild
            this.label2 = new Gtk.Label();
            this.label2.Name = "label2";
            this.label2.Xpad = 5;
            this.label2.Ypad = 5;
            this.label2.Xalign = 0F;
            this.label2.LabelProp = Catalog.GetString("Originality Check Button");
            this.label2.Wrap = true;
            this.hbox14.Add(this.label2);
            Gtk.Box.BoxChild w25 = ((Gtk.Box.BoxChild)(this.hbox14[this.label2]));
            w25.Position = 1;
            w25.Expand = false;
            w25.Fill = false;
            this.vbox2.Add(this.hbox14);
            Gtk.Box.BoxChild w26 = ((Gtk.Box.BoxChild)(this.vbox2[this.hbox14]));
            w26.Position = 10;
            w26.Expand = false;
            w26.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hbox13 = new Gtk.HBox();
            this.hbox13.Name = "hbox13";
            this.hbox13.Spacing = 6;
            this.image392 = new Gtk.Image();
            this.image392.Name = "image392";
            this.image392.Xpad = 9;
            this.image392.Pixbuf = Gdk.Pixbuf.LoadFromResource("ValteLio.Resources.Images.16ith.png");
            this.hbox13.Add(this.image392);
            Gtk.Box.BoxChild w27 = ((Gtk.Box.BoxChild)(this.hbox13[this.image392]));
            w27.Position = 0;
            w27.Expand = false;
            w27.Fill = false;
            w27.Padding = ((uint)(5));
            // Container child hbox13.Gtk.Box+BoxChild
            this.lbliThenticate = new Gtk.Label();
            this.lbliThenticate.Name = "lbliThenticate";
            this.lbliThenticate.Xpad = 5;
            this.lbliThenticate.Ypad = 5;
            this.lbliThenticate.Xalign = 0F;
            this.lbliThenticate.LabelProp = Catalog.GetString("Originality Check - iThenticate Button");
            this.lbliThenticate.Wrap = true;
            this.hbox13.Add(this.lbliThenticate);
            Gtk.Box.BoxChild w28 = ((Gtk.Box.BoxChild)(this.hbox13[this.lbliThenticate]));
            w28.Position = 1;
            this.vbox2.Add(this.hbox13);
            Gtk.Box.BoxChild w29 = ((Gtk.Box.BoxChild)(this.vbox2[this.hbox13]));
            w29.Position = 11;
            w29.Expand = false;
            w29.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hseparator2 = new Gtk.HSeparator();
            this.hseparator2.Name = "hseparator2";
            this.vbox2.Add(this.hseparator2);
            Gtk.Box.BoxChild w30 = ((Gtk.Box.BoxChild)(this.vbox2[this.hseparator2]));
            w30.Position = 12;
            w30.Expand = false;
            w30.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.lblVelvoLiaButtons = new Gtk.Label();
            this.lblVelvoLiaButtons.Name = "lblVelvoLiaButtons";
            this.lblVelvoLiaButtons.Xpad = 5;
            this.lblVelvoLiaButtons.Ypad = 5;
            this.lblVelvoLiaButtons.Xalign = 0F;
            this.lblVelvoLiaButtons.LabelProp = Catalog.GetString("CitationTool buttons");
            this.lblVelvoLiaButtons.UseMarkup = true;
            this.lblVelvoLiaButtons.Wrap = true;
            this.vbox2.Add(this.lblVelvoLiaButtons);
            Gtk.Box.BoxChild w31 = ((Gtk.Box.BoxChild)(this.vbox2[this.lblVelvoLiaButtons]));
            w31.Position = 13;
            w31.Expand = false;
            w31.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hbox15 = new Gtk.HBox();
            this.hbox15.Name = "hbox15";
            this.hbox15.Spacing = 6;
            this.image394 = new Gtk.Image();
            this.image394.Name = "image394";
            this.image394.Xpad = 9;
            this.image394.Xalign = 0F;
            this.image394.Pixbuf = Gdk.Pixbuf.LoadFromResource("Icon_TypeThesis");
            this.hbox15.Add(this.image394);
            Gtk.Box.BoxChild w32 = ((Gtk.Box.BoxChild)(this.hbox15[this.image394]));
            w32.Position = 0;
            w32.Expand = false;
            w32.Fill = false;
            w32.Padding = ((uint)(5));
            // Container child hbox15.Gtk.Box+BoxChild
            this.label16 = new Gtk.Label();
            this.label16.Name = "label16";
            this.label16.Xpad = 5;
            this.label16.Ypad = 5;
            this.label16.Xalign = 0F;
            // Unlike the other captions, this label does not set Wrap, so its text stays on one
            // line.
            this.label16.LabelProp = Catalog.GetString("Select Template");
            this.hbox15.Add(this.label16);
            Gtk.Box.BoxChild w33 = ((Gtk.Box.BoxChild)(this.hbox15[this.label16]));
            w33.Position = 1;
            this.vbox2.Add(this.hbox15);
            Gtk.Box.BoxChild w34 = ((Gtk.Box.BoxChild)(this.vbox2[this.hbox15]));
            w34.Position = 14;
            w34.Expand = false;
            w34.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hbox6 = new Gtk.HBox();
            this.hbox6.Name = "hbox6";
            this.hbox6.Spacing = 6;
            this.image252 = new Gtk.Image();
            this.image252.Name = "image252";
            this.image252.Xpad = 9;
            this.image252.Xalign = 0F;
            this.image252.Pixbuf = Gdk.Pixbuf.LoadFromResource("Icon_UIHorizontal");
            this.hbox6.Add(this.image252);
            Gtk.Box.BoxChild w35 = ((Gtk.Box.BoxChild)(this.hbox6[this.image252]));
            w35.Position = 0;
            w35.Expand = false;
            w35.Fill = false;
            w35.Padding = ((uint)(5));
            // Container child hbox6.Gtk.Box+BoxChild
            this.label8 = new Gtk.Label();
            this.label8.Name = "label8";
            this.label8.Xpad = 5;
            this.label8.Ypad = 5;
            this.label8.Xalign = 0F;
            this.label8.LabelProp = "Toggle between vertical and horizontal views";
            this.label8.Wrap = true;
            this.hbox6.Add(this.label8);
            Gtk.Box.BoxChild w36 = ((Gtk.Box.BoxChild)(this.hbox6[this.label8]));
            w36.Position = 1;
            this.vbox2.Add(this.hbox6);
            Gtk.Box.BoxChild w37 = ((Gtk.Box.BoxChild)(this.vbox2[this.hbox6]));
            w37.Position = 15;
            w37.Expand = false;
            w37.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hbox7 = new Gtk.HBox();
            this.hbox7.Name = "hbox7";
            this.hbox7.Spacing = 6;
            this.image253 = new Gtk.Image();
            this.image253.Name = "image253";
            this.image253.Xpad = 9;
            this.image253.Xalign = 0F;
            this.image253.Pixbuf = Gdk.Pixbuf.LoadFromResource("Icon_Reload");
            this.hbox7.Add(this.image253);
            Gtk.Box.BoxChild w38 = ((Gtk.Box.BoxChild)(this.hbox7[this.image253]));
            w38.Position = 0;
            w38.Expand = false;
            w38.Fill = false;
            w38.Padding = ((uint)(5));
            // Container child hbox7.Gtk.Box+BoxChild
            this.label9 = new Gtk.Label();
            this.label9.Name = "label9";
            this.label9.Xpad = 5;
            this.label9.Ypad = 5;
            this.label9.Xalign = 0F;
            this.label9.LabelProp = "Reload all folders";
            this.label9.Wrap = true;
            this.hbox7.Add(this.label9);
            Gtk.Box.BoxChild w39 = ((Gtk.Box.BoxChild)(this.hbox7[this.label9]));
            w39.Position = 1;
            this.vbox2.Add(this.hbox7);
            Gtk.Box.BoxChild w40 = ((Gtk.Box.BoxChild)(this.vbox2[this.hbox7]));
            w40.Position = 16;
            w40.Expand = false;
            w40.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hbox12 = new Gtk.HBox();
            this.hbox12.Name = "hbox12";
            this.hbox12.Spacing = 6;
            this.image258 = new Gtk.Image();
            this.image258.Name = "image258";
            this.image258.Xpad = 9;
            this.image258.Xalign = 0F;
            this.image258.Pixbuf = Gdk.Pixbuf.LoadFromResource("ValteLio.DisplayIcon.png");
            this.hbox12.Add(this.image258);
            Gtk.Box.BoxChild w41 = ((Gtk.Box.BoxChild)(this.hbox12[this.image258]));
            w41.Position = 0;
            w41.Expand = false;
            w41.Fill = false;
            w41.Padding = ((uint)(5));
            // Container child hbox12.Gtk.Box+BoxChild
            this.label14 = new Gtk.Label();
            this.label14.Name = "label14";
            this.label14.Xpad = 5;
            this.label14.Ypad = 5;
            this.label14.Xalign = 0F;
            this.label14.LabelProp = "Toggle item preview window";
            this.label14.Wrap = true;
            this.hbox12.Add(this.label14);
            Gtk.Box.BoxChild w42 = ((Gtk.Box.BoxChild)(this.hbox12[this.label14]));
            w42.Position = 1;
            this.vbox2.Add(this.hbox12);
            Gtk.Box.BoxChild w43 = ((Gtk.Box.BoxChild)(this.vbox2[this.hbox12]));
            w43.Position = 17;
            w43.Expand = false;
            w43.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hbox8 = new Gtk.HBox();
            this.hbox8.Name = "hbox8";
            this.hbox8.Spacing = 6;
            this.image254 = new Gtk.Image();
            this.image254.Name = "image254";
            this.image254.Xpad = 9;
            this.image254.Xalign = 0F;
            this.image254.Pixbuf = Gdk.Pixbuf.LoadFromResource("Icon_SortDescending");
            this.hbox8.Add(this.image254);
            Gtk.Box.BoxChild w44 = ((Gtk.Box.BoxChild)(this.hbox8[this.image254]));
            w44.Position = 0;
            w44.Expand = false;
            w44.Fill = false;
            w44.Padding = ((uint)(5));
            // Container child hbox8.Gtk.Box+BoxChild
            this.label10 = new Gtk.Label();
            this.label10.Name = "label10";
            this.label10.Xpad = 5;
            this.label10.Ypad = 5;
            this.label10.Xalign = 0F;
            this.label10.LabelProp = "Sort items";
            this.label10.Wrap = true;
            this.hbox8.Add(this.label10);
            Gtk.Box.BoxChild w45 = ((Gtk.Box.BoxChild)(this.hbox8[this.label10]));
            w45.Position = 1;
            this.vbox2.Add(this.hbox8);
            Gtk.Box.BoxChild w46 = ((Gtk.Box.BoxChild)(this.vbox2[this.hbox8]));
            w46.Position = 18;
            w46.Expand = false;
            w46.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hbox9 = new Gtk.HBox();
            this.hbox9.Name = "hbox9";
            this.hbox9.Spacing = 6;
            this.image255 = new Gtk.Image();
            this.image255.Name = "image255";
            this.image255.Xpad = 9;
            this.image255.Xalign = 0F;
            this.image255.Pixbuf = Gdk.Pixbuf.LoadFromResource("Icon_SearchFilterOptions");
            this.hbox9.Add(this.image255);
            Gtk.Box.BoxChild w47 = ((Gtk.Box.BoxChild)(this.hbox9[this.image255]));
            w47.Position = 0;
            w47.Expand = false;
            w47.Fill = false;
            w47.Padding = ((uint)(5));
            // Container child hbox9.Gtk.Box+BoxChild
            this.label11 = new Gtk.Label();
            this.label11.Name = "label11";
            this.label11.Xpad = 5;
            this.label11.Ypad = 5;
            this.label11.Xalign = 0F;
            this.label11.LabelProp = "Select fields for filtering";
            this.label11.Wrap = true;
            this.hbox9.Add(this.label11);
            Gtk.Box.BoxChild w48 = ((Gtk.Box.BoxChild)(this.hbox9[this.label11]));
            w48.Position = 1;
            this.vbox2.Add(this.hbox9);
            Gtk.Box.BoxChild w49 = ((Gtk.Box.BoxChild)(this.vbox2[this.hbox9]));
            w49.Position = 19;
            w49.Expand = false;
            w49.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.hbox10 = new Gtk.HBox();
            this.hbox10.Name = "hbox10";
            this.hbox10.Spacing = 6;
            this.image256 = new Gtk.Image();
            this.image256.Name = "image256";
            this.image256.Xpad = 9;
            this.image256.Xalign = 0F;
            this.image256.Pixbuf = Gdk.Pixbuf.LoadFromResource("Icon_Logout");
            this.hbox10.Add(this.image256);
            Gtk.Box.BoxChild w50 = ((Gtk.Box.BoxChild)(this.hbox10[this.image256]));
            w50.Position = 0;
            w50.Expand = false;
            w50.Fill = false;
            w50.Padding = ((uint)(5));
            // Container child hbox10.Gtk.Box+BoxChild
            this.label12 = new Gtk.Label();
            this.label12.Name = "label12";
            this.label12.Xpad = 5;
            this.label12.Ypad = 5;
            this.label12.Xalign = 0F;
            this.label12.LabelProp = "Log out from this CiteReady account";
            this.label12.Wrap = true;
            this.hbox10.Add(this.label12);
            Gtk.Box.BoxChild w51 = ((Gtk.Box.BoxChild)(this.hbox10[this.label12]));
            w51.Position = 1;
            this.vbox2.Add(this.hbox10);
            Gtk.Box.BoxChild w52 = ((Gtk.Box.BoxChild)(this.vbox2[this.hbox10]));
            w52.Position = 20;
            w52.Expand = false;
            w52.Fill = false;
            // vbox2 is added to the content area last, once all 21 of its children (positions 0 to
            // 20) are packed.
            w1.Add(this.vbox2);
            Gtk.Box.BoxChild w53 = ((Gtk.Box.BoxChild)(w1[this.vbox2]));
            w53.Position = 0;
            w53.Expand = false;
            w53.Fill = false;
            Gtk.HButtonBox w54 = this.ActionArea;
            w54.Name = "dialog1_ActionArea";
            w54.Spacing = 10;
            w54.BorderWidth = ((uint)(5));
            // End layout places the buttons at the right of the action area, 10 pixels apart
            // inside a 5 pixel border.
            w54.LayoutStyle = Gtk.ButtonBoxStyle.End;
            // Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
            this.buttonOk = new Gtk.Button();
            this.buttonOk.CanDefault = true;
            this.buttonOk.CanFocus = true;
            this.buttonOk.Name = "buttonOk";
            // With UseStock, the label "gtk-ok" is read as a stock id, so the button shows the
            // standard OK caption and icon instead of that literal text.
            this.buttonOk.UseStock = true;
            this.buttonOk.UseUnderline = true;
            this.buttonOk.Label = "gtk-ok";
            // Registering the button with ResponseType.Ok makes a click emit the dialog's Response
            // signal with Ok as well as Clicked. The Clicked handler added in the constructor is
            // what closes the window.
            this.AddActionWidget(this.buttonOk, Gtk.ResponseType.Ok);
            Gtk.ButtonBox.ButtonBoxChild w55 = ((Gtk.ButtonBox.ButtonBoxChild)(w54[this.buttonOk]));
            w55.Expand = false;
            w55.Fill = false;
            // ShowAll makes every widget built above visible. The Hide calls that follow must come
            // after it, because ShowAll would otherwise reveal those widgets again.
            if( (this.Child != null)) {
                this.Child.ShowAll();
            }
            // The default size is set before Show, while the window has not yet been shown, so it
            // applies when the window first appears at 446 by 709.
            this.DefaultWidth = 446;
            this.DefaultHeight = 709;
            // These three widgets start hidden. The constructor then decides label2 and image392
            // by server address and keeps lbliThenticate hidden.
            this.label2.Hide();
            this.image392.Hide();
            this.lbliThenticate.Hide();
            // Maps the dialog itself. Because this ends Build, the window is already visible when
            // the constructor's remaining statements run.
            this.Show();
        }
#endregion
        /// <summary>
        /// Build must run first, because every statement after it uses fields that only Build
        /// assigns. Reordering them would throw a NullReferenceException.
        /// </summary>
        public AboutBradeDorDialog () {
            Build ();

            // The handler destroys the dialog, so a click on OK ends this instance.
            buttonOk.Clicked += new EventHandler(buttonOK_OnClick);

            // Setting Markup replaces the Catalog.GetString text from Build with fixed English
            // wrapped in bold tags. The headers therefore show bold but untranslated.
            lblBradeDorButtons.Markup = "<b>CitationTool buttons for Citation</b>";
            lblVelvoLiaButtons.Markup = "<b>CitationTool buttons</b>";

            // Appends the configured version to the title shown by Build. If CURRENT_VERSION holds
            // V, the title becomes "About CitationTool ( version V )" on the window already on
            // screen.
            Title = Title + " ( version " + Properties.Settings.Default.CURRENT_VERSION + " )";

            // Closes the dialog when it is minimized; see WindowStateEvent_Handler.
            WindowStateEvent += WindowStateEvent_Handler;

            // On Windows only the icon and caption of the Word-for-Mac row are hidden, and its
            // HBox stays in vbox2. On any other system the row stays as ShowAll left it.
            if (Classes.GlobalVars.OpertatingSystem == VelvoLiaLibs.Enums.OperatingSystem.WINDOWS)
            {
                image257.Visible = false;
                label13.Visible = false;
            }

            // The pattern "school" has no anchors and matching is case-sensitive, so "myschool"
            // matches and "School" does not. A null SERVER_ADDRESS makes Regex.IsMatch throw
            // ArgumentNullException.
            if (Regex.IsMatch (Properties.Settings.Default.SERVER_ADDRESS, "school"))
            {
                // Hides the originality-check header, both of its rows' icons and captions, and
                // hseparator2. hseparator3 above the group stays visible.
                label15.Visible = false;
                label2.Visible = false;
                lbliThenticate.Visible = false;
                image392.Visible = false;
                image393.Visible = false;
                hseparator2.Visible = false;
            }
            else
            {
                // Shows the header, hseparator2 and the originality-check row again, undoing the
                // Hide of label2 from Build. In the iThenticate row only image392 appears, since
                // lbliThenticate is set to hidden here as well.
                label15.Visible = true;
                label2.Visible = true;
                lbliThenticate.Visible = false;
                image392.Visible = true;
                image393.Visible = true;
                hseparator2.Visible = true;
            }
        }

        /// <summary>
        /// Hides the window and all its children, then destroys it. After this the instance cannot
        /// be shown again, so a new dialog must be constructed each time.
        /// </summary>
        private void buttonOK_OnClick(object sender, EventArgs e)
        {
            HideAll();
            Destroy();
        }

        /// <summary>
        /// Runs on every window state change. It closes the dialog only when NewWindowState equals
        /// Iconified exactly: Iconified alone closes it, but Iconified combined with Maximized is a
        /// different flags value, and Maximized alone is ignored.
        /// </summary>
        private void WindowStateEvent_Handler (object sender, WindowStateEventArgs e)
		{
			if (e.Event.NewWindowState == Gdk.WindowState.Iconified )
			{
                    // Uses the same hide-then-destroy sequence as the OK handler, so minimizing
                    // ends the dialog rather than leaving it iconified.
                    HideAll();
				Destroy();
			}
		}
    }
}
