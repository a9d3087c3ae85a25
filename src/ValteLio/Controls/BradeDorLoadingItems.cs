/*
 * Declares callback signatures for UI events: a style dialog closing, citations to insert, login
 * data, loading progress, view switching, and window show, hide, toggle and close requests.
 */
using Gtk;
using System.Collections.Generic;

namespace ValteLio.Controls
{
	/// <summary>
	/// Passes the chosen style map and its style information along with a flag saying whether the
	/// dialog was cancelled.
	/// </summary>
	public delegate void DelegateFormClosed(Dictionary<string, string> style, CitationEngine.Classes.StyleInformation styleInfo, bool cancel);
	public delegate void DelegateInsertCitation(List<Dictionary<string, string>> listItems, bool bNoResponse);
	public delegate void LoginSucceedCreateUserDeleate(Dictionary<string, string> data);
	public delegate void DelegateSaveDimensionSettings();
	public delegate void DelegateSwitchView(Gtk.Orientation orientation);
	public delegate void DelegateCloseForm();
	public delegate void DelegateUpdateLoadingItemsProgress(int count, int total);
	public delegate void DelegateAllowApplyStyleHandler(bool _allowed);

	public delegate void DelegateCloseDialog();
	public delegate void DelegateOKUpdate(string _url);
	public delegate void DelegateToogleWindow();
	public delegate void DelegateHideWindow();
	public delegate void DelegateShowWindow();
	public delegate void DelegateLogout();

}
