/*
 * Asks the user whether to download a newer version. The constructor builds and shows the dialog,
 * puts the version into the message, stores the download URL, then wires the buttons. OK passes
 * the URL to delegateUpdate and then hides and destroys the dialog; Cancel and minimizing only
 * hide and destroy it. delegateUpdate must be assigned before OK is clicked, because it is invoked
 * without a check.
 */
using System;
using System.Windows.Forms;

using ValteLio;

using Gtk;
using Mono.Unix;

namespace ValteLio.Controls
{

	public class UpdateDialog : Dialog
	{
        private Gtk.Label lblMsg;
        private Gtk.Button buttonCancel;
        private Gtk.Button buttonOk;

        public DelegateOKUpdate delegateUpdate;

        /// <summary>
        /// Set once by the constructor and read only by the OK handler.
        /// </summary>
        private string DownloadURL;

        protected virtual void Build() {
            Stetic.Gui.Initialize(this);
           // Widget ValteLio.Controls.UpdateDialog
            this.Name = "ValteLio.Controls.UpdateDialog";
            this.Title = Catalog.GetString ("Update for CitationTool");
            this.Icon = Gdk.Pixbuf.LoadFromResource ("ValteLio.Resources.Images.pifolioicon.png");
            this.WindowPosition = Gtk.WindowPosition.CenterAlways;
            this.Modal = true;
            // Internal child ValteLio.Controls.UpdateDialog.VBox
            Gtk.VBox w1 = this.VBox;
            w1.Name = "dialog1_VBox";
            w1.BorderWidth = ((uint)(2));
            // Container child dialog1_VBox.Gtk.Box+BoxChild
            this.lblMsg = new Gtk.Label ();
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Ypad = 25;
            // The {version} token is replaced in the constructor, so it must keep this exact
            // spelling for the substitution to work.
            this.lblMsg.LabelProp = "A newer version ( {version} ) of CitationTool Desktop is available.\n\nDo you want to download the new version now?";
            w1.Add (this.lblMsg);
            Gtk.Box.BoxChild w2 = ((Gtk.Box.BoxChild)(w1 [this.lblMsg]));
            w2.Position = 0;
            w2.Expand = false;
            w2.Fill = false;
            // Internal child ValteLio.Controls.UpdateDialog.ActionArea
            Gtk.HButtonBox w3 = this.ActionArea;
            w3.Name = "dialog1_ActionArea";
            w3.Spacing = 10;
            w3.BorderWidth = ((uint)(5));
            w3.LayoutStyle = Gtk.ButtonBoxStyle.End;
            // Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
            this.buttonCancel = new Gtk.Button ();
            this.buttonCancel.CanDefault = true;
            this.buttonCancel.CanFocus = true;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseStock = true;
            this.buttonCancel.UseUnderline = true;
            this.buttonCancel.Label = "gtk-cancel";
            this.AddActionWidget (this.buttonCancel, Gtk.ResponseType.Cancel);
            Gtk.ButtonBox.ButtonBoxChild w4 = ((Gtk.ButtonBox.ButtonBoxChild)(w3 [this.buttonCancel]));
            w4.Expand = false;
            w4.Fill = false;
            // Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
            this.buttonOk = new Gtk.Button ();
            this.buttonOk.CanDefault = true;
            this.buttonOk.CanFocus = true;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseStock = true;
            this.buttonOk.UseUnderline = true;
            this.buttonOk.Label = "gtk-ok";
            this.AddActionWidget (this.buttonOk, Gtk.ResponseType.Ok);
            Gtk.ButtonBox.ButtonBoxChild w5 = ((Gtk.ButtonBox.ButtonBoxChild)(w3 [this.buttonOk]));
            // Position 1 puts OK after Cancel; with the End layout both sit at the right edge,
            // with OK rightmost.
            w5.Position = 1;
            w5.Expand = false;
            w5.Fill = false;
            if ((this.Child != null)) {
                this.Child.ShowAll ();
            }
            this.DefaultWidth = 377;
            this.DefaultHeight = 147;
            this.Show ();
        }
		
		public UpdateDialog (string _ver, string _url)
		{
			Build();
			
			DownloadURL = _url;
			// Replace swaps every {version} token for the given text. With _ver "2.1", the first
			// line reads "A newer version ( 2.1 ) of CitationTool Desktop is available." Because
			// Build has already shown the dialog, the label updates in place.
			lblMsg.Text = lblMsg.Text.Replace("{version}", _ver);
			
			buttonOk.Clicked += new EventHandler(buttonOK_OnClick);
			buttonCancel.Clicked += new EventHandler(buttonCancel_OnClick);

            this.WindowStateEvent += new WindowStateEventHandler(WindowStateEvent_Handler);
		}
		
		
		
		/// <summary>
		/// Calls the owner before closing; if delegateUpdate throws, the hide and destroy steps are
		/// skipped and the dialog stays open.
		/// </summary>
		private void buttonOK_OnClick(object sender, EventArgs e)
        {
           delegateUpdate(DownloadURL);

			this.HideAll();
            this.Destroy();
		}

        private void buttonCancel_OnClick(object sender, EventArgs e)
        {
			this.HideAll();
            this.Destroy();
		}

        /// <summary>
        /// Closes the dialog without calling delegateUpdate when the new state is exactly
        /// Iconified, so minimizing acts like Cancel.
        /// </summary>
        private void WindowStateEvent_Handler(object sender, WindowStateEventArgs e)
        {
            if (e.Event.NewWindowState == Gdk.WindowState.Iconified)
            {
                this.HideAll();
                this.Destroy();
            }
        }

	}
}
