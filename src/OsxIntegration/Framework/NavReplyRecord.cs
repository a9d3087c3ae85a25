/*
 * Mirrors a native reply record for interop: sequential layout, two-byte packing and a fixed
 * 255-byte size, with private fields and no members reading them.
 */
using System;
using System.Runtime.InteropServices;

namespace OsxIntegration.Framework {
	[StructLayout(LayoutKind.Sequential, Pack=2, Size=255)]
	internal struct NavReplyRecord
	{
		private ushort version;
		/// <summary>
		/// U1 marshals each bool as one byte, keeping the packed offsets.
		/// </summary>
		[MarshalAs(UnmanagedType.U1)]
		private bool validRecord;
		[MarshalAs(UnmanagedType.U1)]
		private bool replacing;
		[MarshalAs(UnmanagedType.U1)]
		private bool isStationery;
		[MarshalAs(UnmanagedType.U1)]
		private bool translationNeeded;
		private AEDesc selection;
		private short keyScript;
		private IntPtr fileTranslation;
		private uint reserved1;
		private IntPtr saveFileName;
		[MarshalAs(UnmanagedType.U1)]
		private bool saveFileExtensionHidden;
		private byte reserved2;
		private char reserved;
	}
}
