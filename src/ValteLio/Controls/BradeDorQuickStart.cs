/*
 * Builds and runs a modal quick-start dialog with two notebook pages: one shows a single image,
 * the other a scrollable column of instruction labels and images. Build creates the whole widget
 * tree and shows the window, so the constructor's KeepAbove and handler wiring happen after the
 * dialog is already visible. Both the OK button and minimizing the window hide and destroy the
 * dialog and then invoke delegateCloseDialog, which the owner must have assigned beforehand.
 */
using System;
using System.Windows.Forms;
using ValteLio;
using Gtk;
using Mono.Unix;
using Gdk;

namespace ValteLio.Controls
{

	public class BradeDorQuickStart : Dialog
	{
        private Gtk.Notebook notebook1;
        private Gtk.Image image193;
        private Gtk.Label label1;
        private Gtk.ScrolledWindow scrolledwindow1;
        private Gtk.VBox vbox2;
        private Gtk.Label label3;
        private Gtk.Image image194;
        private Gtk.Label label4;
        private Gtk.Image image196;
        private Gtk.Label label2;
        private Gtk.Button buttonOk;

        /// <summary>
        /// Invoked without a null check on every close path, after the dialog is destroyed; if it
        /// is unassigned, that call throws NullReferenceException.
        /// </summary>
        public DelegateCloseDialog delegateCloseDialog;

