/*
 * Numbers the action a user took in a navigation dialog, stored as uint.
 */
namespace OsxIntegration.Framework {
	internal enum NavUserAction: uint
	{
		None            = 0,
		Cancel          = 1,
		Open            = 2,
		SaveAs          = 3,
		Choose          = 4,
		NewFolder       = 5,
		SaveChanges     = 6,
		DontSaveChanges = 7,
		DiscardChanges  = 8,
		ReviewDocuments = 9,
		DiscardDocuments= 10,
	}
}
