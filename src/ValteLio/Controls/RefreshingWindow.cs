/*
 * Shows a modal, undecorated, always-on-top top-level window with an icon and a wait message.
 * Build creates the content and calls Show, so constructing the window displays it. Nothing here
 * closes the window, so whoever creates it must destroy it when the work ends.
 */
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Web.Script.Serialization;
using System.Text;
using System.Web;
using Gtk;
using Mono.Unix;
using ValteLio;

namespace ValteLio.Controls
{
	public class RefreshingWindow : Gtk.Window
	{
        private Gtk.HBox hbox2;
        private Gtk.Image image447;
        private Gtk.Label lblAboutVelvoLiaDesktop;

        protected virtual void Build() {
        Stetic.Gui.Initialize(this);
        // Widget ValteLio.Controls.RefreshingWindow
        this.Name = "ValteLio.Controls.RefreshingWindow";
        this.Title = Catalog.GetString ("CitationTool is updating");
        this.Icon = Gdk.Pixbuf.LoadFromResource ("ValteLio.Resources.Images.pifolioicon.png");
        this.WindowPosition = Gtk.WindowPosition.CenterAlways;
        this.Modal = true;
        this.Resizable = false;
        this.AllowGrow = false;
        // Without a title bar or border the user has no close button, so the window stays up until
        // code removes it.
        this.Decorated = false;
        this.DestroyWithParent = true;
        // Container child ValteLio.Controls.RefreshingWindow.Gtk.Container+ContainerChild
        this.hbox2 = new Gtk.HBox ();
        this.hbox2.Name = "hbox2";
        this.hbox2.Spacing = 6;
        this.hbox2.BorderWidth = ((uint)(4));
        // Container child hbox2.Gtk.Box+BoxChild
        this.image447 = new Gtk.Image ();
        this.image447.Name = "image447";
        this.image447.Xpad = 15;
        this.image447.Pixbuf = Gdk.Pixbuf.LoadFromResource ("ValteLio.Resources.Images.32pro.png");
        this.hbox2.Add (this.image447);
        Gtk.Box.BoxChild w1 = ((Gtk.Box.BoxChild)(this.hbox2 [this.image447]));
        w1.Position = 0;
        w1.Expand = false;
        w1.Fill = false;
        // Container child hbox2.Gtk.Box+BoxChild
        this.lblAboutVelvoLiaDesktop = new Gtk.Label ();
        this.lblAboutVelvoLiaDesktop.Name = "lblAboutVelvoLiaDesktop";
        this.lblAboutVelvoLiaDesktop.Xpad = 10;
        this.lblAboutVelvoLiaDesktop.Ypad = 25;
        this.lblAboutVelvoLiaDesktop.Xalign = 0F;
        this.lblAboutVelvoLiaDesktop.LabelProp = "Please wait while CitationTool updates your citations ...";
        // The text is parsed as Pango markup, so characters such as & or < placed in it must be
        // escaped.
        this.lblAboutVelvoLiaDesktop.UseMarkup = true;
        this.hbox2.Add (this.lblAboutVelvoLiaDesktop);
        // Only Position is set, so the label keeps Box.Add's default expand and fill and takes the
        // row's spare width, while the image keeps its natural width.
        Gtk.Box.BoxChild w2 = ((Gtk.Box.BoxChild)(this.hbox2 [this.lblAboutVelvoLiaDesktop]));
        w2.Position = 1;
        this.Add (this.hbox2);
        if ((this.Child != null)) {
            this.Child.ShowAll ();
        }
        this.DefaultWidth = 426;
        this.DefaultHeight = 86;
        this.Show ();
    }
		
		
		/// <summary>
		/// Toplevel makes it a normal window handled by the window manager. KeepAbove is set after
		/// Build has already shown it.
		/// </summary>
		public RefreshingWindow () : 
				base (Gtk.WindowType.Toplevel)
		{
		  Build ();
		  this.KeepAbove = true;
		}
		
	}
}
