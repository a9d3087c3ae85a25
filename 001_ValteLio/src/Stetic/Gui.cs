namespace Stetic {
	using System;
	
	
	internal class Gui {
		
		private static bool initialized;
		
		/// <summary>
		/// Only the first call flips the shared flag; later calls change nothing.
		/// </summary>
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
		
		/// <summary>
		/// Always returns null, so every lookup by type or by name yields no group.
		/// </summary>
		public static Gtk.ActionGroup GetActionGroup(string name) {
			return null;
		}
	}
}
