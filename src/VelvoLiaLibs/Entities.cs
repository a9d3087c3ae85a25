/*
 * Plain data rows for the reference library: one type for a reference and one for a name linked to
 * it, each made only of auto-properties with no logic. A reference row owns its list of names
 * through Authors, which starts as an empty list, so callers can iterate it or add to it without a
 * null check.
 */
using System.Collections.Generic;
using VelvoLiaLibs.Enums;

namespace VelvoLiaLibs.Entities
{
	/// <summary>
	/// One reference of the user's library. Strings start empty, never null.
	/// </summary>
	public class ItemMasterRow
	{
		public int ItemID { get; set; }
		public string UserID { get; set; } = "";
		public int SequenceNo { get; set; }
		public ItemTypes ItemTypeID { get; set; }
		public string Title { get; set; } = "";
		public string Title2 { get; set; } = "";
		public string Author { get; set; } = "";
		public string Affiliation { get; set; } = "";
		public string Volume { get; set; } = "";
		public string Volume2 { get; set; } = "";
		public string PubDate { get; set; } = "";
		public string PubYear { get; set; } = "";
		public string Pages { get; set; } = "";
		public string ID1 { get; set; } = "";
		public string ID2 { get; set; } = "";
		public string DOI { get; set; } = "";
		public string DateCreated { get; set; } = "";
		public string DateModified { get; set; } = "";
		public string JournalAbbr { get; set; } = "";
		public string Notes { get; set; } = "";
		public string Abstract { get; set; } = "";
		/// <summary>
		/// Holds authors, editors and publishers alike, told apart by each entry's NameTypeID.
		/// </summary>
		public List<NameMasterRow> Authors { get; set; } = new List<NameMasterRow> ();
	}

	public class NameMasterRow
	{
		public int NameID { get; set; }
		public NameTypes NameTypeID { get; set; }
		public string LastName { get; set; } = "";
		public string ForeName { get; set; } = "";
		public string Initials { get; set; } = "";
		public string DisplayName { get; set; } = "";
	}
}
