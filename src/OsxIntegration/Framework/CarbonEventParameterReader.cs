/*
 * Declares native-interop types for Carbon events: parameter name and type codes, event result
 * codes, opaque file-reference and translation-spec layouts, the event-handler callback signature,
 * and the framework's library path.
 */
using System;
using System.Runtime.InteropServices;

namespace OsxIntegration.Framework
{
	
    internal enum CarbonEventParameterName : uint
    {
        DirectObject = 757935405u,
    }
    
	internal enum CarbonEventParameterType : uint
	{
	    HICommand = 1751346532u,
	    MenuRef = 1835363957u,
		WindowRef = 2003398244u, 
		Char = 1413830740u, 
		UInt32 = 1835100014u,
		UnicodeText = 1970567284u, 
		AEList = 1818850164u,
		WildCard = 707406378u,
        FSRef = 1718841958u
	}

    internal enum EventStatus
    {
        Ok = 0,
        EventAlreadyPostedErr = -9860,
        EventTargetBusyErr = -9861,
        EventClassInvalidErr = -9862,
        EventClassIncorrectErr = -9864,
        EventHandlerAlreadyInstalledErr = -9866,
        EventInternalErr = -9868,
        EventKindIncorrectErr = -9869,
        EventParameterNotFoundErr = -9870,
        EventNotHandledErr = -9874,
        EventLoopTimedOutErr = -9875,
        EventLoopQuitErr = -9876,
        EventNotInQueueErr = -9877,
        EventHotKeyExistsErr = -9878,
        EventHotKeyInvalidErr = -9879,
    }

	/// <summary>
	/// Size fixes the struct at 80 bytes. The single byte field only gives it a member, so its
	/// contents stay opaque and are never read here.
	/// </summary>
	[StructLayout (LayoutKind.Sequential, Pack = 2, Size = 80)]
	internal struct FSRef
	{
		private byte hidden; 
	}

	[StructLayout (LayoutKind.Sequential, Pack = 2)]
    internal struct FileTranslationSpec
    {
        private uint componentSignature;
        private IntPtr translationSystemInfo; //void* 
        private FileTypeSpec src;
        private FileTypeSpec dst;
    }

	/// <summary>
	/// Callback shape for native event handlers: an incoming and an outgoing event pointer plus a
	/// uint reference value, returning a handler status.
	/// </summary>
	internal delegate CarbonEventHandlerStatus AEHandlerDelegate (IntPtr inEvnt,IntPtr outEvt, uint refConst);

	public static class AppleEvent
	{
		const string AELib = "/System/Library/Frameworks/Carbon.framework/Versions/Current/Carbon";
	}

}
