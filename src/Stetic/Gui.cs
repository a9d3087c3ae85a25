/*
 * Supplies runtime helpers for generated GTK layout code. Gui.Initialize records a one-time flag
 * and ignores its widget argument. ActionGroups returns null for any type or name. BinContainer
 * hooks a Bin's signals so that the Bin's single child follows the Bin's size.
 */
namespace Stetic {
	using System;
	
	
	internal class Gui {
		
		/// <summary>
		/// Set on the first Initialize call; later calls find it true and do nothing.
		/// </summary>
		private static bool initialized;
		
		internal static void Initialize(Gtk.Widget iconRenderer) {
			if ((Stetic.Gui.initialized == false)) {
				Stetic.Gui.initialized = true;
			}
		}
	}
	
	internal class ActionGroups {
		
		public static Gtk.ActionGroup GetActionGroup(System.Type type) {
			return ActionGroups.GetActionGroup(type.FullName);
		}
		
		public static Gtk.ActionGroup GetActionGroup(string name) {
			return null;
		}
	}
}

namespace Stetic {
	
	/// <summary>
	/// A GTK 2 Bin gives its child no size of its own: Attach passes the Bin's size requests and
	/// allocation on to the child.
	/// </summary>
	internal class BinContainer {
		
		/// <summary>
		/// Stays null until the Bin's Added signal fires. While it is null, the size handlers leave
		/// the request and the allocation untouched.
		/// </summary>
		private Gtk.Widget child;
		
		public static BinContainer Attach(Gtk.Bin bin) {
			BinContainer container = new BinContainer();
			bin.SizeRequested += new Gtk.SizeRequestedHandler(container.OnSizeRequested);
			bin.SizeAllocated += new Gtk.SizeAllocatedHandler(container.OnSizeAllocated);
			bin.Added += new Gtk.AddedHandler(container.OnAdded);
			return container;
		}
		
		private void OnSizeRequested(object sender, Gtk.SizeRequestedArgs args) {
			if ((this.child != null)) {
				args.Requisition = this.child.SizeRequest();
			}
		}
		
		private void OnSizeAllocated(object sender, Gtk.SizeAllocatedArgs args) {
			if ((this.child != null)) {
				this.child.Allocation = args.Allocation;
			}
		}
		
		private void OnAdded(object sender, Gtk.AddedArgs args) {
			this.child = args.Widget;
		}
	}
}
