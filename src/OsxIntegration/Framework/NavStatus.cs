/*
 * Result codes of native navigation-dialog calls: zero is success, and the negative values name
 * errors.
 */
namespace OsxIntegration.Framework {
	internal enum NavStatus : int
	{
		Ok                           = 0,
		WrongDialogStateErr          = -5694,
		WrongDialogClassErr          = -5695,
		InvalidSystemConfigErr       = -5696,
		CustomControlMessageFailedErr= -5697,
		InvalidCustomControlMessageErr= -5698,
		MissingKindStringErr         = -5699,
	}
}
