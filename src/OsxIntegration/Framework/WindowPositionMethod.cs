/*
 * Numbers the ways to place a window: centered, cascaded or alert-positioned, on the main or
 * parent screen.
 */
namespace OsxIntegration.Framework {
	internal enum WindowPositionMethod : uint {
		CenterOnMainScreen        = 1,
		CenterOnParentWindow      = 2,
		CenterOnParentWindowScreen= 3,

		CascadeOnMainScreen       = 4,
		CascadeOnParentWindow     = 5,
		CascadeOnParentWindowScreen=6,
		/// <summary>
		/// Listed with the cascades, though its value follows the alert methods.
		/// </summary>
		CascadeStartAtParentWindowScreen=10,

		AlertPositionOnMainScreen = 7,
		AlertPositionOnParentWindow=8,
		AlertPositionOnParentWindowScreen=9,
	}
}
