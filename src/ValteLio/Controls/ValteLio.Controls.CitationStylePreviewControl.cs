/*
 * Builds the widget tree for the preview control. A 2x2 header table holds the style name with its
 * loading label, the edit and upgrade buttons, and the premium notice. Below it, a scrolled
 * viewport holds an event box with the wrapping, selectable markup label that shows the preview.
 * Build runs first in the constructor, so every widget field is set before initializeUI and
 * ClearPreview use it. After ShowAll, a few widgets are hidden again, and the main file later
 * toggles their visibility.
 */
namespace ValteLio.Controls
{
	public partial class CitationStylePreviewControl
	{
		private global::Gtk.VBox vBoxLayout;
		private global::Gtk.Table table1;
		private global::Gtk.Button btnEdit;
		private global::Gtk.Button btnUpgrade;
		private global::Gtk.HBox hbox1;
		private global::Gtk.Label lblStyleName;
		private global::Gtk.Label lblLoading;
		private global::Gtk.Label lblPremium;
		private global::Gtk.ScrolledWindow scrollWindow;
		private global::Gtk.EventBox eventBoxPreview;
		private global::Gtk.Label lblPreviewText;

		protected virtual void Build ()
		{
			global::Stetic.Gui.Initialize (this);
			global::Stetic.BinContainer.Attach (this);
			this.Name = "ValteLio.Controls.CitationStylePreviewControl";

			this.vBoxLayout = new global::Gtk.VBox ();
			this.vBoxLayout.Name = "vBoxLayout";
			this.vBoxLayout.Spacing = 6;
			this.vBoxLayout.BorderWidth = ((uint)(6));

			// Row 0 holds the name box on the left and the edit button on the right; row 1 holds
			// the premium notice on the left and the upgrade button on the right.
			this.table1 = new global::Gtk.Table (((uint)(2)), ((uint)(2)), false);
			this.table1.Name = "table1";
			this.table1.RowSpacing = ((uint)(6));
			this.table1.ColumnSpacing = ((uint)(6));

			this.btnEdit = new global::Gtk.Button ();
			this.btnEdit.CanFocus = true;
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.UseUnderline = true;
			this.btnEdit.Label = global::Mono.Unix.Catalog.GetString ("Edit this Style");
			this.table1.Add (this.btnEdit);
			global::Gtk.Table.TableChild editChild = ((global::Gtk.Table.TableChild)(this.table1 [this.btnEdit]));
			editChild.LeftAttach = ((uint)(1));
			editChild.RightAttach = ((uint)(2));
			editChild.XOptions = ((global::Gtk.AttachOptions)(global::Gtk.AttachOptions.Fill));
			editChild.YOptions = ((global::Gtk.AttachOptions)(global::Gtk.AttachOptions.Fill));

			this.btnUpgrade = new global::Gtk.Button ();
			this.btnUpgrade.CanFocus = true;
			this.btnUpgrade.Name = "btnUpgrade";
			this.btnUpgrade.Label = global::Mono.Unix.Catalog.GetString ("Upgrade my account");
			this.table1.Add (this.btnUpgrade);
			global::Gtk.Table.TableChild upgradeChild = ((global::Gtk.Table.TableChild)(this.table1 [this.btnUpgrade]));
			upgradeChild.TopAttach = ((uint)(1));
			upgradeChild.BottomAttach = ((uint)(2));
			upgradeChild.LeftAttach = ((uint)(1));
			upgradeChild.RightAttach = ((uint)(2));
			upgradeChild.XOptions = ((global::Gtk.AttachOptions)(global::Gtk.AttachOptions.Fill));
			upgradeChild.YOptions = ((global::Gtk.AttachOptions)(global::Gtk.AttachOptions.Fill));

			this.hbox1 = new global::Gtk.HBox ();
			this.hbox1.Name = "hbox1";
			this.hbox1.Spacing = 6;

			this.lblStyleName = new global::Gtk.Label ();
			this.lblStyleName.Name = "lblStyleName";
			this.lblStyleName.Xalign = 0F;
			this.lblStyleName.Yalign = 0.1F;
			this.lblStyleName.UseMarkup = true;
			this.hbox1.Add (this.lblStyleName);
			global::Gtk.Box.BoxChild styleNameChild = ((global::Gtk.Box.BoxChild)(this.hbox1 [this.lblStyleName]));
			styleNameChild.Position = 0;
			// With Expand and Fill off, the name label keeps its natural width, so the loading
			// label sits right after it.
			styleNameChild.Expand = false;
			styleNameChild.Fill = false;

			this.lblLoading = new global::Gtk.Label ();
			this.lblLoading.Name = "lblLoading";
			this.lblLoading.Xalign = 0F;
			this.lblLoading.Yalign = 0.1F;
			this.lblLoading.LabelProp = global::Mono.Unix.Catalog.GetString ("  ( Loading ... )");
			this.hbox1.Add (this.lblLoading);
			global::Gtk.Box.BoxChild loadingChild = ((global::Gtk.Box.BoxChild)(this.hbox1 [this.lblLoading]));
			loadingChild.Position = 1;

			this.table1.Add (this.hbox1);
			global::Gtk.Table.TableChild hboxChild = ((global::Gtk.Table.TableChild)(this.table1 [this.hbox1]));
			hboxChild.YOptions = ((global::Gtk.AttachOptions)(global::Gtk.AttachOptions.Fill));

			this.lblPremium = new global::Gtk.Label ();
			this.lblPremium.Name = "lblPremium";
			this.lblPremium.Xalign = 0F;
			this.lblPremium.LabelProp = global::Mono.Unix.Catalog.GetString ("* To access the full list of over 1000 citation styles, please upgrade to a Premium account or an Institutional account");
			this.table1.Add (this.lblPremium);
			global::Gtk.Table.TableChild premiumChild = ((global::Gtk.Table.TableChild)(this.table1 [this.lblPremium]));
			premiumChild.TopAttach = ((uint)(1));
			premiumChild.BottomAttach = ((uint)(2));
			premiumChild.XOptions = ((global::Gtk.AttachOptions)(global::Gtk.AttachOptions.Fill));
			premiumChild.YOptions = ((global::Gtk.AttachOptions)(global::Gtk.AttachOptions.Fill));

			this.vBoxLayout.Add (this.table1);
			global::Gtk.Box.BoxChild tableChild = ((global::Gtk.Box.BoxChild)(this.vBoxLayout [this.table1]));
			tableChild.Position = 0;
			// The header table takes only its natural height. The scrolled window added next uses
			// default packing and so receives the spare space.
			tableChild.Expand = false;
			tableChild.Fill = false;

			this.scrollWindow = new global::Gtk.ScrolledWindow ();
			this.scrollWindow.CanFocus = true;
			this.scrollWindow.Name = "scrollWindow";
			// There is no horizontal scrollbar: with the label's 650-pixel width request and
			// wrapping, long text flows downward and scrolls vertically.
			this.scrollWindow.HscrollbarPolicy = ((global::Gtk.PolicyType)(global::Gtk.PolicyType.Never));
			this.scrollWindow.ShadowType = ((global::Gtk.ShadowType)(global::Gtk.ShadowType.EtchedIn));

			global::Gtk.Viewport viewport = new global::Gtk.Viewport ();
			viewport.ShadowType = ((global::Gtk.ShadowType)(global::Gtk.ShadowType.None));

			// The event box gives the label a window of its own to paint, which initializeUI fills
			// white.
			this.eventBoxPreview = new global::Gtk.EventBox ();
			this.eventBoxPreview.Name = "eventBoxPreview";

			this.lblPreviewText = new global::Gtk.Label ();
			this.lblPreviewText.WidthRequest = 650;
			this.lblPreviewText.Name = "lblPreviewText";
			this.lblPreviewText.Xpad = 8;
			this.lblPreviewText.Ypad = 8;
			this.lblPreviewText.Xalign = 0F;
			this.lblPreviewText.Yalign = 0F;
			this.lblPreviewText.UseMarkup = true;
			this.lblPreviewText.Wrap = true;
			// Selectable lets the user copy the rendered citation text.
			this.lblPreviewText.Selectable = true;
			this.eventBoxPreview.Add (this.lblPreviewText);
			viewport.Add (this.eventBoxPreview);
			this.scrollWindow.Add (viewport);

			this.vBoxLayout.Add (this.scrollWindow);
			global::Gtk.Box.BoxChild scrollChild = ((global::Gtk.Box.BoxChild)(this.vBoxLayout [this.scrollWindow]));
			scrollChild.Position = 1;

			this.Add (this.vBoxLayout);
			// ShowAll makes every widget visible; the Hide calls below then undo that for the
			// style name, the premium notice and the control itself.
			if ((this.Child != null)) {
				this.Child.ShowAll ();
			}
			this.lblStyleName.Hide ();
			this.lblPremium.Hide ();
			this.lblPreviewText.MnemonicWidget = this.scrollWindow;
			// The control starts hidden and stays so until Show is called on it.
			this.Hide ();
		}
	}
}
