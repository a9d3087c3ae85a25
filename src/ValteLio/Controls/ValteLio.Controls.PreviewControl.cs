/*
 * Builds the control's widget tree: a scrolled window with the horizontal scrollbar disabled,
 * holding a read-only text view. The view wraps on word boundaries, with 5-pixel line spacing and
 * 3-pixel side margins.
 */
namespace ValteLio.Controls
{
	public partial class PreviewControl
	{
		private global::Gtk.ScrolledWindow GtkScrolledWindow;
		private global::Gtk.TextView textPreview;

		protected virtual void Build ()
		{
			global::Stetic.Gui.Initialize (this);
			global::Stetic.BinContainer.Attach (this);
			this.Name = "ValteLio.Controls.PreviewControl";
			this.GtkScrolledWindow = new global::Gtk.ScrolledWindow ();
			this.GtkScrolledWindow.Name = "GtkScrolledWindow";
			this.GtkScrolledWindow.HscrollbarPolicy = global::Gtk.PolicyType.Never;
			this.GtkScrolledWindow.ShadowType = global::Gtk.ShadowType.EtchedIn;
			this.textPreview = new global::Gtk.TextView ();
			// The constructor replaces this placeholder by calling ClearText after Build returns.
			this.textPreview.Buffer.Text = "(No selected item)";
			this.textPreview.CanFocus = true;
			this.textPreview.Name = "textPreview";
			this.textPreview.Editable = false;
			this.textPreview.Overwrite = true;
			this.textPreview.Justification = global::Gtk.Justification.Center;
			this.textPreview.WrapMode = global::Gtk.WrapMode.Word;
			this.textPreview.PixelsAboveLines = 5;
			this.textPreview.PixelsBelowLines = 5;
			this.textPreview.PixelsInsideWrap = 5;
			this.textPreview.LeftMargin = 3;
			this.textPreview.RightMargin = 3;
			this.GtkScrolledWindow.Add (this.textPreview);
			this.Add (this.GtkScrolledWindow);
			if ((this.Child != null)) {
				this.Child.ShowAll ();
			}
			// The children are shown but the control itself is hidden, so it stays invisible until
			// Show is called on it.
			this.Hide ();
		}
	}
}
