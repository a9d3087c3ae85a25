// Stand-in: on macOS these events come from Carbon's Apple events, which this machine lacks.
// Nothing raises them here; MainWindow subscribes to them, and the native layouts use the structs.
using System;
using System.Runtime.InteropServices;
#pragma warning disable 67

namespace OsxIntegration.Framework
{
	public class ApplicationEventArgs : EventArgs
	{
		public bool Handled { get; set; }
	}

	public static class ApplicationEvents
	{
		public static event EventHandler<ApplicationEventArgs> Quit;
		public static event EventHandler<ApplicationEventArgs> Reopen;
	}

	[StructLayout (LayoutKind.Sequential, Pack = 2)]
	internal struct Rect
	{
		private short top;
		private short left;
		private short bottom;
		private short right;
	}

	[StructLayout (LayoutKind.Sequential, Pack = 2)]
	internal struct Point
	{
		private short v;
		private short h;
	}

	[StructLayout (LayoutKind.Sequential, Pack = 2)]
	internal struct FileTypeSpec
	{
		private OSType componentSignature;
		private OSType fileType;
		private OSType fileCreator;
	}
}
