/*
 * Names operations such as inserting, restyling and refreshing citations, fetching reference
 * strings and URLs, controlling another window, uploading files and searching references.
 */
using System.Net.Sockets;
using System.Web;

namespace ValteLio.Classes
{
	/// <summary>
	/// Values are implicit, counting from zero in listed order, so inserting or reordering a member
	/// shifts every later value.
	/// </summary>
	public enum Operations
	{
		InsertCitation,
		ChangeStyle,
		RefreshCitation,
		ListReferences,
		GetMoreCitation,
		GetRCI,
        GetRCIEnded,
		GetRCIEndedML,
		GetCitationFormatString,
		GetCitationFormatStringFinished,
		GetReferenceString,
		GetReferenceURL,
		GetReferenceIndex,
		InitializePreRefreshingCitation,
		InitializeRefereshingCitation,
        IsVelvoLiaDesktopRunning,
        BringVelvoLiaDesktopToFront,
        ToogleVelvoLiaDesktopWindow,
        HideVelvoLiaDesktopWindow,
        FinishRefreshingCitation,
        NoMicrosoftWordInstalled,
        ShowWarning,
        GetURL,
        UploadFile,
        RefSearch

	}
}