        /// <summary>
        /// Called from the constructor before any handler is attached. Widgets are created,
        /// parented and packed from the top down. Child.ShowAll runs only once the tree is
        /// complete, so every descendant becomes visible.
        /// </summary>
        protected virtual void Build() {
            Stetic.Gui.Initialize(this);
           // Widget ValteLio.Controls.BradeDorQuickStart
            this.Name = "ValteLio.Controls.BradeDorQuickStart";
            this.Title = Catalog.GetString ("Quick Start for CiteReady Desktop");
            this.TypeHint = Gdk.WindowTypeHint.Dialog;
            this.WindowPosition = Gtk.WindowPosition.CenterAlways;
            this.Modal = true;
            this.Resizable = false;
            this.AllowGrow = false;
            this.DestroyWithParent = true;
            // Internal child ValteLio.Controls.BradeDorQuickStart.VBox
            Gtk.VBox w1 = this.VBox;
            w1.Name = "dialog1_VBox";
            w1.BorderWidth = ((uint)(2));
            // Container child dialog1_VBox.Gtk.Box+BoxChild
            this.notebook1 = new Gtk.Notebook ();
            this.notebook1.CanFocus = true;
            this.notebook1.Name = "notebook1";
            this.notebook1.CurrentPage = 0;
            // Container child notebook1.Gtk.Notebook+NotebookChild
            this.image193 = new Gtk.Image ();
            this.image193.Name = "image193";
            this.image193.Pixbuf = Gdk.Pixbuf.LoadFromResource ("ValteLio.quickstartsmall.png");
            // The first page added becomes page 0, the Word image tab.
            this.notebook1.Add (this.image193);
            // Notebook tab
            this.label1 = new Gtk.Label ();
            this.label1.Name = "label1";
            this.label1.LabelProp = Catalog.GetString ("CitationTool for Microsoft Word");
            this.notebook1.SetTabLabel (this.image193, this.label1);
            this.label1.ShowAll ();
            // Container child notebook1.Gtk.Notebook+NotebookChild
            this.scrolledwindow1 = new Gtk.ScrolledWindow ();
            this.scrolledwindow1.CanFocus = true;
            this.scrolledwindow1.Name = "scrolledwindow1";
            // With no horizontal scrollbar, the second page's width must fit its widest label or
            // image, while vertical scrolling stays automatic.
            this.scrolledwindow1.HscrollbarPolicy = Gtk.PolicyType.Never;
            this.scrolledwindow1.ShadowType = Gtk.ShadowType.EtchedIn;
            // Container child scrolledwindow1.Gtk.Container+ContainerChild
            Gtk.Viewport w4 = new Gtk.Viewport ();
            w4.ShadowType = Gtk.ShadowType.None;
            // Container child GtkViewport.Gtk.Container+ContainerChild
            this.vbox2 = new Gtk.VBox ();
            this.vbox2.Name = "vbox2";
            this.vbox2.Spacing = 6;
            this.vbox2.BorderWidth = ((uint)(3));
            // Container child vbox2.Gtk.Box+BoxChild
            this.label3 = new Gtk.Label ();
            this.label3.Name = "label3";
            this.label3.Xalign = 0F;
            this.label3.LabelProp = Catalog.GetString ("1. To install BradeDor plugin for OpenOffice/LibreOffice Writer");
            this.vbox2.Add (this.label3);
            // Positions 0 to 3 fix the top-to-bottom order as label, image, label, image. Setting
            // Expand and Fill to false keeps each item at its natural height instead of sharing
            // spare space.
            Gtk.Box.BoxChild w5 = ((Gtk.Box.BoxChild)(this.vbox2 [this.label3]));
            w5.Position = 0;
            w5.Expand = false;
            w5.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.image194 = new Gtk.Image ();
            this.image194.Name = "image194";
            // Ypad 25 adds 25 pixels above and below the image, separating it from the labels
            // around it.
            this.image194.Ypad = 25;
            this.image194.Pixbuf = Gdk.Pixbuf.LoadFromResource ("ValteLio.installoo.png");
            this.vbox2.Add (this.image194);
            Gtk.Box.BoxChild w6 = ((Gtk.Box.BoxChild)(this.vbox2 [this.image194]));
            w6.Position = 1;
            w6.Expand = false;
            w6.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.label4 = new Gtk.Label ();
            this.label4.Name = "label4";
            this.label4.Xalign = 0F;
            this.label4.LabelProp = "2. BradeDor buttons for Citation appear in OpenOffice/LibreOffice Writer as a plugin";
            this.vbox2.Add (this.label4);
            Gtk.Box.BoxChild w7 = ((Gtk.Box.BoxChild)(this.vbox2 [this.label4]));
            w7.Position = 2;
            w7.Expand = false;
            w7.Fill = false;
            // Container child vbox2.Gtk.Box+BoxChild
            this.image196 = new Gtk.Image ();
            this.image196.Name = "image196";
            this.image196.Pixbuf = Gdk.Pixbuf.LoadFromResource ("ValteLio.quickstartoosmall.png");
            this.vbox2.Add (this.image196);
            Gtk.Box.BoxChild w8 = ((Gtk.Box.BoxChild)(this.vbox2 [this.image196]));
            w8.Position = 3;
            w8.Expand = false;
            w8.Fill = false;
            w4.Add (this.vbox2);
            this.scrolledwindow1.Add (w4);
            this.notebook1.Add (this.scrolledwindow1);
            // Position 1 places the scrolled page after the image page, so the OpenOffice tab
            // comes second.
            Gtk.Notebook.NotebookChild w11 = ((Gtk.Notebook.NotebookChild)(this.notebook1 [this.scrolledwindow1]));
            w11.Position = 1;
            // Notebook tab
            this.label2 = new Gtk.Label ();
            this.label2.Name = "label2";
            this.label2.LabelProp = "CitationTool for OpenOffice/LibreOffice Writer";
            this.notebook1.SetTabLabel (this.scrolledwindow1, this.label2);
            this.label2.ShowAll ();
            w1.Add (this.notebook1);
            Gtk.Box.BoxChild w12 = ((Gtk.Box.BoxChild)(w1 [this.notebook1]));
            w12.Position = 0;
            // Internal child ValteLio.Controls.BradeDorQuickStart.ActionArea
            Gtk.HButtonBox w13 = this.ActionArea;
            w13.Name = "dialog1_ActionArea";
            w13.Spacing = 10;
            w13.BorderWidth = ((uint)(5));
            w13.LayoutStyle = Gtk.ButtonBoxStyle.End;
            // Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
            this.buttonOk = new Gtk.Button ();
            this.buttonOk.CanDefault = true;
            this.buttonOk.CanFocus = true;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseStock = true;
            this.buttonOk.UseUnderline = true;
            this.buttonOk.Label = "gtk-ok";
            // The Clicked handler attached in the constructor does the actual closing.
            this.AddActionWidget (this.buttonOk, Gtk.ResponseType.Ok);
            Gtk.ButtonBox.ButtonBoxChild w14 = ((Gtk.ButtonBox.ButtonBoxChild)(w13 [this.buttonOk]));
            w14.Expand = false;
            w14.Fill = false;
            if ((this.Child != null)) {
                this.Child.ShowAll ();
            }
            this.DefaultWidth = 940;
            this.DefaultHeight = 680;
            // Must stay after Child.ShowAll, which made label2 visible; hiding it here leaves the
            // second tab without caption text.
            this.label2.Hide ();
            this.Show ();
        }
		
		
		/// <summary>
		/// Uses the parameterless Dialog constructor; Build supplies the title, modality and
		/// content.
		/// </summary>
		public BradeDorQuickStart () : 
				base ()
		{
		   Build ();
		   this.KeepAbove = true;
			
			buttonOk.Clicked += new EventHandler(buttonOK_OnClick);

            this.WindowStateEvent += new WindowStateEventHandler(WindowStateEvent_Handler);
			
		}
		
		/// <summary>
		/// Order is hide, destroy, then notify the owner, so the owner's callback runs only after
		/// the dialog's widgets are gone.
		/// </summary>
		private void buttonOK_OnClick(object sender, EventArgs e)
        {
			this.HideAll();
            this.Destroy();
			delegateCloseDialog();
		}

        /// <summary>
        /// Runs on every window-state change but acts only when the new state equals Iconified
        /// exactly. A state such as Iconified combined with Maximized fails the equality and leaves
        /// the dialog open. Minimizing therefore closes the dialog the same way OK does.
        /// </summary>
        private void WindowStateEvent_Handler(object sender, WindowStateEventArgs e)
        {
            if (e.Event.NewWindowState == Gdk.WindowState.Iconified)
            {
                this.HideAll();
                this.Destroy();
                delegateCloseDialog();
            }
        }
	}
}
