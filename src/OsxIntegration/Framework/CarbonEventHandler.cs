/*
 * Declares the numeric codes exchanged with native Carbon event and menu calls, plus the
 * EventDelegate callback signature whose CarbonEventHandlerStatus result reports Handled (0) or
 * NotHandled back to its caller. The enums hold no logic. Each member matters only as its exact
 * number, so renaming a member leaves callers' values intact, but changing a number changes the
 * value any cast produces.
 */
using System;

namespace OsxIntegration.Framework
{
    /// <summary>
    /// These values are exact native command IDs. Quit and Preferences share their numbers with
    /// QuitApplication and ShowPreferences in CarbonEventApple.
    /// </summary>
    public enum CarbonCommandID : uint
    {
        OK = 1869291552u,
        Cancel = 1852797985u,
        Quit = 1903520116u,
        Undo = 1970168943u,
        Redo = 1919247471u,
        Cut = 1668641824u,
        Copy = 1668247673u,
        Paste = 1885434740u,
        Clear = 1668048225u,
        SelectAll = 1935764588u,
        Preferences = 1886545254u,
        About = 1633841013u,
        New = 1852143392u,
        Open = 1869636974u,
        Close = 1668050803u,
        Save = 1935767141u,
        SaveAs = 1937138035u,
        Revert = 1920365172u,
        Print = 1886547572u,
        PageSetup = 1885431653u,
        AppHelp = 1634233456u,
        Hide = 1751737445u,
        HideOthers = 1751737455u,
        ShowAll = 1936220524u,
        /// <summary>
        /// ZoomWindow, at 2054123373, is the largest member and still below int.MaxValue
        /// (2147483647), so casting any member of this uint enum to int keeps its number.
        /// </summary>
        ZoomWindow = 2054123373u,
        MinimizeWindow = 1835626089u,
        MinimizeAll = 1835626081u,
        MaximizeAll = 1835104353u,
        ArrangeInFront = 1718775412u,
        BringAllToFront = 1650881140u,
        SelectWindow = 1937205614u,
        RotateWindowsForward = 1919906935u,
        RotateWindowsBackward = 1919906914u,
        RotateFloatingWindowsForward = 1920231031u,
        RotateFloatingWindowsBackward = 1920231010u,
        WindowListSeparator = 2003592310u,
        WindowListTerminator = 2003596148u,
    }
	
    /// <summary>
    /// This enum has no base type, so it is int. QuitApplication equals CarbonCommandID.Quit
    /// numerically, but comparing the two types needs an explicit cast, because C# has no implicit
    /// conversion between enum types.
    /// </summary>
    internal enum CarbonEventApple
    {
        OpenApplication = 1868656752,
        ReopenApplication = 1918988400,
        OpenDocuments = 1868853091,
        PrintDocuments = 1885630307,
        OpenContents = 1868787566,
        QuitApplication = 1903520116, 
        ShowPreferences = 1886545254, 
        ApplicationDied = 1868720500,
        GetUrl = 1196773964
    }
    
    /// <summary>
    /// These values act as bits, but without the Flags attribute, so UserEvent|Monitored is 9 and
    /// its ToString returns "9" rather than a list of names.
    /// </summary>
    internal enum CarbonEventAttributes : uint
    {
        None = 0u, 
        UserEvent = 1u, 
        Monitored = 8u
    }
    
    internal enum CarbonEventCommand : uint
    {
        Process = 1u, 
        UpdateStatus = 2u
    }
    
    /// <summary>
    /// NotHandled is the same code as EventStatus.EventNotHandledErr, -9874. Handled is 0, like
    /// every Ok status here.
    /// </summary>
    internal enum CarbonEventHandlerStatus
    {
        Handled = 0, 
        NotHandled = -9874,
    }
    
    /// <summary>
    /// The values are consecutive and are not bits, so combining them with | yields another member.
    /// For example, BeginTracking|EndTracking is 3, which is ChangeTrackingMode.
    /// </summary>
    internal enum CarbonEventMenu : uint
    {
        BeginTracking = 1u,
        EndTracking = 2u,
        ChangeTrackingMode = 3u,
        Opening = 4u,
        Closed = 5u,
        TargetItem = 6u,
        MatchKey = 7u
    }
    
    /// <summary>
    /// These values are single bits, but the enum has no Flags attribute. FromMenu|FromControl is
    /// 3, which has no named member.
    /// </summary>
    internal enum CarbonHICommandAttributes : uint
    {
        FromMenu = 1u,
        FromControl = 2u,
        FromWindow = 4u,
    }
    
    /// <summary>
    /// Not marked Flags, but the values act as bits: Shift|Option is 3. CommandModifier is 0, so a
    /// value with no bits set still means Command. None is its own bit, 8.
    /// </summary>
    internal enum MenuAccelModifier : byte
    {
        CommandModifier = 0,
        ShiftModifier = 1,
        OptionModifier = 2,
        ControlModifier = 4,
        /// <summary>
        /// Because CommandModifier is 0, HasFlag(CommandModifier) returns true for every value of
        /// this enum, so that check cannot detect the Command modifier.
        /// </summary>
        None = 8
    }

    /// <summary>
    /// Bit flags that combine with |. For example, AutoDisable|Hidden is 20.
    /// </summary>
    [Flags]
    internal enum MenuAttributes
    {
        /// <summary>
        /// No member uses bit 2. A value with only that bit set has no name, and ToString returns
        /// "2".
        /// </summary>
        ExcludesMarkColumn = 1,
        AutoDisable = 4,
        UsePencilGlyph = 8,
        Hidden = 16,
        CondenseSeparators = 32,
        DoNotCacheImage = 64,
        DoNotUseUserCommandKeys = 128
    }

