/*
 * Mirrors a native descriptor: a type code, then a data handle, with 2-byte packing.
 */
using System;
using System.Runtime.InteropServices;

namespace OsxIntegration.Framework
{
    [StructLayout(LayoutKind.Sequential, Pack=2)]
	internal struct AEDesc
	{
        private uint descriptorType;
        private IntPtr dataHandle; 
    }
}
