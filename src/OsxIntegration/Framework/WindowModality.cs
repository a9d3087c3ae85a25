/*
 * Lists window modality levels, numbered from zero, as uint values.
 */
namespace OsxIntegration.Framework {
	internal enum WindowModality : uint {
		None        = 0,
		SystemModal = 1,
		AppModal    = 2,
		WindowModal = 3,
	}
	
}
