namespace VelvoLiaLibs.Enums
{
	/// <summary>
	/// The callers name the same systems in two spellings, so each pair shares one value.
	/// </summary>
	public enum OperatingSystem
	{
		WINDOWS,
		MAC,
		LINUX,
		Windows = WINDOWS,
		MacOSXMono = MAC,
		LinuxMono = LINUX
	}

	public enum ItemTypes
	{
		Journal,
		Book_Section,
		Book,
		Conference_Proceedings,
		Dissertion,
		Web_Page,
		Classical,
		Patent
	}

	public enum NameTypes
	{
		Author,
		Editor,
		Publisher
	}

	public enum DeviceTypes
	{
		Desktop
	}

	/// <summary>
	/// Personal is the user's own styles, the same as USER.
	/// </summary>
	public enum StyleOwner
	{
		OFFICIAL,
		USER,
		Personal = USER
	}
}
