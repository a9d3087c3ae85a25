/*
 * Holds one 32-bit int, giving a type code its interop size.
 */
namespace OsxIntegration.Framework {
	internal struct OSType
	{
		private int value;
	}
}
