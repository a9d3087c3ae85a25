namespace CitationEngine
{
	public enum JournalNameFormat
	{
		UseAbbreviation,
		UseFullName
	}
}

namespace CitationEngine.Classes
{
	/// <summary>
	/// A style chosen by name, and its owner's user id (-1 for an official style).
	/// </summary>
	public class StyleInformation
	{
		public int UserID;
		public string StyleName;

		public StyleInformation (int userID, string styleName)
		{
			this.UserID = userID;
			this.StyleName = styleName;
		}
	}
}