    /// <summary>
    /// No member is 0, so default(MenuDismissalReason) and an uninitialized field of this type have
    /// no name, and Enum.IsDefined reports false for them.
    /// </summary>
    internal enum MenuDismissalReason : uint
    {
        DismissedBySelection = 1u,
        DismissedByUserCancel = 2u,
        DismissedByMouseDown = 3u,
        DismissedByMouseUp = 4u,
        DismissedByKeyEvent = 5u,
        DismissedByAppSwitch = 6u,
        DismissedByTimeout = 7u,
        DismissedByCancelMenuTracking = 8u,
        DismissedByActivationChange = 9u,
        DismissedByFocusChange = 10u
    }
    
    /// <summary>
    /// The numbering has gaps, for example 1, 8, 14 and 22, and a byte cast from an unlisted number
    /// still produces a value that Enum.IsDefined rejects.
    /// </summary>
    internal enum MenuGlyphs : byte
    {
        None = 0,
        TabRight = 2,
        TabLeft = 3,
        Enter = 4,
        Shift = 5,
        Control = 6,
        Option = 7,
        Space = 9,
        DeleteRight = 10,
        Return = 11,
        ReturnR2L = 12,
        NonmarkingReturn = 13,
        Pencil = 15,
        DownwardArrowDashed = 16,
        Command = 17,
        Checkmark = 18,
        Diamond = 19,
        AppleLogoFilled = 20,
        ParagraphKorean = 21,
        DeleteLeft = 23,
        LeftArrowDashed = 24,
        UpArrowDashed = 25,
        RightArrowDashed = 26,
        Escape = 27,
        Clear = 28,
        LeftDoubleQuotesJapanese = 29,
        RightDoubleQuotesJapanese = 30,
        TrademarkJapanese = 31,
        Blank = 97,
        PageUp = 98,
        CapsLock = 99,
        LeftArrow = 100,
        RightArrow = 101,
        NorthwestArrow = 102,
        Help = 103,
        UpArrow = 104,
        SoutheastArrow = 105,
        DownArrow = 106,
        PageDown = 107,
        AppleLogoOutline = 108,
        ContextualMenu = 109,
        Power = 110,
        F1 = 111,
        F2 = 112,
        F3 = 113,
        F4 = 114,
        F5 = 115,
        F6 = 116,
        F7 = 117,
        F8 = 118,
        F9 = 119,
        F10 = 120,
        F11 = 121,
        F12 = 122,
        /// <summary>
        /// The function-key run breaks here. F1 + 11 is 122, which is F12, but F1 + 12 is 123 and
        /// not F13, so F13 to F15 cannot be computed from F1.
        /// </summary>
        F13 = 135,
        F14 = 136,
        F15 = 137,
        ControlISO = 138,
        Eject = 140
    }

    /// <summary>
    /// Each member is a single bit, so an item can carry several at once. For example,
    /// Disabled|Hidden is 33.
    /// </summary>
    [Flags]
    internal enum MenuItemAttributes : uint
    {
        /// <summary>
        /// All 15 members are powers of two from 1 up to 16384, so OR-ing every one of them gives
        /// 32767.
        /// </summary>
        Disabled = 1u,
        IconDisabled = 2u,
        SubmenuParentChoosable = 4u,
        Dynamic = 8u,
        NotPreviousAlternate = 16u,
        Hidden = 32u,
        Separator = 64u,
        SectionHeader = 128u,
        IgnoreMeta = 256u,
        AutoRepeat = 512u,
        UseVirtualKey = 1024u,
        CustomDraw = 2048u,
        IncludeInCmdKeyMatching = 4096u,
        AutoDisable = 8192u,
        UpdateSingleItem = 16384u
    }

    /// <summary>
    /// AllDataVersionOne is 2^20-1 = 1048575, covering every flag from Text through Indent.
    /// AllDataVersionTwo is 2^21-1 = 2097151, which adds CmdVirtualKey (1048576).
    /// </summary>
    internal enum MenuItemDataFlags : ulong
    {
        Text = 1ul,
        Mark = 2ul,
        CmdKey = 4ul,
        CmdKeyGlyph = 8ul,
        CmdKeyModifiers = 16ul,
        Style = 32ul,
        Enabled = 64ul,
        IconEnabled = 128ul,
        IconID = 256ul,
        IconHandle = 512ul,
        CommandID = 1024ul,
        TextEncoding = 2048ul,
        SubmenuID = 4096ul,
        SubmenuHandle = 8192ul,
        FontID = 16384ul,
        Refcon = 32768ul,
        Attributes = 65536ul,
        CFString = 131072ul,
        Properties = 262144ul,
        Indent = 524288ul,
        CmdVirtualKey = 1048576ul,
        AllDataVersionOne = 1048575ul,
        /// <summary>
        /// Exact members such as AllDataVersionTwo return their own names from ToString. Because
        /// the enum lacks Flags, a combination such as Text|Mark (3) returns "3".
        /// </summary>
        AllDataVersionTwo = 2097151ul
    }
    
    /// <summary>
    /// The error codes are negative, which an unsigned base type could not hold, so this enum stays
    /// int. Test success by comparing against Ok rather than by checking for any particular error.
    /// </summary>
    internal enum CarbonMenuStatus
    {
        Ok = 0,
        PropertyInvalid = -5603,
        PropertyNotFound = -5604,
        NotFound = -5620,
        UsesSystemDef = -5621,
        ItemNotFound = -5622,
        Invalid = -5623
    }

    /// <summary>
    /// Same keep-alive rule as AEHandlerDelegate: hold a reference for as long as native code may
    /// call it.
    /// </summary>
    internal delegate CarbonEventHandlerStatus EventDelegate (IntPtr callRef, IntPtr eventRef, IntPtr userData);
}
