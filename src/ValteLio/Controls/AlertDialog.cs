/*
 * Shows a modal, non-resizable message with an OK button, kept above other windows. Build lays out
 * the label and the button. The constructor then routes OK, the window's close request and
 * minimizing into close, which hides and destroys the dialog and then calls delegateCloseDialog if
 * it is set.
 */
using System;
using Gtk;

namespace ValteLio.Controls
{
	/// <summary>
	/// A title and a message with OK. OK, minimizing or closing the window destroys the dialog and
	/// then invokes delegateCloseDialog, as BradeDorQuickStart does.
	/// </summary>
	public class AlertDialog : Dialog
	{
		private Gtk.Label lblMessage;
		private Gtk.Button buttonOk;

		public DelegateCloseDialog delegateCloseDialog;

		protected virtual void Build (string title, string message)
		{
			Stetic.Gui.Initialize (this);
			this.Name = "ValteLio.Controls.AlertDialog";
			this.Title = title;
			this.Icon = Gdk.Pixbuf.LoadFromResource ("ValteLio.Resources.Images.32pro.png");
			this.WindowPosition = Gtk.WindowPosition.CenterAlways;
			this.Modal = true;
			this.Resizable = false;

			this.lblMessage = new Gtk.Label (message);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Xpad = 20;
			this.lblMessage.Ypad = 20;
			this.lblMessage.Wrap = true;
			this.VBox.Add (this.lblMessage);

			this.buttonOk = new Gtk.Button ();
			this.buttonOk.CanDefault = true;
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.UseStock = true;
			this.buttonOk.Label = "gtk-ok";
			this.AddActionWidget (this.buttonOk, Gtk.ResponseType.Ok);
			if (this.Child != null) {
				this.Child.ShowAll ();
			}
		}

		public AlertDialog (string title, string message)
		{
			Build (title, message);
			this.KeepAbove = true;
			// Handlers are attached only after Build, because Build creates buttonOk.
			buttonOk.Clicked += new EventHandler (buttonOK_OnClick);
			this.DeleteEvent += new DeleteEventHandler (dialog_OnDelete);
			this.WindowStateEvent += new WindowStateEventHandler (WindowStateEvent_Handler);
		}

		private void close ()
		{
			this.HideAll ();
			this.Destroy ();
			if (delegateCloseDialog != null)
				delegateCloseDialog ();
		}

		private void buttonOK_OnClick (object sender, EventArgs e)
		{
			close ();
		}

		private void dialog_OnDelete (object sender, DeleteEventArgs e)
		{
			// RetVal true marks the delete event as handled, so close alone destroys the window.
			e.RetVal = true;
			close ();
		}

		private void WindowStateEvent_Handler (object sender, WindowStateEventArgs e)
		{
			// Minimizing counts as dismissing; the test matches only when Iconified is the whole
			// new state.
			if (e.Event.NewWindowState == Gdk.WindowState.Iconified)
				close ();
		}
	}
}
