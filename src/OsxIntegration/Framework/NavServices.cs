/*
 * Defines the managed layouts and constants for the native file-dialog services: option and action
 * flags, callback message codes, filter modes, the callback record and creation-options blocks,
 * and pointer-sized wrappers for callbacks. Structs use 2-byte packing and, where given, a fixed
 * Size, so their byte layout matches what native code expects. None of the fields carry managed
 * logic.
 */
using System;
using System.Runtime.InteropServices;
#pragma warning disable 169

namespace OsxIntegration.Framework
{
    [Flags]
    internal enum NavCallBackAction : uint
    {
        ChangeSelection = 1u,
        AcceptOpenFile = 2u,
        SaveFile = 4u
    }

    internal enum NavCustomControlMessage
    {
        ShowDesktop = 0, 
        SortBy = 1, 
        SortOrder = 2, 
        ScrollHome = 3,
        ScrollEnd = 4,
        PageUp = 5,
        PageDown = 6,
        GetLocation = 7,
        SetLocation = 8,
        GetSelection = 9, 
        SetSelection = 10, 
        ShowSelection = 11, 
        OpenSelection = 12, 
        EjectVolume = 13, 
        NewFolder = 14, 
        Cancel = 15, 
        Accept = 16, 
        IsPreviewShowing = 17, 
        AddControl = 18, 
        AddControlList = 19, 
        GetFirstControlID = 20, 
        SelectCustomType = 21, 
        SelectAllType = 22, 
        GetEditFileName = 23, 
        SetEditFileName = 24, 
        SelectEditFileName = 25, 
        BrowserSelectAll = 26, 
        GotoParent = 27, 
        SetActionState = 28, 
        BrowserRedraw = 29, 
        Terminate = 30
    }
    
    
    /// <summary>
    /// Bit flags meant to be combined with |. From AllFilesInPopup on, each sum doubles the
    /// previous flag: 8u + 8u is 16 and 16u + 16u is 32, up to 65536u + 65536u = 131072. So
    /// AllowPreviews | AllowMultipleFiles is 64 | 128 = 192.
    /// </summary>
    [Flags]
    internal enum NavDialogOptionFlags : uint
    {
        Default = 0u, 
        NoTypePopup = 1u, 
        DontAutoTranslate = 2u, 
        DontAddTranslateItems = 4u, 
        AllFilesInPopup = 8u + 8u, 
        AllowStationery = 16u + 16u, 
        AllowPreviews = 32u + 32u, 
        AllowMultipleFiles = 64u + 64u, 
        AllowInvisibleFiles = 128u + 128u, 
        DontResolveAliases = 256u + 256u, 
        SelectDefaultLocation = 512u + 512u, 
        SelectAllReadableItem = 1024u + 1024u, 
        SupportPackages = 2048u + 2048u, 
        AllowOpenPackages = 4096u + 4096u, 
        DontAddRecents = 8192u + 8192u, 
        DontUseCustomFrame = 16384u + 16384u,
        DontConfirmReplacement = (32768u + 32768u),
        PreserveSaveFileExtension = 65536u + 65536u
    }
    
    internal enum NavEventCallbackMessage : int
    {
        Event = 0, 
        Customize = 1, 
        Start = 2, 
        Terminate = 3, 
        AdjustRect = 4, 
        NewLocation = 5, 
        ShowDesktop = 6, 
        SelectEntry = 7, 
        PopupMenuSelect = 8, 
        Accept = 9,
        Cancel = 10, 
        AdjustPreview = 11, 
        UserAction = 12, 
        /// <summary>
        /// Equals int.MinValue, so only the sign bit is set, which keeps it apart from the small
        /// sequential messages above.
        /// </summary>
        OpenSelection = -2147483648
    }
    
    internal enum NavFilterModes : short
    {
        BrowserList = 0, 
        Favorites = 1, 
        Recents = 2, 
        ShortCutVolumes = 3, 
        LocationPopup = 4
    }
    
    internal enum NavPopupMenuTag
    {
        PopupTypeAndFile = 1
    }
    
    /// <summary>
    /// Size pins the record at 254 bytes whatever its fields add up to, so the struct covers
    /// exactly the extent that native code reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2, Size = 254)]
    internal struct NavCBRec 
    { 
        private ushort version; 
        private IntPtr context;
        private IntPtr window;
        private Rect customRect; 
        private Rect previewRect;
        private NavEventData eventData;
        private NavUserAction userAction; 
        private char reserved;
    }
    
    /// <summary>
    /// Public fields let callers fill in the options before passing the block to native code. Size
    /// fixes the block at 66 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2, Size = 66)]
	internal struct NavDialogCreationOptionsData
	{
		public ushort version;
		public NavDialogOptionFlags optionFlags;
		public Point location;
		public IntPtr clientName;
		public IntPtr windowTitle;
		public IntPtr actionButtonLabel;
		public IntPtr cancelButtonLabel;
		public IntPtr saveFileName;
		public IntPtr message;
		public uint preferenceKey;
		public IntPtr popupExtension;
		public WindowModality modality;
		public IntPtr parentWindow;
		public char reserved;
	}
    
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct NavEventData
    {
        private IntPtr eventDataParms;
        private short itemHit;
    }

	/// <summary>
	/// Each UPP struct wraps one pointer, so it marshals as a bare pointer-sized value.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
    internal struct NavEventUPP
    {
	    IntPtr ptr;
    }

    internal struct NavObjectFilterUPP
    {
        private IntPtr ptr;
    }
    
    internal struct NavPreviewUPP
    {
		private IntPtr ptr;
	}
}
